/*
 * Exercises the SQLite test-record service against a real database file: creation from a script,
 * storing products with runs and detail rows, counting, paged listing, full retrieval and the
 * upload queue. xUnit builds a new instance for every test, so each test gets its own temporary
 * folder and service, and Dispose removes that folder. Every test calls InitializeAsync first,
 * because the service needs InitializeDB before any other call.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using ZHBaseCore.ZHTestDatabase;
using ZHBaseCore.ZHTestDatabase.Models;
using ZHBaseCore.ZHTestDatabase.Services;
using Xunit;

namespace ZHBaseCore.Tests
{
    public class SQLiteDBOperateServiceTests : IDisposable
    {
        private static readonly string ScriptPath = Path.Combine(AppContext.BaseDirectory, "ZHTestDatabase", "Scripts", "CreateDatabase.sql");
        private readonly string folder = Path.Combine(Path.GetTempPath(), "zhbasecore-" + Guid.NewGuid().ToString("N"));
        private readonly SQLiteDBOperateService service = new SQLiteDBOperateService();

        public void Dispose()
        {
            // An IOException, for example a missing folder or a file still held open, is swallowed
            // so that cleanup never fails a test.
            try { Directory.Delete(folder, true); } catch (IOException) { }
        }

        private async Task InitializeAsync()
        {
            Assert.True((await service.InitializeDB(folder, "test.db", ScriptPath)).IsSuccess);
        }

        /// <summary>
        /// Builds one passing run; each test number adds one detail row named Item plus that
        /// number, and passing no numbers gives a run without details.
        /// </summary>
        private static TestDataWithDetails Run(DateTime start, params int[] testNumbers)
        {
            return new TestDataWithDetails
            {
                MainData = new TestData { StartTime = start, TestTime = 30, TestResult = "PASS", StationNumber = "S1" },
                Details = testNumbers.Select(n => new TestDataDetail { TestNumber = n, TestItem = "Item" + n, TestValue = n.ToString(), TestResult = "PASS" }).ToList(),
            };
        }

        private static TestProductWithData Product(string serialNumber, params TestDataWithDetails[] runs)
        {
            return new TestProductWithData { Product = new TestProduct { SerialNumber = serialNumber }, TestDatas = runs.ToList() };
        }

        [Fact]
        public async Task InitializeDB_CreatesOnceAndKeepsExistingData()
        {
            await InitializeAsync();
            Assert.True(File.Exists(Path.Combine(folder, "test.db")));
            Assert.True((await service.AddTestData(Product("SN1", Run(DateTime.Now, 1)))).IsSuccess);

            var reopened = new SQLiteDBOperateService();
            // A second service opening the same file sees the stored run, so initialisation keeps
            // an existing database instead of recreating it.
            Assert.True((await reopened.InitializeDB(folder, "test.db", ScriptPath)).IsSuccess);
            Assert.Equal(1, (await reopened.GetProductTestCount("SN1")).ResponseData);

            // A missing creation script for a new database file is reported as DBConnectionError.
            var missing = await new SQLiteDBOperateService().InitializeDB(folder, "other.db", Path.Combine(folder, "none.sql"));
            Assert.Equal(DbResponseCode.DBConnectionError, missing.ResponseCode);
        }

        [Fact]
        public async Task AddTestData_StoresRunsAndReusesProduct()
        {
            await InitializeAsync();
            var start = new DateTime(2026, 1, 2, 3, 4, 5);
            Assert.True((await service.AddTestData(Product("SN1", Run(start, 1, 2), Run(start.AddHours(1), 1)))).IsSuccess);
            // Adding again under SN1 reuses the product row, so the list below counts one product
            // while its runs add up to three.
            Assert.True((await service.AddTestData(Product("SN1", Run(start.AddHours(2))))).IsSuccess);

            Assert.Equal(1, (await service.QueryProductionDataList(new TestProductQuery { SerialNumber = "SN1" })).ResponseData.TotalCount);
            var data = (await service.QueryProductionData("SN1")).ResponseData;
            Assert.Equal(3, data.TestDatas.Count);
            // Runs come back newest first, so index 2 is the oldest run, started at start, and its
            // details come back in test number order.
            Assert.Equal(start, data.TestDatas[2].MainData.StartTime);
            Assert.Equal(new[] { "Item1", "Item2" }, data.TestDatas[2].Details.Select(d => d.TestItem));
            Assert.Equal(3, (await service.GetUploadQueue()).ResponseData.Count);
        }

        [Fact]
        public async Task AddTestData_UpperLimitRejectsAtCapAndLeavesNothing()
        {
            await InitializeAsync();
            // The second argument caps runs per product; two runs bring SN1 to the cap of 2 and
            // are still accepted.
            Assert.True((await service.AddTestData(Product("SN1", Run(DateTime.Now), Run(DateTime.Now)), 2)).IsSuccess);

            // At the cap a further run is refused with InsertFailed, and the counts below show
            // that nothing from the refused call was written, neither a run nor a queue entry.
            var rejected = await service.AddTestData(Product("SN1", Run(DateTime.Now, 1)), 2);
            Assert.Equal(DbResponseCode.InsertFailed, rejected.ResponseCode);
            Assert.Equal(2, (await service.GetProductTestCount("SN1")).ResponseData);
            Assert.Equal(2, (await service.GetUploadQueue()).ResponseData.Count);
        }

        [Fact]
        public async Task AddTestData_IncompleteDataIsInvalid()
        {
            await InitializeAsync();
            // A null request, a missing product and a missing run list are each rejected with
            // InvalidParameter.
            Assert.Equal(DbResponseCode.InvalidParameter, (await service.AddTestData(null)).ResponseCode);
            Assert.Equal(DbResponseCode.InvalidParameter, (await service.AddTestData(new TestProductWithData { TestDatas = new List<TestDataWithDetails>() })).ResponseCode);
            Assert.Equal(DbResponseCode.InvalidParameter, (await service.AddTestData(new TestProductWithData { Product = new TestProduct { SerialNumber = "SN1" } })).ResponseCode);
        }

        [Fact]
        public async Task GetProductTestCount_CountsRunsAndReportsFailedQuery()
        {
            await InitializeAsync();
            await service.AddTestData(Product("SN1", Run(DateTime.Now), Run(DateTime.Now)));

            Assert.Equal(2, (await service.GetProductTestCount("SN1")).ResponseData);
            // An unknown serial is not an error: the count is 0 and the call succeeds.
            var unknown = await service.GetProductTestCount("SN9");
            Assert.True(unknown.IsSuccess);
            Assert.Equal(0, unknown.ResponseData);

            // A script holding only a comment creates a database without tables, so the count
            // query itself fails and is reported as QueryFailed.
            File.WriteAllText(Path.Combine(folder, "empty.sql"), "-- no tables");
            var noTables = new SQLiteDBOperateService();
            await noTables.InitializeDB(folder, "empty.db", Path.Combine(folder, "empty.sql"));
            Assert.Equal(DbResponseCode.QueryFailed, (await noTables.GetProductTestCount("SN1")).ResponseCode);
        }

        [Fact]
        public async Task QueryProductionDataList_PagesNewestFirst()
        {
            await InitializeAsync();
            foreach (var sn in new[] { "A-001", "A-002", "B-001", "A-003" })
            {
                await service.AddTestData(Product(sn, Run(DateTime.Now)));
            }

            // The leading space in the filter is ignored, B-001 is excluded, and pages are
            // one-based: page 1 of size 2 holds the two newest matches, A-003 then A-002, while
            // TotalCount counts all three.
            var page = (await service.QueryProductionDataList(new TestProductQuery { SerialNumber = " A-", PageSize = 2, PageIndex = 1 })).ResponseData;
            Assert.Equal(3, page.TotalCount);
            Assert.Equal(new[] { "A-003", "A-002" }, page.Select(p => p.SerialNumber));
            var second = (await service.QueryProductionDataList(new TestProductQuery { SerialNumber = "A-", PageSize = 2, PageIndex = 2 })).ResponseData;
            // Page 2 holds the one remaining match.
            Assert.Equal(new[] { "A-001" }, second.Select(p => p.SerialNumber));
            Assert.Empty((await service.QueryProductionDataList(new TestProductQuery { SerialNumber = "C-" })).ResponseData);
        }

        [Theory]
        [InlineData(0, 1)]
        [InlineData(20, 0)]
        public async Task QueryProductionDataList_RejectsBadPaging(int pageSize, int pageIndex)
        {
            await InitializeAsync();
            // A page size of 0 and a page index of 0 are each rejected with InvalidParameter.
            var result = await service.QueryProductionDataList(new TestProductQuery { PageSize = pageSize, PageIndex = pageIndex });
            Assert.Equal(DbResponseCode.InvalidParameter, result.ResponseCode);
        }

        [Fact]
        public async Task QueryProductionData_OrdersRunsAndDetails()
        {
            await InitializeAsync();
            var start = new DateTime(2026, 5, 1, 8, 0, 0);
            // Details are inserted as 3, 1, 2 to check that they are read back sorted.
            await service.AddTestData(Product("SN1", Run(start, 3, 1, 2), Run(start.AddDays(1), 1)));

            var data = (await service.QueryProductionData("SN1")).ResponseData;
            Assert.Equal("SN1", data.Product.SerialNumber);
            Assert.Equal(new[] { start.AddDays(1), start }, data.TestDatas.Select(t => t.MainData.StartTime));
            Assert.Equal(new[] { 1, 2, 3 }, data.TestDatas[1].Details.Select(d => d.TestNumber));
            // Unlike GetProductTestCount, full retrieval of an unknown serial reports QueryFailed.
            Assert.Equal(DbResponseCode.QueryFailed, (await service.QueryProductionData("SN9")).ResponseCode);
        }

        [Fact]
        public async Task UploadQueue_UploadedRunLeavesQueueAndShowsAsUploaded()
        {
            await InitializeAsync();
            // SN0 puts a queue entry for another product in front, so the lookup below must pick
            // the right entry by run id.
            await service.AddTestData(Product("SN0", Run(DateTime.Now)));
            await service.AddTestData(Product("SN1", Run(new DateTime(2026, 1, 1)), Run(new DateTime(2026, 1, 2))));
            var data = (await service.QueryProductionData("SN1")).ResponseData;

            var queue = (await service.GetUploadQueue()).ResponseData;
            // TestDatas[1] is the older SN1 run, since runs come newest first.
            var item = queue.Single(q => q.TestDataId == data.TestDatas[1].MainData.Id);
            Assert.Equal(data.Product.Id, item.ProductId);
            Assert.NotEqual(default, item.CreateTime);

            // Recording the upload result removes the entry from the queue and marks that run as
            // uploaded; with runs newest first this gives false, then true.
            Assert.True((await service.AddUploadResult(item)).IsSuccess);
            Assert.DoesNotContain((await service.GetUploadQueue()).ResponseData, q => q.Id == item.Id);
            var runs = (await service.QueryProductionData("SN1")).ResponseData.TestDatas;
            Assert.Equal(new[] { false, true }, runs.Select(r => r.IsUploaded));
        }
    }
}
