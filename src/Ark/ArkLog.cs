/*
 * Collects game analytics events as JSON records, keeps them in a local queue and uploads them one
 * at a time through an ArkClient. The nested API singleton holds player attributes such as user
 * id, channel, level and stage. It builds each event record and hands it to ArkLog.Inst.pushLog,
 * which stores the record under a GUID key and appends that key to an index list kept in the same
 * LocalStorage. A coroutine scheduler, started by StartSendSchduler, periodically peeks at the
 * oldest record and sends it; the send callback removes that record only after the server reports
 * success, then chains to the next one. A LogMonitor behaviour saves the index on pause and quit,
 * and a decrypted item-code table is loaded from streaming assets when the singleton is first
 * created.
 */
using Ark;
using Lib;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;



namespace Ark
{
	/// <summary>
	/// Ark log.
	/// </summary>
	public class ArkLog
	{
        private const string logVer = "v0";
        /// <summary>
        /// Key-value store named "ArkLog.data" that holds both the index list (under
        /// indexFieldName) and every record (under logFieldPrefix plus a GUID).
        /// </summary>
        private LocalStorage m_logLS = null;

        //the queue to save logs
        private Queue<string> _data = null;
        /// <summary>
        /// Record keys in send order, oldest at the head. The first access through this property
        /// runs LoadLog, so every queue operation below sees the persisted keys even if LoadLog was
        /// never called directly.
        /// </summary>
        private Queue<string> data
        {
            get
            {
                if (_data == null)
                {
                    LoadLog();
                }
                return _data;
            }
        }

        //send log scheduler
        private ArkClient arkClient;
        /// <summary>
        /// Cleared by StopSendSchduler. The scheduler checks it at the start of each cycle and
        /// exits when it is false, so stopping takes effect at the next wake-up, not immediately.
        /// </summary>
        private bool schedulerEnable = false;
        /// <summary>
        /// True while a record is in flight. sendLog sets it just before SendCmd, and
        /// sendLogCallback clears it on failure or when the queue runs dry, so a scheduler tick
        /// that lands during a chained upload does not start a second send.
        /// </summary>
        private bool sending = false;
        /// <summary>
        /// Network type sampled at the start of each scheduler tick; sendLog writes it into records
        /// whose Network field is 0 (Unknown).
        /// </summary>
        private int networkType = (int)Network.Unknown;

        //backend code mapping
        public Dictionary<int, BackendItem> BackendMappings = new Dictionary<int, BackendItem>();

        //Max entries count
        public int MaxLog = 10000;

        //save & load & send log bytes
        private string indexFieldName = "ArkLog_index_v0";
        /// <summary>
        /// Each record is stored under this prefix followed by a fresh GUID, so record keys never
        /// collide with each other or with the index list key.
        /// </summary>
        private string logFieldPrefix = "ArkLog_log_v0_";

        //send cycle
        private float sendInterval = 60.0f;

        //send timeout
        private float sendTimeout = 5.0f;

        //overwriteSendingAutoId
        private bool overwriteSendingAutoId = true;

		#region singleton
		static ArkLog inst = null;
		/// <summary>
		/// Created on first access. Creation also starts the asynchronous load of the item-code
		/// table and makes sure a LogMonitor object exists, so the pause and quit saves are in
		/// place before any record is pushed through Inst.
		/// </summary>
		public static ArkLog Inst
		{
			get
			{
				if(inst == null)
				{
					inst = new ArkLog();
					inst.LoadBackendCodeMappingTable();
					ArkSingletonBehavior<LogMonitor>.EnsureExist();
				}
				return inst;
			}
		}
		#endregion

        /// <summary>
        /// Only opens the storage; the key queue is read later, on the first use of the data
        /// property.
        /// </summary>
        public ArkLog()
		{
            m_logLS = new LocalStorage("ArkLog.data");
		}

		#region backend ID mapping
		
		/// <summary>
		/// Returns immediately because the table is filled by a coroutine, so BackendMappings may
		/// still be empty or partly filled right after this call.
		/// </summary>
		public void LoadBackendCodeMappingTable(string fileName = "ItemList.cfg")
		{
			ArkUtility.StartAsync(startLoadingBackendCodeMapping(fileName));
		}

		/// <summary>
		/// Reads the file text, decrypts it with XXTEA, parses it as JSON and adds one BackendItem
		/// per element of its ItemList array, keyed by ItemCode.
		/// </summary>
		IEnumerator startLoadingBackendCodeMapping(string fileName)
		{
			string filePath = Path.Combine (Application.streamingAssetsPath, fileName);
			string result = string.Empty;
			
			ArkDebug.Log ("Backend mapping file: " + filePath);
			// Paths that contain a URL scheme, as streamingAssetsPath does on some platforms,
			// cannot be read with File APIs. They are fetched with WWW while the coroutine waits;
			// plain paths are read synchronously.
			if (filePath.Contains ("://")) 
			{
				WWW www = new WWW (filePath);
				yield return www;	//just wait for WWW loading completed
				result = www.text;
			} 
			else 
			{
				result = File.ReadAllText (filePath);
			}
			
			try
			{
				// The table is cleared before parsing, so a reload replaces the previous contents.
				// If parsing then fails, the entries added before the failure stay and the rest
				// are missing.
				BackendMappings.Clear();
				JSON itemListJson = new JSON();
				string decryptData = XXTEA.Decrypt(result, string.Empty);
				itemListJson.serialized = decryptData;
				// Expects an object with an ItemList array whose elements carry ItemCode, ItemType
				// and ItemName.
				JSON[] items = itemListJson.ToArray<JSON>("ItemList");
				JSON curItem = null;
				int id = 0;
				int type = 0;
				string name = string.Empty;
				for(int i = 0 ; i < items.Length; ++i)
				{
					curItem = items[i];
					id = curItem.ToInt("ItemCode");
					type = curItem.ToInt("ItemType");
					name = curItem.ToString("ItemName");
					// Dictionary.Add throws on a repeated ItemCode. The catch below then ends the
					// load, leaving only the items before the duplicate in the table.
					BackendMappings.Add(id, new BackendItem(id, type, name));
					ArkDebug.Log("Backend mapping loaded: " + BackendMappings[id].ToString());
				}
			}
			catch (Exception e)
			{
				ArkDebug.LogError("loadBackendCodeMapping failed: " + e.ToString());
			}
		}
			
		/// <summary>
		/// One row of the item-code table; ToString gives text such as "id=3 type=1 name=Gold" for
		/// logging.
		/// </summary>
		public class BackendItem
		{
			public int id = 0;
			public int type = 0;
			public string name = string.Empty;

			public BackendItem(int id = 0, int type = 0, string name = "")
			{
				this.id = id;
				this.type = type;
				this.name = name;
			}

			public override string ToString()
			{
				string info = "id=" + id.ToString() + " type=" + type.ToString() + " name=" + name;
				return info;
			}
		}

		#endregion //backend ID mapping

		#region data label types
		
		/// <summary>
		/// These integer values are written as-is into the Distributor field of records, so the
		/// explicit numbers, including the jump from 19 to 200, must stay stable.
		/// </summary>
		public enum Distributor : int
		{
			Unknown = 0, 
			GooglePlay = 1, 
			AppStore = 2, 
			Facebook = 3, 
			CCNET = 4, 
			Sonet = 5, 
			Web_GameTower = 6, 
			Web_ChtMobilePay = 7, 
			Web_FetnetMobilePay = 8, 
			Web_TaiwanMobilePay = 9, 
			Web_AptMobilePay = 10, 
			Web_PayPal = 11, 
			Web_MyCard = 12, 
			Web_AliPayInternational = 13, 
			Web_MolWallet = 14, 
			Web_MolCard = 15, 
			PsnJapan = 16, 
			PsnAsia = 17, 
			Web_AliPayWap = 18, 
			Web_OffGamers = 19, 
			ChinaTelecomEstore = 200, 
			ChinaTelecomEGame = 201, 
			ChinaUnicom = 202,
			ChinaMobileMM = 203, 
			ChinaMobileBase = 204, 
			AliTV = 205, 
			EGameTV = 206, 
			AliPay = 207, 
			Uucun = 208, 
			SkyMobi = 209, 
			XiaoMi = 210, 
			Poker = 211, 
			YLBilling = 212, 
			SkyMobiZYF = 213, 
			Yijie = 214, 
			ChinaMobileAndGame = 215, 
			ZhangPay = 216, 
			WeChat = 217, 
			CNThreeTeleco = 218, 
			MyEPay = 219, 
			ChinaUnicomWoGame = 220, 
			LYHTGH = 221, 
			QFSDK = 222, 
			SkyMobiWeChat = 223, 
			YouLongSDK = 224, 
			KuWo = 225, 
			Ehoo = 226,
			Tencent = 235
		}

		/// <summary>
		/// Members have no explicit values and are numbered 0 to 8 in declaration order, so
		/// inserting a member shifts every later value.
		/// </summary>
		public enum Channel : int
		{
			Unknown, 
			AppStore, 
			GooglePlay, 
			Facebook, 
			Amazon, 
			Web, 
			Apk, 
			Ham,  
			PsnJapan,
		}

		/// <summary>
		/// Cast to int for the Gender field of the account-creation record.
		/// </summary>
		public enum Gender : int
		{
			Unknown = 0, 
			Female = 1, 
			Male = 2,
		}

		public enum SysType : int
		{
			Unknown = 0, 
			Android = 1, 
			iOS = 2, 
			Facebook = 3, 
			PlayStation = 4, 
			Windows = 5, 
			Linux = 6
		}

		/// <summary>
		/// Values returned by GetNetwork and sent in the Network field. A 0 in a queued record also
		/// marks it to be filled in with the network sampled at send time.
		/// </summary>
		public enum Network : int
		{
			Unknown = 0,
			Lan = 1, 
			Wifi = 2, 
			G2 = 3,
			G3 = 4,
			G4 = 5
		}

		/// <summary>
		/// Bucket codes that GetIntervals produces from a number of seconds; AppStart stores the
		/// code, and Session.End sends it as the Intervals field.
		/// </summary>
		public enum Intervals : int
		{
			Unknown = 0,
			iLessThen60Mins = 1,
			i1To2Hours = 2,
			i2To3Hours = 3,
			i3To4Hours = 4,
			i4To5Hours = 5,
			i5To8Hours = 6,
			i8To12Hours = 7,
			i12To24Hours = 8,
			i1To2Days = 9,
			i2To3Days = 10,
			i3To7Days = 11,
			i7To14Days = 12,
			i14To30Days = 13,
			iMoreThan30Days = 14
		}
		
		#endregion //data label types

		#region for dumping log and rebuild log
		/// <summary>
		/// Wraps the record with its routing data, which later goes to SendCmd, and stores it under
		/// a new GUID key at the tail of the queue. ensureLogLength then drops the oldest records
		/// beyond MaxLog. makeIndexList rewrites the stored index so the queue can be rebuilt on
		/// the next start. Nothing here flushes the storage; SaveLog does that.
		/// </summary>
		private void pushLog(string gameId, string cmdType, JSON log)
		{
			JSON temp = new JSON();
			temp["gameId"] = gameId;
			temp["cmdType"] = cmdType;
			temp["logData"] = log;

            string index = logFieldPrefix + System.Guid.NewGuid().ToString();
            // The new key is queued before trimming, so at the cap the new record is kept and the
            // oldest is dropped. Example: with MaxLog 10000 and 10000 keys queued, this push makes
            // 10001 and the head record is deleted.
            data.Enqueue(index);
            // The stored value is the whole wrapper as JSON text; popLog and peekLog parse it
            // back.
            m_logLS.SetString(index, temp.serialized);
            
            ensureLogLength();
            makeIndexList();
		}

		/// <summary>
		/// Removes the head record by dequeuing its key, reading and parsing its stored text, and
		/// deleting the stored value. Returns null on an empty queue (Dequeue throws) or when the
		/// key has no stored text; in those cases the stored index list is not rewritten here.
		/// Called only after the server has accepted the record.
		/// </summary>
		private JSON popLog()
		{
			string index = string.Empty;
			string logSerialized = string.Empty;
			JSON retLog = null;
			bool dirty = true;
			try
			{
				index = data.Dequeue();
                logSerialized = m_logLS.GetString(index);
				if(string.IsNullOrEmpty(logSerialized))
				{
					throw new ArkException("no log data correspond to the index: " + index);
				}
				retLog = new JSON();
				retLog.serialized = logSerialized;
				// The stored value is deleted only after it has been read and parsed.
				m_logLS.DeleteKey(index);
			}
			catch
			{
				dirty = false;
			}
			if(dirty)
			{
				makeIndexList();
			}
			return retLog;
		}

		/// <summary>
		/// Reads the head record without removing it, so a record stays queued until a send
		/// succeeds. Returns null when the queue is empty or the head key has no stored text; any
		/// exception is swallowed.
		/// </summary>
		private JSON peekLog()
		{
			JSON retLog = null;
			try
			{
				string index = data.Peek();
				JSON log = new JSON();
                string logSerialized = m_logLS.GetString(index); 
				if(string.IsNullOrEmpty(logSerialized))
				{
					throw new ArkException("no log data correspond to the index: " + index);
				}
				log.serialized = logSerialized;
				retLog = log;
			}
			catch
			{
			}
			return retLog;
		}

		/// <summary>
		/// Trims the queue to MaxLog, then writes all remaining keys, head first, as the "data"
		/// array of a JSON object under indexFieldName. LoadLog reads the same shape back.
		/// </summary>
		void makeIndexList()
		{
            ensureLogLength();
			JSON temp = new JSON();
			// Queue order is kept, so after a restart the oldest record is still sent first.
			string[] indexArray = data.ToArray();
			temp ["data"] = indexArray;
			m_logLS.SetString(indexFieldName, temp.serialized);
		}

		/// <summary>
		/// Called by LogMonitor on pause and quit. Rewrites the index, then calls the storage's
		/// Flush.
		/// </summary>
		public void SaveLog()
		{
			makeIndexList();
            m_logLS.Flush();
			ArkDebug.Log("ArkLog.SaveLog");
		}

		/// <summary>
		/// Replaces the in-memory queue with the keys listed in the stored index, in stored order.
		/// A missing or empty index is treated as an empty JSON object. Copying stops once the
		/// queue already holds more than MaxLog keys.
		/// </summary>
		public void LoadLog()
		{
			_data = new Queue<string>();
			JSON indexList = new JSON ();
			string indexListSerialized = m_logLS.GetString(indexFieldName);
			if (string.IsNullOrEmpty (indexListSerialized)) 
			{
				indexListSerialized = new JSON().serialized;
			}
			indexList.serialized = indexListSerialized;
			string[] indexArray = indexList.ToArray<string> ("data");
			for (int i = 0; i < indexArray.Length; ++i) 
			{
				if(_data.Count > MaxLog)
				{
					break;
				}
				_data.Enqueue (indexArray [i]);
			}
		}

		/// <summary>
		/// Number of queued keys; reading it loads the queue first if needed.
		/// </summary>
		public int Count()
		{
			return data.Count;
		}

		/// <summary>
		/// Drops keys from the head until at most MaxLog remain and deletes each dropped record's
		/// stored value. Returns true when anything was removed. It does not rewrite the index; its
		/// callers do that afterwards.
		/// </summary>
		bool ensureLogLength()
		{
			bool ret = false;
			while (data.Count > MaxLog) 
			{
				string index = data.Dequeue();
				m_logLS.DeleteKey(index);
				ret = true;
			}	
			return ret;
		}
		#endregion //for dumping log and rebuild log

		#region send log scheduler
		/// <summary>
		/// Starts the send scheduler.
		/// </summary>
		/// <param name="arkClientToUse">Ark client to use.</param>
		/// <param name="interval">Interval.</param>
		/// <param name="timeout">Timeout (seconds).</param>
		public void StartSendSchduler(ArkClient arkClientToUse, float interval = 300.0f, float timeout = 5.0f, bool overwriteAutoId = true)
		{
			// Each call stores the client and timing settings and starts a new scheduler
			// coroutine. The 300-second default interval here replaces the 60-second field
			// default.
			this.arkClient = arkClientToUse;
			this.sendInterval = interval;
			this.sendTimeout = timeout;
			this.schedulerEnable = true;
			this.overwriteSendingAutoId = overwriteAutoId;
			ArkUtility.StartAsync(this.sendLogScheduler());
		}

		public void StopSendSchduler()
		{
			this.schedulerEnable = false;
		}

		/// <summary>
		/// One scheduler cycle. If enabled and no send is in flight, it samples the network type
		/// and starts sending the head record. It then waits sendInterval seconds and starts a
		/// fresh coroutine for the next cycle instead of looping. When disabled it exits without
		/// rescheduling, which ends the chain.
		/// </summary>
		IEnumerator sendLogScheduler()
		{
			if(!this.schedulerEnable)
			{
				yield break;
			}

			ArkDebug.Log("sendLog");
			// Skipped while a chained upload from an earlier cycle is still running, so only one
			// record is in flight at a time.
			if(!this.sending)
			{
				this.networkType = ArkLog.GetNetwork();
				this.sendLog();
			}
			
			yield return new WaitForSeconds(this.sendInterval);
			ArkUtility.StartAsync(this.sendLogScheduler());
			yield break;
		}

		/// <summary>
		/// Sends the head record without removing it. Returns early, with sending still false, when
		/// the queue is empty, the client is missing or its NetworkStatus is not 0; the record then
		/// waits for the next cycle.
		/// </summary>
		void sendLog()
		{
			JSON logT = this.peekLog();
			if(logT == null)
			{
				ArkDebug.LogWarning("ArkLog.sendLog: no more log to send");
				return;
			}

			ArkDebug.Log("ArkLog.sendLog: " + logT.serialized);
			if(this.arkClient == null)
			{
				ArkDebug.LogWarning("ArkLog.sendLog: arkClient is null");
				return;
			}
			if(this.arkClient.NetworkStatus != 0)
			{
				ArkDebug.LogWarning("ArkLog.sendLog: arkClient not ready");
				return;
			}

			// Set before SendCmd; from here on only sendLogCallback clears it.
			this.sending = true;
			JSON log = logT.ToJSON("logData");
			// With overwriteSendingAutoId set, the payload's UserID is replaced by the client's
			// AutoId as an int, so records queued while UserID held another value go out with the
			// current AutoId. Example: AutoId "5021" gives 5021; a value that Convert.ToInt32
			// rejects gives 999999.
			if(overwriteSendingAutoId)
			{
				int userId = 999999;
				try 
				{
					userId = Convert.ToInt32(this.arkClient.AutoId);
				}
				catch
				{
					userId = 999999;
					ArkDebug.LogWarning("ArkLog.sendLog.autoId convert to int error");
				}
				
				log["UserID"] = userId;
			}

			// Only records that carry a Network field holding 0 (Unknown) get the value sampled at
			// the start of this cycle; other values are kept.
			if(log.fields.ContainsKey("Network"))
			{
				if(log.ToInt("Network") == 0)
				{
					log["Network"] = this.networkType;
				}
			}
						
			// gameId and cmdType come from the wrapper that pushLog wrote, the payload is its
			// logData part, and sendLogCallback receives the result.
			this.arkClient.SendCmd
				(
					logT.ToString("gameId")
				,	logT.ToString("cmdType")
				,	log, this.sendLogCallback
				, null
				, this.sendTimeout
				);
		}

		/// <summary>
		/// A record is removed only when the transport status is Ok and the response's log_status
		/// is 0. Any other outcome clears sending and leaves the record at the head for the next
		/// cycle. On success it pops the record and, if another is queued, sends it at once, so one
		/// cycle can drain the whole queue.
		/// </summary>
		void sendLogCallback(string arkType, ArkClient.ResultStatus status, JSON cmdData, string sn, WWW www, JSON extraLocalData)
		{
            ArkDebug.Log("ArkLog.sendLogCallback : arkType=" + arkType + " arkStatus=" + status.ToString() + " cmdData=" + cmdData.serialized + " sn=" + sn);
			if (status != ArkClient.ResultStatus.Ok) 
			{
				//may failed: network error, backend error...
				this.sending = false;
				return;
			}
			if(cmdData.ToInt("log_status") != 0)
			{
				ArkDebug.LogWarning("ArkLog.sendLogCallback.log_status !=0 : ");
				this.sending = false;
				return;
			}

			this.popLog();
			JSON logT = this.peekLog();
			if(logT == null)
			{
				this.sending = false;
				ArkDebug.LogWarning("ArkLog.sendLogCallback: no more log to send");
				return;
			}
			
			this.sendLog();
		}
		#endregion

		#region static utility functions
		/// <summary>
		/// Gets the type of the System.
		/// </summary>
		/// <returns>The System type.</returns>
		public static int GetSysType()
		{
			// Returns SysType.Android (1); the Unknown value set first is replaced before the
			// return.
			SysType sysType = SysType.Unknown;
			
            sysType = SysType.Android;
						
			return (int)sysType;
		}

		/// <summary>
		/// Gets the network.
		/// </summary>
		/// <returns>The network.</returns>
		public static int GetNetwork()
		{
			Network network = Network.Unknown;
			
			// Maps ArkUtility's network name to the Network enum; for example, "3G" gives 4. Any
			// unlisted string, including one with different letter case, gives 0.
			switch(ArkUtility.Network)
			{
			case "Unknown":
				network = Network.Unknown;
				break;
				
			case "Lan":
				network = Network.Lan;
				break;
				
			case "Wifi":
				network = Network.Wifi;
				break;
				
			case "2G":
				network = Network.G2;
				break;
				
			case "3G":
				network = Network.G3;
				break;
				
			case "4G":
				network = Network.G4;
				break;
				
			default:
				network = Network.Unknown;
				break;
			}
			
			return (int)network;
		}

		/// <summary>
		/// Gets the resolution.
		/// </summary>
		/// <returns>The resolution.</returns>
		public static string GetResolution()
		{
			// Example: a 1920 by 1080 screen gives "1920x1080".
			return Screen.width.ToString() + "x" + Screen.height.ToString();
		}

		/// <summary>
		/// Gets the interval code.
		/// </summary>
		/// <returns>The interval code.</returns>
		/// <param name="totalSeconds">Total seconds.</param>
		public static int GetIntervals(long totalSeconds)
		{
			// Upper bounds are inclusive and checked in ascending order, so the first bound not
			// exceeded wins. Example: 7200 seconds is not <= 3600 but is <= 7200, giving
			// i1To2Hours (2). Zero or a negative count gives Unknown (0).
			Intervals intervalsCode = Intervals.Unknown;
			
			if(totalSeconds <= 0)
			{
				intervalsCode = Intervals.Unknown;
			}
			else if(totalSeconds <= 3600)
			{
				intervalsCode = Intervals.iLessThen60Mins;
			}
			else if(totalSeconds <= 3600 * 2)
			{
				intervalsCode = Intervals.i1To2Hours;
			}
			else if(totalSeconds <= 3600 * 3)
			{
				intervalsCode = Intervals.i2To3Hours;
			}
			else if(totalSeconds <= 3600 * 4)
			{
				intervalsCode = Intervals.i3To4Hours;
			}
			else if(totalSeconds <= 3600 * 5)
			{
				intervalsCode = Intervals.i4To5Hours;
			}
			else if(totalSeconds <= 3600 * 8)
			{
				intervalsCode = Intervals.i5To8Hours;
			}
			else if(totalSeconds <= 3600 * 12)
			{
				intervalsCode = Intervals.i8To12Hours;
			}
			else if(totalSeconds <= 3600 * 24)
			{
				intervalsCode = Intervals.i12To24Hours;
			}
			else if(totalSeconds <= (3600 * 24) * 2)
			{
				intervalsCode = Intervals.i1To2Days;
			}
			else if(totalSeconds <= (3600 * 24) * 3)
			{
				intervalsCode = Intervals.i2To3Days;
			}
			else if(totalSeconds <= (3600 * 24) * 7)
			{
				intervalsCode = Intervals.i3To7Days;
			}
			else if(totalSeconds <= (3600 * 24) * 14)
			{
				intervalsCode = Intervals.i7To14Days;
			}
			else if(totalSeconds <= (3600 * 24) * 28)
			{
				intervalsCode = Intervals.i14To30Days;
			}
			else
			{
				intervalsCode = Intervals.iMoreThan30Days;
			}
			
			return (int)intervalsCode;
		}

		/// <summary>
		/// Gets the type of the login by string
		/// </summary>
		/// <returns>The login type.</returns>
		/// <param name="fromType">From type (string).</param>
		public static ArkClient.LoginType GetOpenType(string fromType)
		{
			// Any value starting with "tencent_" maps to Tencent before the exact-match switch.
			// Other values must match exactly, including case, and anything unlisted throws
			// ArkException. A null fromType throws NullReferenceException at StartsWith.
			ArkClient.LoginType loginType = ArkClient.LoginType.Unknown;

			if(fromType.StartsWith ("tencent_"))
			{
				loginType = ArkClient.LoginType.Tencent;
				return loginType;
			}

			switch(fromType)
			{
			case "guest":
				loginType = ArkClient.LoginType.Guest;
				break;
				
			case "android":
			// All device platform names share the Device login type.
			case "ios":
			case "win":
			case "windows":
			case "linux":
				loginType = ArkClient.LoginType.Device;
				break;
				
			case "facebook":
				loginType = ArkClient.LoginType.Facebook;
				break;
				
			case "twitter":
				loginType = ArkClient.LoginType.Twitter;
				break;
				
			case "dalverex":
				loginType = ArkClient.LoginType.DALVEREX;
				break;
				
			case "tencent":
				loginType = ArkClient.LoginType.Tencent;
				break;
				
			default:
				throw new ArkException("Unknown fromType: " + fromType);
			}
			
			return loginType;
		}
		#endregion


		#region API
		/// <summary>
		/// Holds the player attributes copied into records and builds the record for each event
		/// type, passing it to ArkLog.Inst.pushLog. Many records and the nested helpers read these
		/// attributes through the singleton Inst, so values set on any other instance are not seen
		/// there.
		/// </summary>
		public class API
		{
			private string userId = string.Empty;		//set by calling SetUserId, when using ark sdk, must use ark id as user id
			private string channel = string.Empty;
			private string publishVer = string.Empty;
			private string country = string.Empty;
			private string region = string.Empty;
			private int distributor = (int)Distributor.Unknown;
			private int roleId = 0;
			private int level = 0;
			private int vipLevel = 0;
			/// <summary>
			/// Defaults to 1.0 and is written unchanged into purchase records by
			/// getGameConsumeData.
			/// </summary>
			private double exchangeRate = 1.0;
			private string currencyName = string.Empty;
			/// <summary>
			/// Interval bucket computed by AppStart and read by Session.End; it stays 0 until
			/// AppStart runs.
			/// </summary>
			private int appStartInterval = 0;
	
			static API inst = null;
			public static API Inst
			{
				get
				{
					if(inst == null)
					{
						inst = new API();
					}
					
					return inst;
				}
			}
	
			public ClassCustomEvent CustomEvent;	//use API.Inst.CustomEvent[eventKey].Start/EndLog/Log
			public ClassSession Session;			//use API.Inst.Session.Start/End
			public ClassStage Stage;				//use API.Inst.Stage.Start/End

			/// <summary>
			/// Creates the three helper objects and sets userId to "999999", the value records
			/// carry until SetUserId is called.
			/// </summary>
			public API()
			{
				this.CustomEvent = new ClassCustomEvent();
				this.Session = new ClassSession();
				this.Stage = new ClassStage();
				this.userId = "999999";
				this.channel = string.Empty;
				this.publishVer = string.Empty;
				this.country = string.Empty;
				this.region = string.Empty;
				this.exchangeRate = 1.0;
				this.currencyName = string.Empty;
			}

            /// <summary>
            /// Sets the user identifier, if not set, default is "999999"
            /// For ARK SDK u must set UserId exactly as the built-in AutoId
            /// </summary>
            /// <param name="userId">User identifier.</param>
            public void SetUserId(string userId)
			{
				userId = ArkUtility.StringToUTF8(userId);

				this.userId = userId;
			}

			/// <summary>
			/// Sets the channel.
			/// </summary>
			/// <param name="channel">Channel, max 20 chars.</param>
			public void SetChannel(string channel)
			{
				// Longer values are cut to their first 20 characters before conversion; a null
				// channel throws on Length.
				if(channel.Length > 20)
				{
					channel = channel.Substring(0, 20);
					ArkDebug.LogWarning("channel length must be less than or equal to 20");
				}

				channel = ArkUtility.StringToUTF8(channel);

				this.channel = channel;
			}

			/// <summary>
			/// Sets the publish ver.
			/// </summary>
			/// <param name="publishVer">Publish ver.</param>
			public void SetPublishVer(string publishVer)
			{
				// Same rule as SetChannel: cut to 20 characters, then converted.
				if(publishVer.Length > 20)
				{
					publishVer = publishVer.Substring(0, 20);
					ArkDebug.LogWarning("publishVer length me be less than or equal to 20");
				}

				publishVer = ArkUtility.StringToUTF8(publishVer);

				this.publishVer = publishVer;
			}

			/// <summary>
			/// Sets the country.
			/// </summary>
			/// <param name="country">ISO 3166 2-letter country code.</param>
			void SetCountry(string country)
			{
				// Has no access modifier, so it is private to API. Longer input is cut to its
				// first 2 characters.
				if(country.Length > 2)
				{
					country = country.Substring(0, 2);
					ArkDebug.LogWarning("country length me be less than or equal to 2");
				}

				country = ArkUtility.StringToUTF8(country);

				this.country = country;
			}

			/// <summary>
			/// Sets the region.
			/// </summary>
			/// <param name="region">Region.</param>
			void SetRegion(string region)
			{
				// Private to API like SetCountry; longer input is cut to 20 characters.
				if(region.Length > 20)
				{
					region = region.Substring(0, 20);
					ArkDebug.LogWarning("region length me be less than or equal to 20");
				}

				region = ArkUtility.StringToUTF8(region);

				this.region = region;
			}

			/// <summary>
			/// Sets the dist ID.
			/// </summary>
			/// <param name="distributor">Distributor.</param>
			public void SetDistributor(Distributor distributor)
			{
				this.distributor = (int)distributor;
			}

			/// <summary>
			/// Sets the role identifier.
			/// </summary>
			/// <param name="roleId">Role identifier.</param>
			public void SetRoleId(int roleId)
			{
				this.roleId = roleId;
			}

			/// <summary>
			/// Sets the level.
			/// </summary>
			/// <param name="level">Level.</param>
			public void SetLevel(int level)
			{
				this.level = level;
			}

			/// <summary>
			/// Sets the level of the vip.
			/// </summary>
			/// <param name="vipLevel">Vip level.</param>
			public void SetVipLevel(int vipLevel)
			{
				this.vipLevel = vipLevel;
			}

			/// <summary>
			/// Sets the exchange rate.
			/// </summary>
			/// <param name="exchangeRate">Exchange rate.</param>
			void SetExchangeRate(double exchangeRate)
			{
				this.exchangeRate = exchangeRate;
			}

			/// <summary>
			/// Sets the currency position.
			/// </summary>
			/// <param name="currencyName">Currency position.</param>
			public void SetCurrencyName(string currencyName)
			{
				// No length limit here, unlike the other string setters.
				currencyName = ArkUtility.StringToUTF8(currencyName);

				this.currencyName = currencyName;
			}

			/// <summary>
			/// Builds the account-creation record from the current attributes plus device data.
			/// Time fields use UTC shifted eight hours ahead: CreateDate is that day as a yyyyMMdd
			/// number, and CreateTime is milliseconds since 1970 times 10000, which is
			/// 100-nanosecond units. SysVer is cut to 20 characters and both nicknames to 50. This
			/// method only returns the record; FirstStart queues it.
			/// </summary>
			public JSON GetAccountCreateData(ArkClient.LoginType openType, string fromId, string nickName = "", string openNickName = "", Gender gender = Gender.Unknown, int birthdate = 19000101, JSON extraData = null)
			{
				JSON accountCreateData = new JSON();

				DateTime now = DateTime.UtcNow.AddHours(8);
				string sysver = SystemInfo.operatingSystem;
				sysver = sysver.Substring(0, sysver.Length > 20 ? 20 : sysver.Length);

				if(nickName.Length > 50){ ArkDebug.LogWarning("GetAccountCreateData NickName.Length must <= 50"); nickName = nickName.Substring(0, 50);}
				if(openNickName.Length > 50){ ArkDebug.LogWarning("GetAccountCreateData openNickName.Length must <= 50"); openNickName = openNickName.Substring(0, 50);}

				accountCreateData["CreateDate"] = Convert.ToInt64(string.Format("{0:yyyyMMdd}", now));
				accountCreateData["CreateTime"] = now.Subtract(new System.DateTime(1970,1,1)).TotalMilliseconds * 10000.0;

				accountCreateData["UserID"] = ArkUtility.StringToUTF8(this.userId);
				accountCreateData["IMEI"] = ArkUtility.GetTruncatedDeviceId(15);
				accountCreateData["SysType"] = ArkLog.GetSysType();
				accountCreateData["Country"] = ArkUtility.StringToUTF8(this.country);
				accountCreateData["Region"] = ArkUtility.StringToUTF8(this.region);
				accountCreateData["Channel"] = ArkUtility.StringToUTF8(this.channel);
                accountCreateData["Distributor"] = distributor;
                accountCreateData["PublishVer"] = ArkUtility.StringToUTF8(this.publishVer);
				accountCreateData["DEV"] = ArkUtility.StringToUTF8(ArkUtility.DeviceModel);
				accountCreateData["SysVer"] = ArkUtility.StringToUTF8(sysver);
				accountCreateData["Resolution"] = ArkUtility.StringToUTF8(ArkLog.GetResolution());
				accountCreateData["Network"] = ArkLog.GetNetwork();
				accountCreateData["MAC"] = ArkUtility.StringToUTF8(ArkUtility.MacIDFV);
				accountCreateData["Languages"] = ArkUtility.StringToUTF8(ArkUtility.Language);

				accountCreateData["Nickname"] = ArkUtility.StringToUTF8(nickName);
				accountCreateData["OpenID"] = ArkUtility.StringToUTF8(fromId);
				accountCreateData["OpenNickname"] = ArkUtility.StringToUTF8(openNickName);
                accountCreateData["OpneType"] = (int)openType;
                accountCreateData["Gender"] = (int)gender;
                accountCreateData["Birthdate"] = birthdate;

				accountCreateData["extra_data"] = extraData;

				return accountCreateData;
			}

			/// <summary>
			/// Queues an account-creation record only once per install. The PlayerPrefs flag
			/// Ark_FirstStarted, which reads as 0 when absent, is set to 1 after the record is
			/// pushed, and later calls return at once. A null or empty fromId is sent as "999999".
			/// </summary>
			public void FirstStart(ArkClient.LoginType openType = ArkClient.LoginType.Unknown, string fromId = null, string nickName = "", string openNickName = "", Gender gender = Gender.Unknown, int birthdate = 19000101, JSON extraData = null)
			{
				//just log this event when the game starts first time
				int hasFirstStarted = PlayerPrefs.GetInt("Ark_FirstStarted");
				if(hasFirstStarted == 1)
				{
					return;
				}
				if(string.IsNullOrEmpty(fromId))
				{
					fromId = "999999";
				}
				JSON accountCreateData = this.GetAccountCreateData(openType, fromId, nickName, openNickName, gender, birthdate, extraData);
				ArkLog.Inst.pushLog("log", "send_account_create", accountCreateData);
				PlayerPrefs.SetInt("Ark_FirstStarted", 1);
			}

			/// <summary>
			/// Queues the current amount of one coin type; a negative amount is logged as an error
			/// and sent as 0.
			/// </summary>
			public void CoinBalance(int coinBackendId, double num)
			{
                if (num < 0)
                {
                    ArkDebug.LogError("ArkLog.API.Inst.CoinBalance error: num must >= 0, set to 0");
                    num = 0;
                }

				DateTime now = DateTime.UtcNow.AddHours(8);
				
				JSON coinBalanceData = new JSON();
				coinBalanceData["UpdateDate"] = Convert.ToInt64(string.Format("{0:yyyyMMdd}", now));
				coinBalanceData["UpdateTime"] = now.Subtract(new System.DateTime(1970,1,1)).TotalMilliseconds * 10000.0;
				coinBalanceData["UserID"] = ArkUtility.StringToUTF8(Inst.userId);
				coinBalanceData["PublishVer"] = ArkUtility.StringToUTF8(this.publishVer);
				coinBalanceData["CoinCode"] = coinBackendId;
                coinBalanceData["Num"] = num;
				
				ArkLog.Inst.pushLog("log", "send_coin_balance", coinBalanceData);
			}

			/// <summary>
			/// Item counterpart of CoinBalance, with the same clamp of negative amounts to 0.
			/// </summary>
			public void ItemBalance(int itemBackendId, double num)
			{
                if (num < 0.0)
                {
                    ArkDebug.LogError("ArkLog.API.Inst.ItemBalance error: num must >= 0, set to 0");
                    num = 0;
                }

				DateTime now = DateTime.UtcNow.AddHours(8);
				
				JSON itemBalanceData = new JSON();
				itemBalanceData["UpdateDate"] = Convert.ToInt64(string.Format("{0:yyyyMMdd}", now));
				itemBalanceData["UpdateTime"] = now.Subtract(new System.DateTime(1970,1,1)).TotalMilliseconds * 10000.0;
				itemBalanceData["UserID"] = ArkUtility.StringToUTF8(Inst.userId);
				itemBalanceData["PublishVer"] = ArkUtility.StringToUTF8(this.publishVer);
				itemBalanceData["ItemCode"] = itemBackendId;
                itemBalanceData["Num"] = num;
				
				ArkLog.Inst.pushLog("log", "send_item_balance", itemBalanceData);
			}

			enum CoinChangeType : int
			{
				Get = 1,
				Consume = 2
			}

            public enum ItemChangeType : int
            {
                Get = 1,
                Consume = 2,
                Redeem = 3
            }

			/// <summary>
			/// Queues a coin change. The sign of changeNum picks SetType, and Num carries the
			/// absolute value: -50 gives Consume (2) with Num 50, and 30 gives Get (1) with Num 30.
			/// Zero is logged as an error and sent as Get with 0.001. A negative resultBalance is
			/// sent as 0.
			/// </summary>
			public void CoinChange(int coinBackendId, double changeNum, double resultBalance = 0.0f, int reason = 0)
			{
				CoinChangeType type;
                if (changeNum == 0)
                {
                    ArkDebug.LogError("ArkLog.API.Inst.CoinChange invalid changeNum: " + changeNum.ToString() + ", changeNum is set to 0.001");
					changeNum = 0.001;
					type = CoinChangeType.Get;
                }
				else if(changeNum > 0)
				{
					type = CoinChangeType.Get;
				}
				else
				{
					type = CoinChangeType.Consume;
				}
				if(resultBalance < 0)
				{
					ArkDebug.LogWarning("ArkLog.API.Inst.CoinChange error: resultBalance must >=0, set to 0.0");
					resultBalance = 0.0f;
				}
				
				DateTime now = DateTime.UtcNow.AddHours(8);
				
				JSON coinChangeData = new JSON();
				coinChangeData["UpdateDate"] = Convert.ToInt64(string.Format("{0:yyyyMMdd}", now));
				coinChangeData["UpdateTime"] = now.Subtract(new System.DateTime(1970,1,1)).TotalMilliseconds * 10000.0;
				coinChangeData["UserID"] = ArkUtility.StringToUTF8(Inst.userId);
				coinChangeData["CoinCode"] = coinBackendId;
				coinChangeData["PublishVer"] = ArkUtility.StringToUTF8(this.publishVer);
				coinChangeData["SetType"] = (int)type;
                coinChangeData["Num"] = Math.Abs(changeNum);
				coinChangeData["Balance"] = resultBalance;
				coinChangeData["Reason"] = reason;
				
				ArkLog.Inst.pushLog("log", "send_coin_log", coinChangeData);
			}

			/// <summary>
			/// Queues an item change together with the current stage, level, VIP level and role. A
			/// zero changeNum becomes 0.001 and Get even when Redeem was passed. Num is the
			/// absolute value, so a Redeem of -2 is sent as Redeem with Num 2. Negative
			/// resultBalance and consumeCoinNum become 0, and userMemo is cut to 100 characters.
			/// </summary>
			public void ItemChange(int itemBackendId, ItemChangeType changeType, double changeNum, double resultBalance = 0.0f, int reason = 0, 
				int consumeCoinCode = 0, double consumeCoinNum = 0.0f, int extendId = 0, string userMemo = "")
			{
                // A nonzero Redeem keeps the caller's changeType; any other change is recorded as
                // Get or Consume by the sign of changeNum.
                if (changeNum == 0)
                {
                    ArkDebug.LogError("ArkLog.API.Inst.ItemChange invalid changeNum: " + changeNum.ToString() + ", changeNum is set to 0.001");
                    changeNum = 0.001;
                    changeType = ItemChangeType.Get;
                } 
                else if (changeNum > 0 && changeType != ItemChangeType.Redeem)
                {
                    changeType = ItemChangeType.Get;
				}
				else if (changeType != ItemChangeType.Redeem)
				{
                    changeType = ItemChangeType.Consume;
				}
				if(resultBalance < 0)
				{
					ArkDebug.LogWarning("ArkLog.API.Inst.ItemChange error: resultBalance must >=0, set to 0.0");
					resultBalance = 0.0f;
				}
				if(consumeCoinNum < 0)
				{
					ArkDebug.LogWarning("ArkLog.API.Inst.ItemChange error: consumeCoinNum must >=0, set to 0.0");
					consumeCoinNum = 0.0f;
				}
				if(userMemo.Length > 100)
				{
					ArkDebug.LogWarning("ArkLog.API.Inst.ItemChange error: userMemo length too long, truncated");
					userMemo = userMemo.Substring(0, 100);
				}
				
				DateTime now = DateTime.UtcNow.AddHours(8);
				
				JSON itemChangeData = new JSON();
				itemChangeData["UpdateDate"] = Convert.ToInt64(string.Format("{0:yyyyMMdd}", now));
				itemChangeData["UpdateTime"] = now.Subtract(new System.DateTime(1970,1,1)).TotalMilliseconds * 10000.0;
				itemChangeData["UserID"] = ArkUtility.StringToUTF8(Inst.userId);
				itemChangeData["ItemCode"] = itemBackendId;
				itemChangeData["PublishVer"] = ArkUtility.StringToUTF8(this.publishVer);
				itemChangeData["SetType"] = (int)changeType;
                itemChangeData["Num"] = Math.Abs(changeNum);
				itemChangeData["Balance"] = resultBalance;
				itemChangeData["Reason"] = reason;
				// Stage is the code from the last Stage.Start, which remains set after Stage.End.
				itemChangeData["Stage"] = Inst.Stage.StageCode;
				itemChangeData["LV"] = Inst.level;
				itemChangeData["VipLV"] = Inst.vipLevel;
				itemChangeData["RoleID"] = Inst.roleId;
				itemChangeData["CoinCode"] = consumeCoinCode;
				itemChangeData["CoinNum"] = consumeCoinNum;
				itemChangeData["ExtendID"] = extendId;
				itemChangeData["UserMemo"] = userMemo;
				
				ArkLog.Inst.pushLog("log", "send_item_log", itemChangeData);
			}

			/// <summary>
			/// Log the game consume event.
			/// </summary>
			/// <param name="orderId">Order identifier, [sn], max 10 chars.</param>
			/// <param name="venderOrderId">Vendor order identifier, max 50 chars.</param>
			/// <param name="chargePoint">Charge point, [ChargePointType].</param>
			/// <param name="saleCode">Vendor tag: Android[bundle ID], iOS[sale code].</param>
			/// <param name="buyNumber">Buy number, value in currency.</param>
			/// <param name="buyNumberActual">Buy number actual, value in currency after rounding.</param>
			/// <param name="userMemo">User memo, max 100 chars.</param>
			public ClassGameConsume GameConsume(string orderId, string venderOrderId, int chargePoint, string saleCode, double buyNumber, double buyNumberActual, 
				string userMemo, JSON extraData = null)
			{
				// orderId, venderOrderId, saleCode and userMemo are cut to 10, 50, 50 and 100
				// characters. A non-positive buyNumber or buyNumberActual only produces a warning
				// and is passed on unchanged.
				if(orderId.Length > 10)
				{
					ArkDebug.LogWarning("ArkLog.API.Inst.GameConsume.orderId must be less than 10 characters");
					orderId = orderId.Substring(0, 10);
				}

				if(venderOrderId.Length > 50)
				{
					ArkDebug.LogWarning("ArkLog.API.Inst.GameConsume.venderOrderId must be less than 50 characters");
					venderOrderId = venderOrderId.Substring(0, 50);
				}
				
				if(buyNumber <= 0)
				{
					ArkDebug.LogWarning("ArkLog.API.Inst.GameConsume.buyNumber must be greater than 0.0");
				}
				if(buyNumberActual <= 0)
				{
					ArkDebug.LogWarning("ArkLog.API.Inst.GameConsume.buyNumberActual must be greater than 0.0");
				}

				if(saleCode.Length > 50)
				{
					ArkDebug.LogWarning("ArkLog.API.Inst.GameConsume.saleCode length must be less than 50");
					saleCode = saleCode.Substring(0, 50);
				}
				
				if(userMemo.Length > 100)
				{
					ArkDebug.LogWarning("ArkLog.API.Inst.GameConsume.userMemo length must be less than 100");
					userMemo = userMemo.Substring(0, 100);
				}

				// Constructing ClassGameConsume queues the purchase record at once; the returned
				// object then logs the goods granted for the same order.
				ClassGameConsume temp = new ClassGameConsume(orderId, venderOrderId, chargePoint, saleCode, buyNumber, buyNumberActual, userMemo, extraData);

				return temp;
			}

            /// <summary>
            /// Unlike GameConsume, this builds the purchase record without queuing it; the caller
            /// takes it from GetLog. SetOrderParam must be called before GetItem or GetCoin, or
            /// those records carry CreateTime 0 and an empty OrderID.
            /// </summary>
            public ClassServerGameConsume ServerGameConsume(int chargePoint, string saleCode, double buyNumberActual, string userMemo, JSON extraData = null)
            {
                ClassServerGameConsume temp = new ClassServerGameConsume(chargePoint, saleCode, buyNumberActual, userMemo, extraData);
                return temp;
            }

			/// <summary>
			/// Builds the shared part of a purchase record from the current attributes and device
			/// data; callers add the order and time fields. As a side effect it adds
			/// buyNumberActual to Stage.AccumulativeSpend, so every record built here counts toward
			/// the ConsumeAmount of the next Stage.End.
			/// </summary>
			private JSON getGameConsumeData(int chargePoint, string saleCode, double buyNumberActual, string userMemo, JSON extraData = null)
			{
				ArkDebug.Log("ArkLog.GetGameConsumeData: autoId=" + Inst.userId + " chargePoint=" + chargePoint.ToString() + " exchangeRate=" + exchangeRate.ToString() +
					" country=" + country + " regsion=" + region + " channel=" + channel + " distributor=" + distributor.ToString() + " publishVer=" + publishVer +
					" stage=" + Inst.Stage.StageCode.ToString() + " vipLv=" + Inst.vipLevel.ToString() + " roleId=" + roleId.ToString() +
					" saleCode=" + saleCode + " buyNumberActual=" + buyNumberActual.ToString() + " currencyName=" + currencyName + " userMemo=" + userMemo);

				if(buyNumberActual <= 0)
				{
					ArkDebug.LogWarning("ArkLog.API.Inst.GetGameConsumeData.buyNumberActual must be greater than 0.0");
				}

				if(saleCode.Length > 50)
				{
					ArkDebug.LogWarning("ArkLog.API.Inst.GetGameConsumeData.saleCode length must be less than 50");
					saleCode = saleCode.Substring(0, 50);
				}
				
				if(userMemo.Length > 100)
				{
					ArkDebug.LogWarning("ArkLog.API.Inst.GetGameConsumeData.userMemo length must be less than 100");
					userMemo = userMemo.Substring(0, 100);
				}

				string sysver = SystemInfo.operatingSystem;
				sysver = sysver.Substring(0, sysver.Length > 20 ? 20 : sysver.Length);

				JSON gameConsumeData = new JSON();
				gameConsumeData["ExchangeRate"] = exchangeRate;
				gameConsumeData["UserID"] = ArkUtility.StringToUTF8(this.userId);
				gameConsumeData["SysType"] = ArkLog.GetSysType();
				gameConsumeData["Country"] = ArkUtility.StringToUTF8(this.country);
				gameConsumeData["Region"] = ArkUtility.StringToUTF8(this.region);
				gameConsumeData["Channel"] = ArkUtility.StringToUTF8(this.channel);
				gameConsumeData["Distributor"] = distributor;
				gameConsumeData["PublishVer"] = ArkUtility.StringToUTF8(this.publishVer);
				gameConsumeData["DEV"] = ArkUtility.StringToUTF8(ArkUtility.DeviceModel);
				gameConsumeData["SysVer"] = ArkUtility.StringToUTF8(sysver);
				gameConsumeData["Resolution"] = ArkUtility.StringToUTF8(ArkLog.GetResolution());
				gameConsumeData["Network"] = ArkLog.GetNetwork();
				gameConsumeData["ChargePoint"] = chargePoint;
				gameConsumeData["Stage"] = Inst.Stage.StageCode;
				gameConsumeData["LV"] = Inst.level;
				gameConsumeData["VipLV"] = Inst.vipLevel;
				gameConsumeData["RoleID"] = Inst.roleId;
				gameConsumeData["SaleCode"] = ArkUtility.StringToUTF8(saleCode);
				gameConsumeData["BuyNumber"] = buyNumberActual;
				gameConsumeData["BuyNumberActual"] = buyNumberActual;
				gameConsumeData["CurrencyName"] = ArkUtility.StringToUTF8(currencyName);
				gameConsumeData["UserMemo"] = ArkUtility.StringToUTF8(userMemo);
				
				gameConsumeData["extra_data"] = extraData;
				
				// Runs even when the record is only built, as in ServerGameConsume, so the spend
				// is counted whether or not that record is ever queued.
				Inst.Stage.AccumulativeSpend += buyNumberActual;
				
				return gameConsumeData;
			}
			
			/// <summary>
			/// Queues a free-form document under game id "game_log" with cmdType "send_log"; coll
			/// and doc are sent as given.
			/// </summary>
			public void GameLog(string coll, JSON doc)
			{
				JSON gameLog = new JSON();
				gameLog["coll"] = coll;
				gameLog["doc"] = doc;
				
				ArkLog.Inst.pushLog("game_log", "send_log", gameLog);
			}

			/// <summary>
			/// A negative itemSn or itemLv logs an error and returns without queuing anything; zero
			/// is accepted.
			/// </summary>
			public void ItemUpgrade(int itemBackendId, int itemSn, int itemLv)
			{
                if (itemSn < 0)
                {
                    ArkDebug.LogError("ArkLog.API.Inst error: itemSn must > 0");
                    return;
                }

                if (itemLv < 0)
                {
                    ArkDebug.LogError("ArkLog.API.Inst error: itemLv must > 0");
                    return;
                }

				DateTime now = DateTime.UtcNow.AddHours(8);
				
				JSON itemUpgradeData = new JSON();
				itemUpgradeData["UpdateDate"] = Convert.ToInt64(string.Format("{0:yyyyMMdd}", now));
				itemUpgradeData["UpdateTime"] = now.Subtract(new System.DateTime(1970, 1, 1)).TotalMilliseconds * 10000.0;
				itemUpgradeData["UserID"] = ArkUtility.StringToUTF8(Inst.userId);
				itemUpgradeData["ItemCode"] = itemBackendId;
				itemUpgradeData["PublishVer"] = ArkUtility.StringToUTF8(this.publishVer);
				itemUpgradeData["ItemSN"] = itemSn;
				itemUpgradeData["ItemLV"] = itemLv;
				itemUpgradeData["Stage"] = Inst.Stage.StageCode;
				itemUpgradeData["LV"] = Inst.level;
				itemUpgradeData["VipLV"] = Inst.vipLevel;
				itemUpgradeData["RoleID"] = Inst.roleId;
				
				ArkLog.Inst.pushLog("log", "send_item_upgrade_log", itemUpgradeData);
			}
			
			/// <summary>
			/// Queues a session-active record and works out the gap since the previous AppStart.
			/// The last start time is kept in PlayerPrefs as milliseconds since 1970. On the first
			/// run it is absent, the gap stays -1 and GetIntervals gives Unknown (0). Example: a
			/// stored 1000000 and a current 8200000 give 7200 seconds, bucket i1To2Hours (2), which
			/// is kept in appStartInterval for Session.End.
			/// </summary>
			public void AppStart(JSON extraData = null)
			{
				ArkDebug.Log("ArkLog.API.AppStart");

				double intervalSeconds = -1.0;

				string lastSessionATimeStr = PlayerPrefs.GetString("Ark_LastSessionActiveTime");
				// A missing key reads as an empty string and becomes -1.0, which the check below
				// treats as no previous start.
				double lastSessionATime = Convert.ToDouble(string.IsNullOrEmpty(lastSessionATimeStr) ? "-1.0" : lastSessionATimeStr);
				double currentSessionATime = DateTime.UtcNow.Subtract(new System.DateTime(1970, 1, 1)).TotalMilliseconds;
				if(lastSessionATime > 0)
				{
					intervalSeconds = ((currentSessionATime - lastSessionATime) * 1.0 / 1000.0);
				}
				appStartInterval = GetIntervals((long)intervalSeconds);

				// Overwritten on every call, so each gap is measured from the most recent
				// AppStart.
				PlayerPrefs.SetString("Ark_LastSessionActiveTime", currentSessionATime.ToString());

				JSON sessionActiveData = new JSON();
				DateTime now = DateTime.UtcNow.AddHours(8);
				string sysver = SystemInfo.operatingSystem;
				sysver = sysver.Substring(0, sysver.Length > 20 ? 20 : sysver.Length);
				sessionActiveData["LoginDate"] = Convert.ToInt64(string.Format("{0:yyyyMMdd}", now));
				sessionActiveData["LoginTime"] = now.Subtract(new System.DateTime(1970,1,1)).TotalMilliseconds * 10000.0;
				sessionActiveData["UserID"] = this.userId;
				sessionActiveData["IMEI"] = ArkUtility.GetTruncatedDeviceId(15);
				sessionActiveData["SysType"] = ArkLog.GetSysType();
				sessionActiveData["Country"] = this.country;
				sessionActiveData["Region"] = this.region;
				sessionActiveData["Channel"] = this.channel;
				sessionActiveData["Distributor"] = distributor;
				sessionActiveData["PublishVer"] = this.publishVer;
				sessionActiveData["DEV"] = ArkUtility.DeviceModel;
				sessionActiveData["SysVer"] = sysver;
				sessionActiveData["Resolution"] = ArkLog.GetResolution();
				sessionActiveData["Network"] = ArkLog.GetNetwork();
				sessionActiveData["Stage"] = Stage.StageCode;
				sessionActiveData["LV"] = level;
				sessionActiveData["VipLV"] = vipLevel;
				sessionActiveData["RoleID"] = roleId;
				
				sessionActiveData["extra_data"] = extraData;
				
				ArkLog.Inst.pushLog("player", "send_session_active", sessionActiveData);
			}

			//-----------------------------------------------------------------------
			public class ClassCustomEvent
			{
				/// <summary>
				/// Events in progress, keyed by event key; each key has at most one CustomEvent
				/// here at a time.
				/// </summary>
				Dictionary<int, CustomEvent> eventPool = new Dictionary<int, CustomEvent>();

				public ClassCustomEvent()
				{
				}

				/// <summary>
				/// Returns the pooled event for the key, creating and pooling it on first use.
				/// API.Inst.CustomEvent[k].Start() and a later API.Inst.CustomEvent[k].End()
				/// therefore reach the same object.
				/// </summary>
				public CustomEvent this[int eventKey]
				{
					get
					{
						if(!this.eventPool.ContainsKey(eventKey))
						{
							this.eventPool.Add(eventKey, new CustomEvent(eventKey));
						}
						
						return this.eventPool[eventKey];
					}
				}
				
				/// <summary>
				/// One timed event. Start records the start time; End records the end time, queues
				/// a send_custom_event record and removes the event from the pool.
				/// </summary>
				public class CustomEvent
				{
					public int EventKey;
					public float StatValue;
					public string DiffValue = string.Empty;
					
					/// <summary>
					/// Milliseconds since 1970 times 10000 on the UTC+8 clock; 0 means Start has
					/// not run.
					/// </summary>
					double startTime = 0.0f;
					double endTime = 0.0f;
					
					DateTime startDateTime;
					
					/// <summary>
					/// Only stores the key and values; the start time stays 0 until Start is
					/// called.
					/// </summary>
					public CustomEvent(int eventKey, float stat = float.NaN, string diff = null, bool start = true)
					{
						this.EventKey = eventKey;
						this.SetValue(stat, diff);
					}
					
					public void Start(float stat = float.NaN, string diff = null)
					{
						startTime = DateTime.UtcNow.AddHours(8).Subtract(new System.DateTime(1970, 1, 1)).TotalMilliseconds * 10000.0;
						startDateTime = DateTime.UtcNow.AddHours(8);
						
						this.SetValue(stat, diff);
					}
					
					/// <summary>
					/// If Start was never called, it runs here, so the record has nearly equal
					/// start and end times. After the record is queued the event leaves the pool,
					/// so the next indexer access for this key creates a fresh event.
					/// </summary>
					public void End(float stat = float.NaN, string diff = null)
					{
						if(startTime.Equals(0))
						{
							this.Start(stat, diff);
						}
						
						endTime = DateTime.UtcNow.AddHours(8).Subtract(new System.DateTime(1970, 1, 1)).TotalMilliseconds * 10000.0;
						
						this.SetValue(stat, diff);
						ArkLog.Inst.pushLog("log", "send_custom_event", getCustomEventData());
						
						this.Remove();
					}
					
					/// <summary>
					/// Same as End; for an event without a separate start it gives a
					/// near-zero-length record.
					/// </summary>
					public void Log(float stat = float.NaN, string diff = null)
					{
						this.End(stat, diff);
					}
					
					/// <summary>
					/// A NaN stat or a null diff leaves the stored value unchanged, which is why
					/// the other methods use them as defaults.
					/// </summary>
					public void SetValue(float stat = float.NaN, string diff = null)
					{
						if(!float.IsNaN(stat))
						{
							StatValue = stat;
						}
						if(diff != null)
						{
							DiffValue = diff;
						}
					}
					
					/// <summary>
					/// Removes this key from the pool of the API singleton and returns whether the
					/// key was present.
					/// </summary>
					public bool Remove()
					{
						return ArkLog.API.Inst.CustomEvent.eventPool.Remove(EventKey);
					}
					
					public override string ToString()
					{
						return "CustomEvent[" + EventKey.ToString() + "]: {" + startTime.ToString() + " ~ " + endTime.ToString() + "} <" + StatValue.ToString() + ", " + DiffValue + ">";
					}
					
					/// <summary>
					/// EventDate is the yyyyMMdd day of the start time. The attributes are read
					/// from the API singleton when the record is built, at End.
					/// </summary>
					JSON getCustomEventData()
					{
						JSON customEventData = new JSON();
						customEventData["EventDate"] = Convert.ToInt64(string.Format("{0:yyyyMMdd}", startDateTime));
						customEventData["EventKey"] = EventKey;
						customEventData["UserID"] = ArkLog.API.Inst.userId;
						customEventData["StartTime"] = startTime;
						customEventData["EndTime"] = endTime;
						customEventData["Country"] = ArkLog.API.Inst.country;
						customEventData["Region"] = ArkLog.API.Inst.region;
						customEventData["Channel"] = ArkLog.API.Inst.channel;
						customEventData["Distributor"] = ArkLog.API.Inst.distributor;
						customEventData["PublishVer"] = ArkLog.API.Inst.publishVer;
						customEventData["StatValue"] = StatValue;
						customEventData["DiffValue"] = DiffValue;
						return customEventData;
					}
				}
			}

            /// <summary>
            /// Purchase whose record is built but not queued. It keeps that record for GetLog and
            /// the chargePoint, plus createTime and orderId from SetOrderParam, for its GetItem and
            /// GetCoin records.
            /// </summary>
            public class ClassServerGameConsume
            {
                private double createTime;
                private int chargePoint;
                private string orderId = string.Empty;
                private JSON logData;

                public ClassServerGameConsume(int chargePoint, string saleCode, double buyNumberActual, string userMemo, JSON extraData = null)
                {
                    this.logData = makeLog(chargePoint, saleCode, buyNumberActual, userMemo, extraData);
                }

                public JSON GetLog()
                {
                    return this.logData;
                }

                private JSON makeLog(int chargePoint, string saleCode, double buyNumberActual, string userMemo, JSON extraData = null)
                {
                    JSON consumeLog = ArkLog.API.Inst.getGameConsumeData(chargePoint, saleCode, buyNumberActual, userMemo, extraData);
                    this.chargePoint = chargePoint;
                    return consumeLog;
                }

                /// <summary>
                /// createTime is written as given into the CreateTime field of later GetItem and
                /// GetCoin records.
                /// </summary>
                public void SetOrderParam(double createTime, string orderId)
                {
                    this.createTime = createTime;
                    this.orderId = orderId;
                }

                /// <summary>
                /// Queues the item granted for the order, linked by OrderID and by backend_id,
                /// which carries the chargePoint; giftValue goes to GiftNum.
                /// </summary>
                public void GetItem(int itemBackendId, double gainValue, double resultBalance, double giftValue = 0.0f, JSON extraData = null)
                {
                    JSON gameConsumeData = new JSON();

                    gameConsumeData["CreateTime"] = this.createTime;
                    gameConsumeData["UserID"] = ArkUtility.StringToUTF8(ArkLog.API.Inst.userId);
                    gameConsumeData["ItemCode"] = itemBackendId;
                    gameConsumeData["Num"] = gainValue;
                    gameConsumeData["GiftNum"] = giftValue;
                    gameConsumeData["Balance"] = resultBalance;
                    gameConsumeData["OrderID"] = ArkUtility.StringToUTF8(this.orderId);
                    gameConsumeData["distributor"] = ArkLog.API.Inst.distributor;
                    gameConsumeData["backend_id"] = this.chargePoint;

                    gameConsumeData["extra_data"] = extraData;

                    ArkLog.Inst.pushLog("store", "send_game_consume_get_item", gameConsumeData);
                }

                /// <summary>
                /// Coin counterpart of GetItem, queued as send_game_consume_get_coin.
                /// </summary>
                public void GetCoin(int coinBackendId, double gainValue, double resultBalance, double giftValue = 0.0f, JSON extraData = null)
                {
                    JSON gameConsumeData = new JSON();

                    gameConsumeData["CreateTime"] = this.createTime;
                    gameConsumeData["UserID"] = ArkUtility.StringToUTF8(ArkLog.API.Inst.userId);
                    gameConsumeData["CoinCode"] = coinBackendId;
                    gameConsumeData["Num"] = gainValue;
                    gameConsumeData["GiftNum"] = giftValue;
                    gameConsumeData["Balance"] = resultBalance;
                    gameConsumeData["OrderID"] = ArkUtility.StringToUTF8(this.orderId);
                    gameConsumeData["distributor"] = ArkLog.API.Inst.distributor;
                    gameConsumeData["backend_id"] = this.chargePoint;

                    gameConsumeData["extra_data"] = extraData;

                    ArkLog.Inst.pushLog("store", "send_game_consume_get_coin", gameConsumeData);
                }
            }
			
			/// <summary>
			/// Purchase whose record is queued in the constructor. The order id and creation time
			/// kept here link the later GetItem and GetCoin records to it.
			/// </summary>
			public class ClassGameConsume
			{
				double createTime;
				int chargePoint;
				string orderId = string.Empty;
				
				public ClassGameConsume(string orderId, string venderOrderId, int chargePoint, string saleCode, double buyNumber, double buyNumberActual, string userMemo, JSON extraData = null)
				{
                    DateTime now = DateTime.UtcNow;
                    // Reused by GetItem and GetCoin, so every record of one order carries the same
                    // CreateTime.
                    createTime = now.Subtract(new System.DateTime(1970, 1, 1)).TotalMilliseconds * 10000.0;
					this.orderId = orderId;
					this.chargePoint = chargePoint;
					
					// Builds the shared purchase fields, which also adds to the stage spend, and
					// then adds the order ids and creation time.
					JSON gameConsumeData = ArkLog.API.Inst.getGameConsumeData(chargePoint, saleCode, buyNumberActual, userMemo, extraData);
					gameConsumeData["OrderID"] = ArkUtility.StringToUTF8(orderId);
					gameConsumeData["VenderOrderID"] = ArkUtility.StringToUTF8(venderOrderId);
                    gameConsumeData["CreateDate"] = Convert.ToInt64(string.Format("{0:yyyyMMdd}", now));
                    gameConsumeData["CreateTime"] = createTime;
					
					ArkLog.Inst.pushLog("store", "send_game_consume", gameConsumeData);
				}
                /// <summary>
                /// Queues the item granted for this order; this version has no GiftNum field.
                /// </summary>
                public void GetItem(int itemBackendId, double gainValue, double resultBalance, JSON extraData = null)
                {
                    JSON gameConsumeData = new JSON();

                    gameConsumeData["CreateTime"] = createTime;
                    gameConsumeData["UserID"] = ArkUtility.StringToUTF8(ArkLog.API.Inst.userId);
                    gameConsumeData["ItemCode"] = itemBackendId;
                    gameConsumeData["Num"] = gainValue;
                    gameConsumeData["Balance"] = resultBalance;
                    gameConsumeData["OrderID"] = ArkUtility.StringToUTF8(orderId);
                    gameConsumeData["distributor"] = ArkLog.API.Inst.distributor;
                    gameConsumeData["backend_id"] = chargePoint;

                    gameConsumeData["extra_data"] = extraData;

                    ArkLog.Inst.pushLog("store", "send_game_consume_get_item", gameConsumeData);
                }
                public void GetCoin(int coinBackendId, double gainValue, double resultBalance, JSON extraData = null)
                {
                    JSON gameConsumeData = new JSON();

                    gameConsumeData["CreateTime"] = createTime;
                    gameConsumeData["UserID"] = ArkUtility.StringToUTF8(ArkLog.API.Inst.userId);
                    gameConsumeData["CoinCode"] = coinBackendId;
                    gameConsumeData["Num"] = gainValue;
                    gameConsumeData["Balance"] = resultBalance;
                    gameConsumeData["OrderID"] = ArkUtility.StringToUTF8(orderId);
                    gameConsumeData["distributor"] = ArkLog.API.Inst.distributor;
                    gameConsumeData["backend_id"] = chargePoint;

                    gameConsumeData["extra_data"] = extraData;

                    ArkLog.Inst.pushLog("store", "send_game_consume_get_coin", gameConsumeData);
                }
			}
			
			/// <summary>
			/// Measures one play session. Start snapshots the time and the player's stage, level,
			/// VIP level and role. End queues a send_session_length record that holds both the
			/// start snapshot and the current values.
			/// </summary>
			public class ClassSession
			{
				DateTime startTime;
				int startStage;
				int startLevel;
				int startVipLevel;
				int startRoleId;
				bool started = false;
				
				public ClassSession()
				{
				}
				
				public void Start()
				{
					ArkDebug.Log("Session.Start");
					
					startTime = DateTime.UtcNow.AddHours(8);
					// Captured at Start so that End can report both starting and ending values.
					startStage = ArkLog.API.Inst.Stage.StageCode;
					startLevel = ArkLog.API.Inst.level;
					startVipLevel = ArkLog.API.Inst.vipLevel;
					startRoleId = ArkLog.API.Inst.roleId;
					
					started = true;
				}
				
				/// <summary>
				/// Ending without a Start runs Start first, giving a TimeLength of 0. started is
				/// cleared at the end, so the next End without a Start again measures zero.
				/// </summary>
				public void End(JSON extraData = null)
				{
					if (!started) 
					{
						this.Start();
					}

					ArkDebug.Log("Session.End");
					
					JSON sessionLengthData = new JSON();
					DateTime now = DateTime.UtcNow.AddHours(8);
					
					// Whole seconds, rounded by Convert.ToInt64: 90.6 seconds gives 91.
					long playLength = Convert.ToInt64(now.Subtract(startTime).TotalSeconds);
					sessionLengthData["PlayDate"] = Convert.ToInt64(string.Format("{0:yyyyMMdd}", startTime));
					sessionLengthData["UserID"] = ArkUtility.StringToUTF8(ArkLog.API.Inst.userId);
					sessionLengthData["StartTime"] = startTime.Subtract(new System.DateTime(1970,1,1)).TotalMilliseconds * 10000.0;
					sessionLengthData["EndTime"] = now.Subtract(new System.DateTime(1970,1,1)).TotalMilliseconds * 10000.0;
					sessionLengthData["TimeLength"] = playLength;
					sessionLengthData["Intervals"] = ArkLog.API.Inst.appStartInterval;
					sessionLengthData["SysType"] = ArkLog.GetSysType();
					sessionLengthData["Country"] = ArkUtility.StringToUTF8(ArkLog.API.Inst.country);
					sessionLengthData["Region"] = ArkUtility.StringToUTF8(ArkLog.API.Inst.region);
					sessionLengthData["Channel"] = ArkUtility.StringToUTF8(ArkLog.API.Inst.channel);
					sessionLengthData["Distributor"] = ArkLog.API.Inst.distributor;
					sessionLengthData["PublishVer"] = ArkUtility.StringToUTF8(ArkLog.API.Inst.publishVer);
					sessionLengthData["Stage"] = startStage;
					sessionLengthData["LV"] = startLevel;
					sessionLengthData["VipLV"] = startVipLevel;
					sessionLengthData["RoleID"] = startRoleId;
					sessionLengthData["EndStage"] = ArkLog.API.Inst.Stage.StageCode;
					sessionLengthData["EndLV"] = ArkLog.API.Inst.level;
					sessionLengthData["EndVipLV"] = ArkLog.API.Inst.vipLevel;
					sessionLengthData["EndRoleID"] = ArkLog.API.Inst.roleId;
					
					sessionLengthData["extra_data"] = extraData;
					
					ArkLog.Inst.pushLog("player", "send_session_length", sessionLengthData);
					started = false;
				}
			}

			/// <summary>
			/// Tracks the current stage. Start sets StageCode and resets AccumulativeSpend,
			/// purchases add to the spend, and End queues a send_stage record. StageCode is also
			/// read by item, purchase, session and app-start records and is not reset by End.
			/// </summary>
			public class ClassStage
			{
				public int StageCode = 0;
				public ContinueType StageContinueType = ContinueType.Unknown;
				/// <summary>
				/// Sum of buyNumberActual over the purchase records built since the last Start.
				/// </summary>
				public double AccumulativeSpend = 0.0;
				
				DateTime startTime;
				int startLevel = 0;
				int startVipLevel = 0;
				int startRoleId = 0;
				bool started = false;
				
				public enum Result
				{
					Unknown = 0,
					Success = 1,
					Fail = 2,
					Abort = 3
				}
				
				public enum ContinueType : int
				{
					Unknown = 0,
					NotContinuing = 1,
					ConsumeItem = 2,
					Pay = 3
				}
				
				public ClassStage()
				{
				}
				
				public void Start(int stageCode, ContinueType stageContinueType = ContinueType.Unknown)
				{
					ArkDebug.Log("ArkLog.API.Stage Start");
					
					StageCode = stageCode;
					StageContinueType = stageContinueType;
					
					startTime = DateTime.UtcNow.AddHours(8);
					startLevel = ArkLog.API.Inst.level;
					startVipLevel = ArkLog.API.Inst.vipLevel;
					startRoleId = ArkLog.API.Inst.roleId;
					AccumulativeSpend = 0.0f;
					
					started = true;
				}
				
				/// <summary>
				/// Ending an unstarted stage runs Start(0), so StageCode becomes 0, the continue
				/// type Unknown and the spend 0. Grades or AccumulativeSpend outside 0 to
				/// 99999999.99 are logged and sent as 0.
				/// </summary>
				public void End(Result result = Result.Unknown, double grades = 0.0f, JSON extraData = null)
				{
					if (!started) 
					{
						ArkDebug.LogWarning("ArkLog.API.Inst.Stage.End Stage ends without starting, StageCode is set as 0");
						this.Start(0);
					}

					ArkDebug.Log("ArkLog.API.Stage End");
					
					if(grades < 0 || grades > 99999999.99)
					{
						ArkDebug.LogWarning("ArkLog.API.Inst.Stage.End invalid grades: " + grades.ToString() + ", set to 0.0");
						grades = 0.0f;
					}
					if(AccumulativeSpend < 0 || AccumulativeSpend > 99999999.99)
					{
						ArkDebug.LogWarning("ArkLog.API.Inst.Stage.End invalid AccumulativeSpend: " + AccumulativeSpend.ToString() + ", set to 0.0");
						AccumulativeSpend = 0.0f;
					}
					
					DateTime now = DateTime.UtcNow.AddHours(8);
					JSON stageData = new JSON();
					
					stageData["PlayDate"] = Convert.ToInt64(string.Format("{0:yyyyMMdd}", now));
					stageData["UserID"] = ArkUtility.StringToUTF8(ArkLog.API.Inst.userId);
					stageData["StartTime"] = startTime.Subtract(new System.DateTime(1970,1,1)).TotalMilliseconds * 10000.0;
					stageData["EndTime"] = now.Subtract(new System.DateTime(1970,1,1)).TotalMilliseconds * 10000.0;
					stageData["StageCode"] = StageCode;
					stageData["Country"] = ArkUtility.StringToUTF8(ArkLog.API.Inst.country);
					stageData["Region"] = ArkUtility.StringToUTF8(ArkLog.API.Inst.region);
					stageData["Channel"] = ArkUtility.StringToUTF8(ArkLog.API.Inst.channel);
					stageData["Distributor"] = ArkLog.API.Inst.distributor;
					stageData["PublishVer"] = ArkUtility.StringToUTF8(ArkLog.API.Inst.publishVer);
					stageData["Result"] = (int)result;
					stageData["Grades"] = grades;
					stageData["ConsumeAmount"] = AccumulativeSpend;
					stageData["ContinueType"] = (int)StageContinueType;
					stageData["LV"] = startLevel;
					stageData["VipLV"] = startVipLevel;
					stageData["RoleID"] = startRoleId;
					stageData["EndLV"] = ArkLog.API.Inst.level;
					stageData["EndVipLV"] = ArkLog.API.Inst.vipLevel;
					stageData["EndRoleID"] = ArkLog.API.Inst.roleId;
					
					stageData["extra_data"] = extraData;
					
					// Cleared before the push, so the next End without a Start falls back to
					// Start(0).
					started = false;
					
					ArkLog.Inst.pushLog("log", "send_stage", stageData);
				}
			}			
			#endregion
		}


		#region log util MonoBehaviour
		/// <summary>
		/// Unity callbacks that save the queue index: on pause only when entering it (isPause
		/// true), and on quit.
		/// </summary>
		class LogMonitor : ArkSingletonBehavior<LogMonitor>
		{
			//force to dump log if pause or quit
			void OnApplicationPause (bool isPause)
			{
				if (isPause) 
				{
					ArkLog.Inst.SaveLog();
				}
			}
			
			void OnApplicationQuit()
			{
				ArkLog.Inst.SaveLog();
			}
		}
		#endregion
	}
}
