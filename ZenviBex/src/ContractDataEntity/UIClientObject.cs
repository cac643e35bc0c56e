/*
 * Holds one connected client's state: its login name, user and session identifiers, token, login
 * time, last online-notice time and remote endpoint.
 */
using System;
using System.Net;

namespace ZenviBex.ContractDataEntity
{
    public class UIClientObject
    {
        public string LoginUserName { set; get; }
        public string LoginUserGuid { set; get; }
        public string LoginToken { set; get; }
        public string SessionGuid { set; get; }
        public DateTime ClientOnlineNotice { set; get; }
        /// <summary>
        /// IPEndPoint pairs the client's address with its port.
        /// </summary>
        public IPEndPoint ClientRemoteIPEndPoint { set; get; }
        public DateTime LoginTime { set; get; }
    }
}
