using ObleTia;
using RENVETOApiEntity.EnumEntity;
using System;
using ZenviBex;
using ZenviBex.ContractDataEntity;
using ZenviBex.EnumHelper;

namespace Example
{
    /// <summary>
    /// Decodes a device frame, caches a contract object in Redis (redis-server must be running),
    /// and builds the UI message head for it.
    /// </summary>
    public class Program
    {
        public static void Main(string[] args)
        {
            // target address byte, device byte, state byte, room temperature (float, little-endian)
            byte[] frame = { 0x5B, 0x07, 0xA5, 0x00, 0x00, 0xBC, 0x41 };
            Console.WriteLine("Frame:        " + CommonFuntion.Change_Bytes_ToString(frame));
            Console.WriteLine("Target addr:  " + CommonFuntion.GetAddrByByte(frame[0], frame[1]));
            Console.WriteLine("State bit 0:  " + CommonFuntion.Get_Bit_Value_WithPosition(frame[2], EnumBitSeq.Bit0));
            Console.WriteLine("Room temp:    " + CommonFuntion.ConverBytesToRoomTemp(frame[3..7]));

            var monitor = new ProjectMonitorServerObject { RENVETOAccount = "demo", ProjectName = "Lobby", PCMachineCode = "PC-01" };
            RedisKeyTool.Set("example:monitor", monitor);
            var cached = RedisKeyTool.Get<ProjectMonitorServerObject>("example:monitor");
            Console.WriteLine("From Redis:   " + cached.ProjectName + " on " + cached.PCMachineCode);

            string json = JsonHelp.SerializeObject(cached);
            byte[] head = new UIMessageHead(JsonHelp.StringToByte(json).Length, UIMessageType.LampStateNotice).ToStream();
            Console.WriteLine("UI head:      " + CommonFuntion.Change_Bytes_ToString(head) + "for " + json);
        }
    }
}
