using System;

namespace ZHBaseCore.ZHTestDatabase.Models
{
    /// <summary>
    /// 上传队列模型
    /// </summary>
    public class UploadQueue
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
        /// 创建时间
        /// </summary>
        public DateTime CreateTime { get; set; }
    }
}
