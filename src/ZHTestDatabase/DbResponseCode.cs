using System.ComponentModel;

namespace ZHBaseCore.ZHTestDatabase
{
    /// <summary>
    /// Success is 0, codes 1001-1004 cover failed data operations, and codes 9001-9003 cover
    /// connection, SQL and parameter errors. The Description text is what GetDescription returns,
    /// so editing it changes the returned message.
    /// </summary>
    public enum DbResponseCode
    {
        /// <summary>
        /// 成功
        /// </summary>
        [Description("操作成功")]
        Success = 0,

        /// <summary>
        /// 添加数据失败
        /// </summary>
        [Description("添加数据失败")]
        InsertFailed = 1001,

        /// <summary>
        /// 删除数据失败
        /// </summary>
        [Description("删除数据失败")]
        DeleteFailed = 1002,

        /// <summary>
        /// 更新数据失败
        /// </summary>
        [Description("更新数据失败")]
        UpdateFailed = 1003,

        /// <summary>
        /// 查询数据失败
        /// </summary>
        [Description("查询数据失败")]
        QueryFailed = 1004,

        /// <summary>
        /// 数据库连接异常
        /// </summary>
        [Description("数据库连接异常")]
        DBConnectionError = 9001,

        /// <summary>
        /// SQL执行错误
        /// </summary>
        [Description("SQL执行错误")]
        SqlExecutionError = 9002,

        /// <summary>
        /// 无效参数
        /// </summary>
        [Description("无效的参数")]
        InvalidParameter = 9003,

        /// <summary>
        /// 未知错误
        /// </summary>
        [Description("未知错误")]
        UnknownError = 9999
    }
}
