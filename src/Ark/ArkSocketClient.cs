/*
 * Connects a game client to a table server over a raw socket or a websocket, after first looking
 * up the table's address through the ArkClient's SendCmd. The table lookups (connect, tables,
 * table) each queue their callback, and the matching reply handler dequeues the oldest one, so
 * replies are paired with callers by order. tryConnect builds a Lib.SocketClient whose open,
 * message and close callbacks send an "auth" command with the ark id and token, then report
 * success or failure through the onOpen callback given to tryConnect. Raw-socket callbacks pass
 * through m_eventQueue to the mainProcess coroutine, while websocket callbacks act at once.
 * sendCmd stamps each request that has a callback with a serial number and keeps it in
 * m_cmdCallback until _onMsg sees a matching ret and sn or sendProcess times it out, and
 * aliveProcess sends "alive" on a timer. Protocol ver1 frames each message as base64 of the JSON
 * text, and ver2 sends the JSON text itself.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Net.Sockets;
using System.Text;

namespace Ark
{
	public class ArkSocketClient{
		private ArkClient m_arkclient;
		private Lib.SocketClient m_socketClient;
		private string m_ip;
		/// <summary>
		/// True from tryConnect until _onOpen or _onClose runs. mainProcess, sendProcess and
		/// aliveProcess wait a frame at a time while it is set, so none of them checks the
		/// connection before the socket has opened or failed.
		/// </summary>
		private bool m_isWaitOpen;
		/// <summary>
		/// Copied from the socket by _onClose before the socket is dropped. After mainProcess's
		/// loop ends, true means the connection never opened in time, so onOpen(null) is fired
		/// instead of onClose.
		/// </summary>
		protected bool m_bConnectTimeout;
		private int m_port;
		private int m_bufferSize = 1024;


		private bool m_bIsWebSocket;
        private int m_iConnectTimeoutMS = 3000;
		private int m_timeout = 3000;
		private int m_connRetry = 3;
		private int m_alivetimeout = 3000;

		/// <summary>
		/// Pending requests keyed as the command name, an underscore and the serial number. sendCmd
		/// adds entries, _onMsg removes one on a matching reply, and sendProcess removes one on
		/// timeout.
		/// </summary>
		private Lib.ConcurrentSortedDictionary<string,RequestData> m_cmdCallback = new Lib.ConcurrentSortedDictionary<string, RequestData>();

		public Lib.SocketProtocalVersion m_pVersion = Lib.SocketProtocalVersion.ver1;

		private CallBackSocketData m_cbOnMsg;
		private CallBackSocketEvent m_cbOnOpen;
		private CallBackSocketEvent m_cbOnClose;

		private Queue<SocketEvent> m_eventQueue;

		/**
		 * @param bufferSize 收包BUFFER大小，默认1024
		 * @param timeoutMS 通讯超时时间 0不计算超时 单位：毫秒
		 * @param aliveTimeoutMS 链接保活时间 默认：0 不启动 单位：毫秒
		 * @param isWebSocket 是否使用websocket，默认：false，使用原生Socket
         * @param iConnectTimeoutMS 连接服务器的超时时间，0 永不超时。默认3秒
		 * @param iProtocalVersion 协议版本 1：老版本。2：新版本
		 */
		public ArkSocketClient(ArkClient arkclient, int bufferSize = 1024, int timeoutMS = 3000, int aliveTimeoutMS = 0, bool isWebSocket = false, int iConnectTimeoutMS = 3000, Lib.SocketProtocalVersion iProtocalVersion = Lib.SocketProtocalVersion.ver1){
			if (arkclient == null) {
				throw new Exception("arkclient is null");
			}
			// Also stored in the static ARKCLIENT, which getSN reads, so the most recently
			// constructed instance's ArkId goes into every serial number.
			ARKCLIENT = m_arkclient = arkclient;
			m_bufferSize = bufferSize;
            m_iConnectTimeoutMS = iConnectTimeoutMS;
			m_timeout = timeoutMS;
			m_alivetimeout = aliveTimeoutMS;
			m_bIsWebSocket = isWebSocket;
			m_pVersion = iProtocalVersion;

			// Only the raw socket gets an event queue. Raw-socket callbacks, on the socket's own
			// thread, are handed to the mainProcess coroutine through it (every use holds its lock),
			// while websocket callbacks are handled directly.
			if (!m_bIsWebSocket) {
				m_eventQueue = new Queue<SocketEvent> ();
			}
		}

		/// <summary>
		/// Shared by every instance. getSN cycles it through 1..1023 and then 0, so it only tells
		/// apart requests made within the same millisecond.
		/// </summary>
		private static long SN_SEED = 0;

		//=======================================================
		// 接口
		//=======================================================
		/**
		 * 是否已经连接
		 */
		public bool IsConnected{
			get{
				if (m_socketClient != null) {
					return m_socketClient.isConnected;
				}	
				return false;
			}
		}

		/**
		 * 设置连接权限类型 目前有company/tournament/newer 三种,网站对应可配置:olt_table_type
		 */
		private string m_table_type;

		/**
		 * 设置的连接JSON扩展参数
		 */
		private JSON m_exdata;

		/**
		 * 快速约局 快速进入一个房间
		 * @param onConnected onConnected(client,json)
		 * @param onMsg onMsg(client,json)
		 * @param onClose onClose(client)
		 * @return null
		 */
		public void tableFastJoin(CallBackSocketData onConnected,CallBackSocketData onMsg,CallBackSocketEvent onClose, string table_type = null, JSON exdata = null){
			// Stores the caller's callbacks for the chain that follows: _onConnectInfo_Fast
			// connects with tryConnect, _onConnectOpen sends tableAny, and _onTableAny reports
			// through m_cbTableFastJoinConnected, passing a null client on any failure.
			m_cbTableFastJoinConnected = onConnected;
			m_cbTableFastJoinMsg = onMsg;
			m_cbTableFastJoinClose = onClose;
			m_table_type = table_type;
			m_exdata = exdata;

			getConnectInfo (_onConnectInfo_Fast,null);
		}

		/**
		 * 约局 有空位的话就加入进去，没有空位的话就新建
		 * @param cmd "any"
		 * @param table_type 场次类型 
		 * @param exdata	JSON扩展数据
		 * @return callback(client,json,errorResult:int)
		 */
		public void tableAny(CallBackSocketWithError callback, string table_type=null, JSON exdata=null){
			JSON data = new JSON(); 
			if (table_type != null) {
				data ["type"] = table_type;
			}
			if (exdata != null) {
				data ["exdata"] = exdata;
			}
			// The reply is matched by ret "any" and the serial number. The callback gets errorCode
			// -2 without anything being sent if the socket is not connected, or -1 if no reply
			// arrives within timeoutMS.
			sendCmd ("any", data, "table", callback);
		}

		/**
		 * 约局 新开一局
		 * @param cmd "new"
		 * @param table_type 场次类型 
		 * @param exdata	JSON扩展数据
		 * @return callback(client,json,extraInfo:json)
		 */
		public void tableNew(CallBackSocketWithError callback, string table_type=null, JSON exdata=null){
			JSON data = new JSON(); 
			if (table_type != null) {
				data ["type"] = table_type;
			}
			if (exdata != null) {
				data ["exdata"] = exdata;
			}
			sendCmd ("new", data, "table", callback);
		}

		/**
		 * 加入指定桌子
		 * @param table_id	桌子ID
		 * @param exdata	JSON扩展数据
		 * @return callback(client,json)
		 */
		public void tableJoin(string table_id,CallBackSocketWithError callback, JSON exdata=null){
			JSON data = new JSON(); 
			data ["id"] = table_id; 
			if (exdata != null) {
				data ["exdata"] = exdata;
			}
			sendCmd ("join", data, "table", callback);
		}

		/**
		 * 获得当前玩家的连接信息
		 * @param table_type 场次类型 
		 * @return callback(err:WWWError,http:WWW,ip:string,port:int)
		 */
		private Queue<CallBackSocketConnectInfo> m_cbQueueConnectInfo = new Queue<CallBackSocketConnectInfo> ();
		public delegate void CallBackSocketConnectInfo(ArkSocketClient client, JSON json, int status, string ip = null, int port = 0, string msg = null, string wssip = null, int wssport = 0);
		public void getConnectInfo(CallBackSocketConnectInfo callback, string table_type=null){
			// ArkToken must be non-empty. A null callback sends nothing, since no handler could
			// receive the reply.
			if (m_arkclient == null || m_arkclient.ArkToken.Length == 0) {
				throw new Exception ("arkclient is null or not authed");
			}
			if (callback != null) {
				// Enqueued before SendCmd so that _onConnectInfo, which dequeues the oldest entry,
				// finds it. Each reply consumes exactly one entry, in send order.
				m_cbQueueConnectInfo.Enqueue(callback);
				JSON data = new JSON();
				if (table_type != null) {
					data ["type"] = table_type;
				}
				m_arkclient.SendCmd ("table", "connect", data, new ArkClient.ArkCallback(_onConnectInfo));
			}
		}
		private void _onConnectInfo(string arkType, ArkClient.ResultStatus status,JSON arkData,string sn,WWW www, JSON extraLocalData){
			// Dequeued outside the try so the catch can still report through it.
			CallBackSocketConnectInfo callback = m_cbQueueConnectInfo.Dequeue ();
			try{
				if (status != ArkClient.ResultStatus.Ok) {
					callback(this,arkData,(int)status,null,0,null,null,0);
				} else {
					int arkstatus = arkData.ToInt ("status");
					if (arkData.ToInt ("status") != 0) {
						callback(this,arkData,arkstatus,null,0, arkData.ToString ("msg"),null,0);
					} else {
						// "url" holds host:port. Splitting on ':' puts the host in sp[0] and the
						// port in sp[1]. A missing or non-numeric port throws into the catch,
						// which reports status -1 with the exception text.
						string url = arkData.ToString ("url");
						string[] sp = url.Split (new char[]{ ':' });
						int port = int.Parse(sp [1]);
						string ip = sp [0];

						// The websocket address defaults to the plain one. It is replaced only
						// when "surl" is present and splits into at least two ':' separated parts.
						string wssip = ip;
						int wssport = port;

						if (arkData.fields.ContainsKey ("surl")) {
							string surl = arkData.ToString ("surl");
							string[] surlsp = surl.Split (new char[]{ ':' });
							if (surlsp.Length >= 2) {
								wssip = surlsp [0];
								wssport = int.Parse (surlsp [1]);
							}
						}

						callback(this,arkData,arkstatus,sp[0],port,null,wssip,wssport);
					}
				}
			}catch(Exception e){
				ArkDebug.LogError ("ArkSocketClient.onConnectInfo:" + e.ToString ());
				callback(this,arkData,-1,null,0,e.ToString(),null,0);
			}
		}

		/**
		 * 根据筛选参数重新获得约局列表
		 * @param limit 	需要获得的地址数目
		 * @param page		页码
		 * @param table_type 场次类型 
		 * @return callback(err:WWWError,http:WWW,data:TablesListInfo)
		 */
		public delegate void CallBackSocketTablesList(ArkSocketClient client, JSON json, int status, TableInfo[] tables = null, string msg = null);
		private Queue<CallBackSocketTablesList> m_cbQueueTablesList = new Queue<CallBackSocketTablesList> ();
		public void getTablesList(CallBackSocketTablesList callback, int limit=10, int page=0, string table_type=null){
			if (m_arkclient == null || m_arkclient.ArkToken.Length == 0) {
				throw new Exception ("arkclient is null or not authed");
			}
			if (callback != null) {
				JSON data = new JSON();
				if (table_type != null) {
					data ["type"] = table_type;
				}
				data ["limit"] = limit;
				data ["page"] = page;
				m_cbQueueTablesList.Enqueue(callback);
				m_arkclient.SendCmd ("table", "tables", data, new ArkClient.ArkCallback(_onTablesList));
			}
		}
		private void _onTablesList(string arkType, ArkClient.ResultStatus status,JSON arkData,string sn,WWW www, JSON extraLocalData){
			// Like _onConnectInfo, this takes the oldest queued callback, so replies must arrive
			// in request order.
			CallBackSocketTablesList callback = m_cbQueueTablesList.Dequeue ();
			try{
				if (status != ArkClient.ResultStatus.Ok) {
					callback(this,arkData,(int)status,null);
				} else {
					int arkstatus = arkData.ToInt ("status");
					if (arkstatus != 0) {
						callback(this,arkData,arkstatus, null, arkData.ToString ("msg"));
					} else {
						List<TableInfo> tables = new List<TableInfo> ();
						// Each entry is a list of url and players, with an optional third surl.
						// url has the form host:port/tableID, so "h:7000/42" gives ip "h", port
						// 7000 and tableID "42". surl is split as host:port into sip and sport.
						foreach (var item in arkData.fields["tables"] as IEnumerable) {
							List<object> item2 = (List<object>)item;
							TableInfo info = new TableInfo ();
							info.url = (string)item2 [0];
							info.players = int.Parse(item2 [1].ToString());
							string[] sp = info.url.Split (new char[]{ ':' });
							string[] sp2 = sp [1].Split (new char[]{ '/' });
							info.ip = sp [0];
							info.port = int.Parse(sp2 [0]);
							if (item2.Count > 2) {
								info.surl = (string)item2 [2];
								string[] surlsp = info.surl.Split (new char[]{ ':' });
								info.sip = surlsp [0];
								info.sport = int.Parse(surlsp [1]);
							}
							info.tableID = sp2 [1];

							tables.Add (info);
						}
						callback(this,arkData,arkstatus, tables.ToArray());
					}
				}
			}catch(Exception e){
				ArkDebug.LogError ("ArkClientSample._onTablesList:" + e.ToString ());
				// Any malformed entry aborts the whole list: the callback gets status -1, no
				// tables and the exception text.
				callback(this, arkData,-1,null,e.ToString());
			}
		}

		/**
		 * 根据桌子ID查询该桌子的连接信息
		 * @param table_id	桌子ID
		 * @return callback(err:WWWError,http:WWW,ip:string,port:int)
		 */
		public void getTableInfo(CallBackSocketConnectInfo callback, string table_id){
			if (m_arkclient == null || m_arkclient.ArkToken.Length == 0) {
				throw new Exception ("arkclient is null or not authed");
			}
			if (callback != null) {
				JSON data = new JSON(); 
				data ["id"] = table_id;
				m_cbQueueTableInfo.Enqueue(callback);
				m_arkclient.SendCmd ("table", "table", data, new ArkClient.ArkCallback(_onTableInfo));
			}
		}
		private Queue<CallBackSocketConnectInfo> m_cbQueueTableInfo = new Queue<CallBackSocketConnectInfo> ();
		private void _onTableInfo(string arkType, ArkClient.ResultStatus status,JSON arkData,string sn,WWW www, JSON extraLocalData){
			CallBackSocketConnectInfo callback = m_cbQueueTableInfo.Dequeue ();
			try{
				if (status != ArkClient.ResultStatus.Ok) {
					callback(this,arkData,(int)status,null,0,null,null,0);
				} else {
					int arkstatus = arkData.ToInt ("status");
					if (arkData.ToInt ("status") != 0) {
						callback(this,arkData,arkstatus,null,0, arkData.ToString ("msg"),null,0);
					} else {
						// Unlike _onConnectInfo, no "surl" is read here, so the websocket host and
						// port passed on are null and 0.
						string url = arkData.ToString ("url");
						string[] sp = url.Split (new char[]{ ':' });
						int port = int.Parse(sp [1]);

						callback(this,arkData,arkstatus,sp[0],port,null,null,0);
					}
				}
			}catch(Exception e){
				ArkDebug.LogError ("ArkSocketClient.onConnectInfo:" + e.ToString ());
				callback(this,arkData,-1,null,0,e.ToString(),null,0);
			}
		}

		private CallBackSocketData m_cbTableFastJoinConnected;
		private CallBackSocketData m_cbTableFastJoinMsg;
		private CallBackSocketEvent m_cbTableFastJoinClose;
		private void _onConnectInfo_Fast(ArkSocketClient client,JSON json,int status,string ip = null,int port = 0,string msg = null,string wssip = null,int wssport = 0){
			try{
				// A non-zero status is copied into json["cmd_status"], so the caller, which
				// receives only a null client and the JSON, can see why the lookup failed.
				if (status != 0) {
					if (m_cbTableFastJoinConnected != null) {
						if (json != null) {
							json["cmd_status"] = status;
						}
						m_cbTableFastJoinConnected (null,json);
					}
				} else {
					// _onConnectOpen replaces the caller's onOpen here, while the caller's message
					// and close callbacks go straight to the socket.
					tryConnect (ip, port, _onConnectOpen, m_cbTableFastJoinMsg, m_cbTableFastJoinClose,wssip,wssport);
				}
			}catch(Exception e){
				ArkDebug.LogError ("ArkSocketClient._onConnectInfo_Fast:" + e.ToString ());
				if (m_cbTableFastJoinConnected != null) {
					m_cbTableFastJoinConnected (null,json);
				}
			}
		}
		private void _onConnectOpen(ArkSocketClient client){
			// A null client means connecting or authenticating failed, which includes the case
			// where a socket was already open.
			if (client == null) {
				if (m_cbTableFastJoinConnected != null) {
					m_cbTableFastJoinConnected (null,null);
				}
			} else {
				client.tableAny (_onTableAny,m_table_type,m_exdata);
			}
		}
		private void _onTableAny(ArkSocketClient client,JSON json,int errorCode,JSON cmd_json, double costTimeMS){
			try{
				// errorCode -1 (timeout) or -2 (not connected) lands here. The socket is closed so
				// a failed fast join does not leave a connection behind.
				if (client == null || errorCode != 0) {
					if (m_cbTableFastJoinConnected != null) {
						m_cbTableFastJoinConnected (null,json);
					}
					closeSocket ();
				} else {
					// The reply's "data" carries the server's own status, and only 0 counts as
					// having joined a table.
					JSON data = json.ToJSON ("data");
					if (data.ToInt ("status") != 0) {
						if (m_cbTableFastJoinConnected != null) {
							m_cbTableFastJoinConnected (null,json);
						}
						closeSocket ();
					} else {
						if (m_cbTableFastJoinConnected != null) {
							m_cbTableFastJoinConnected (this,json);
						}
					}
				}
			}catch(Exception e){
				ArkDebug.LogError ("ArkSocketClient.onConnectInfo:" + e.ToString ());
				if (m_cbTableFastJoinConnected != null) {
					m_cbTableFastJoinConnected (null,json);
				}
			}
		}

		/**
		 * 使用ip/端口/桌子ID进行连接
		 * @param ip
		 * @param port
		 * @param onOpen onOpen(client)
		 * @param onMsg onMsg(client,json)
		 * @param onClose onClose(client)
		 * @return
		 */
		public delegate void CallBackSocketEvent(ArkSocketClient client);
		public delegate void CallBackSocketData(ArkSocketClient client, JSON json);
		public delegate void CallBackSocketWithError(ArkSocketClient client, JSON json, int errorCode, JSON cmd_json, double costTimeMS);
		public void tryConnect(string ip, int port, CallBackSocketEvent onOpen,CallBackSocketData onMsg,CallBackSocketEvent onClose = null, string wssip = null, int wssport = 0){
			// A second tryConnect while a socket exists fails at once with onOpen(null), leaving
			// the existing connection and its callbacks untouched.
			if (m_socketClient != null) {
				// 已经打开
				if (onOpen != null) {
					onOpen (null);
				}					
			} else {
				try {
					if(m_arkclient.ArkId == null || m_arkclient.ArkId.Length == 0 || m_arkclient.ArkToken == null || m_arkclient.ArkToken.Length == 0){
						throw new Exception ("ArkId or ArkToken is empty");
					}
					m_ip = ip;
					m_port = port;

					m_cbOnMsg = onMsg;
					m_cbOnOpen = onOpen;
					m_cbOnClose = onClose;

					// TLS is chosen from the ArkClient's game URL scheme, not from the address
					// passed in; the ToLower call makes an upper-case "HTTPS" count too.
					bool bTLS = m_arkclient.GameUrl.ToLower ().StartsWith ("https");
					
					// The secure websocket address is used only for websockets over TLS. Raw
					// sockets and plain websockets keep ip and port.
					if (m_bIsWebSocket && bTLS && wssip != null) {
						m_ip = wssip;
						m_port = wssport;
					}

					// Set before the SocketClient is created, because that client's open and close
					// callbacks are what clear it.
					m_isWaitOpen = true;
					
					ArkDebug.Log ("ArkSocketClient tryConnect:" + m_ip + ":" + m_port);
					m_socketClient = new Lib.SocketClient (m_ip, m_port, _onOpen, _onMsg, _onClose, m_bufferSize, m_bIsWebSocket,bTLS,m_iConnectTimeoutMS,m_pVersion);

					// Only the raw socket needs mainProcess to drain m_eventQueue, since websocket
					// callbacks do their work directly.
					if (!m_bIsWebSocket) {
						ArkUtility.StartAsync (mainProcess ());
					}
					
					ArkUtility.StartAsync (sendProcess ());
					if (m_alivetimeout > 0) {
						ArkUtility.StartAsync (aliveProcess ());
					}


				} catch (Exception) {
					// Any failure during setup is reported as onOpen(null). The socket and
					// callbacks are then cleared so a later tryConnect can start again.
					if (onOpen != null){
						onOpen (null);
					}
					m_socketClient = null;
					m_cbOnMsg = null;
					m_cbOnOpen = null;
					m_cbOnClose = null;
				}
			}
		}

		IEnumerator _WaitCloseTimeout(){
			// Waits the connect timeout (3000 ms gives 3 seconds), then fires onClose if it is
			// still set. Clearing the field first keeps another close path from firing it again.
			yield return new WaitForSeconds ((float)((double)m_iConnectTimeoutMS / 1000.0));
			try{
				CallBackSocketEvent callback = m_cbOnClose;
				m_cbOnClose = null;
				if (callback != null) {
					callback (this);
				}
			}catch(Exception e){
				ArkDebug.LogError (e.ToString ());
			}
			yield break;
		}

		/**
		 * 内部保活协议
		 * @return
		 */
		IEnumerator aliveProcess(){
			while (m_isWaitOpen) {
				yield return null;
			}
			while (m_socketClient != null && m_socketClient.isConnected) {
				// Sends at 90% of the keep-alive time, so 3000 ms gives a ping every 2.7 seconds.
				// "alive" has no callback, so it carries no serial number and no reply is tracked.
				float tt = m_alivetimeout;
				tt = (float)((double)tt / 1000.0 * 0.9);
				yield return new WaitForSeconds (tt);
				sendCmd ("alive", null,null,null);
			}
			yield break;
		}

		/**
		 * 发送协议线程 主要负责超时计算 如果客户端不接收服务器
		 * @return
		 */
		IEnumerator sendProcess(){
			while (m_isWaitOpen) {
				yield return null;
			}
			yield return null;

			// Walks a snapshot of pending keys one key per frame, so the delay between a request's
			// deadline and its timeout callback grows with the number of pending requests.
			while (m_socketClient != null && m_socketClient.isConnected) {
				int queueCount = 0;
				try{
					queueCount = m_cmdCallback.Count;
				}catch(Exception){
				}
				while (queueCount > 0 && m_socketClient != null && m_socketClient.isConnected) {
					List<string> keys = null;
					try{
						// Copies the keys first, so entries removed by _onMsg or by this loop do
						// not disturb the iteration.
						keys = new List<string> (m_cmdCallback.Keys);
					}catch(Exception){
					}
					yield return null;
					if (keys != null) {
						foreach (string cmd_key in keys) {
							RequestData sending_data = null; 
							// Re-checked because a reply may have removed the key since the
							// snapshot was taken.
							if (m_cmdCallback.ContainsKey (cmd_key) && m_cmdCallback.TryGetValue (cmd_key, out sending_data)) {
								// 如果需要 客户端做通讯超时检测
								System.DateTime now = System.DateTime.Now;
								// Timeouts are checked only when m_timeout is positive, so a
								// timeoutMS of 0 turns them off. A timed-out request is removed
								// from m_cmdCallback, so a late reply runs no request callback.
								if (sending_data.m_isWaiting && sending_data != null && m_timeout > 0) {
									if ((now - sending_data.m_time).TotalMilliseconds >= m_timeout && sending_data.m_isWaiting) {
										sending_data.m_isWaiting = false;
										try{
											m_cmdCallback.Remove (cmd_key);
										}catch(Exception){
										}
										// The timeout callback gets a null reply, errorCode -1,
										// the JSON that was sent and the elapsed milliseconds.
										sending_data.m_callback (this, null, -1, sending_data.m_json,  (now - sending_data.m_time).TotalMilliseconds);
									}
								}
							}
							yield return null;
						}
					}
					try{
						queueCount = m_cmdCallback.Count;
					}catch(Exception){
					}
				}
				yield return null;
			}
			yield return null;
		}

		SocketEvent _closeEvent = new SocketEvent (SocketEventType.close);

		/**
		 * 内部处理线程，连接成功会自动进行auth认证
		 * @return
		 */
		IEnumerator mainProcess(){
			while (m_isWaitOpen) {
				yield return null;
			}
			ArkDebug.Log ("m_isWaitOpen:" + m_isWaitOpen + ", m_socketClient!=null:" + (m_socketClient!=null) + ", m_socketClient.isConnected:" + (m_socketClient!=null && m_socketClient.isConnected));
			yield return null;
			// Runs only while connected. When _onClose or closeSocket drops the socket, the loop
			// ends and the outcome is reported after it.
			while (m_socketClient != null && m_socketClient.isConnected) {
				int queueCount = 0;
				try{
					// Count and Dequeue each take the queue lock, because the socket's callbacks
					// enqueue from their own thread.
					lock (m_eventQueue) queueCount = m_eventQueue.Count;
				}catch(Exception){
				}
				// Handles one event per frame and re-reads the count after each, so events added
				// meanwhile are handled in the same pass.
				while (queueCount > 0) {
					SocketEvent eventItem = null;
					try{
						lock (m_eventQueue) eventItem = m_eventQueue.Dequeue ();
					}catch(Exception){
					}
					if (eventItem != null) {
						switch(eventItem.m_type){
						case SocketEventType.msg:
							try{
								CallBackSocketData cbOnMsg = m_cbOnMsg;
								if (cbOnMsg != null) {
									// The request callback runs before the general onMsg. Both run
									// only while m_cbOnMsg is set, so once closeSocket clears it,
									// queued replies reach neither.
									RequestData req_data = eventItem.m_reqData;
									if (req_data != null) {
										req_data.m_callback (this,eventItem.m_respJson,0,req_data.m_json,eventItem.m_costTimeMS);
									}
									cbOnMsg (this,eventItem.m_respJson);
								}
							}catch(Exception e){ 
								ArkDebug.LogError (eventItem.m_data + " " + e.ToString ());
							}
							break;
						case SocketEventType.error:
							ArkDebug.LogError (eventItem.m_data);
							break;
						case SocketEventType.open:
							// Waits 0.1 s after opening and checks the connection again, then
							// authenticates with ark_id and ark_token. The auth reply goes to
							// _callback_onAuth.
							yield return new WaitForSeconds (0.1f);
							try{
								if (!m_socketClient.isConnected) {
									// 在连接过程中就被断开了，直接设置已经完成链接
									CallBackSocketEvent cbOnOpen = m_cbOnOpen;
									m_cbOnOpen = null;
									if (cbOnOpen != null) {
										cbOnOpen (null);
									}
									closeSocket ();
								} else {
									JSON data = new JSON();
									data["ark_id"] = m_arkclient.ArkId;
									data["ark_token"] = m_arkclient.ArkToken;

									CallBackSocketWithError auth_callback = _callback_onAuth;
									sendCmd ("auth", data, null, auth_callback);
								}
							}catch(Exception e){
								ArkDebug.LogError (e.ToString ());
								CallBackSocketEvent cbOnOpen = m_cbOnOpen;
								m_cbOnOpen = null;
								if (cbOnOpen != null) {
									cbOnOpen (null);
								}
								closeSocket ();
							}
							break;
						case SocketEventType.auth:
							try{
								// A null payload is how _callback_onAuth signals that the auth
								// request failed or timed out.
								if(eventItem.m_data == null) {
									// 认证失败
									CallBackSocketEvent cbOnOpen = m_cbOnOpen;
									m_cbOnOpen = null;
									if (cbOnOpen != null) {
										cbOnOpen (null);
									}
								} else {
									try {
										// The server's verdict is in data.status: 0 hands this
										// client to onOpen, and anything else, or an unreadable
										// reply, hands it null.
										JSON data = new JSON {serialized = eventItem.m_data}.ToJSON ("data");
										ArkDebug.Log ("event open:" + data.serialized);
										if (data.ToInt ("status") != 0) {
											ArkDebug.Log ("event open failed:" + data.ToInt ("status"));
											CallBackSocketEvent cbOnOpen = m_cbOnOpen;
											m_cbOnOpen = null;
											if (cbOnOpen != null) {
												cbOnOpen (null);
											}
										} else {
											CallBackSocketEvent cbOnOpen = m_cbOnOpen;
											m_cbOnOpen = null;
											if (cbOnOpen != null) {
												cbOnOpen (this);
											}
										}
									} catch (Exception e) {
										ArkDebug.LogError (e.ToString ());
										CallBackSocketEvent cbOnOpen = m_cbOnOpen;
										m_cbOnOpen = null;
										if (cbOnOpen != null) {
											cbOnOpen (null);
										}
									}
								}
							}catch(Exception e){
								ArkDebug.LogError (e.ToString ());
							}
							break;
						case SocketEventType.close:
							try{
								CallBackSocketEvent cbOnClose = m_cbOnClose;
								m_cbOnClose = null;
								if (cbOnClose != null) {
									cbOnClose (this);
								}
							}catch(Exception e){ 
								ArkDebug.LogError (e.ToString ());
							}
							break;
						}
					}
					yield return null;
					try{
						lock (m_eventQueue) queueCount = m_eventQueue.Count;
					}catch(Exception){
					}
				}
				yield return null;
			}
			// Drops any events left after disconnecting, such as the close event queued by
			// _onClose, since the step below reports the close instead.
			lock (m_eventQueue) m_eventQueue.Clear ();
			try{
				// After a connect timeout the attempt never opened, so the caller learns of it
				// through onOpen(null) rather than onClose.
				if (m_bConnectTimeout) {
					CallBackSocketEvent cbOnOpen = m_cbOnOpen;
					m_cbOnOpen = null;
					if (cbOnOpen != null) {
						cbOnOpen (null);
					}
				} else {
					CallBackSocketEvent cbOnClose = m_cbOnClose;
					m_cbOnClose = null;
					if (cbOnClose != null) {
						cbOnClose (this);
					}
				}
			}catch(Exception e){ 
                ArkDebug.LogError (e.ToString ());
            }
			ArkDebug.Log ("ArkSocketClient::mainProcess end");
			yield break;
		}

		void _onOpen(){
			// Clearing m_isWaitOpen releases the coroutines that tryConnect started and that are
			// waiting for the open.
			m_isWaitOpen = false;
			// The websocket path does what mainProcess's open case does, without the 0.1 s wait.
			if (m_bIsWebSocket) {
				try{
					if (!m_socketClient.isConnected) {
						// 在连接过程中就被断开了，直接设置已经完成链接
						CallBackSocketEvent cbOnOpen = m_cbOnOpen;
						m_cbOnOpen = null;
						if (cbOnOpen != null) {
							cbOnOpen (null);
						}
						closeSocket ();
					} else {
						JSON data = new JSON();
						data["ark_id"] = m_arkclient.ArkId;
						data["ark_token"] = m_arkclient.ArkToken;

						CallBackSocketWithError auth_callback = _callback_onAuth;
						sendCmd ("auth", data, null, auth_callback);
					}
				}catch(Exception e){
					ArkDebug.LogError (e.ToString ());
					CallBackSocketEvent cbOnOpen = m_cbOnOpen;
					m_cbOnOpen = null;
					if (cbOnOpen != null) {
						cbOnOpen (null);
					}
					closeSocket ();
				}
			} else {
				// The open is handed to mainProcess, which then sends auth from the coroutine.
				lock (m_eventQueue) m_eventQueue.Enqueue (new SocketEvent (SocketEventType.open));
			}
		}

		void _callback_onAuth(ArkSocketClient client,JSON json,int errorCode,JSON cmd_json, double costTimeMS){
			// errorCode is -1 when sendProcess timed out the auth request and -2 when the socket
			// was not connected.
			if (errorCode != 0) {
				if (m_bIsWebSocket) {
					ArkDebug.LogError ("_callback_onAuth Failed");
					CallBackSocketEvent cbOnOpen = m_cbOnOpen;
					m_cbOnOpen = null;
					if (cbOnOpen != null) {
						cbOnOpen (null);
					}
				} else {
					// An auth event with no data tells mainProcess that auth failed.
					lock (m_eventQueue) m_eventQueue.Enqueue (new SocketEvent (SocketEventType.auth));
				}
			} else {
				if (m_bIsWebSocket) {
					ArkDebug.Log ("_callback_onAuth:" + json.serialized);
					try {
						JSON data = json.ToJSON ("data");
						if (data.ToInt ("status") != 0) {
							ArkDebug.Log ("event open failed:" + data.ToInt ("status"));
							CallBackSocketEvent cbOnOpen = m_cbOnOpen;
							m_cbOnOpen = null;
							if (cbOnOpen != null) {
								cbOnOpen (null);
							}
						} else {
							CallBackSocketEvent cbOnOpen = m_cbOnOpen;
							m_cbOnOpen = null;
							if (cbOnOpen != null) {
								cbOnOpen (this);
							}
						}
					} catch (Exception e) {
						ArkDebug.LogError (e.ToString ());
						CallBackSocketEvent cbOnOpen = m_cbOnOpen;
						m_cbOnOpen = null;
						if (cbOnOpen != null) {
							cbOnOpen (null);
						}
					}
				} else {
					// On success the whole reply is passed on as serialized text and parsed again
					// in mainProcess.
					lock (m_eventQueue) m_eventQueue.Enqueue (new SocketEvent (SocketEventType.auth,json.serialized));
				}
			}
		}

		void _onMsg(string body){
			// ver2 messages are plain JSON, while ver1 ones are base64-encoded JSON that may carry
			// NUL characters.
			if (m_pVersion == Lib.SocketProtocalVersion.ver2) {
				body = body.Trim();
			} else {
				body = body.Replace("\0",string.Empty).Trim(); // 替换掉 /0 jason的解析依旧存在问题
			}
			if (body.Length > 0) {
				try{
					JSON json;
					if (m_pVersion == Lib.SocketProtocalVersion.ver2) {
						json = string2json(body);
					} else {
						json = decode (body);
					}
					string ret = json.ToString("ret");
					string sn = json.ToString("sn");
					RequestData req_data = null;
					// 查询到异步请求记录 发送认证成功事件
					double costTimeMS = 0;
					// A reply names its command in "ret" and echoes "sn", so ret + "_" + sn
					// rebuilds the key sendCmd stored. Messages lacking either field, such as
					// server pushes, only reach onMsg.
					if (ret.Length > 0 && sn.Length > 0 && m_cmdCallback.TryGetValue(ret + "_" + sn, out req_data) ){
						// Marking the request done and removing it before the callback keeps
						// sendProcess from also reporting it as timed out.
						req_data.m_isWaiting = false;
						try{
							m_cmdCallback.Remove(ret + "_" + sn);
						}catch(Exception){
						}
						costTimeMS = (System.DateTime.Now - req_data.m_time).TotalMilliseconds;

						if (m_bIsWebSocket) {
							req_data.m_callback (this, json, 0, req_data.m_json, costTimeMS );
						}
					}
					if (m_bIsWebSocket) {
						try{
							CallBackSocketData cbOnMsg = m_cbOnMsg;
							if (cbOnMsg != null) {
								cbOnMsg (this,json);
							}
						}catch(Exception e2){
							ArkDebug.LogError (body + " \n " + e2.Message + " \n " + e2.StackTrace);
						}
					} else {
						// For the raw socket the matched request travels with the event, so
						// mainProcess can run its callback from the coroutine.
						lock (m_eventQueue) m_eventQueue.Enqueue( new SocketEvent(SocketEventType.msg,body,req_data,json, costTimeMS) );
					}
				}catch(Exception e){
					if (m_bIsWebSocket) {
						ArkDebug.LogError (body + " \n " + e.Message + " \n " + e.StackTrace);
					} else {
						lock (m_eventQueue) m_eventQueue.Enqueue( new SocketEvent(SocketEventType.error,e.Message + " \n " + e.StackTrace));
					}
				}
			}
		}

		void _onClose(){
			m_isWaitOpen = false;
			if (m_socketClient != null) {
				// Read before the socket reference is dropped, because mainProcess needs it after
				// its loop ends.
				m_bConnectTimeout = m_socketClient.isConnectTimeout;
			}
			// Clearing the socket ends the loops in mainProcess, sendProcess and aliveProcess,
			// which all test m_socketClient, and makes later sendCmd calls report -2.
			m_socketClient = null;
			if (m_bIsWebSocket) {
				try{
					CallBackSocketEvent cbOnClose = m_cbOnClose;
					m_cbOnClose = null;
					if (cbOnClose != null) {
						cbOnClose (this);
					}
				}catch(Exception e){
					ArkDebug.LogError (e.ToString ());
				}
			} else {
				lock (m_eventQueue) m_eventQueue.Enqueue( new SocketEvent(SocketEventType.close));
			}
		}

		/**
		 * 获得网络连接对象
		 * @return	
		 */
		public Lib.SocketClient getSocketClient(){
			return m_socketClient;
		}


		/**
		 * 关闭网络连接
		 */
		public void closeSocket(){
			// Clearing the message callback first stops queued replies from reaching the caller
			// once closing has begun.
			m_cbOnMsg = null;
			if (m_socketClient != null) {
				m_socketClient.closeSocket ();
				m_socketClient = null;
			}
			// If onClose is still pending, _WaitCloseTimeout fires it after the connect timeout,
			// unless another close path clears it first.
			if (m_cbOnClose != null) {
				ArkUtility.StartAsync (_WaitCloseTimeout ());
			}
		}

		/**
		 * 发送消息
		 * @param body 有JSON处理过的编码字符串
		 */
		public void sendMsg(string body){
			if (m_socketClient != null) {
				// body must already be encoded for the protocol version; nothing is sent when
				// there is no socket.
				m_socketClient.SendMessage (body);
			}
		}
		/**
		 * 发送消息
		 * @param json 发送的数据
		 */
		public void sendMsg(JSON json){
			if (m_socketClient != null) {
				if(m_pVersion == Lib.SocketProtocalVersion.ver2){
					sendMsg(json2string(json));
				}else{
					sendMsg (encode (json));
				}
			}
		}

		/// <summary>
		/// Filled by _onTablesList. surl, sip and sport are set only when the entry lists a third,
		/// secure address.
		/// </summary>
		public struct TableInfo{
			public string url;
			public string ip;
			public int port;
			public string tableID;
			public string table_type;
			public int players;
			public string surl;
			public string sip;
			public int sport;
		}

		/// <summary>
		/// One pending request. m_time is taken at construction and is the start point both for the
		/// timeout in sendProcess and for the cost reported with the reply.
		/// </summary>
		private class RequestData{
			public string m_cmd_key;
			public bool m_isWaiting;
			public int m_retry;
			public JSON m_json;
			public CallBackSocketWithError m_callback;
			public System.DateTime m_time;
			public RequestData(string cmd_key, JSON json, CallBackSocketWithError callback){
				m_retry = 0;
				m_isWaiting = true;
				m_cmd_key = cmd_key;
				m_json = json;
				m_callback = callback;
				m_time = System.DateTime.Now;
			}
		}

		/**
		 * 发送指令请求
		 * @param cmd	指令名字
		 * @param data	指令内容
		 * @param sn	指令流水号
		 */
		public void sendCmd(String cmd,object data = null,string sysname = null,CallBackSocketWithError callback = null){
			// Needs both a socket and a live connection. Otherwise nothing is sent, and the
			// callback, if any, gets errorCode -2 with the JSON that would have been sent.
			if(m_socketClient != null && m_socketClient.isConnected){
				JSON json = new JSON ();
				json ["cmd"] = cmd;
				if (data != null) {
					json["data"] = data;
				}
				if (sysname != null) {
					json["sys"] = sysname;
				}
				if (callback != null) {
					// Only requests with a callback carry "sn". Commands sent without one, such as
					// "alive", cannot be matched to a reply.
					long sn = getSN ();
					json ["sn"] = sn;
					String cmd_key = cmd + "_" + sn;
					RequestData req_data = new RequestData (cmd_key, json, callback);
					// Registered before sending, so a fast reply arriving on the socket's thread
					// can find it.
					m_cmdCallback.Add (cmd_key, req_data);
					if (m_pVersion == Lib.SocketProtocalVersion.ver2) {
						sendMsg (json2string(req_data.m_json));
					} else {
						sendMsg (encode (req_data.m_json));
					}
				} else {
					if (m_pVersion == Lib.SocketProtocalVersion.ver2) {
						sendMsg (json2string(json));
					} else {
						sendMsg (encode (json));
					}
				}

			} else {
				if (callback != null) {
					JSON json = new JSON ();
					json ["cmd"] = cmd;
					if (data != null) {
						json["data"] = data;
					}
					if (sysname != null) {
						json["sys"] = sysname;
					}
					callback (this, null, -2, json, 0);
				}
			}
		}
		public void sendRet(String cmd,object data = null,string sysname = null, long sn = 0){
			// Unlike sendCmd, this needs only a socket object, not a live connection, and
			// registers nothing to await a reply.
			if(m_socketClient != null){
				JSON json = new JSON ();
				json ["cmd"] = cmd;
				if (data != null) {
					json["data"] = data;
				}
				if (sysname != null) {
					json["sys"] = sysname;
				}
                // 服务器发来的指令无序号，只需要回复一个ret指令即可。 服务器没有sn是0
                if (sn != 0)
                    json ["sn"] = sn;
                if (m_pVersion == Lib.SocketProtocalVersion.ver2) {
                    sendMsg (json2string (json));
                } else {
                    sendMsg (encode (json));
                }

			}
		}

		/**
		 * 上行任务类型
		 * @return
		 */
		private enum SocketEventType{
			open,
			auth,
			msg,
			close,
			error
		}

		//=======================================================
		// 内部处理使用的线程队列
		//=======================================================
		private class SocketEvent{
			/// <summary>
			/// m_data is the raw body for msg, the error text for error, and the serialized auth
			/// reply (or null on failure) for auth.
			/// </summary>
			public SocketEventType m_type;
			public string m_data;
			public RequestData m_reqData;
			public JSON m_respJson;
			public double m_costTimeMS;

			public SocketEvent(SocketEventType type, string data = null, RequestData reqData=null, JSON respJson=null, double costTimeMS=0){
				m_type = type;
				m_data = data;
				m_reqData = reqData;
				m_respJson = respJson;
				m_costTimeMS = costTimeMS;
			}
		}

		//=======================================================
		// 内部处理使用的协议
		//=======================================================

		private static ArkClient ARKCLIENT;

		public static JSON string2json(string jsonStr){
            JSON temp = new JSON() { serialized = jsonStr };
            return temp;
		}

		public static string json2string(JSON json){
			string req = json.serialized;

			return req;
		}

		public static string base64Encode(string form){
			string ret = Convert.ToBase64String(Encoding.UTF8.GetBytes(form));
			return ret;
		}

		public static string base64Decode(string body){
			string ret = Encoding.UTF8.GetString(Convert.FromBase64String(body));
			return ret;
		}

		public static JSON decode(string body){
			// ver1 framing runs base64 text to UTF-8 bytes to JSON. Invalid base64 makes
			// Convert.FromBase64String throw, which _onMsg turns into an error event or a log
			// line.
			string jsonstr = base64Decode (body);
			JSON json = string2json (jsonstr);
			return json;
		}

		public static string encode(JSON json){
			// Inverse of decode: the JSON text as UTF-8 bytes, then base64.
			string jsonstr = json2string (json);
			string body = base64Encode (jsonstr);
			return body;
		}

		/**
		 * 转换成毫秒
		 * @param date 要转换的时间
		 * @return	
		 */
		public static long ToUnixTime(DateTime date)    
		{    
			DateTime StartTime=new DateTime(1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc);
			// Milliseconds since the Unix epoch, rounded to a whole number by Convert.ToInt64.
			return Convert.ToInt64((date - StartTime).TotalMilliseconds);
		}    

		// 获得一个SN
		public static long getSN(){
			// Packs three parts: milliseconds × 1024 × 1024, plus ArkId × 1024, plus a seed from 0
			// to 1023. For example, time 1000, ArkId 5 and seed 3 give 1048576000 + 5120 + 3 =
			// 1048581123.
			long sn_seed = SN_SEED = (SN_SEED + 1) % 1024;
			int arkId = 0;
			if (ARKCLIENT != null) {
				// An ArkId that does not parse as an int, or a missing ARKCLIENT, counts as 0.
				int.TryParse (ARKCLIENT.ArkId, out arkId);
			}
			long ret = ToUnixTime (System.DateTime.Now) * 1024 * 1024 + arkId * 1024 + sn_seed;

			return ret;
		}
	}
}
