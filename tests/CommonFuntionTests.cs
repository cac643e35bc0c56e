/*
 * Checks the CommonFuntion helpers against hand-worked values for bit extraction, hex text, bus
 * address splitting, array comparison and the little-endian float reading.
 */
using ObleTia;
using RENVETOApiEntity.EnumEntity;
using Xunit;

namespace Tests
{
    public class CommonFuntionTests
    {
        [Fact]
        public void Bit_Fields_Come_From_The_Named_Bits()
        {
            // 0xA5 is 1010 0101, so reading from Bit0 upward gives 1,0,1,0,0,1,0,1.
            byte[] expected = { 1, 0, 1, 0, 0, 1, 0, 1 };
            for (int i = 0; i < 8; i++)
            {
                Assert.Equal(expected[i], CommonFuntion.Get_Bit_Value_WithPosition(0xA5, (EnumBitSeq)i));
            }
            Assert.Equal(0xA, CommonFuntion.getHeight4(0xA5));
            Assert.Equal(0x5, CommonFuntion.getLow4(0xA5));
            // The top two bits of 1010 0101 are 10, which is 2, and the low six bits 100101 make
            // 0x25.
            Assert.Equal(2, CommonFuntion.getHeight2(0xA5));
            Assert.Equal(0x25, CommonFuntion.getLow6(0xA5));
            // The first argument is the high byte: 0x12 * 256 + 0xA5 = 0x12A5.
            Assert.Equal(0x12A5, CommonFuntion.Combine_HightByte_LowByte_To_Int(0x12, 0xA5));
        }

        [Fact]
        public void Hex_Text_Converts_Both_Ways()
        {
            // Each byte becomes two uppercase hex digits followed by a space, including the last
            // one.
            Assert.Equal("00 0A 14 FF ", CommonFuntion.Change_Bytes_ToString(new byte[] { 0x00, 0x0A, 0x14, 0xFF }));
            Assert.Equal(string.Empty, CommonFuntion.Change_Bytes_ToString(null));
            Assert.Equal("100", CommonFuntion.Ten2Hex("256"));
            // Mixed-case hex digits are accepted: fFf is 15*256 + 15*16 + 15 = 4095.
            Assert.Equal("4095", CommonFuntion.Hex2Ten("fFf"));
        }

        [Fact]
        public void Bus_Addresses_Split_Target_5_3_And_Source_4_4()
        {
            // 0x5B = 01011 011 = 0101 1011
            Assert.Equal("11.3.7", CommonFuntion.GetAddrByByte(0x5B, 7));
            // The source address uses the high nibble (5), then the low nibble (11), then the
            // device byte.
            Assert.Equal("5.11.7", CommonFuntion.GetSourceAddrByByte(0x5B, 7));
        }

        [Fact]
        public void Byte_Values_Compare_By_Content_And_Read_Little_Endian_Float()
        {
            Assert.True(CommonFuntion.CompareArray(new byte[] { 1, 2 }, new byte[] { 1, 2 }));
            Assert.False(CommonFuntion.CompareArray(new byte[] { 1, 2 }, new byte[] { 1, 3 }));
            Assert.False(CommonFuntion.CompareArray(new byte[] { 1, 2 }, new byte[] { 1, 2, 3 }));
            Assert.Equal(23.5f, CommonFuntion.ConverBytesToRoomTemp(new byte[] { 0x00, 0x00, 0xBC, 0x41 }));
            // A length other than four gives 0 rather than an exception.
            Assert.Equal(0f, CommonFuntion.ConverBytesToRoomTemp(new byte[] { 0x00, 0xBC, 0x41 }));
        }
    }
}
