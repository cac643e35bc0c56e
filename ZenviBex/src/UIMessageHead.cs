/*
 * Builds the eight-byte header sent before a message body, holding the body length and then the
 * message type, each as a four-byte int. Set both values through the constructor or the properties
 * before calling ToStream. Each call to ToStream returns a new array.
 */
using ZenviBex.EnumHelper;
using System;

namespace ZenviBex
{
    public class UIMessageHead
    {
        /// <summary>
        /// Two four-byte ints: the length fills bytes 0 to 3 and the type fills bytes 4 to 7.
        /// </summary>
        public const int HeadLength = 8;

        private int bodyLength;
        private UIMessageType messageType;

        /// <summary>
        /// Leaves the length at 0 and the type at HeartbeatNotice, the enum's zero value.
        /// </summary>
        public UIMessageHead()
        {
        }

        public UIMessageHead(int bodyLen, UIMessageType msgType)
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
        public UIMessageType MessageType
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
            // BitConverter uses the host's byte order, so on a little-endian machine a length of
            // 300 becomes 2C 01 00 00.
            byte[] buf_bodyLength = BitConverter.GetBytes(this.bodyLength);
            // The cast makes the type take exactly four bytes; TokenInvalid (3) becomes 03 00 00
            // 00.
            byte[] buf_msgType = BitConverter.GetBytes((int)this.messageType);
            Buffer.BlockCopy(buf_bodyLength, 0, headArray, 0, buf_bodyLength.Length);
            Buffer.BlockCopy(buf_msgType, 0, headArray, 4, buf_msgType.Length);
            return headArray;
        }
    }
}
