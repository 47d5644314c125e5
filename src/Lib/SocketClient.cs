using System;
using System.IO;
using System.Net.Security;
using System.Net.Sockets;
using System.Net.WebSockets;
using System.Text;
using System.Threading;

namespace Lib
{
	/// <summary>
	/// The table socket under ArkSocketClient: one connection to a table server, raw TCP or
	/// websocket, that delivers each whole message to onMsg. Over TCP every message, both ways,
	/// is a 4-byte big-endian length followed by that many bytes of UTF-8 text; over a websocket
	/// each text message is one message. The connection and the reads run on a thread of their
	/// own; onOpen, onMsg and onClose are called from it.
	/// </summary>
	public class SocketClient
	{
		public delegate void OnOpen();
		public delegate void OnMsg(string body);
		public delegate void OnClose();

		private const int con_iMaxMessageSize = 16 * 1024 * 1024;

		private readonly string m_ip;
		private readonly int m_port;
		private readonly OnOpen m_onOpen;
		private readonly OnMsg m_onMsg;
		private readonly OnClose m_onClose;
		private readonly int m_bufferSize;
		private readonly bool m_isWebSocket;
		private readonly bool m_useTLS;
		private readonly int m_connectTimeoutMS;

		private readonly object m_sendLock = new object();
		private TcpClient m_tcp;
		private Stream m_stream;
		private ClientWebSocket m_ws;
		private volatile bool m_isConnected;
		private volatile bool m_isConnectTimeout;
		private int m_closed;

		public bool isConnected { get { return m_isConnected; } }

		/// <summary>True when the connection was given up for taking longer than the connect timeout.</summary>
		public bool isConnectTimeout { get { return m_isConnectTimeout; } }

		public SocketClient(string ip, int port, OnOpen onOpen, OnMsg onMsg, OnClose onClose, int bufferSize, bool isWebSocket, bool useTLS, int connectTimeoutMS, SocketProtocalVersion version)
		{
			m_ip = ip;
			m_port = port;
			m_onOpen = onOpen;
			m_onMsg = onMsg;
			m_onClose = onClose;
			m_bufferSize = bufferSize > 0 ? bufferSize : 1024;
			m_isWebSocket = isWebSocket;
			m_useTLS = useTLS;
			m_connectTimeoutMS = connectTimeoutMS > 0 ? connectTimeoutMS : 3000;

			Thread thread = new Thread(Run);
			thread.IsBackground = true;
			thread.Start();
		}

		/// <summary>Sends one message; false when not connected or the send failed (the socket then closes).</summary>
		public bool SendMessage(string body)
		{
			if (!m_isConnected)
			{
				return false;
			}
			byte[] payload = Encoding.UTF8.GetBytes(body);
			try
			{
				lock (m_sendLock)
				{
					if (m_isWebSocket)
					{
						m_ws.SendAsync(new ArraySegment<byte>(payload), WebSocketMessageType.Text, true, CancellationToken.None).Wait();
					}
					else
					{
						byte[] frame = new byte[4 + payload.Length];
						frame[0] = (byte)(payload.Length >> 24);
						frame[1] = (byte)(payload.Length >> 16);
						frame[2] = (byte)(payload.Length >> 8);
						frame[3] = (byte)payload.Length;
						Buffer.BlockCopy(payload, 0, frame, 4, payload.Length);
						m_stream.Write(frame, 0, frame.Length);
						m_stream.Flush();
					}
				}
				return true;
			}
			catch (Exception e)
			{
				Debug.LogWarning("SocketClient.SendMessage: " + e.Message);
				Close();
				return false;
			}
		}

		public void closeSocket()
		{
			Close();
		}

		private void Run()
		{
			try
			{
				if (!Connect())
				{
					m_isConnectTimeout = true;
					Close();
					return;
				}
				m_isConnected = true;
				m_onOpen();
				if (m_isWebSocket)
				{
					ReadWebSocket();
				}
				else
				{
					ReadFrames();
				}
			}
			catch (Exception e)
			{
				if (m_closed == 0)
				{
					Debug.LogWarning("SocketClient " + m_ip + ":" + m_port + ": " + e.Message);
				}
			}
			Close();
		}

		/// <summary>Connects within the connect timeout; false when the time ran out.</summary>
		private bool Connect()
		{
			if (m_isWebSocket)
			{
				m_ws = new ClientWebSocket();
				Uri uri = new Uri((m_useTLS ? "wss://" : "ws://") + m_ip + ":" + m_port + "/ws");
				return m_ws.ConnectAsync(uri, CancellationToken.None).Wait(m_connectTimeoutMS);
			}
			m_tcp = new TcpClient();
			if (!m_tcp.ConnectAsync(m_ip, m_port).Wait(m_connectTimeoutMS))
			{
				return false;
			}
			m_tcp.NoDelay = true;
			m_stream = m_tcp.GetStream();
			if (m_useTLS)
			{
				SslStream ssl = new SslStream(m_stream);
				ssl.AuthenticateAsClient(m_ip);
				m_stream = ssl;
			}
			return true;
		}

		private void ReadFrames()
		{
			byte[] header = new byte[4];
			while (ReadFully(header, 4))
			{
				int length = (header[0] << 24) | (header[1] << 16) | (header[2] << 8) | header[3];
				if (length < 0 || length > con_iMaxMessageSize)
				{
					throw new IOException("bad message length " + length);
				}
				byte[] payload = new byte[length];
				if (!ReadFully(payload, length))
				{
					return;
				}
				Deliver(Encoding.UTF8.GetString(payload));
			}
		}

		private bool ReadFully(byte[] buffer, int count)
		{
			int offset = 0;
			while (offset < count)
			{
				int read = m_stream.Read(buffer, offset, Math.Min(count - offset, m_bufferSize));
				if (read <= 0)
				{
					return false;
				}
				offset += read;
			}
			return true;
		}

		private void ReadWebSocket()
		{
			byte[] buffer = new byte[m_bufferSize];
			MemoryStream message = new MemoryStream();
			while (m_ws.State == WebSocketState.Open)
			{
				WebSocketReceiveResult result = m_ws.ReceiveAsync(new ArraySegment<byte>(buffer), CancellationToken.None).Result;
				if (result.MessageType == WebSocketMessageType.Close)
				{
					return;
				}
				message.Write(buffer, 0, result.Count);
				if (result.EndOfMessage)
				{
					Deliver(Encoding.UTF8.GetString(message.ToArray()));
					message.SetLength(0);
				}
			}
		}

		private void Deliver(string body)
		{
			m_onMsg(body);
		}

		/// <summary>Closes once; onClose is told the first time.</summary>
		private void Close()
		{
			if (Interlocked.Exchange(ref m_closed, 1) != 0)
			{
				return;
			}
			m_isConnected = false;
			try
			{
				if (m_ws != null)
				{
					m_ws.Abort();
					m_ws.Dispose();
				}
				m_stream.Dispose();
				m_tcp.Close();
			}
			catch (Exception)
			{
			}
			m_onClose();
		}
	}
}
