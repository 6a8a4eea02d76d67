/*
 * Response envelope for a login, whose aData object holds user, session and connection values
 * bound by field name.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace TalvoFen.Classes
{
    public class LoginInfo
    {
        public bool success;
        public LoginInfoData aData;
        public string msg;
        public string execTime;
        public string dateTime;
    }
    public class LoginInfoData
    {
        public string userId;
        public string userUniqueId;
        public string seqNo;
        public string userType;
        public string userApp;
        public string statusId;
        public string promptId;
        public string promptMsg;
        public List<string> aClients;
        public string mktStat;
        /// <summary>
        /// pingSec, timeLimit and sessionValidity are plain ints; the class itself holds no timer
        /// or expiry logic.
        /// </summary>
        public int pingSec;
        public int timeLimit;
        /// <summary>
        /// Ports arrive as a list of strings and socketServerAddr as a raw string, so callers must
        /// parse them before opening connections.
        /// </summary>
        public List<string> aLsnrPorts;
        public string socketServerAddr;
        public int sessionValidity;
        public string scHash;
        public string op;
        public string serverName;
        public string isMdi;
    }
}
