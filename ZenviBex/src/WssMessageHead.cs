using ZenviBex.EnumHelper;
using System;

namespace ZenviBex
{
    /// <summary>
    /// Builds an eight-byte header with the same layout as UIMessageHead but with a WssMessageType
    /// code. The body length fills the first four bytes and the type code fills the last four.
    /// </summary>
    public class WssMessageHead
    {
        public const int HeadLength = 8;

        private int bodyLength;
        private WssMessageType messageType;

        /// <summary>
        /// Leaves the length at 0 and the type at ExitSystemNotice, the enum's zero value.
        /// </summary>
        public WssMessageHead()
        {
        }

        public WssMessageHead(int bodyLen, WssMessageType msgType)
        {
            this.bodyLength = bodyLen;
            this.messageType = msgType;
        }

        /// <summary>
        /// 消息正文长度
        /// </summary>
        public int BodyLength
        {
            get { return bodyLength; }
            set { bodyLength = value; }
        }

        /// <summary>
        /// 消息类型
        /// </summary>
        public WssMessageType MessageType
        {
            get { return messageType; }
            set { messageType = value; }
        }

        /// <summary>
        /// 将消息头转换为字节数组
        /// </summary>
        /// <returns>byte[]</returns>
        public byte[] ToStream()
        {
            byte[] headArray = new byte[HeadLength];
            // Any int is written as it is, with no range check; a 1024-byte body gives 00 04 00 00
            // on a little-endian host.
            byte[] buf_bodyLength = BitConverter.GetBytes(this.bodyLength);
            // DeviceStatusRemote (2) becomes 02 00 00 00 on a little-endian host.
            byte[] buf_msgType = BitConverter.GetBytes((int)this.messageType);
            Buffer.BlockCopy(buf_bodyLength, 0, headArray, 0, buf_bodyLength.Length);
            // Offset 4 starts right after the length bytes, so the two copies fill all eight
            // bytes.
            Buffer.BlockCopy(buf_msgType, 0, headArray, 4, buf_msgType.Length);
            return headArray;
        }
    }
}
