/*
 * Keeps the social network a login is bound to and that network's session. Clone gives a copy that
 * shares no session object with the original, and Reset goes back to NONE with an empty session.
 */
using System;

namespace dalverex.ark {
    /// <summary>The social account a login goes through, with its session.</summary>
    public class SocialSettings : ICloneable {
        public class SessionInfo {
            public string ID = string.Empty;
            public string Token = string.Empty;
            public uint Expire;
            public string AuthCode = string.Empty;
        }

        public SocialNetworks BindingFlag = SocialNetworks.NONE;
        public SessionInfo Session = new SessionInfo();

        public string GetSocialID() {
            return Session.ID;
        }

        public object Clone() {
            // Copies the session field by field into the new instance's own SessionInfo. A
            // memberwise copy would share one session object, so changing it on the copy would
            // also change this instance.
            SocialSettings cCopy = new SocialSettings();
            cCopy.BindingFlag = BindingFlag;
            cCopy.Session.ID = Session.ID;
            cCopy.Session.Token = Session.Token;
            cCopy.Session.Expire = Session.Expire;
            cCopy.Session.AuthCode = Session.AuthCode;
            return cCopy;
        }

        public void Reset() {
            BindingFlag = SocialNetworks.NONE;
            // Replaces the session object rather than clearing it, so any holder of the old
            // Session still sees its old values.
            Session = new SessionInfo();
        }
    }
}
