namespace ZHBaseCore.ZHTestDatabase.Models
{
    /// <summary>
    /// 产品查询条件模型
    /// </summary>
    public class TestProductQuery
    {
        /// <summary>
        /// 产品序列号（模糊查询）
        /// </summary>
        public string SerialNumber { get; set; } = "";

        /// <summary>
        /// 每页大小
        /// </summary>
        public int PageSize { get; set; } = 20;

        /// <summary>
        /// 当前页码
        /// </summary>
        public int PageIndex { get; set; } = 1;
    }
}
