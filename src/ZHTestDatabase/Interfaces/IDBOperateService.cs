using System.Collections.Generic;
using System.Threading.Tasks;
using ZHBaseCore.ZHTestDatabase.Models;
using static Dapper.SqlMapper;
using System.Data.SQLite;
using Dapper;

namespace ZHBaseCore.ZHTestDatabase.Interfaces
{
    /// <summary>
    /// Contract for local test storage and the upload queue. Each method is asynchronous and wraps
    /// its result in DbResponse, so callers read success from the wrapper. Product records are
    /// looked up by serial number. GetUploadQueue supplies the items to upload, and AddUploadResult
    /// adds the result for one queued item.
    /// </summary>
    public interface IDBOperateService
    {
        /// <summary>
        ///  初始化数据库
        /// </summary>
        /// <param name="databaseFolder">存放数据库文件的文件夹</param>
        /// <param name="databaseName">数据库名</param>
        /// <param name="scriptPath">好数据库创建脚本的Path</param>
        /// <returns></returns>
        Task<DbResponse> InitializeDB(string databaseFolder, string databaseName, string scriptPath);

        /// <summary>
        /// 获取产品测试的数量
        /// </summary>
        /// <param name="serialNumber">产品序列号</param>
        /// <returns></returns>
        Task<DbResponse<int>> GetProductTestCount(string serialNumber);

        /// <summary>
        /// 分页查询产品数据列表
        /// </summary>
        /// <param name="queryModel"></param>
        /// <returns></returns>
        Task<DbResponse<QueryDataList<TestProduct>>> QueryProductionDataList(TestProductQuery queryModel);

        /// <summary>
        /// 根据序列号查询详细的测试数据
        /// </summary>
        /// <param name="serialNumber">序列号</param>
        /// <returns></returns>
        Task<DbResponse<TestProductWithData>> QueryProductionData(string serialNumber);

        /// <summary>
        /// 添加测试数据
        /// </summary>
        /// <param name="testDataModel">测试数据</param>
        /// <returns></returns>
        Task<DbResponse> AddTestData(TestProductWithData testDataModel, int testUpperLimit = -1);

        /// <summary>
        /// 获取需要上传的数据
        /// </summary>
        /// <returns></returns>
        Task<DbResponse<List<UploadQueue>>> GetUploadQueue();

        /// <summary>
        /// 添加上传结果
        /// </summary>
        /// <returns></returns>
        Task<DbResponse> AddUploadResult(UploadQueue uploadQueue);
    }
}
