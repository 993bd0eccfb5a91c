using System.Collections.Generic;

namespace ZHBaseCore.ZHTestDatabase.Models
{
    /// <summary>
    /// 产品与测试数据关联模型
    /// </summary>
    public class TestProductWithData
    {
        /// <summary>
        /// 产品信息
        /// </summary>
        public TestProduct Product { get; set; }

        /// <summary>
        /// 测试数据列表
        /// </summary>
        public List<TestDataWithDetails> TestDatas { get; set; }
    }
}
