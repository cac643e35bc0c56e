/*
 * Turns raw protocol bytes into numbers, hex text and dotted addresses. Hex text comes from
 * Ten2Hex, which builds its digits with tenValue2Char, and Hex2Ten goes the other way through
 * HexChar2Value. Change_Bytes_ToString runs each byte through Ten2Hex to print a frame.
 * GetAddrByByte and GetSourceAddrByByte split their first byte with the ShowFeedBack and
 * ShowSourcAddress helpers, and the get* helpers do similar splits with masks and shifts. Every
 * member is static and they share no state, so they can be called in any order.
 */
using RENVETOApiEntity.EnumEntity;
using System;

namespace ObleTia
{
    public class CommonFuntion
    {
        /// <summary>
        /// inputValue 输入值
        /// position：输入值
        /// </summary>
        /// <param name="inputValue"></param>
        /// <param name="position"></param>
        /// <returns></returns>
        public static byte Get_Bit_Value_WithPosition(byte inputValue, EnumBitSeq position)
        {
            // Peels the byte off bit by bit from the least significant end, so index 0 holds bit 0
            // and index 7 holds the top bit. The enum's integer value is used directly as that
            // index and must lie in 0..7, or the array access throws. The result is always 0 or 1;
            // for example, 0x06 with position value 1 gives 1.
            byte[] bit8Value = new byte[8];
            for (int i = 0; i < 8; i++)
            {
                bit8Value[i] = (byte)(inputValue & 0x01);
                inputValue = (byte)(inputValue >> 1);
            }
            return bit8Value[(int)position];
        }

        /// <summary>
        /// 高字节和低字节组成一个int数
        /// </summary>
        /// <param name="hightByte"></param>
        /// <param name="lowByte"></param>
        /// <returns></returns>
        public static int Combine_HightByte_LowByte_To_Int(byte hightByte,byte lowByte)
        {
            // The high byte fills bits 8..15 and the low byte fills bits 0..7, so 0x12 and 0x34
            // give 0x1234 = 4660. The result always lies in 0..65535.
            int value = (hightByte << 8) | lowByte;
            return value;
        }

        /// <summary>
        /// 字节流转换成字符串，
        /// 格式：  10 20 44
        /// </summary>
        /// <param name="appendUseDatas"></param>
        /// <returns></returns>
        public static string Change_Bytes_ToString(byte[] appendUseDatas)
        {
            string str = string.Empty;
            // Null or empty input returns an empty string. Each byte becomes two upper-case hex
            // digits plus a space, so {10, 32, 68} gives "0A 20 44 " with a trailing space.
            if (appendUseDatas != null && appendUseDatas.Length > 0)
            {
                for (int i = 0; i < appendUseDatas.Length; i++)
                {
                    // PadLeft gives single-digit values a leading zero, so 10 becomes "A" and then
                    // "0A", and 0 becomes "0" and then "00".
                    str += Ten2Hex(appendUseDatas[i].ToString()).PadLeft(2, '0') + " ";
                }
            }
            return str;
        }
        /// <summary>
        /// 10进制转化为16进制
        /// </summary>
        /// <param name="ten">必须为正整数</param>
        /// <returns></returns>
        public static string Ten2Hex(string ten)
        {
            // The text must parse as a non-negative whole number, or Convert.ToUInt64 throws.
            ulong num = System.Convert.ToUInt64(ten);
            ulong a, b;
            string str = "";
            // Each pass divides by 16 and prepends the remainder as a digit, stopping once the
            // quotient is below 16. For 255 the remainder 15 gives "F" and 15 is left over; for 16
            // the remainder 0 gives "0" and 1 is left over. Because the body always runs once, 0
            // yields "0".
            do
            {
                a = (ulong)Math.Floor((decimal)(num / 16));//商
                b = num % 16;//余数
                str = tenValue2Char(b) + str;
                num = a;
            }
            while (num >= 16);
            // The leftover quotient becomes the leading digit, so 255 ends as "FF" and 16 as "10".
            // It is skipped when zero, so 5 returns "5" rather than "05".
            if (num != 0) str = tenValue2Char(num) + str;
            return str;
        }
        /// <summary>
        /// 16进制转化为10进制
        /// </summary>
        /// <param name="hex"></param>
        /// <returns></returns>
        public static string Hex2Ten(string hex)
        {
            int num = 0;
            // j starts at the highest place value and drops by one per character, so "1F" sums
            // 1×16 + 15×1 = 31. Characters that are not hex digits count as 0.
            for (int i = 0, j = hex.Length - 1; i < hex.Length; i++)
            {
                num += HexChar2Value(hex.Substring(i, 1)) * (int)Math.Pow(16, j);
                j -= 1;
            }
            return num.ToString();
        }
        /// <summary>
        /// Maps one hex character of either case to 0..15, and anything else to 0.
        /// </summary>
        private static int HexChar2Value(string hexChar)
        {
            switch (hexChar)
            {
                case "0": return System.Convert.ToInt32(hexChar); break;
                case "1": return System.Convert.ToInt32(hexChar); break;
                case "2": return System.Convert.ToInt32(hexChar); break;
                case "3": return System.Convert.ToInt32(hexChar); break;
                case "4": return System.Convert.ToInt32(hexChar); break;
                case "5": return System.Convert.ToInt32(hexChar); break;
                case "6": return System.Convert.ToInt32(hexChar); break;
                case "7": return System.Convert.ToInt32(hexChar); break;
                case "8": return System.Convert.ToInt32(hexChar); break;
                case "9": return System.Convert.ToInt32(hexChar); break;
                case "a": return 10; break;
                case "A": return 10; break;
                case "b": return 11; break;
                case "B": return 11; break;
                case "c": return 12; break;
                case "C": return 12; break;
                case "d": return 13; break;
                case "D": return 13; break;
                case "e": return 14; break;
                case "E": return 14; break;
                case "f": return 15; break;
                case "F": return 15; break;
                default: return 0;
            }
        }
        /// <summary>
        /// Maps 0..15 to a single upper-case hex digit and returns an empty string above 15.
        /// Ten2Hex only passes remainders and quotients below 16.
        /// </summary>
        private static string tenValue2Char(ulong ten)
        {
            switch (ten)
            {
                case 0: return ten.ToString(); break;
                case 1: return ten.ToString(); break;
                case 2: return ten.ToString(); break;
                case 3: return ten.ToString(); break;
                case 4: return ten.ToString(); break;
                case 5: return ten.ToString(); break;
                case 6: return ten.ToString(); break;
                case 7: return ten.ToString(); break;
                case 8: return ten.ToString(); break;
                case 9: return ten.ToString(); break;
                case 10: return "A"; break;
                case 11: return "B"; break;
                case 12: return "C"; break;
                case 13: return "D"; break;
                case 14: return "E"; break;
                case 15: return "F"; break;
                default: return "";
            }

        }

        /// <summary>
        /// 显示反馈 前五位 
        /// </summary>
        /// <param name="inputValue"></param>
        /// <returns></returns>
        public static int ShowFeedBack_Hight5(int inputValue)
        {
            try
            {
                // The binary text is padded to 8 characters and its first five are kept, which for
                // 0..255 equals the top five bits. For example, 0xAB is "10101011" and gives
                // "10101" = 21. Inputs above 255, or negative ones, produce longer text, so those
                // five characters come from a wider number. On an exception 0xFF is returned, a
                // value no five-bit field can equal.
                string bit8Value = Convert.ToString(inputValue, 2).PadLeft(8, '0');
                bit8Value = bit8Value.Substring(0, 5);
                return Convert.ToInt32(bit8Value, 2);
            }
            catch (Exception)
            {
                return 0xFF;
            }
        }
        /// <summary>
        /// 显示反馈 低三位 
        /// </summary>
        /// <param name="inputValue"></param>
        /// <returns></returns>
        public static int ShowFeedBack_Low3(int inputValue)
        {
            try
            {
                // Keeps the last three binary characters, which is value & 7 for non-negative
                // input, so 0xAB gives "011" = 3. 0xFF marks an exception.
                string bit8Value = Convert.ToString(inputValue, 2).PadLeft(8, '0');
                bit8Value = bit8Value.Substring(bit8Value.Length - 3);
                return Convert.ToInt32(bit8Value, 2);
            }
            catch (Exception)
            {
                return 0xFF;
            }
        }

        /// <summary>
        /// 由byte数组获得目标地址:1.2.3
        /// </summary>
        /// <param name="firstByte"></param>
        /// <param name="secondByte"></param>
        /// <returns></returns>
        public static string GetAddrByByte(byte firstByte, byte secondByte)
        {
            // Splits the first byte 5/3 and appends the second byte in decimal, so 0xAB and 7 give
            // "21.3.7".
            return ShowFeedBack_Hight5(firstByte).ToString() + "." +
                ShowFeedBack_Low3(firstByte).ToString() + "." + secondByte.ToString();
        }
        /// <summary>
        /// 由byte数组获得源地址:1.2.3
        /// </summary>
        /// <param name="firstByte"></param>
        /// <param name="secondByte"></param>
        /// <returns></returns>
        public static string GetSourceAddrByByte(byte firstByte, byte secondByte)
        {
            // Splits the first byte 4/4 instead of 5/3, so 0xAB and 7 give "10.11.7".
            return ShowSourcAddress_Hight4(firstByte).ToString() + "." +
                ShowSourcAddress_Low4(firstByte).ToString() + "." + secondByte.ToString();
        }
        public static int ShowSourcAddress_Hight4(int inputValue)
        {
            try
            {
                // Keeps the top four of the eight padded binary characters, so 0xAB gives "1010" =
                // 10. 0xFF marks an exception.
                string bit8Value = Convert.ToString(inputValue, 2).PadLeft(8, '0');
                bit8Value = bit8Value.Substring(0, 4);
                return Convert.ToInt32(bit8Value, 2);
            }
            catch (Exception)
            {
                return 0xFF;
            }
        }
        public static int ShowSourcAddress_Low4(int inputValue)
        {
            try
            {
                // Keeps the last four binary characters, which is value & 0x0F for non-negative
                // input, so 0xAB gives 11.
                string bit8Value = Convert.ToString(inputValue, 2).PadLeft(8, '0');
                bit8Value = bit8Value.Substring(bit8Value.Length - 4);
                return Convert.ToInt32(bit8Value, 2);
            }
            catch (Exception)
            {
                return 0xFF;
            }
        }
        /// <summary>
        /// 比较字节数组是否相同
        /// </summary>
        /// <param name="bt1"></param>
        /// <param name="bt2"></param>
        /// <returns></returns>
        public static bool CompareArray(byte[] bt1, byte[] bt2)
        {
            // Both arrays must be non-null, since Length is read first. Different lengths return
            // false at once; otherwise the first differing byte ends the scan, and two empty
            // arrays compare equal.
            int length1 = bt1.Length;
            int length2 = bt2.Length;
            if (length1 != length2)
            {
                return false;
            }
            else
            {
                for (int i = 0; i < length1; i++)
                {
                    if (bt1[i] != bt2[i]) return false;
                }
                return true;
            }
        }

        /// <summary>
        /// float类型
        /// 浮点型
        /// bytesFour:4byte,小端模式
        /// </summary>
        /// <param name="bytesFour"></param>
        /// <returns></returns>
        public static float ConverBytesToRoomTemp(byte[] bytesFour)
        {
            // Null, or any length other than 4, returns 0f, which callers cannot tell apart from a
            // real reading of zero. BitConverter reads in the machine's byte order, so on a
            // little-endian machine {0x00, 0x00, 0x80, 0x3F} gives 1.0.
            if (bytesFour == null || bytesFour.Length != 4)
                return 0f;
            float value = BitConverter.ToSingle(bytesFour, 0);
            return value;
        }
        /// <summary>
        /// 获取高数前4个值
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public static int getHeight4(byte data)
        {
            //获取高字节，舍弃低4位
            int height = (data & 0xF0) >> 4;
            // For 0xAB the mask leaves 0xA0, which shifted right by 4 gives 10. The result always
            // lies in 0..15.
            return height;
        }
        /// <summary>
        /// 获取高数后4个值
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public static int getLow4(byte data)
        {
            //获取低4位
            int low = (data&0x0F);
            // 0xAB gives 0x0B = 11. Together with getHeight4 the byte is rebuilt as high × 16 +
            // low.
            return low;
        }
        /// <summary>
        /// 获取高字节2位
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public static int getHeight2(byte data)
        {
            //获取高字节，舍弃低6位
            int height = (data & 0xC0) >> 6;
            // Only bits 6 and 7 survive, giving 0..3, so 0xAB = 10101011 gives 2.
            return height;
        }
        /// <summary>
        /// 获得后六位
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public static int getLow6(byte data)
        {
            //获取低6位
            int low = (data & 0x3F);
            // Keeps bits 0..5, giving 0..63, so 0xAB gives 0x2B = 43. getHeight2 × 64 + getLow6
            // rebuilds the byte.
            return low;
        }
    }
}
