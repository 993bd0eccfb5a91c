/*
 * Pins down the conversion helpers: bit order, splitting and padding of number strings, hex
 * formatting, nibble splitting and how enum descriptions are read.
 */
using ZHBaseCore.Expand;
using ZHBaseCore.ZHAgreement.Helpers;
using ZHBaseCore.ZHTestDatabase;
using Xunit;

namespace ZHBaseCore.Tests
{
    public class CanMsgConvertTests
    {
        [Theory]
        [InlineData(true, new[] { 1, 0, 1, 0, 0, 0, 0, 1 })]
        [InlineData(false, new[] { 1, 0, 0, 0, 0, 1, 0, 1 })]
        public void ByteToBinaryArray_FollowsBitOrder(bool isLittleEndian, int[] expected)
        {
            // 0x85 is 10000101, so low-bit-first yields 1,0,1,0,0,0,0,1 and high-bit-first yields
            // the reverse.
            Assert.Equal(expected, CanMsgConvert.ByteToBinaryArray(0x85, isLittleEndian));
        }

        [Fact]
        public void StringToBinaryArray_ParsesInBaseAndPutsHighBitFirst()
        {
            Assert.Equal(new[] { 1, 0, 0, 0, 0, 1, 0, 1 }, CanMsgConvert.StringToBinaryArray("85", 16));
        }

        [Fact]
        public void StringToByteArray_SplitsPadsAndTruncates()
        {
            Assert.Equal(new byte[] { 0x0A, 0x1B, 0, 0, 0, 0, 0, 0 }, CanMsgConvert.StringToByteArray("0A1B", 2, 16));
            // Pieces are parsed in the given base and the last argument sets the output length:
            // three values are cut to two here, two values are padded to four on the next line,
            // and the length is eight by default.
            Assert.Equal(new byte[] { 1, 2 }, CanMsgConvert.StringToByteArray("010203", 2, 10, 2));
            Assert.Equal(new byte[] { 10, 255, 0, 0 }, CanMsgConvert.StringToByteArray("10,255", ',', 10, 4));
            Assert.Equal(new[] { "AB", "CD", "E" }, CanMsgConvert.SplitStringIntoPairs("ABCDE", 2));
            Assert.Empty(CanMsgConvert.SplitStringIntoPairs("", 2));
        }

        [Fact]
        public void HexAndNibbles_FormatBytes()
        {
            // A requested length past the array is clipped to its two bytes, and each byte is
            // followed by the separator.
            Assert.Equal("0A FF ", CanMsgConvert.ByteArrayToHexString(new byte[] { 0x0A, 0xFF }, 5, " "));
            Assert.Equal(new[] { "0A" }, CanMsgConvert.ByteArrayToHexStringArray(new byte[] { 0x0A, 0xFF }, 1));
            Assert.Equal(((byte)0x0A, (byte)0x07), CanMsgConvert.ExtractHighAndLowNibbles(0xA7));
        }

        [Theory]
        [InlineData(DbResponseCode.QueryFailed, "查询数据失败")]
        [InlineData((DbResponseCode)12345, "12345")]
        public void GetDescription_ReadsDescriptionAttribute(DbResponseCode code, string expected)
        {
            // A value with no enum member falls back to its number as text.
            Assert.Equal(expected, code.GetDescription());
        }
    }
}
