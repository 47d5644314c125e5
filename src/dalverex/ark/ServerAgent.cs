/*
 * Logs a device in to an account service over HTTP or HTTPS on a background thread, then posts
 * game commands to a game server and reports every outcome through events. Startup clones and
 * fills in the settings, turns the three hosts into base URLs and starts ThreadProc, which parks
 * on m_cReLoginSignal until Login or Send wakes it. DoLogin then runs GetToken and LoginWithID,
 * each of which waits on a request through SendBlocking. Send goes through SendNonBlocking and
 * OnGetResponseStream, whose callbacks run on thread pool threads. Token state is shared across
 * these threads under a lock on m_cTokenMutex, and Startup must come before Login or Send.
 */
using UnityEngine;
using System;
using System.IO;
using System.Net;
using System.Threading;
using System.Security;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Collections.Generic;
using MiniJSON;

namespace dalverex.ark {
    /// <summary>
    /// One instance owns one login thread, one cookie container and one pair of tokens. Public
    /// calls return quickly, and results arrive later through the events, often on worker threads
    /// rather than the caller's thread.
    /// </summary>
    public class ServerAgent {
        /// <summary>
        /// Never assigned in the code here, so it stays null.
        /// </summary>
        private WebService m_cWebService;
        /// <summary>
        /// A private clone of the caller's settings. Startup rewrites its host fields into full
        /// base URLs, so after Startup they no longer hold bare host names.
        /// </summary>
        private GameSettings m_cSettings;

        /// <summary>
        /// Used only as the object of lock statements, not through Mutex wait calls. Locks are
        /// reentrant, so ResetToken can run inside a login step that already holds the lock on the
        /// same thread.
        /// </summary>
        private Mutex m_cTokenMutex;

        /// <summary>
        /// Holds the login-step state: the derived Key, Version and Expire from GetToken, the MAC
        /// and IDFV, the cached ID and social settings, the resolved IDs, and the IsLogging flag
        /// that ThreadProc and Login check.
        /// </summary>
        private LoginToken m_cLoginToken;
        /// <summary>
        /// Filled by LoginWithID. IsLoggedIn and the fields that GeneratePOST puts into every game
        /// request all read from it.
        /// </summary>
        private AccessToken m_cAccessToken;

        /// <summary>
        /// Auto-reset, so each Set wakes the login thread once. It is set by Login, by Send when
        /// not logged in, and by Shutdown.
        /// </summary>
        private AutoResetEvent m_cReLoginSignal;
        /// <summary>
        /// Manual-reset and set by ThreadProc on its first pass. Until then Login blocks, so a
        /// login request cannot be queued before the thread is waiting for it.
        /// </summary>
        private ManualResetEvent m_cLoginSignal;

        /// <summary>
        /// Shared by every request built here, so cookies set by the login service are sent with
        /// later game requests. ClearCookies swaps it only for requests created afterwards.
        /// </summary>
        private CookieContainer m_cCookies;
        private Thread m_cThread;
        /// <summary>
        /// Raised by Shutdown and checked by ThreadProc after each wait, so the loop can exit once
        /// the signal wakes it.
        /// </summary>
        private bool m_bIsStopping;
        private bool m_bIsStartedUp;

        public ServerAgent() {
            m_cWebService = null;
            m_cSettings = null;

            m_cTokenMutex = new Mutex();

            m_cLoginToken = new LoginToken();
            m_cAccessToken = new AccessToken();

            m_cReLoginSignal = new AutoResetEvent(false);
            m_cLoginSignal = new ManualResetEvent(false);

            m_cCookies = new CookieContainer();

            m_bIsStopping = false;
            m_bIsStartedUp = false;
            // This thread is never started. Startup replaces it with a new one, because a Thread
            // object cannot be started a second time.
            m_cThread = new Thread(this.ThreadProc);

            // ServicePointManager settings are process-wide, so this limit and the certificate
            // callback below affect every HttpWebRequest in the application, not just this
            // instance.
            ServicePointManager.DefaultConnectionLimit = 4096;
            // SslPolicyErrors is a flags value compared here with ==. Exactly None is accepted.
            // Exactly RemoteCertificateChainErrors goes on to a per-element check. Any other
            // value, including chain errors combined with a name mismatch, returns false.
            ServicePointManager.ServerCertificateValidationCallback = ((object sender, X509Certificate cCert, X509Chain cChain, System.Net.Security.SslPolicyErrors cPolicyErrs) => {
                if (cPolicyErrs == System.Net.Security.SslPolicyErrors.None) {
                    return true;
                }
                else if (cPolicyErrs == System.Net.Security.SslPolicyErrors.RemoteCertificateChainErrors) {
                    if (cChain != null && cChain.ChainStatus != null) {
                        foreach (X509ChainStatus cStat in cChain.ChainStatus) {
                            // A single chain element whose status is not NoError rejects the whole
                            // certificate.
                            if (X509ChainStatusFlags.NoError != cStat.Status) {
                                return false;
                            }
                        }
                    }
                    return true;
                }
                return false;
            });
        }

        #region delegation
        //Event define
        public event StartedUpEventHandler OnStartedUp;
        public event LoginSucceededEventHandler OnLoginSucceeded;
        public event LoginFailedEventHandler OnLoginFailed;
        public event NetworkFailedEventHandler OnNetworkFailed;
        public event JSONParseFailedEventHandler OnJSONParseFailed;
        public event SendFailedEventHandler OnSendFailed;
        public event DataReceivedEventHandler OnDataReceived;

        //Event delegate
        public delegate void StartedUpEventHandler();
        /// <summary>
        /// strSocialID is empty when the login did not use a social network. jstrBoundInfo is the
        /// JSON text held in the login token's BoundInfo.
        /// </summary>
        public delegate void LoginSucceededEventHandler(string strAutoID, string strSocialID, string jstrBoundInfo, string strBindMacAddress);
        /// <summary>
        /// eRetCode is a ReturnCode from the server, 0 for a missing or ill-typed field, 1 for an
        /// exception, 2 for a timeout, or the HTTP status code for a non-OK reply.
        /// </summary>
        public delegate void LoginFailedEventHandler(int eRetCode, string strErrDesc, LoginStep eWhichStep);
        /// <summary>
        /// iErrCode is 1 for an exception, 2 for a timeout, or the HTTP status code. strInfo names
        /// where the failure was caught plus a step counter and stack trace, for example
        /// "SendNonBlocking B(2):...".
        /// </summary>
        public delegate void NetworkFailedEventHandler(int iErrCode, string strErrDesc, int iOnDoWhat, string strUserReq, string strInfo);
        /// <summary>
        /// ParseJSON always passes 3 as iErrOffset. iOnDoWhat is the number the caller handed to
        /// ParseJSON (0, 1, 2, 4 or 8 in this class).
        /// </summary>
        public delegate void JSONParseFailedEventHandler(int iErrOffset, string strErrDesc, string jstrData, int iOnDoWhat);
        public delegate void SendFailedEventHandler(StatusCode eStatCode, string strStatDesc, string strUserReq);
        /// <summary>
        /// iCount is the number of elements in the response's data list, and strData is that list
        /// serialized back to JSON.
        /// </summary>
        public delegate void DataReceivedEventHandler(int iCount, string strData, string strUserReq);

        /// <summary>
        /// These private delegates hide System.Action inside this class. Action&lt;string, bool&gt;
        /// therefore means a callback that takes the response text and returns a bool, which is
        /// then passed on to the second callback.
        /// </summary>
        private delegate void Action<T>(T cArg);
        private delegate R Action<T, R>(T cArg);
        #endregion

        /// <summary>
        /// Shutdown returns at once when the agent was never started, so finalizing an unused
        /// instance does no work.
        /// </summary>
        ~ServerAgent() {
            this.Shutdown();
        }

        /// <summary>
        /// Returns false when already started, when GameCode is empty, when both hosts are empty,
        /// when any protocol is out of range, or when the thread cannot start. The caller's
        /// settings object is cloned and never modified.
        /// </summary>
        public bool Startup(GameSettings cSettings) {
            if (m_bIsStartedUp)
                return false;

            // Everything below edits only this clone. Shutdown later calls Reset on it.
            m_cSettings = cSettings.Clone() as GameSettings;

            // Only empty strings are treated as missing here. If just one of ArkHost and GameHost
            // is given, it is copied to the other: ArkHost "" with GameHost h gives ArkHost h.
            // ErrLogHost gets no such fallback.
            if (m_cSettings.GameCode == string.Empty)
                return false;
            else if (m_cSettings.ArkHost == string.Empty && m_cSettings.GameHost != string.Empty)
                m_cSettings.ArkHost = m_cSettings.GameHost;
            else if (m_cSettings.ArkHost != string.Empty && m_cSettings.GameHost == string.Empty)
                m_cSettings.GameHost = m_cSettings.ArkHost;
            else if (m_cSettings.ArkHost == string.Empty && m_cSettings.GameHost == string.Empty)
                return false;

            // Each of the three protocols must lie within the enum range HTTP..HTTPS, inclusive.
            // Anything outside it makes Startup fail before any URL is built.
            if ((int)m_cSettings.ArkProtocol < (int)ConnectProtocol.HTTP || (int)m_cSettings.ArkProtocol > (int)ConnectProtocol.HTTPS|| (int)m_cSettings.GameProtocol < (int)ConnectProtocol.HTTP || (int)m_cSettings.GameProtocol > (int)ConnectProtocol.HTTPS || (int)m_cSettings.ErrLogProtocol < (int)ConnectProtocol.HTTP || (int)m_cSettings.ErrLogProtocol > (int)ConnectProtocol.HTTPS)
                return false;

            string autoIDHost = string.Format("{0}://{1}:{2}/autoid/", ((int)m_cSettings.ArkProtocol == (int)ConnectProtocol.HTTP ? "http" : "https"), m_cSettings.ArkHost, m_cSettings.ArkPort);
            m_cSettings.ArkHost = autoIDHost;

            // Send posts straight to this base URL, so the game server URL carries no further path
            // segments.
            string gameServerHost = string.Format("{0}://{1}:{2}/insta/", ((int)m_cSettings.GameProtocol == (int)ConnectProtocol.HTTP ? "http" : "https"), m_cSettings.GameHost, m_cSettings.GamePort);
            m_cSettings.GameHost = gameServerHost;

            string errLogHost = string.Format("{0}://{1}:{2}/{3}", ((int)m_cSettings.ErrLogProtocol == (int)ConnectProtocol.HTTP ? "http" : "https"), m_cSettings.ErrLogHost, m_cSettings.ErrLogPort, m_cSettings.GameCode);
            m_cSettings.ErrLogHost = errLogHost;

            // Each login step later uses MAC when it is non-empty and falls back to IDFV
            // otherwise.
            m_cLoginToken.MAC = m_cSettings.MacAddress;
            m_cLoginToken.IDFV = m_cSettings.IDFV;
            try {
                // A fresh Thread is created on every Startup so the agent can be started again
                // after Shutdown. If Start throws, m_bIsStartedUp stays false.
                m_cThread = new Thread(this.ThreadProc);
                m_cThread.Start();
            }
            catch {
                return false;
            }
            // Set only after Start succeeds. ThreadProc may already be running and waiting by this
            // point.
            m_bIsStartedUp = true;
            return m_bIsStartedUp;
        }

        /// <summary>
        /// The order matters. The stop flag must be visible before the re-login signal wakes the
        /// thread, and Join must finish before the signals are reset. If the thread is inside a
        /// blocking login request, Join waits until that request ends or times out.
        /// </summary>
        public bool Shutdown() {
            if (!m_bIsStartedUp)
                return false;

            m_bIsStopping = true;

            // Clears both tokens so IsLoggedIn is false when the thread checks it after waking.
            this.ResetToken();

            m_cReLoginSignal.Set();
            m_cThread.Join();

            m_bIsStopping = false;

            // Resets the private clone, so a later Startup works from the new settings it is
            // given.
            m_cSettings.Reset();

            m_cReLoginSignal.Reset();
            // After this, Login returns false because m_bIsStartedUp is false. After the next
            // Startup, Login blocks again until the new thread sets the signal.
            m_cLoginSignal.Reset();

            m_bIsStartedUp = false;

            return true;
        }

        public bool Login() {
            return this.Login(string.Empty);
        }

        public bool Login(string strAutoID) {
            return this.Login(null, strAutoID);
        }

        public bool Login(SocialSettings cSettings) {
            return this.Login(cSettings, string.Empty);
        }

        /// <summary>
        /// Queues a login for the background thread and does not wait for the result. True means
        /// the request was queued or a login was already running. The result arrives through
        /// OnLoginSucceeded or OnLoginFailed.
        /// </summary>
        private bool Login(SocialSettings cSettings, string strAutoID) {
            if (string.IsNullOrEmpty(strAutoID))
                strAutoID = string.Empty;

            if (!m_bIsStartedUp)
                return false;

            // Blocks the caller until ThreadProc has made its first pass and is ready to receive
            // the signal.
            m_cLoginSignal.WaitOne();

            // A login already in progress keeps its own ID and social settings, and the new
            // request's arguments are dropped.
            if (m_cLoginToken.IsLogging) {
                return true;
            }

            // Both tokens are cleared here, so even when the social flag below is rejected the
            // agent is left logged out.
            this.ResetToken();

            // An empty CachedID makes LoginWithID send "_" in its place. With no social network,
            // it also adds the "first" marker in GenerateThirdPartyString.
            m_cLoginToken.CachedID = strAutoID.Clone() as string;
            m_cLoginToken.SNSettings.Reset();
            // Only these four networks are accepted. Their settings are cloned, so later changes
            // to the caller's object do not reach the login.
            if (cSettings != null && cSettings.BindingFlag != SocialNetworks.NONE) {
                switch (cSettings.BindingFlag) {
                    case SocialNetworks.FACEBOOK:
                    case SocialNetworks.TWITTER:
                    case SocialNetworks.DALVEREX:
                    case SocialNetworks.WECHAT:
                        m_cLoginToken.SNSettings = cSettings.Clone() as SocialSettings;
                        break;
                    default:
                        return false;
                }

            }

            // Wakes ThreadProc, which sees IsLoggedIn false and runs DoLogin.
            m_cReLoginSignal.Set();
            return true;
        }
        /// <summary>
        /// Sends cReqDic as Base64 JSON inside the URL path to the error-log endpoint. The response
        /// is only logged and parsed. SendErrLogNonBlocking returns true on every path, so this
        /// method returns true as well.
        /// </summary>
        public bool SendErrLog(Dictionary<string, object> cReqDic) {
            if (!SendErrLogNonBlocking(m_cSettings.ErrLogHost, "POST", cReqDic, 0, (strResponse) => {
                Debug.LogError("SendErrLog strResponse: " + strResponse);
                object cJsonObj;

                if (!this.ParseJSON(strResponse, out cJsonObj, 0)) {
                    Debug.LogError( "SendErrLog Parse Error" );
                    return false;
                }

                Dictionary<string, object> cRspDic = (Dictionary<string, object>)cJsonObj;

                return true;
            }, null)) {
                return false;
            }
            return true;
        }

        /// <summary>
        /// True means only that the request was handed to the network layer. The reply arrives
        /// later through OnDataReceived or OnSendFailed, or through OnNetworkFailed and
        /// OnJSONParseFailed.
        /// </summary>
        public bool Send(string strUserReq) {
            if (!m_bIsStartedUp)
                return false;

            // When the access token is not valid, this wakes the login thread and returns false.
            // The caller has to retry after OnLoginSucceeded.
            if (!this.IsLoggedIn) {
                m_cReLoginSignal.Set();
                return false;
            }
            // This callback runs on a thread pool thread. It expects a JSON object with a long
            // "status", a string "msg" and, on success, a non-empty "data" list.
            if (!this.SendNonBlocking(m_cSettings.GameHost, "POST", strUserReq, 0, (strResponse) => {
                object cJsonObj;

                if (!this.ParseJSON(strResponse, out cJsonObj, 0))
                    return false;

                Dictionary<string, object> cReqDic = (Dictionary<string, object>)cJsonObj;

                // MiniJSON gives integers as long, so a status sent as a decimal number fails this
                // check and is reported as STAT_INVALIDVALUE.
                if (!cReqDic.ContainsKey("status") || !(cReqDic["status"] is long) || !cReqDic.ContainsKey("msg") || !(cReqDic["msg"] is string)) {
                    if (OnSendFailed != null)
                        OnSendFailed(StatusCode.STAT_INVALIDVALUE, "Invalid Value", strUserReq);
                    return false;
                }

                int iStatCode = (int)(long)cReqDic["status"];
                // Only status codes defined in StatusCode and other than STAT_SUCCESS count as
                // failures. An undefined code, such as 999, falls through and is handled like
                // success.
                if (Enum.IsDefined(typeof(StatusCode), iStatCode) && iStatCode != (int)StatusCode.STAT_SUCCESS) {
                    // Clearing the tokens makes IsLoggedIn false, so the next Send wakes the login
                    // thread instead of reusing the rejected token.
                    if (iStatCode == (int)StatusCode.STAT_INVALIDTOKEN) {
                        ResetToken();
                    }
                    if (OnSendFailed != null)
                        OnSendFailed((StatusCode)iStatCode, (string)cReqDic["msg"], strUserReq);
                    return false;
                }

                // The data list is only inspected when someone handles OnDataReceived. If it is
                // missing or empty, the reply goes to OnSendFailed carrying the status and message
                // from the server.
                if (OnDataReceived != null) {

                    if (cReqDic.ContainsKey("data") && cReqDic["data"] is List<object> && ((List<object>)cReqDic["data"]).Count > 0) {
                        OnDataReceived(((List<object>)cReqDic["data"]).Count, Json.Serialize(cReqDic["data"]), strUserReq);
                    }
                    else if (OnSendFailed != null) {
                        OnSendFailed((StatusCode)iStatCode, (string)cReqDic["msg"], strUserReq);
                    }
                }

                // This value is forwarded to fpOnProcessed, which Send passes as null.
                return true;
            }, null)) {
                return false;
            }
            return true;
        }

        public string AutoID {
            get { return m_cLoginToken.ID; }
        }
        public string MacAddress {
            get { return (m_cSettings != null) ? m_cSettings.MacAddress : null; }
        }
        public bool IsLoggedIn {
            get { return m_cAccessToken.IsValid(); }
        }
        public string AccessID {
            get { return m_cAccessToken.ID; }
        }
        public string AccessToken {
            get { return m_cAccessToken.Token; }
        }

        public string Version {
            get {
                return "2.1.1";
            }
        }

        /// <summary>
        /// Taking the lock means a reset from another thread waits until any login step in progress
        /// has finished. Both tokens are cleared together, so they never disagree about being
        /// logged out.
        /// </summary>
        private void ResetToken() {
            lock (m_cTokenMutex) {
                m_cLoginToken.Reset();
                m_cAccessToken.Reset();
            }
        }

        /// <summary>
        /// Writes the bytes as lowercase hex with no separators, so {0xAB, 0x01} becomes "ab01".
        /// With bConcat it appends to strOutput instead of replacing it. Null or empty input
        /// returns false and leaves strOutput unchanged.
        /// </summary>
        private bool GenerateHexString(ref string strOutput, byte[] abBinData, bool bConcat) {
            if (abBinData == null || abBinData.Length == 0)
                return false;

            if (bConcat)
                strOutput += BitConverter.ToString(abBinData).Replace("-", string.Empty).ToLower();
            else
                strOutput = BitConverter.ToString(abBinData).Replace("-", string.Empty).ToLower();
            
            return true;
        }

        /// <summary>
        /// Produces the MD5 digest of the data as a 32-character lowercase hex string, either
        /// appended or assigned depending on bConcat.
        /// </summary>
        private bool GenerateMD5String(ref string strOutput, byte[] abBinData, bool bConcat) {
            if (abBinData == null || abBinData.Length == 0)
                return false;

            MD5 cAlgo = MD5.Create();

            if (bConcat)
                strOutput += BitConverter.ToString(cAlgo.ComputeHash(abBinData)).Replace("-", string.Empty).ToLower();
            else
                strOutput = BitConverter.ToString(cAlgo.ComputeHash(abBinData)).Replace("-", string.Empty).ToLower();
            
            return true;
        }

        /// <summary>
        /// The key is the MD5 of class + method + MAC as ASCII text, so any non-ASCII character is
        /// hashed as '?'. Both branches make the same call and just forward bConcat.
        /// </summary>
        private bool GenerateAPIKey(ref string strOutput, string strClass, string strMethod, string strMacAddr, bool bConcat) {
            if (strClass == null || strClass == string.Empty || strMethod == null || strMethod == string.Empty || strMacAddr == null || strMacAddr == string.Empty)
                return false;

            if (bConcat) {
                return this.GenerateMD5String(ref strOutput, Encoding.ASCII.GetBytes(strClass + strMethod + strMacAddr), bConcat);
            }
            else {
                return this.GenerateMD5String(ref strOutput, Encoding.ASCII.GetBytes(strClass + strMethod + strMacAddr), bConcat);
            }
        }

        /// <summary>
        /// Builds host + class/method/key/Base64(MAC)/GameCode, followed by "/" and the formatted
        /// extra segments when a format is given. With class "c" and method "m", the URL reads base
        /// + "c/m/" + md5("cm" + MAC) + "/" + Base64(MAC) + "/" + GameCode.
        /// </summary>
        private bool GenerateREST(out string strOutput, string strHost, string strClass, string strMethod, string strMacAddr, string strFormat, params object[] acParams) {
            // strOutput is reset first so that every failure path returns an empty URL.
            strOutput = string.Empty;

            if (strHost == null || strHost == string.Empty || strClass == null || strClass == string.Empty || strMethod == null || strMethod == string.Empty || strMacAddr == null || strMacAddr == string.Empty)
                return false;

            strOutput = strHost;

            strOutput += strClass;
            strOutput += '/';
            strOutput += strMethod;
            strOutput += '/';
            // The API key is appended straight after "method/". If it cannot be made, the partial
            // URL is discarded.
            if (!this.GenerateAPIKey(ref strOutput, strClass, strMethod, strMacAddr, true)) {
                strOutput = string.Empty;
                return false;
            }
            strOutput += '/';
            strOutput += Convert.ToBase64String(Encoding.ASCII.GetBytes(strMacAddr)).Replace('-', '+').Replace('_', '/');
            strOutput += '/';
            strOutput += m_cSettings.GameCode;

            // GetToken passes an empty format, so its URL ends at the game code. The other steps
            // append Version and Key, and some add more segments.
            if (strFormat != null && strFormat != string.Empty && acParams != null) {
                strOutput += '/';
                strOutput += string.Format(strFormat, acParams);
            }
            return true;
        }

        /// <summary>
        /// Builds a JSON object describing how the device authenticates, then Base64-encodes its
        /// ASCII text for use as a URL segment. The fields depend on BindingFlag, and an unlisted
        /// flag returns false.
        /// </summary>
        private bool GenerateThirdPartyString(out string strOutput, string strMAC_IDFV) {
            strOutput = string.Empty;

            Dictionary<string, object> cJsonObj = new Dictionary<string, object>();
            cJsonObj.Add("GameCode", m_cSettings.GameCode);
            switch (m_cLoginToken.SNSettings.BindingFlag) {
                case SocialNetworks.FACEBOOK:
                    cJsonObj.Add("UserID", m_cLoginToken.SNSettings.Session.ID);
                    cJsonObj.Add("code", m_cLoginToken.SNSettings.Session.AuthCode);
                    cJsonObj.Add("Token", m_cLoginToken.SNSettings.Session.Token);
                    cJsonObj.Add("expires", m_cLoginToken.SNSettings.Session.Expire);
                    cJsonObj.Add("type", "facebook");
                    // IDFV is added only when present, for every binding type, so the server
                    // cannot rely on the key being there.
                    if (!string.IsNullOrEmpty( m_cLoginToken.IDFV ) ) {
                        cJsonObj.Add("IDFV", m_cLoginToken.IDFV);
                    }
                    break;
                case SocialNetworks.TWITTER:
                    cJsonObj.Add("UserID", m_cLoginToken.SNSettings.Session.ID);
                    cJsonObj.Add("code", string.Empty);
                    cJsonObj.Add("Token", string.Empty);
                    cJsonObj.Add("expires", string.Empty);
                    cJsonObj.Add("type", "twitter");
                    if (!string.IsNullOrEmpty(m_cLoginToken.IDFV)) {
                        cJsonObj.Add("IDFV", m_cLoginToken.IDFV);
                    }
                    break;
                case SocialNetworks.DALVEREX:
                    cJsonObj.Add("UserID", m_cLoginToken.SNSettings.Session.ID);
                    cJsonObj.Add("code", string.Empty);
                    cJsonObj.Add("Token", m_cLoginToken.SNSettings.Session.Token);
                    cJsonObj.Add("expires", string.Empty);
                    cJsonObj.Add("type", "dalverex");
                    if (!string.IsNullOrEmpty(m_cLoginToken.IDFV)) {
                        cJsonObj.Add("IDFV", m_cLoginToken.IDFV);
                    }
                    break;
                case SocialNetworks.WECHAT:
                    cJsonObj.Add("UserID", m_cLoginToken.SNSettings.Session.ID);
                    cJsonObj.Add("code", string.Empty);
                    cJsonObj.Add("Token", m_cLoginToken.SNSettings.Session.Token);
                    cJsonObj.Add("expires", string.Empty);
                    cJsonObj.Add("type", "wechat");
                    if (!string.IsNullOrEmpty(m_cLoginToken.IDFV)) {
                        cJsonObj.Add("IDFV", m_cLoginToken.IDFV);
                    }
                    break;
                case SocialNetworks.NONE:
                    // Without a social network, the device identifier passed in stands in as the
                    // user ID, and the type is the literal "MacAddress".
                    cJsonObj.Add("UserID", strMAC_IDFV);
                    cJsonObj.Add("code", string.Empty);
                    cJsonObj.Add("Token", string.Empty);
                    cJsonObj.Add("expires", string.Empty);
                    cJsonObj.Add("type", "MacAddress");
                    // "first" is sent only when no cached ID was given to Login.
                    if (string.IsNullOrEmpty(m_cLoginToken.CachedID)) {
                        cJsonObj.Add("first", "1");
                    }
                    if (!string.IsNullOrEmpty(m_cLoginToken.IDFV)) {
                        cJsonObj.Add("IDFV", m_cLoginToken.IDFV);
                    }
                    break;
                default:
                    return false;
            }
            // Standard Base64 of the serialized JSON becomes the fourth extra segment of the login
            // URL in LoginWithID.
            strOutput = Convert.ToBase64String(Encoding.ASCII.GetBytes(Json.Serialize(cJsonObj))).Replace('-', '+').Replace('_', '/');
            return true;
        }

        /// <summary>
        /// Builds the game request body: a JSON object with action, gamecode, accessid, keyver and
        /// token from the access token, plus the caller's command as "cmd". The result is
        /// URL-escaped so it can follow "post=" in a form body. Only iDoWhat 0 is supported.
        /// </summary>
        private bool GeneratePOST(ref string strOutput, int iDoWhat, string strUserData, bool bConcat) {
            Dictionary<string, object> cJsonObj = new Dictionary<string, object>();
            object cUserJsonObj = null;

            switch (iDoWhat) {
                case 0: {
                        // Non-empty user data must parse as JSON, or the request is dropped and
                        // OnJSONParseFailed fires. Empty user data is allowed and just produces no
                        // "cmd".
                        if (strUserData != null && strUserData != string.Empty) {
                            if (!this.ParseJSON(strUserData, out cUserJsonObj, iDoWhat))
                                return false;
                        }
                        cJsonObj.Add("action", "doAction");
                        break;
                    }
                default:
                    return false;
            }

            cJsonObj.Add("gamecode", m_cSettings.GameCode);
            cJsonObj.Add("accessid", m_cAccessToken.ID);
            cJsonObj.Add("keyver", m_cAccessToken.Version);
            cJsonObj.Add("token", m_cAccessToken.Token);

            switch (iDoWhat) {
                case 0:{
                        // Only a JSON object becomes "cmd". A JSON array or scalar parses without
                        // error but is left out of the request.
                        if (cUserJsonObj is Dictionary<string,object>)
                            cJsonObj.Add("cmd", cUserJsonObj);
                        break;
                    }
                default:
                    return false;
            }

            // Uri.EscapeDataString percent-encodes braces, quotes and colons, so the body stays
            // valid form data once it is ASCII-encoded.
            if (bConcat)
                strOutput += Uri.EscapeDataString(Json.Serialize(cJsonObj));
            else
                strOutput = Uri.EscapeDataString(Json.Serialize(cJsonObj));
            return true;
        }

        /// <summary>
        /// MiniJSON returns null for text it cannot parse, and also for the literal "null". Both
        /// are treated as failures and reported with the caller's iOnDoWhat.
        /// </summary>
        private bool ParseJSON(string jstrData, out object cJsonObj, int iOnDoWhat) {
            cJsonObj = Json.Deserialize(jstrData);
            if (cJsonObj == null) {
                if (OnJSONParseFailed != null)
                    OnJSONParseFailed(3, "Failed to parse JSON data", jstrData, iOnDoWhat);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Returns true when the reply has the form {"return":{"code":n,"msg":s}} and n is a
        /// defined ReturnCode above RET_SUCCESS. Codes that are undefined, or not above
        /// RET_SUCCESS, are not treated as errors.
        /// </summary>
        private bool HasErrorReturned(object cJsonObj, LoginStep eWhichStep) {
            if (!(cJsonObj is List<object>) && cJsonObj is Dictionary<string, object>) {
                Dictionary<string, object> cReqDic = (Dictionary<string, object>)cJsonObj;
                if (cReqDic.ContainsKey("return") && cReqDic["return"] is Dictionary<string, object>) {
                    Dictionary<string, object> returnObj = (Dictionary<string, object>)cReqDic["return"];
                    if (returnObj.ContainsKey("code") && returnObj.ContainsKey("msg")) {
                        int iRetCode = (int)(long)returnObj["code"];
                        if (Enum.IsDefined(typeof(ReturnCode), iRetCode) && iRetCode > (int)ReturnCode.RET_SUCCESS) {
                            ReturnCode eRetCode = (ReturnCode)iRetCode;
                            // The failure event and the token reset for RET_UNAUTHORIZED both sit
                            // inside this handler check. Without an OnLoginFailed subscriber,
                            // neither happens, but the method still returns true.
                            if (OnLoginFailed != null) {
                                OnLoginFailed((int)eRetCode, (string)returnObj["msg"], eWhichStep);
                                if (eRetCode == ReturnCode.RET_UNAUTHORIZED)
                                    ResetToken();
                            }
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Checks that a login-step reply carries each field the step reads, with the right JSON
        /// types. Any step not listed here always fails and raises OnLoginFailed with code 0.
        /// </summary>
        private bool IsDataValidated(object cJsonObj, LoginStep eWhichStep) {
            switch (eWhichStep) {
                case LoginStep.STEP_GET_TOKEN: {
                        Dictionary<string, object> cReqDic = (Dictionary<string, object>)cJsonObj;
                        // Expire must be a long, since GetToken casts it with (uint)(long). The
                        // string fields may be empty here, unlike in the LoginWithID check.
                        if (cReqDic.ContainsKey("Token") && cReqDic["Token"] is string && cReqDic.ContainsKey("TokenVersion") && cReqDic["TokenVersion"] is string && cReqDic.ContainsKey("Salt") && cReqDic["Salt"] is string && cReqDic.ContainsKey("Expire") && cReqDic["Expire"] is long) {
                            return true;
                        }
                        break;
                    }
                case LoginStep.STEP_GET_ID: {
                        Dictionary<string, object> cReqDic = (Dictionary<string, object>)cJsonObj;
                        return cReqDic.ContainsKey("DALVEREXMobileID") && cReqDic["DALVEREXMobileID"] is string;
                    }
                case LoginStep.STEP_LOGIN_WITH_ID: {
                        Dictionary<string, object> cReqDic = (Dictionary<string, object>)cJsonObj;
                        // Every string field the step stores must be present and non-empty.
                        // MacAddress is optional and is checked separately in LoginWithID.
                        if (cReqDic.ContainsKey("MultiLoginID") && cReqDic["MultiLoginID"] is string && ((string)cReqDic["MultiLoginID"]) != string.Empty
                            && cReqDic.ContainsKey("AccessToken") && cReqDic["AccessToken"] is string && ((string)cReqDic["AccessToken"]) != string.Empty
                            && cReqDic.ContainsKey("Version") && cReqDic["Version"] is string && ((string)cReqDic["Version"]) != string.Empty
                            && cReqDic.ContainsKey("Expire") && cReqDic["Expire"] is long
                            && cReqDic.ContainsKey("DALVEREXMobileID") && cReqDic["DALVEREXMobileID"] is string && ((string)cReqDic["DALVEREXMobileID"]) != string.Empty) {
                            return true;
                        }
                        break;
                    }
                case LoginStep.STEP_GET_BOUND_INFO:
                case LoginStep.STEP_GET_FB_GIFT:
                case LoginStep.STEP_GET_FB_ACHIEVEMENT:
                case LoginStep.STEP_ACCESS_GAMESERVER:
                default:
                    break;
            }
            if (OnLoginFailed != null)
                OnLoginFailed(0, "Invalid Value", eWhichStep);
            return false;
        }

        /// <summary>
        /// Shared between a request's response callback and its timeout callback. The timeout sets
        /// IsTimeoutOcurred before aborting, so the exception raised by the abort is not reported a
        /// second time.
        /// </summary>
        private class AsyncWebReq {
            public HttpWebRequest Request;
            public RegisteredWaitHandle WaitHandle;
            public bool IsTimeoutOcurred;
        }

        /// <summary>
        /// Turns the asynchronous HttpWebRequest into a blocking call for the login thread. It
        /// waits on cDoneMutex, which is set by either the response callback or the timeout. It
        /// returns true only when a 200 reply with a non-empty body was read, and it reports
        /// failures through OnLoginFailed with iDoWhat as the LoginStep.
        /// </summary>
        private bool SendBlocking(string strReqURL, string strMethod, int iDoWhat, string strPostData, out string strResponse) {
            HttpWebRequest cWebReq = (HttpWebRequest)HttpWebRequest.Create(strReqURL);

            cWebReq.Proxy = null;
            cWebReq.AllowAutoRedirect = true;
            cWebReq.CookieContainer = m_cCookies;
            // Turning off Expect: 100-continue sends the body straight away instead of waiting for
            // an interim reply from the server.
            cWebReq.ServicePoint.Expect100Continue = false;
            this.PrintCookiesReq(m_cCookies);

            strResponse = string.Empty;
            byte[] abPostData = null;

            // When there is form data, it is written synchronously before the response is
            // requested. Writing the stream also fixes the method as POST.
            if (strPostData != null && strPostData != string.Empty) {
                cWebReq.Method = "POST";
                abPostData = Encoding.ASCII.GetBytes(strPostData);
                cWebReq.ContentLength = abPostData.Length;
                cWebReq.ContentType = "application/x-www-form-urlencoded";

                int iIdx = 0;
                try {
                    Stream cWebReqStream = cWebReq.GetRequestStream();
                    // iIdx counts the stream steps completed, so a failure at Write shows up as
                    // "SendBlocking A(1)".
                    iIdx++;
                    cWebReqStream.Write(abPostData, 0, abPostData.Length);
                    iIdx++;
                    cWebReqStream.Close();
                    iIdx++;
                }
                catch (Exception cErr) {
                    if (OnLoginFailed != null)
                        OnLoginFailed(1, string.Format("SendBlocking A({0}):{1}", iIdx, cErr.StackTrace), (LoginStep)iDoWhat);
                    return false;
                }
            }
            else if (strMethod != string.Empty) {
                cWebReq.ContentType = strMethod;
            }
            else {
                cWebReq.ContentLength = 0;
                cWebReq.ContentType = "application/x-www-form-urlencoded";
                cWebReq.Method = "POST";
            }

            ManualResetEvent cDoneMutex = new ManualResetEvent(false);
            // Both callbacks capture this local, so the response callback can tell whether its
            // exception came from the timeout's Abort.
            bool bTimeoutOccured = false;
            string strResult = string.Empty;
            int iIdx2 = 0;

            try {
                // Runs on a thread pool thread and fills strResult only for a 200 reply. The
                // finally block always sets cDoneMutex, so the waiting thread cannot hang on a
                // failed response.
                IAsyncResult cRespAsyncResult = cWebReq.BeginGetResponse((cAsyncResult) => {
                    HttpWebRequest cReq = (HttpWebRequest)cAsyncResult.AsyncState;
                    int iInDoWhat = 0;
                    try {
                        HttpWebResponse cRsp = (HttpWebResponse)cReq.EndGetResponse(cAsyncResult);
                        this.PrintCookiesRep(cRsp.Cookies);
                        iInDoWhat++;
                        if (cRsp != null && cRsp.StatusCode == HttpStatusCode.OK) {
                            StreamReader cRespStreamReader = new StreamReader(cRsp.GetResponseStream());
                            iInDoWhat++;
                            strResult = cRespStreamReader.ReadToEnd();
                            iInDoWhat++;
                            cRespStreamReader.Close();
                            iInDoWhat++;

                        }
                        else if (OnLoginFailed != null)
                            OnLoginFailed((int)cRsp.StatusCode, cRsp.StatusDescription, (LoginStep)iDoWhat);
                    }
                    catch (Exception cErr) {
                        // After a timeout, EndGetResponse throws because the request was aborted.
                        // The flag suppresses that second report, since the timeout has already
                        // raised OnLoginFailed with code 2.
                        if (!bTimeoutOccured && OnLoginFailed != null)
                            OnLoginFailed(1, cErr.Message, (LoginStep)iDoWhat);
                    }
                    finally {
                        cDoneMutex.Set();
                    }
                }, cWebReq);
                iIdx2++;

                // The wait lasts ConnectTimeout seconds, so 10 gives 10000 ms. It is registered to
                // run once, and it acts only on timeout, when it aborts the request and releases
                // the waiting thread.
                ThreadPool.RegisterWaitForSingleObject(cRespAsyncResult.AsyncWaitHandle, (cState, bTimeout) => {
                    if (bTimeout) {
                        bTimeoutOccured = true;
                        cWebReq.Abort();
                        cWebReq = null;

                        if (OnLoginFailed != null)
                            OnLoginFailed(2, "Timeout was reached", (LoginStep)iDoWhat);

                        cDoneMutex.Set();
                    }
                }, cWebReq, m_cSettings.ConnectTimeout * 1000, true);
                iIdx2++;

                // Wakes on whichever comes first, a completed response or the timeout.
                cDoneMutex.WaitOne();

                iIdx2++;
            }
            catch (Exception cErr) {
                if (!bTimeoutOccured && OnLoginFailed != null)
                    OnLoginFailed(1, cErr.Message, (LoginStep)iDoWhat);
            }

            // An empty result covers every failure above, and also a 200 reply with an empty body,
            // which raises no event.
            if (strResult == string.Empty)
                return false;

            strResponse = strResult;

            return true;
        }

        /// <summary>
        /// Requests the response asynchronously, reads the body of a 200 reply, passes it to
        /// fpOnReceived, and passes that bool to fpOnProcessed. Failures raise OnNetworkFailed, but
        /// only while the agent is started and a handler is attached, and in that case
        /// fpOnProcessed(false) is called first.
        /// </summary>
        private void OnGetResponseStream(HttpWebRequest cWebReq, int iDoWhat, string strUserReq, Action<string, bool> fpOnReceived, Action<bool> fpOnProcessed) {
            AsyncWebReq cAsyncReq = new AsyncWebReq();
            cAsyncReq.Request = cWebReq;
            try {
                IAsyncResult cRspResult = cWebReq.BeginGetResponse((cRspAsyncResult) => {
                    // iInDoWhat records how far the callback got. An exception inside ReadToEnd is
                    // reported as "A(3)". An exception thrown by fpOnReceived, such as one from an
                    // event handler it calls, lands in the catch below as "A(5)" and is reported
                    // as a network failure.
                    int iInDoWhat = 0;
                    try {
                        HttpWebRequest cReq = (HttpWebRequest)cRspAsyncResult.AsyncState;
                        iInDoWhat++;
                        HttpWebResponse cRsp = (HttpWebResponse)cReq.EndGetResponse(cRspAsyncResult);
                        iInDoWhat++;
                        this.PrintCookiesRep(cRsp.Cookies);
                        if (cRsp != null && cRsp.StatusCode == HttpStatusCode.OK) {
                            StreamReader cRespStreamReader = new StreamReader(cRsp.GetResponseStream());
                            iInDoWhat++;
                            string strResponse = cRespStreamReader.ReadToEnd();
                            iInDoWhat++;
                            cRespStreamReader.Close();
                            iInDoWhat++;

                            if (fpOnReceived != null) {
                                bool bIsReceived = fpOnReceived(strResponse);

                                iInDoWhat++;
                                if (fpOnProcessed != null) {
                                    fpOnProcessed(bIsReceived);
                                }
                                iInDoWhat++;
                            }
                        }
                        else if (m_bIsStartedUp && OnNetworkFailed != null) {
                            iInDoWhat += 100;
                            if (fpOnProcessed != null) {
                                fpOnProcessed(false);
                            }

                            OnNetworkFailed((int)cRsp.StatusCode, cRsp.StatusDescription, iDoWhat, strUserReq, "OnGetResponseStream cRsp.StatusCode != HttpStatusCode.OK");
                        }
                        return;
                    }
                    catch (Exception cErr) {
                        Debug.LogError("Exception cErr (Msg: " + cErr.Message + ", StackTrace: " + cErr.StackTrace + ")");
                        Debug.LogError("ark.debug.log: m_bIsStartedUp: " + m_bIsStartedUp + ", cAsyncReq.IsTimeoutOcurred: " + cAsyncReq.IsTimeoutOcurred);
                        // A timeout has already reported this request, so the exception raised by
                        // its Abort is not reported again.
                        if (m_bIsStartedUp && !cAsyncReq.IsTimeoutOcurred && OnNetworkFailed != null) {
                            if (fpOnProcessed != null) {
                                fpOnProcessed(false);
                            }

                            OnNetworkFailed(1, cErr.Message, iDoWhat, strUserReq, string.Format("OnGetResponseStream A({0}):{1}", iInDoWhat, cErr.StackTrace));
                        }
                        return;
                    }
                }, cAsyncReq.Request);
                Debug.Log("==== ServerAgent: after cRspResult.IsCompleted:" + cRspResult.IsCompleted + " start ====" , Debug.PrintLevel.all );
                // When the response finished synchronously, its callback has already run, so no
                // timeout is registered.
                if (cRspResult.IsCompleted) {
                    return;
                }
                Debug.Log("==== ServerAgent: after cRspResult.IsCompleted:" + cRspResult.IsCompleted + " end ====" , Debug.PrintLevel.all );
                // The transfer timeout is TransferTimeout seconds. WaitHandle is assigned only
                // after registration returns, which is why the callback checks it for null before
                // unregistering itself.
                cAsyncReq.WaitHandle = ThreadPool.RegisterWaitForSingleObject(cRspResult.AsyncWaitHandle, (cState, bTimeout) => {
                    AsyncWebReq cReq = (AsyncWebReq)cState;
                    if (bTimeout) {
                        cReq.IsTimeoutOcurred = true;
                        cReq.Request.Abort();
                        cReq.Request = null;
                        if (m_bIsStartedUp && OnNetworkFailed != null) {
                            if (fpOnProcessed != null) {
                                fpOnProcessed(false);
                            }
                            OnNetworkFailed(2, "Timeout was reached", iDoWhat, strUserReq, "OnGetResponseStream Timeout");
                        }
                    }
                    else if (cReq.WaitHandle != null) {
                        cReq.WaitHandle.Unregister(null);
                    }
                }, cAsyncReq , m_cSettings.TransferTimeout * 1000, true);
                Debug.Log("==== ServerAgent: RegisterWaitForSingleObject end ====" , Debug.PrintLevel.all );
            }
            catch (Exception cErr) {
                Debug.LogError("Exception cErr (Msg: " + cErr.Message + ", StackTrace: " + cErr.StackTrace + ")");
            }
            Debug.Log("==== ServerAgent: after OnNetworkFailed ====" , Debug.PrintLevel.all );
        }

        /// <summary>
        /// Builds and starts a game or error request without blocking. It returns false only when
        /// the POST body cannot be built, and true otherwise, even when a failure has already been
        /// reported through OnNetworkFailed.
        /// </summary>
        private bool SendNonBlocking(string strReqURL, string strMethod, string strUserReq, int iDoWhat, Action<string, bool> fpOnReceived, Action<bool> fpOnProcessed) {
            AsyncWebReq cAsyncReq = new AsyncWebReq();

            cAsyncReq.Request = (HttpWebRequest)HttpWebRequest.Create(strReqURL);
            cAsyncReq.Request.Proxy = null;
            cAsyncReq.Request.AllowAutoRedirect = true;
            cAsyncReq.Request.CookieContainer = m_cCookies;
            cAsyncReq.Request.ServicePoint.Expect100Continue = false;
            this.PrintCookiesReq(m_cCookies);

            byte[] abPostData = null;
            // An empty method means POST. ContentLength starts at 0 and is raised below only when
            // there is a body to send.
            if (strMethod == string.Empty || strMethod == "POST") {
                cAsyncReq.Request.Method = "POST";
                cAsyncReq.Request.ContentType = "application/x-www-form-urlencoded";
                cAsyncReq.Request.ContentLength = 0;

                if (strUserReq != null && strUserReq != string.Empty) {
                    string strPostData = string.Empty;
                    // The body is a single form field named "post" whose value is the escaped JSON
                    // from GeneratePOST.
                    strPostData = "post";
                    strPostData += '=';

                    if (!this.GeneratePOST(ref strPostData, iDoWhat, strUserReq, true))
                        return false;

                    abPostData = Encoding.ASCII.GetBytes(strPostData);

                    cAsyncReq.Request.ContentLength = abPostData.Length;
                }
            }
            else {
                cAsyncReq.Request.Method = strMethod;
            }

            int iIdx = 0;
            try {
                // GET has no body, so it goes straight to the response stage.
                if (cAsyncReq.Request.Method == "GET") {
                    OnGetResponseStream(cAsyncReq.Request, iDoWhat, strUserReq, fpOnReceived, fpOnProcessed);
                }
                else {
                    // For other methods, the request stream is opened asynchronously. Its callback
                    // writes the body, closes the stream, and then hands the same request to
                    // OnGetResponseStream.
                    IAsyncResult cReqResult = cAsyncReq.Request.BeginGetRequestStream((cReqAsyncResult) => {
                        HttpWebRequest cReq = (HttpWebRequest)cReqAsyncResult.AsyncState;
                        int iInDoWhat = 0;

                        try {
                            Stream cReqStream = cReq.EndGetRequestStream(cReqAsyncResult);

                            iInDoWhat++;
                            // Writes the body only under the same condition that created
                            // abPostData, which keeps the written length equal to ContentLength.
                            if (strUserReq != null && strUserReq != string.Empty) {
                                cReqStream.Write(abPostData, 0, abPostData.Length);
                            }
                            iInDoWhat++;
                            cReqStream.Close();
                            iInDoWhat++;

                            OnGetResponseStream(cReq, iDoWhat, strUserReq, fpOnReceived, fpOnProcessed);
                            iInDoWhat++;
                        }
                        catch (Exception cErr) {
                            if (m_bIsStartedUp && !cAsyncReq.IsTimeoutOcurred && OnNetworkFailed != null) {
                                if (fpOnProcessed != null) {
                                    fpOnProcessed(false);
                                }
                                OnNetworkFailed(1, cErr.Message, iDoWhat, strUserReq, string.Format("SendNonBlocking B({0}):{1}", iInDoWhat, cErr.StackTrace));
                            }
                            return;
                        }
                    }, cAsyncReq.Request);
                    iIdx++;

                    // A request stream obtained synchronously means the callback has already run,
                    // so no connect timeout is needed.
                    if (cReqResult.IsCompleted) {
                        return true;
                    }
                    iIdx++;

                    // ConnectTimeout covers only the wait for the request stream. Once the body is
                    // sent, OnGetResponseStream applies TransferTimeout to the response.
                    cAsyncReq.WaitHandle = ThreadPool.RegisterWaitForSingleObject(cReqResult.AsyncWaitHandle, (cState, bTimeout) => {
                        AsyncWebReq cReq = (AsyncWebReq)cState;

                        if (bTimeout) {
                            cReq.IsTimeoutOcurred = true;
                            cReq.Request.Abort();
                            cReq.Request = null;
                            if (m_bIsStartedUp && OnNetworkFailed != null) {
                                if (fpOnProcessed != null) {
                                    fpOnProcessed(false);
                                }
                                OnNetworkFailed(2, "Timeout was reached", iDoWhat, strUserReq, "SendNonBlocking Timeout");
                            }
                        }
                        else if (cReq.WaitHandle != null) {
                            cReq.WaitHandle.Unregister(null);
                        }
                    }, cAsyncReq, m_cSettings.ConnectTimeout * 1000, true);
                    iIdx++;
                }
            }
            catch (Exception cErr) {
                if (m_bIsStartedUp && !cAsyncReq.IsTimeoutOcurred && OnNetworkFailed != null) {
                    if (fpOnProcessed != null) {
                        fpOnProcessed(false);
                    }
                    OnNetworkFailed(1, cErr.Message, iDoWhat, strUserReq, string.Format("SendNonBlocking A({0}):{1}", iIdx, cErr.StackTrace));
                }
            }

            return true;
        }

        /// <summary>
        /// Sends cReqDic as standard Base64 of its JSON, appended to the error-log URL, with an
        /// empty body. On timeout this path only logs, and it raises no event.
        /// </summary>
        private bool SendErrLogNonBlocking(string strReqURL, string strMethod, Dictionary<string, object> cReqDic, int iDoWhat, Action<string, bool> fpOnReceived, Action<bool> fpOnProcessed) {
            string strUserReq = Json.Serialize(cReqDic);

            string sendData = string.Empty;
            sendData = Convert.ToBase64String(Encoding.ASCII.GetBytes(strUserReq)).Replace('-', '+').Replace('_', '/');
            string url = strReqURL + sendData;
            AsyncWebReq cAsyncReq = new AsyncWebReq();

            cAsyncReq.Request = (HttpWebRequest)HttpWebRequest.Create(url);
            cAsyncReq.Request.Proxy = null;
            cAsyncReq.Request.AllowAutoRedirect = true;
            cAsyncReq.Request.CookieContainer = m_cCookies;
            cAsyncReq.Request.ServicePoint.Expect100Continue = false;


            if (strMethod == string.Empty || strMethod == "POST") {
                cAsyncReq.Request.Method = "POST";
                cAsyncReq.Request.ContentType = "application/x-www-form-urlencoded";
                cAsyncReq.Request.ContentLength = 0;

            }
            else {
                cAsyncReq.Request.Method = strMethod;
            }

            try {
                if (cAsyncReq.Request.Method == "GET") {
                    OnGetResponseStream(cAsyncReq.Request, iDoWhat, strUserReq, fpOnReceived, fpOnProcessed);
                }
                else {
                    // This callback writes no body and goes straight to waiting for the response,
                    // which matches the ContentLength of 0 set above.
                    IAsyncResult cReqResult = cAsyncReq.Request.BeginGetRequestStream((cReqAsyncResult) => {
                        HttpWebRequest cReq = (HttpWebRequest)cReqAsyncResult.AsyncState;

                        try {
                            OnGetResponseStream(cReq, iDoWhat, strUserReq, fpOnReceived, fpOnProcessed);

                        }
                        catch (Exception cErr) {
                            Debug.LogError("Exception cErr (Msg: " + cErr.Message + ", StackTrace: " + cErr.StackTrace + ")");
                        }
                    }, cAsyncReq.Request);

                    if (cReqResult.IsCompleted) {
                        return true;
                    }

                    cAsyncReq.WaitHandle = ThreadPool.RegisterWaitForSingleObject(cReqResult.AsyncWaitHandle, (cState, bTimeout) => {
                        AsyncWebReq cReq = (AsyncWebReq)cState;
                        if (bTimeout) {
                            Debug.LogError("TimeOut");
                        }
                        else if (cReq.WaitHandle != null) {
                            cReq.WaitHandle.Unregister(null);
                        }
                    }, cAsyncReq, m_cSettings.ConnectTimeout * 1000, true);
                }
            }
            catch (Exception cErr) {
                Debug.LogError("Exception cErr (Msg: " + cErr.Message + ", StackTrace: " + cErr.StackTrace + ")");
            }

            return true;
        }


        /// <summary>
        /// Runs one full login attempt on the login thread: GetToken, then LoginWithID only if
        /// GetToken succeeded. IsLogging stops a second attempt from overlapping. The method
        /// returns false on every path, so callers learn the outcome from IsLoggedIn and the
        /// events.
        /// </summary>
        private bool DoLogin() {
            if (m_cLoginToken.IsLogging)
                return false;

            m_cLoginToken.IsLogging = true;

            bool bIsLoggedIn = this.GetToken() && this.LoginWithID();
            
            m_cLoginToken.IsLogging = false;
            
            Debug.Log("bIsLoggedIn"+ bIsLoggedIn , Debug.PrintLevel.all );
            if (bIsLoggedIn)
            {
                // The social ID is taken from the stored social settings only when the login used
                // a social network.
                string strSocialID = m_cLoginToken.IsLoginWithSocialNetwork() ? m_cLoginToken.SNSettings.GetSocialID() : string.Empty;
                Debug.Log("strSocialID"+ strSocialID , Debug.PrintLevel.all );
                if (OnLoginSucceeded != null)
                {
                    OnLoginSucceeded(m_cLoginToken.ID, strSocialID, m_cLoginToken.BoundInfo, m_cAccessToken.BindMacAddress);
                }
            }

            return false;
        }

        /// <summary>
        /// Gets a login token and derives a key from it, reusing the current token while IsValid
        /// holds. The key is HMAC-SHA256, keyed with the ASCII GameAppSecret, over Salt[0..3) +
        /// Token + Salt[3..10), written as 64 lowercase hex characters.
        /// </summary>
        private bool GetToken() {
            lock (m_cTokenMutex) {
                if (m_cLoginToken.IsValid())
                    return true;

                string strReqURL, strUserReq;
                string strMACAddr = string.IsNullOrEmpty(m_cLoginToken.MAC) ? m_cLoginToken.IDFV : m_cLoginToken.MAC;

                if (!this.GenerateREST(out strReqURL, m_cSettings.ArkHost, "igsmobile", "get_igsmobiletoken", strMACAddr, string.Empty))
                    return false;
                // An empty method and empty data make SendBlocking send an empty POST.
                if (!this.SendBlocking(strReqURL, string.Empty, (int)LoginStep.STEP_GET_TOKEN, string.Empty, out strUserReq))
                    return false;
                object cJsonObj;
                if (!this.ParseJSON(strUserReq, out cJsonObj, 1))
                    return false;

                if (this.HasErrorReturned(cJsonObj, LoginStep.STEP_GET_TOKEN))
                    return false;

                if (!this.IsDataValidated(cJsonObj, LoginStep.STEP_GET_TOKEN))
                    return false;

                Dictionary<string, object> cReqDic = (Dictionary<string, object>)cJsonObj;

                StringBuilder cKeyString = new StringBuilder((string)cReqDic["Token"]);
                // With Salt "ABCDEFGHIJ" and Token "T", the key string is "ABCTDEFGHIJ".
                // Substring(3, 7) needs at least 10 characters, and a shorter Salt throws
                // ArgumentOutOfRangeException, which is not caught here.
                cKeyString.Insert(0, ((string)cReqDic["Salt"]).Substring(0, 3));
                cKeyString.Append(((string)cReqDic["Salt"]).Substring(3, 7));

                HMACSHA256 cSHA256 = new HMACSHA256(Encoding.ASCII.GetBytes(this.m_cSettings.GameAppSecret));

                byte[] m_cKeyByte = cSHA256.ComputeHash(Encoding.ASCII.GetBytes(cKeyString.ToString()));
                // Writes the hex key straight into the token's Key field through ref. Empty hash
                // output would leave the old Key in place and fail the step.
                if (!this.GenerateHexString(ref m_cLoginToken.Key, m_cKeyByte, false))
                    return false;
                m_cLoginToken.Version = (string)cReqDic["TokenVersion"];
                m_cLoginToken.Expire = (uint)(long)cReqDic["Expire"];

                m_cLoginToken.Update();

                return true;
            }
        }

        /// <summary>
        /// Asks for the mobile ID bound to this device using the current login token's Version and
        /// Key. The ID is stored in DevID when bDevID is true and in ID otherwise.
        /// </summary>
        private bool GetID(bool bDevID) {
            lock (m_cTokenMutex) {
                if (!m_cLoginToken.IsValid())
                    return false;

                string strReqURL, strUserReq;
                string strMACAddr = string.IsNullOrEmpty(m_cLoginToken.MAC) ? m_cLoginToken.IDFV : m_cLoginToken.MAC;

                if (!this.GenerateREST(out strReqURL, m_cSettings.ArkHost, "igsmobile", "get_igsmobileid_by_ma", strMACAddr, "{0}/{1}", m_cLoginToken.Version, m_cLoginToken.Key))
                    return false;

                // SendBlocking stores "GET" as the content type, and the request keeps its default
                // GET method.
                if (!this.SendBlocking(strReqURL, "GET", (int)LoginStep.STEP_GET_ID, string.Empty, out strUserReq))
                    return false;

                m_cLoginToken.Update();

                object cJsonObj;
                if (!this.ParseJSON(strUserReq, out cJsonObj, 2))
                    return false;

                if (this.HasErrorReturned(cJsonObj, LoginStep.STEP_GET_ID))
                    return false;

                if (!this.IsDataValidated(cJsonObj, LoginStep.STEP_GET_ID))
                    return false;

                Dictionary<string, object> cReqDic = (Dictionary<string, object>)cJsonObj;

                if (bDevID)
                    m_cLoginToken.DevID = (string)cReqDic["DALVEREXMobileID"];
                else
                    m_cLoginToken.ID = (string)cReqDic["DALVEREXMobileID"];

                return true;
            }
        }

        /// <summary>
        /// Logs in with the current login token and the Base64 description built by
        /// GenerateThirdPartyString. On success it fills every field of the access token and stores
        /// the mobile ID the server returns.
        /// </summary>
        private bool LoginWithID() {
            lock (m_cTokenMutex) {
                if (!m_cLoginToken.IsValid())
                    return false;

                string strMACAddr = string.IsNullOrEmpty(m_cLoginToken.MAC) ? m_cLoginToken.IDFV : m_cLoginToken.MAC;

                string strUserString;
                if (!this.GenerateThirdPartyString(out strUserString, strMACAddr))
                    return false;
                string strReqURL, strUserReq;
                // The extra segments are Version/Key/cachedID/description, and "_" takes the place
                // of an empty cached ID so the path keeps its segment count.
                if (!this.GenerateREST(out strReqURL, m_cSettings.ArkHost, "igsmobile", "login_igsmobileaccount", strMACAddr, "{0}/{1}/{2}/{3}", m_cLoginToken.Version, m_cLoginToken.Key, m_cLoginToken.CachedID == string.Empty ? "_" : m_cLoginToken.CachedID, strUserString)) {
                    return false;
                }
                if (!this.SendBlocking(strReqURL, string.Empty, (int)LoginStep.STEP_LOGIN_WITH_ID, string.Empty, out strUserReq)) {
                    return false;
                }
                m_cLoginToken.Update();
                
                object cJsonObj;
                if (!this.ParseJSON(strUserReq, out cJsonObj, 4)) {
                    return false;
                }

                if (this.HasErrorReturned(cJsonObj, LoginStep.STEP_LOGIN_WITH_ID)) {
                    return false;
                }

                if (!this.IsDataValidated(cJsonObj, LoginStep.STEP_LOGIN_WITH_ID))
                    return false;

                Dictionary<string, object> cReqDic = (Dictionary<string, object>)cJsonObj;
                m_cAccessToken.ID = (string)cReqDic["MultiLoginID"];
                m_cAccessToken.Token = (string)cReqDic["AccessToken"];
                m_cAccessToken.Version = (string)cReqDic["Version"];
                m_cAccessToken.Expire = (uint)(long)cReqDic["Expire"];
                // MacAddress is optional. When it is absent, BindMacAddress keeps whatever value
                // the access token already held.
                if (cReqDic.ContainsKey("MacAddress")) {
                    m_cAccessToken.BindMacAddress = (string)cReqDic["MacAddress"];
                }
                m_cLoginToken.ID = (string)cReqDic["DALVEREXMobileID"];
                m_cAccessToken.Update();
                
                return true;
            }
        }

        /// <summary>
        /// Asks which social account is bound to DevID. It stores the first matching entry of the
        /// server's JSON array as BoundInfo text, and it returns true even when no entry matches.
        /// </summary>
        private bool GetBoundInfo() {
            lock (m_cTokenMutex) {
                if (!m_cLoginToken.IsValid())
                    return false;

                string strTarget;
                switch (m_cLoginToken.SNSettings.BindingFlag) {
                    case SocialNetworks.FACEBOOK:
                        strTarget = "facebook";
                        break;
                    case SocialNetworks.TWITTER:
                        strTarget = "twitter";
                        break;
                    case SocialNetworks.DALVEREX:
                        strTarget = "dalverex";
                        break;
                    // WECHAT and NONE both fall to the default and query "facebook".
                    default:
                        strTarget = "facebook";
                        break;
                }

                string strReqURL;
                string strMACAddr = string.IsNullOrEmpty(m_cLoginToken.MAC) ? m_cLoginToken.IDFV : m_cLoginToken.MAC;
                if (!this.GenerateREST(out strReqURL, m_cSettings.ArkHost, "igsmobile", "check_igsmobileidbind", strMACAddr, "{0}/{1}/{2}", m_cLoginToken.Version, m_cLoginToken.Key, strTarget))
                    return false;

                string strIDList = m_cLoginToken.DevID;
                // With no DevID there is nothing to look up, so BoundInfo is cleared and no
                // request is sent.
                if (strIDList == string.Empty) {
                    m_cLoginToken.BoundInfo = string.Empty;
                    return true;
                }

                string strPostData = "DALVEREXMobileID=";
                Dictionary<string, string> cUserDic = new Dictionary<string, string>();
                cUserDic.Add("data", strIDList);
                // The form value is standard Base64 of {"data": DevID}, sent under the field name
                // DALVEREXMobileID.
                strPostData += Convert.ToBase64String(Encoding.ASCII.GetBytes(Json.Serialize(cUserDic))).Replace('-', '+').Replace('_', '/');

                string strUserReq;

                if (!this.SendBlocking(strReqURL, string.Empty, (int)LoginStep.STEP_GET_BOUND_INFO, strPostData, out strUserReq))
                    return false;

                m_cLoginToken.Update();

                object cJsonObj;
                if (!this.ParseJSON(strUserReq, out cJsonObj, 8))
                    return false;

                if (this.HasErrorReturned(cJsonObj, LoginStep.STEP_GET_BOUND_INFO))
                    return false;

                // This step expects a JSON array. A JSON object that is not an error reply makes
                // the step fail, with no event raised.
                if (!(cJsonObj is List<object>))
                    return false;

                List<object> cReqList = (List<object>)cJsonObj;
                for (int i = 0; i < cReqList.Count; i++) {
                    if (!(cReqList[i] is Dictionary<string, object>))
                        continue;

                    Dictionary<string, object> cIDDic = (Dictionary<string, object>)cReqList[i];
                    if (cIDDic.ContainsKey("DALVEREXMobileID") && cIDDic["DALVEREXMobileID"] is string && strIDList.Equals(cIDDic["DALVEREXMobileID"])) {
                        m_cLoginToken.BoundInfo = Json.Serialize(cIDDic);
                        return true;
                    }
                }

                return true;
            }
        }

        /// <summary>
        /// Requests already built keep a reference to the old container. Only requests created
        /// afterwards start with no cookies.
        /// </summary>
        public void ClearCookies() {
            m_cCookies = new CookieContainer();
        }

        private void PrintCookiesReq(CookieContainer cookiesContainer) {
            if (cookiesContainer == null)
                return;
        }

        private void PrintCookiesRep(CookieCollection cookies) {
            if (cookies == null)
                return;
        }

        private void PrintCookies(CookieCollection cookies) {
            if (cookies == null)
                return;
        }

        /// <summary>
        /// The login loop. wTimesCount starts at ushort.MaxValue as a marker for the first pass,
        /// which raises OnStartedUp, releases Login and waits for the first signal. Each later pass
        /// runs DoLogin when neither logged in nor logging, and otherwise parks on the re-login
        /// signal.
        /// </summary>
        private void ThreadProc() {
            ushort wTimesCount = ushort.MaxValue;
            
            // A positive ReLoginTimes enables the counted retry back-off below. Zero or less makes
            // every failed pass wait for an explicit signal instead.
            bool bIsFinate = m_cSettings.ReLoginTimes > 0;

            do {
                if (!m_cLoginToken.IsLogging && !this.IsLoggedIn) {
                    if (wTimesCount == ushort.MaxValue) {
                        if (OnStartedUp != null)
                            OnStartedUp();

                        m_cLoginSignal.Set();

                        // Nothing happens until Login, Send or Shutdown sets the signal.
                        m_cReLoginSignal.WaitOne();
                        
                        if( m_bIsStopping ) {
                        	break;
                        }

                        wTimesCount = 0;
                    }
                    // DoLogin as shown returns false, so this branch is not taken. Even after a
                    // successful login the loop goes to the retry branch, and the next pass finds
                    // IsLoggedIn true and parks at the wait below.
                    if (this.DoLogin() && this.IsLoggedIn) {
                        if (bIsFinate)
                            wTimesCount = 0;

                        // Clears any signal queued during the login, for example by a Send made
                        // meanwhile, so the loop does not wake again immediately.
                        m_cReLoginSignal.Reset();
                    }
                    else {
                        if (bIsFinate) {
                            ++wTimesCount;
                            // With ReLoginTimes 3, the first two failures each wait LoginInterval
                            // milliseconds, and the third waits ReLoginInterval * 1000
                            // milliseconds and resets the count to 0. Any Set on the signal cuts a
                            // wait short.
                            if (wTimesCount == m_cSettings.ReLoginTimes) {
                                wTimesCount = 0;
                                m_cReLoginSignal.WaitOne(m_cSettings.ReLoginInterval * 1000);
                            }
                            else {
                                m_cReLoginSignal.WaitOne((int)m_cSettings.LoginInterval);
                            }
                        }
                        else {
                            m_cReLoginSignal.WaitOne();
                        }
                        if( m_bIsStopping ) {

                            break;
                        }
                    }
                }
                else {
                    // Logged in or mid-login: wait until Login, Send or Shutdown sets the signal,
                    // then check for a stop before looping.
                    m_cReLoginSignal.WaitOne();
                    if( m_bIsStopping ) {

                        break;
                    }
                }
            }while(!m_bIsStopping);
        }
    }
}
