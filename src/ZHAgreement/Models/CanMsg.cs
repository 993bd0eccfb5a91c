/*
 * Holds one CAN frame: the identifier, the payload bytes, their length and whether the identifier
 * is extended.
 */
using System.ComponentModel.DataAnnotations;

namespace ZHBaseCore.ZHAgreement.Models
{
    public class CanMsg
    {
        // 构造函数：传参数初始化所有属性
        public CanMsg(uint id, byte[] data, byte dataLength, bool isExtended)
        {
            Id = id;
            Data = data;
            DataLength = dataLength;
            IsExtended = isExtended;
        }
        public uint Id { get; set; }
        /// <summary>
        /// MaxLength is metadata only; it is checked only when DataAnnotations validation runs, not
        /// by the constructor or setter.
        /// </summary>
        [MaxLength(8)]
        public byte[] Data { get; set; }
        public byte DataLength { get; set; }
        public bool IsExtended { get; set; } // false: 11-bit ID, true: 29-bit ID
    }
}
