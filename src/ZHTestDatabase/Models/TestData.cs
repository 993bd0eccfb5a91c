/*
 * Row shapes for one test run (TestData) and its measured items (TestDataDetail), as the SQLite
 * operate service reads and writes them.
 */
using System;

namespace ZHBaseCore.ZHTestDatabase.Models
{
    public class TestData
    {
        public int Id { get; set; }
        public string GuidId { get; set; }
        public int ProductId { get; set; } // 关联 TestProduct 的 id
        public DateTime StartTime { get; set; }
        public int TestTime { get; set; }
        public string TestResult { get; set; }
        public string StationNumber { get; set; }
    }

    /// <summary>
    /// Limits, values and units are kept as text, so nothing here compares TestValue against the
    /// limits.
    /// </summary>
    public class TestDataDetail
    {
        public int Id { get; set; }
        public int TestDataId { get; set; } // 关联 TestData 的 id
        public int TestNumber { get; set; }
        public int TestTime { get; set; }
        public string TestItem { get; set; }
        public string LowerLimit { get; set; }
        public string UpperLimit { get; set; }
        public string ValueUnit { get; set; }
        public string TestValue { get; set; }
        public string TestResult { get; set; }
    }
}
