/*
 * Models a login reply: a success flag, a message, and a result holding the user name, the login
 * time and a token string with its expiry.
 */
using System;

namespace AutoUpgrade.Entities
{
    public class LoginResp
    {
        public bool Successed { get; set; }

        public string Message { get; set; }

        public LogResult Result { get; set; }
    }

    public class LogResult {
        public string UserName { get; set; }

        public DateTime LoginTime { get; set; }

        public TnToken TnToken { get; set; }
    }

    public class TnToken
    {
        public string TokenStr { get; set; }

        public DateTime Expires { get; set; }
    }
}
