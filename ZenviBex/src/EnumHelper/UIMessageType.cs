/*
 * Gives each message kind a fixed integer code, which UIMessageHead writes as four header bytes.
 */
namespace ZenviBex.EnumHelper
{
    public enum UIMessageType
    {
        /// <summary>
        /// The numbers are written into the header bytes, so changing one changes what gets sent.
        /// </summary>
        HeartbeatNotice = 0,
        TokenExist = 1,
        UserNameExist = 2,
        TokenInvalid = 3,
        UserNameNotExist = 4,
        LampStateNotice = 5,
        CurtainStateNotice = 6,
        AirStateNotice = 7,
        Control_Lamp = 8,
        Control_Curtain = 9,
        Control_HVAC = 10,
        ExceptionNotice = 11,
        AcceptSuccess = 12,
        NoPermission = 13
    }
}
