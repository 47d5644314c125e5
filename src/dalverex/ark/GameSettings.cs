/*
 * Holds the settings for three servers, each with a host, port and protocol, along with the
 * timeout and re-login timing and two device identifiers. Every field is public and starts as an
 * empty string or zero, except the protocols, which start at HTTP. Clone gives a field-by-field
 * copy, and Reset puts every field back to the value a new instance has.
 */
using System;

namespace dalverex.ark {
    /// <summary>The addresses and timing a ServerAgent starts up with.</summary>
    public class GameSettings : ICloneable {
        public string GameCode = string.Empty;
        public string GameAppSecret = string.Empty;
        public string ArkHost = string.Empty;
        public ushort ArkPort;
        public Protocols ArkProtocol = Protocols.HTTP;
        public string GameHost = string.Empty;
        public ushort GamePort;
        public Protocols GameProtocol = Protocols.HTTP;
        public string ErrLogHost = string.Empty;
        public ushort ErrLogPort;
        public Protocols ErrLogProtocol = Protocols.HTTP;
        /// <summary>Seconds.</summary>
        public int ConnectTimeout;
        /// <summary>Seconds.</summary>
        public int TransferTimeout;
        /// <summary>0 or less: unlimited.</summary>
        public int ReLoginTimes;
        /// <summary>Seconds.</summary>
        public int ReLoginInterval;
        /// <summary>Milliseconds.</summary>
        public uint LoginInterval;
        public string MacAddress = string.Empty;
        public string IDFV = string.Empty;

        /// <summary>
        /// A memberwise copy is enough here, because every field is a string or a number. Strings
        /// cannot be changed in place, so later changes to the copy never show up in the original.
        /// </summary>
        public object Clone() {
            return this.MemberwiseClone();
        }

        public void Reset() {
            // Reads each default from a fresh instance, so the defaults are written only once, in
            // the field initializers. Any field without its own line below keeps its current value
            // through Reset.
            GameSettings cEmpty = new GameSettings();
            GameCode = cEmpty.GameCode;
            GameAppSecret = cEmpty.GameAppSecret;
            ArkHost = cEmpty.ArkHost;
            ArkPort = cEmpty.ArkPort;
            ArkProtocol = cEmpty.ArkProtocol;
            GameHost = cEmpty.GameHost;
            GamePort = cEmpty.GamePort;
            GameProtocol = cEmpty.GameProtocol;
            ErrLogHost = cEmpty.ErrLogHost;
            ErrLogPort = cEmpty.ErrLogPort;
            ErrLogProtocol = cEmpty.ErrLogProtocol;
            ConnectTimeout = cEmpty.ConnectTimeout;
            TransferTimeout = cEmpty.TransferTimeout;
            ReLoginTimes = cEmpty.ReLoginTimes;
            ReLoginInterval = cEmpty.ReLoginInterval;
            LoginInterval = cEmpty.LoginInterval;
            MacAddress = cEmpty.MacAddress;
            IDFV = cEmpty.IDFV;
        }
    }
}
