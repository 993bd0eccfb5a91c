using System.Collections.Generic;

namespace ZHBaseCore.ZHTestDatabase.Models
{
    /// <summary>
    /// 测试数据（含详情）模型
    /// </summary>
    public class TestDataWithDetails
    {
        /// <summary>
        /// 是否已上传
        /// </summary>
        public bool IsUploaded { get; set; }

        /// <summary>
        /// 测试数据
        /// </summary>
        public TestData MainData { get; set; }

        /// <summary>
        /// 详情列表
        /// </summary>
        public List<TestDataDetail> Details { get; set; } = new List<TestDataDetail>();
    }
}
