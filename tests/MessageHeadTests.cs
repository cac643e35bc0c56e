/*
 * Checks that both message heads serialize to eight bytes: a four-byte little-endian length
 * followed by a four-byte message type.
 */
using Xunit;
using ZenviBex;
using ZenviBex.EnumHelper;

namespace Tests
{
    public class MessageHeadTests
    {
        [Fact]
        public void UI_Head_Has_Length_Then_Type()
        {
            // 300 is 0x012C, so the length bytes are 2C 01 00 00, followed by 13 for NoPermission.
            Assert.Equal(new byte[] { 0x2C, 0x01, 0, 0, 13, 0, 0, 0 }, new UIMessageHead(300, UIMessageType.NoPermission).ToStream());
        }

        [Fact]
        public void Wss_Head_Has_Length_Then_Type()
        {
            Assert.Equal(new byte[] { 5, 0, 0, 0, 2, 0, 0, 0 }, new WssMessageHead(5, WssMessageType.DeviceStatusRemote).ToStream());
        }
    }
}
