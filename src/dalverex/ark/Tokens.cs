using System;

namespace dalverex.ark {
    /// <summary>
    /// The device's login to the account service: the key and version it signs with, the ids it
    /// got, and the social settings it logs in through. Valid until Expire seconds after Update.
    /// </summary>
    public class LoginToken {
        public string ID = string.Empty;
        public string CachedID = string.Empty;
        public string DevID = string.Empty;
        public string BoundInfo = string.Empty;
        public string MAC = string.Empty;
        public string IDFV = string.Empty;
        public string Key = string.Empty;
        public string Version = string.Empty;
        /// <summary>Seconds from the last Update.</summary>
        public uint Expire;
        public bool IsLogging;
        public SocialSettings SNSettings = new SocialSettings();
        private DateTime m_cUpdated = DateTime.MinValue;

        public void Update() {
            m_cUpdated = DateTime.UtcNow;
        }

        public bool IsValid() {
            return !string.IsNullOrEmpty(Key) && DateTime.UtcNow < m_cUpdated.AddSeconds(Expire);
        }

        public bool IsLoginWithSocialNetwork() {
            return SNSettings != null && SNSettings.BindingFlag != SocialNetworks.NONE;
        }

        public void Reset() {
            ID = string.Empty;
            DevID = string.Empty;
            BoundInfo = string.Empty;
            Key = string.Empty;
            Version = string.Empty;
            Expire = 0;
            IsLogging = false;
            m_cUpdated = DateTime.MinValue;
        }
    }

    /// <summary>
    /// The game server's access granted by a login: id, token and key version. Valid until Expire
    /// seconds after Update.
    /// </summary>
    public class AccessToken {
        public string ID = string.Empty;
        public string Token = string.Empty;
        public string Version = string.Empty;
        public string BindMacAddress = string.Empty;
        /// <summary>Seconds from the last Update.</summary>
        public uint Expire;
        private DateTime m_cUpdated = DateTime.MinValue;

        public void Update() {
            m_cUpdated = DateTime.UtcNow;
        }

        public bool IsValid() {
            return !string.IsNullOrEmpty(Token) && DateTime.UtcNow < m_cUpdated.AddSeconds(Expire);
        }

        public void Reset() {
            ID = string.Empty;
            Token = string.Empty;
            Version = string.Empty;
            Expire = 0;
            m_cUpdated = DateTime.MinValue;
        }
    }
}
