/*
 * Splits one byte into eight flags, ordered by the chosen direction.
 */
namespace ZHBaseCore.ZHAgreement.Helpers
{
    public partial class CanMsgConvert
    {
        /// <summary>
        /// 将字节转换为8位布尔数组
        /// </summary>
        /// <param name="byteValue">输入字节值（0-255）</param>
        /// <param name="isLittleEndian">输出顺序：true=低位在前，false=高位在前</param>
        /// <returns>8位的bool数组（true表示该位为1）</returns>
        public static bool[] ByteToBooleanArray(byte byteValue, bool isLittleEndian = false)
        {
            bool[] bits = new bool[8];
            for (int i = 0; i < 8; i++)
            {
                // Index 0 holds bit 0 when little-endian and bit 7 otherwise; 0x85 gives
                // 1,0,0,0,0,1,0,1 high bit first.
                int bit = isLittleEndian ? i : 7 - i;
                bits[i] = ((byteValue >> bit) & 1) == 1;
            }
            return bits;
        }
    }
}
