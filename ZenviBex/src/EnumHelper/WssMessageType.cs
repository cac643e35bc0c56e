/*
 * Gives each message code that WssMessageHead writes into its header.
 */
namespace ZenviBex.EnumHelper
{
    public enum WssMessageType
    {
        ExitSystemNotice = 0,
        DeviceRemoteControl = 1,
        DeviceStatusRemote = 2
    }
}
