using System;

namespace ZHBaseCore.ZHTestDatabase.Models
{
    /// <summary>
    /// 上传结果模型
    /// </summary>
    public class UploadResult
    {
        /// <summary>
        /// ID
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// 产品ID
        /// </summary>
        public int ProductId { get; set; }

        /// <summary>
        /// 测试数据ID
        /// </summary>
        public int TestDataId { get; set; }

        /// <summary>
        /// 上传时间
        /// </summary>
        public DateTime UploadTime { get; set; }
    }
}
