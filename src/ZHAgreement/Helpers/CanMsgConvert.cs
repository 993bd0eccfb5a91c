/*
 * Converts between text and CAN-style byte payloads. Strings are cut into fixed-width pieces or
 * split on a separator, then each piece is parsed in a given base into a zero-padded byte array.
 * Bytes are turned back into uppercase hex text, bit arrays or nibble pairs. SplitStringIntoPairs
 * feeds the width-based StringToByteArray, and StringToBinaryArray chains through
 * ByteToBinaryArray.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace ZHBaseCore.ZHAgreement.Helpers
{
    public partial class CanMsgConvert
    {
        /// <summary>
        /// 将字符串按指定长度分割为字符串数组
        /// </summary>
        /// <param name="input">输入字符串</param>
        /// <param name="partLength">每部分的长度</param>
        /// <returns>分割后的字符串数组，最后一部分可能不足指定长度</returns>
        public static string[] SplitStringIntoPairs(string input, int partLength)
        {
            // Null, empty or a non-positive width gives an empty array instead of throwing, so
            // StringToByteArray then returns an all-zero buffer.
            if (string.IsNullOrEmpty(input) || partLength <= 0)
                return new string[0];

            // Rounds up so a short tail still gets its own part: 9 characters at width 2 give
            // Ceiling(4.5) = 5 parts.
            int partCount = (int)Math.Ceiling(input.Length / (double)partLength);
            string[] result = new string[partCount];

            for (int i = 0; i < partCount; i++)
            {
                // Math.Min keeps the last Substring inside the string; for "123456789" at width 2
                // the final part is just "9".
                result[i] = input.Substring(i * partLength,
                    Math.Min(partLength, input.Length - i * partLength));
            }
            return result;
        }

        /// <summary>
        /// 将字符串按指定长度分割后转换为字节数组
        /// </summary>
        /// <param name="inputString"></param>
        /// <param name="partLength"></param>
        /// <param name="fromBase"></param>
        /// <param name="byteLength"></param>
        /// <returns></returns>
        public static byte[] StringToByteArray(string inputString, int partLength, int fromBase = 10, int byteLength = 8)
        {
            // Bytes not filled by parsed values stay zero, so "0A1B" at width 2 in base 16 gives
            // 0A 1B followed by six zero bytes.
            byte[] filledBytes = new byte[byteLength];

            // 提取字段值（按指定长度分割）
            string[] values = SplitStringIntoPairs(inputString, partLength);

            // 最多转换 byteLength 个值，超出部分丢弃，不足部分保留空值
            for (int i = 0; i < Math.Min(values.Length, byteLength); i++)
            {
                // Convert.ToByte accepts only base 2, 8, 10 or 16, and throws if a part is not
                // valid in that base or exceeds 255.
                filledBytes[i] = Convert.ToByte(values[i], fromBase);
            }

            return filledBytes;
        }

        /// <summary>
        /// 将带分隔符的字符串转换为字节数组
        /// </summary>
        /// <param name="inputString">输入字符串</param>
        /// <param name="separator">分隔符</param>
        /// <param name="fromBase">进制（默认10进制）</param>
        /// <param name="byteLength">输出字节数组长度（默认8）</param>
        /// <returns>字节数组（不足部分为空值）</returns>
        public static byte[] StringToByteArray(string inputString,  char separator, int fromBase = 10, int byteLength = 8)
        {
            // A null inputString throws at Split, whereas the width-based overload returns all
            // zeros for it.
            byte[] filledBytes = new byte[byteLength];

            // 提取字段值（按分隔符分割）
            string[] values = inputString.Split(separator);

            // 最多转换 byteLength 个值，超出部分丢弃，不足部分保留空值
            for (int i = 0; i < Math.Min(values.Length, byteLength); i++)
            {
                // Each field is parsed on its own, so "10,20" in base 10 sets bytes 0 and 1 to 10
                // and 20 and leaves the rest zero.
                filledBytes[i] = Convert.ToByte(values[i], fromBase);
            }

            return filledBytes;
        }



        /// <summary>
        /// 将 byte[] 转换为十六进制字符串
        /// </summary>
        /// <param name="bytes"></param>
        /// <param name="dataLen"></param>
        /// <returns></returns>
        public static string ByteArrayToHexString(byte[] bytes, int dataLen, string separator = "")
        {
            StringBuilder hex = new StringBuilder();
            // dataLen is clamped to the array length; zero or a negative value yields an empty
            // string.
            for (int i = 0; i < Math.Min(bytes.Length, dataLen); i++)
            {
                hex.Append(bytes[i].ToString("X2")); // "X2" 格式化为带前导零的十六进制，大写
                // The separator follows every byte, including the last, so {0x0A, 0xFF} with " "
                // becomes "0A FF ".
                hex.Append(separator);
            }
            return hex.ToString();
        }
        /// <summary>
        /// 将 byte[] 转换为十六进制字符串 “X2” 格式化为带前导零的十六进制，大写
        /// </summary>
        /// <param name="bytes"></param>
        /// <param name="dataLen"></param>
        /// <returns></returns>
        public static string[] ByteArrayToHexStringArray(byte[] bytes, int dataLen)
        {
            List<string> hexList = new List<string>();
            for (int i = 0; i < Math.Min(bytes.Length, dataLen); i++)
            {
                byte b = bytes[i];
                hexList.Add(b.ToString("X2")); // "X2" 格式化为带前导零的十六进制，大写
            }
            return hexList.ToArray();
        }

        /// <summary>
        /// 将普通字节（0-255）转换为8位二进制数组（高位在前或低位在前）
        /// </summary>
        /// <param name="byteValue">输入字节值（0-255）</param>
        /// <param name="isLittleEndian">输出顺序：true=低位在前（如[0,1,1,0.. ]），false=高位在前（如[1,0,1,1,..]）</param>
        /// <returns>8位的int数组（每个元素为0或1）</returns>
        public static int[] ByteToBinaryArray(byte byteValue, bool isLittleEndian = false)
        {
            // Maps each flag from ByteToBooleanArray to 1 or 0 in the same order, passing
            // isLittleEndian through.
            return ByteToBooleanArray(byteValue, isLittleEndian).Select(b => b ? 1 : 0).ToArray();
        }

        // 将指定进制的字符串转为字节，再转换为8位二进制数组（高位在前）
        public static int[] StringToBinaryArray(string hexString, int fromBase = 10)
        {
            // The text must parse to 0–255 in fromBase, or Convert.ToByte throws before any bits
            // are produced.
            byte byteValue = Convert.ToByte(hexString, fromBase);

            return ByteToBinaryArray(byteValue);
        }

        /// <summary>
        /// 提取字节的高位半部分和低位半部分（均为0-15范围内的数值）
        /// </summary>
        /// <param name="byteValue"></param>
        /// <returns></returns>
        public static (byte High, byte Low) ExtractHighAndLowNibbles(byte byteValue)
        {
            // 高位：右移 4 位（相当于取前 4 位）
            byte high = (byte)(byteValue >> 4);

            // 低位：与运算取后 4 位（0b00001111 作为掩码）
            byte low = (byte)(byteValue & 0x0F);

            // For 0xA7 this returns High = 10 and Low = 7.
            return (high, low);
        }
    }
}
