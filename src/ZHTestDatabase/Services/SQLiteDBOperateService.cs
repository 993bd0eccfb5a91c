/*
 * Reads and writes SQLite test records through Dapper, opening a new connection from
 * SQLiteDBService for each call, so InitializeDB must run first to set the database path.
 * AddTestData stores each test run with its detail rows and an upload_queue entry in one
 * transaction. GetUploadQueue lists the pending entries, and AddUploadResult moves one entry into
 * upload_result. QueryProductionData rebuilds a product's runs with their details and marks a run
 * uploaded when upload_result holds its id. Failures inside each try become a DbResponse with a
 * failure code instead of an exception.
 */
using Dapper;
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Linq;
using System.Threading.Tasks;
using ZHBaseCore.ZHTestDatabase.Interfaces;
using ZHBaseCore.ZHTestDatabase.Models;

namespace ZHBaseCore.ZHTestDatabase.Services
{
    /// <summary>
    /// 数据库操作服务
    /// </summary>
    public class SQLiteDBOperateService : IDBOperateService
    {
        /// <summary>
        /// Each operate service owns its own SQLiteDBService, so only the database path set through
        /// this instance's InitializeDB reaches its other methods.
        /// </summary>
        private readonly IDBService<SQLiteConnection> _dBService = new SQLiteDBService();

        /// <summary>
        /// 列名的下划线映射到属性名，如 product_id 对应 ProductId
        /// </summary>
        static SQLiteDBOperateService()
        {
            // This is a process-wide Dapper setting, so it also applies to every other Dapper
            // query. Queries here that select raw column names, such as SELECT * in
            // GetUploadQueue, depend on it to fill properties like TestDataId.
            DefaultTypeMap.MatchNamesWithUnderscores = true;
        }

        public async Task<DbResponse> InitializeDB(string databaseFolder, string databaseName, string scriptPath)
        {
            // Must complete before any other method here, because GetConnection builds its
            // connection string from the path this stores.
            return await _dBService.InitializeDB(databaseFolder, databaseName, scriptPath);
        }

        public async Task<DbResponse<int>> GetProductTestCount(string serialNumber)
        {
            // The connection is opened before the try, so a failure to open it reaches the caller
            // as an exception rather than as a QueryFailed response.
            using var conn = await _dBService.GetConnection();
            try
            {
                // 使用一个查询直接获取testCount
                var result = await conn.QueryFirstOrDefaultAsync<dynamic>(
                    @"SELECT 
                            tp.id AS ProductId,
                            COUNT(td.id) AS TestDataCount
                        FROM test_product tp
                        LEFT JOIN test_data td ON tp.id = td.product_id
                        WHERE tp.serial_number = @sn
                        GROUP BY tp.id", new { sn = serialNumber });
                // An unknown serial number returns no row and leaves the count at 0, the same
                // result as a known product with no runs, which the LEFT JOIN counts as 0.
                int testCount = 0;
                if (result != null)
                {
                    // result is dynamic, so this cast is resolved at run time against whatever
                    // numeric type the provider returned for COUNT.
                    testCount = (int)result.TestDataCount;
                }
                // 始终返回有效数据（testCount可以是0）
                return new DbResponse<int>(testCount);

            }
            catch (Exception ex)
            {
                // Any database or mapping error is returned as QueryFailed with the exception
                // attached, and the caller sees no data.
                return new DbResponse<int>(DbResponseCode.QueryFailed, ex, "数据查询异常");
            }
        }

        /// <summary>
        /// 查询序列号
        /// </summary>
        /// <returns></returns>
        public async Task<DbResponse<QueryDataList<TestProduct>>> QueryProductionDataList(TestProductQuery queryModel)
        {
            using var conn = await _dBService.GetConnection();
            try
            {
                // Both page values are 1-based, and zero or negative values return
                // InvalidParameter before any SQL runs.
                if (queryModel.PageSize < 1 || queryModel.PageIndex < 1)
                {
                    return new DbResponse<QueryDataList<TestProduct>>(DbResponseCode.InvalidParameter, new Exception("分页参数错误"));
                }

                // The trimmed serial number becomes a substring LIKE pattern, for example " A12 "
                // becomes %A12%. An empty value matches every row, % or _ in the input act as
                // wildcards, and a null SerialNumber throws here and ends as QueryFailed.
                string searchPattern = "%" + queryModel.SerialNumber.Trim() + "%";
                // The offset skips the earlier pages: PageSize 20 and PageIndex 3 give 20 * 2 =
                // 40, so rows 41 to 60 of the newest-id-first order are returned.
                int offset = queryModel.PageSize * (queryModel.PageIndex - 1);

                // 使用数据库原生分页
                // 1. 查询符合条件的总记录数
                int totalCount = await conn.ExecuteScalarAsync<int>(
                    @"SELECT COUNT(*) 
                        FROM test_product 
                        WHERE serial_number LIKE @searchPattern",
                    new { searchPattern });

                // No match returns an empty list with TotalCount 0 and skips the page query.
                if (totalCount == 0)
                {
                    return new DbResponse<QueryDataList<TestProduct>>(
                        new QueryDataList<TestProduct> { TotalCount = 0 });
                }

                // 2. 只查询当前页的数据
                var pagedProducts = (await conn.QueryAsync<TestProduct>(
                    @"SELECT 
                            id, 
                            serial_number AS SerialNumber 
                        FROM test_product 
                        WHERE serial_number LIKE @searchPattern
                        ORDER BY id DESC
                        LIMIT @pageSize OFFSET @offset",
                    new { searchPattern, pageSize = queryModel.PageSize, offset }
                )).ToList();

                // 这里一定不能使用 new List<TestProduct>(pagedProducts) , 否者会丢失 TotalCount
                QueryDataList<TestProduct> queryDataList = new QueryDataList<TestProduct>()
                {
                    TotalCount = totalCount,
                    Capacity = pagedProducts.Count,
                };
                // TotalCount holds all matches while the list holds only the current page. For
                // example, 45 matches with PageSize 20 and PageIndex 3 give 5 items and TotalCount
                // 45.
                queryDataList.AddRange(pagedProducts);
                return new DbResponse<QueryDataList<TestProduct>>(queryDataList);
            }
            catch (Exception ex)
            {
                return new DbResponse<QueryDataList<TestProduct>>(DbResponseCode.QueryFailed, ex, "数据查询异常");
            }
        }

        /// <summary>
        /// Looks up a product by exact serial number, then loads its runs newest first, the upload
        /// results for that product, and the details of all runs, then joins them in memory.
        /// </summary>
        public async Task<DbResponse<TestProductWithData>> QueryProductionData(string serialNumber)
        {
            using var conn = await _dBService.GetConnection();
            try
            {
                // 查询产品
                var product = await conn.QueryFirstOrDefaultAsync<TestProduct>(
                    @"SELECT id, serial_number AS SerialNumber 
                        FROM test_product 
                        WHERE serial_number = @sn", new { sn = serialNumber });

                // An unknown serial number is reported as QueryFailed with an exception rather
                // than as an empty result.
                if (product == null)
                {
                    return new DbResponse<TestProductWithData>(DbResponseCode.QueryFailed, new Exception("产品不存在"));
                }

                // 查询主测试记录
                var mainDatas = (await conn.QueryAsync<TestData>(
                    @"SELECT 
                            id, guid_id AS GuidId,
                            product_id AS ProductId,
                            start_time AS StartTime,
                            test_time AS TestTime,
                            test_result AS TestResult,
                            station_number AS StationNumber
                        FROM test_data 
                        WHERE product_id = @productId
                        ORDER BY start_time DESC",
                    new { productId = product.Id })).ToList();

                // 因为测试阶段上传不一定成功，不能删除测试数据，因此增加如下逻辑，方便测试结束后，Service获取真实数据
                if (!mainDatas.Any())
                {
                    // A product with no runs returns without TestDatas being assigned here, and
                    // the remaining queries are skipped, so the IN @ids list below is never empty.
                    return new DbResponse<TestProductWithData>(new TestProductWithData { Product = product });
                }

                // Upload results are read once for the whole product and matched to runs by
                // TestDataId during assembly. Dapper expands @ids into one parameter per run id,
                // and each run's details are filtered from the single result and sorted again by
                // TestNumber.
                var uploadResults = await conn.QueryAsync<UploadResult>(
                    @"SELECT 
                            id,
                            product_id AS ProductId,
                            test_data_id AS TestDataId,
                            upload_time AS UploadTime
                        FROM upload_result
                        WHERE product_id = @productId",
                    new { productId = product.Id });

                // 获取所有相关ID
                var ids = mainDatas.Select(x => x.Id).ToList();

                // 查询所有明细记录
                var allDetails = (await conn.QueryAsync<TestDataDetail>(
                    @"SELECT 
                            id,
                            test_data_id AS TestDataId,
                            test_number AS TestNumber,
                            test_time AS TestTime,
                            test_item AS TestItem,
                            lower_limit AS LowerLimit,
                            upper_limit AS UpperLimit,
                            value_unit AS ValueUnit,
                            test_value AS TestValue,
                            test_result AS TestResult
                        FROM test_data_detail 
                        WHERE test_data_id IN @ids
                        ORDER BY test_data_id, test_number",
                    new { ids })).ToList();

                // 组装结果：为每个主记录分配其明细
                return new DbResponse<TestProductWithData>(new TestProductWithData
                {
                    Product = product,
                    TestDatas = mainDatas.Select(m => new TestDataWithDetails
                    {
                        MainData = m,
                        IsUploaded = uploadResults.Any(u => u.TestDataId == m.Id),
                        Details = allDetails
                            .Where(d => d.TestDataId == m.Id)
                            .OrderBy(d => d.TestNumber)
                            .ToList()
                    }).ToList()
                });
            }
            catch (Exception ex)
            {
                // Any failure in the three later queries also discards the product already found,
                // and the response carries no data.
                return new DbResponse<TestProductWithData>(DbResponseCode.QueryFailed, ex, "数据查询异常");
            }
        }

        /// <summary>
        /// Inserts or reuses the product row, optionally enforces a per-product run limit, and then
        /// inserts, for each run, the test_data row, its details and an upload_queue row, all in
        /// one transaction. A testUpperLimit of 0 or less turns the limit off.
        /// </summary>
        public async Task<DbResponse> AddTestData(TestProductWithData testProductWithData, int testUpperLimit = -1)
        {
            using var conn = await _dBService.GetConnection();
            // The transaction starts before validation, so the early return below disposes it
            // without a commit and nothing is written.
            using var transaction = conn.BeginTransaction();
            try
            {
                if (testProductWithData?.Product == null || testProductWithData.TestDatas == null)
                {
                    return new DbResponse(DbResponseCode.InvalidParameter, new Exception("测试数据不完整"));
                }

                // 插入产品
                int productId = await conn.ExecuteScalarAsync<int>(
                    @"INSERT OR IGNORE INTO test_product (serial_number)
                            VALUES (@SerialNumber);
                            SELECT last_insert_rowid();",
                    new { testProductWithData.Product.SerialNumber },
                    transaction);

                // When INSERT OR IGNORE skips an existing serial number, last_insert_rowid()
                // reports this connection's earlier insert, which is 0 on this new connection.
                // That 0 triggers the lookup of the existing product id.
                if (productId == 0)
                {
                    productId = await conn.ExecuteScalarAsync<int>(
                        @"SELECT id FROM test_product 
                                WHERE serial_number = @SerialNumber",
                        new { testProductWithData.Product.SerialNumber });
                }

                // The count covers stored runs only. With a limit of 3, three stored runs are
                // rejected because 3 >= 3, but a batch of two added to two stored runs passes and
                // leaves four.
                if (testUpperLimit > 0)
                {
                    int testCount = await conn.ExecuteScalarAsync<int>(
                        @"SELECT COUNT(*) 
                            FROM test_data 
                            WHERE product_id = @pid",
                        new { pid = productId });

                    if (testCount >= testUpperLimit)
                    {
                        // Rolling back also removes a product row inserted just above for a new
                        // serial number.
                        transaction.Rollback();
                        return new DbResponse(DbResponseCode.InsertFailed,
                            new Exception($"该产品测试次数已超过“{testUpperLimit}”次，已禁止继续测试"));
                    }
                }


                // 批量插入测试数据
                int testDataId = 0;
                // Each run gets a new GuidId and the resolved productId here, so any GuidId or
                // ProductId on the incoming MainData is ignored. A null MainData or Details throws
                // and ends as InsertFailed.
                foreach (var testDatas in testProductWithData.TestDatas)
                {
                    // 插入主记录
                    testDataId = await conn.ExecuteScalarAsync<int>(
                        @"INSERT INTO test_data 
                                (guid_id, product_id, start_time, test_time, test_result, station_number)
                                VALUES (@GuidId, @ProductId, @StartTime, @TestTime, @TestResult, @StationNumber);
                                SELECT last_insert_rowid();",
                        new
                        {
                            GuidId = Guid.NewGuid().ToString(),
                            ProductId = productId,
                            testDatas.MainData.StartTime,
                            testDatas.MainData.TestTime,
                            testDatas.MainData.TestResult,
                            testDatas.MainData.StationNumber,
                        },
                        transaction);

                    // 批量插入明细
                    var detailValues = testDatas.Details.Select(d => new
                    {
                        TestDataId = testDataId,
                        d.TestNumber,
                        d.TestTime,
                        d.TestItem,
                        d.LowerLimit,
                        d.UpperLimit,
                        d.ValueUnit,
                        d.TestValue,
                        d.TestResult,
                    }).ToList();

                    // Given a list, Dapper runs this INSERT once per element inside the
                    // transaction, and an empty Details list inserts no rows. Each run then gets a
                    // queue row stamped with local time as text.
                    await conn.ExecuteAsync(
                        @"INSERT INTO test_data_detail 
                                    (test_data_id, test_time, test_number, test_item, lower_limit, 
                                     upper_limit, value_unit, test_value, test_result)
                                VALUES 
                                    (@TestDataId, @TestTime, @TestNumber, @TestItem, @LowerLimit,
                                     @UpperLimit, @ValueUnit, @TestValue, @TestResult)",
                        detailValues,
                        transaction);


                    // 插入上传队列
                    await conn.ExecuteAsync(
                        @"INSERT INTO upload_queue 
                                    (product_id, test_data_id, create_time)
                                VALUES 
                                    (@ProductId, @TestDataId, @CreateTime)",
                        new
                        {
                            ProductId = productId,
                            TestDataId = testDataId,
                            CreateTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")
                        },
                        transaction);
                }

                // Nothing is visible to other connections until this commit, and an exception on
                // any run rolls back every insert of the call, including the product.
                transaction.Commit();
                return new DbResponse("添加测试数据成功");
            }
            catch (Exception ex)
            {
                transaction.Rollback();
                return new DbResponse(DbResponseCode.InsertFailed, ex, $"数据添加异常");
            }
        }

        /// <summary>
        /// Returns every pending queue row in a single list with no paging or ordering clause.
        /// </summary>
        public async Task<DbResponse<List<UploadQueue>>> GetUploadQueue()
        {
            using var conn = await _dBService.GetConnection();
            try
            {
                // 不考虑队列数据量过大
                var queue = (await conn.QueryAsync<UploadQueue>(
                        @"SELECT * FROM upload_queue"
                    )).ToList();
                return new DbResponse<List<UploadQueue>>(queue);
            }
            catch (Exception ex)
            {
                return new DbResponse<List<UploadQueue>>(DbResponseCode.QueryFailed, ex, $"数据查询异常");
            }
        }

        /// <summary>
        /// Writes the upload result from the queue item's ProductId and TestDataId and deletes the
        /// queue row by Id, both in one transaction so they commit together or not at all. An Id
        /// that matches no queue row deletes nothing, but the result row is still written.
        /// </summary>
        public async Task<DbResponse> AddUploadResult(UploadQueue uploadQueue)
        {
            using var conn = await _dBService.GetConnection();
            using var transaction = conn.BeginTransaction();
            try
            {
                // 记录成功结果
                await conn.ExecuteAsync(
                    @"INSERT INTO upload_result 
                        (product_id, test_data_id, upload_time) 
                        VALUES (@ProductId, @TestDataId, @UploadTime)",
                    new
                    {
                        ProductId = uploadQueue.ProductId,
                        TestDataId = uploadQueue.TestDataId,
                        UploadTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")
                    },
                    transaction);

                // 从队列中移除
                await conn.ExecuteAsync(
                        @"DELETE FROM upload_queue 
                            WHERE id = @Id",
                        new { Id = uploadQueue.Id },
                        transaction);

                transaction.Commit();
                return new DbResponse("上传结果更新成功");
            }
            catch (Exception ex)
            {
                transaction.Rollback();
                return new DbResponse(DbResponseCode.InsertFailed, ex, $"上传结果更新异常");
            }
        }
    }
}
