using System;
using System.Data.SQLite;
using System.IO;
using System.Threading.Tasks;
using ZHBaseCore.ZHTestDatabase.Interfaces;
using ZHBaseCore.ZHTestDatabase.Models;

namespace ZHBaseCore.ZHTestDatabase.Services
{
    /// <summary>
    /// sqlite 数据库服务
    /// </summary>
    public class SQLiteDBService : IDBService<SQLiteConnection>
    {
        private string _databasePath;
        private string _scriptPath;

        /// <summary>
        /// 获取数据库连接
        /// </summary>
        /// <returns></returns>
        public async Task<SQLiteConnection> GetConnection()
        {
            // Every call opens a new connection to the file set by InitializeDB, with foreign keys
            // enforced. The caller owns the connection and disposes it.
            var connectionString = $"Data Source={_databasePath};Version=3;Foreign Keys=True;";
            var connection = new SQLiteConnection(connectionString);
            await connection.OpenAsync();
            return connection;
        }

        /// <summary>
        /// 初始化数据库 --- 获取DB文件夹路径+DB名+脚本内容
        /// </summary>
        /// <param name="databaseFolder"></param>
        /// <param name="databaseName"></param>
        /// <param name="scriptPath"></param>
        /// <returns></returns>
        public async Task<DbResponse> InitializeDB(string databaseFolder, string databaseName, string scriptPath)
        {
            bool created = false;
            try
            {
                _databasePath = Path.Combine(databaseFolder, databaseName);
                _scriptPath = scriptPath;

                if (!Directory.Exists(databaseFolder))
                {
                    Directory.CreateDirectory(databaseFolder);
                }

                // The file is created and the script run only when the file is missing, and an
                // existing file is used as it is. If the script is missing or throws, the created
                // file is deleted, so a later call runs the script again.
                if (!File.Exists(_databasePath))
                {
                    // 创建数据库文件
                    SQLiteConnection.CreateFile(_databasePath);
                    created = true;

                    using var connection = await GetConnection();
                    // 从外部加载数据库创建脚本
                    string createScript = File.ReadAllText(_scriptPath);

                    // 执行建表脚本
                    using (var command = new SQLiteCommand(createScript, connection))
                    {
                        await command.ExecuteNonQueryAsync();
                    }

                    // 启用外键约束
                    using (var command = new SQLiteCommand("PRAGMA foreign_keys = ON;", connection))
                    {
                        // foreign_keys is a per-connection SQLite setting; GetConnection turns it on
                        // for every connection it opens.
                        await command.ExecuteNonQueryAsync();
                    }
                }

                return new DbResponse( "数据库初始化成功");
            }
            catch (Exception ex)
            {
                if (created)
                {
                    File.Delete(_databasePath);
                }
                return new DbResponse(DbResponseCode.DBConnectionError,ex, $"数据库初始化失败");
            }
        }
    }
}
