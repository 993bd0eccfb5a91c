/*
 * Declares a database service that is generic over an ADO.NET connection type. It builds a
 * database file from a folder, a name and a creation script, and hands out connections of type T
 * asynchronously.
 */
using System.Threading.Tasks;
using static Dapper.SqlMapper;
using System.Data.SQLite;
using System.Data;
using ZHBaseCore.ZHTestDatabase.Models;
using Dapper;

namespace ZHBaseCore.ZHTestDatabase.Interfaces
{
    public interface IDBService<T> where T : IDbConnection
    {
        /// <summary>
        ///  初始化数据库
        /// </summary>
        /// <param name="databaseFolder">存放数据库文件的文件夹</param>
        /// <param name="databaseName">数据库名</param>
        /// <param name="scriptPath">好数据库创建脚本的Path</param>
        /// <returns></returns>
        Task<DbResponse> InitializeDB(string databaseFolder, string databaseName, string scriptPath);

        Task<T> GetConnection();
    }
}
