/*
 * Keeps string key/value pairs in an SQLite table of LSKeyValue rows, and holds writes and deletes
 * in memory until Flush. On first run the constructor copies a packaged database into the
 * persistent data folder, then init opens it. SetString and DeleteKey only change the buffer.
 * GetString reads the buffer first and falls back to the database. Flush replays buffered entries
 * as InsertOrReplace or Delete calls.
 */
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using System.IO;
using SQLite4Unity3d;
using Lib;

namespace Lib
{
	// LSKeyValue - Table
	public class LSKeyValue {    
		/// <summary>
		/// The key is the primary key, so InsertOrReplace overwrites an existing row and Delete
		/// finds a row by key alone.
		/// </summary>
		[PrimaryKey]
		public string key { get; set; }	
		public string value { get; set; }
	}	
		
	public class LocalStorage
	{	
		bool  startAsync;
		
		string m_dbPath;
		SQLiteConnection  m_connection;
		/// <summary>
		/// Pending changes per key; a later SetString or DeleteKey replaces the earlier one, so
		/// only the last change is flushed.
		/// </summary>
		Dictionary<string, LSTempData> m_tempDict;
		
		public LocalStorage (string DatabaseName = "local.data")
		{
			m_tempDict = new Dictionary<string, LSTempData>();
			
			string path = string.Format("{0}/{1}", Application.persistentDataPath, DatabaseName);
			if( !File.Exists(path) )
			{
				Debug.Log("Database not in Persistent path", Debug.PrintLevel.all);
				WWW loadDB = new WWW("jar:file://" + Application.dataPath + "!/assets/" + DatabaseName);
				// Busy-waits for the copy from the app package, blocking the calling thread.
				while (!loadDB.isDone) {}
				File.WriteAllBytes(path, loadDB.bytes);
				Debug.Log("Database written", Debug.PrintLevel.all);
			}
			
			m_dbPath = path;
			init();
		} // LocalStorage
		
		~LocalStorage()
		{
			startAsync = false;
			Flush();
			m_connection.Close();
		}
		
		void init()
		{
			// Opened without a create flag, so the file must already exist, which the constructor
			// ensures.
			m_connection = new SQLiteConnection(m_dbPath, SQLiteOpenFlags.ReadWrite, false); 
			m_connection.CreateTable<LSKeyValue>();
		} // init
		
		public void Flush()
		{
			// Keys are copied first so entries can be removed from the dictionary inside the loop.
			List<string> keyList = new List<string>(m_tempDict.Keys);

			foreach(var k in keyList)
			{
				LSTempData td = m_tempDict[k];
				if( td.isWaitSave == true)
				{
					td.isWaitSave = false;
					if(td.isWaitDelete == true)
					{
						td.isWaitDelete = false;
						_DeleteKey(k);
					}
					else
					{
						_SetString(k, td.value);
					}

					if(td.isWaitSave == false)
					{
						m_tempDict.Remove(k);
					}
				}
			}
		} // Flush
		
		public string getDBPath()
		{
			return m_dbPath;
		}
		
		public SQLiteConnection getDBConn()
		{
			return m_connection;
		}
		
		public void SetString(string key, string value)
		{
			m_tempDict[key] = new LSTempData(value);
		} // SetString
		
		void _SetString (string key, string value)
		{
			var ld = new LSKeyValue{ key = key, value = value};
			m_connection.InsertOrReplace(ld);
		}

		public string GetString(string key)
		{
			if( m_tempDict.ContainsKey(key) )
			{
				var tempData = m_tempDict[key];
				return tempData.value;
			}
			return _GetString(key);
		}
		
		string _GetString(string key)
		{
			LSKeyValue result = null;

			result = m_connection.Table<LSKeyValue>().Where(x => x.key == key).FirstOrDefault();

			if(result != null)
			{
				return result.value;
			}

			return string.Empty;
		}

		public void DeleteKey(string key)
		{
			m_tempDict[key] = new LSTempData();
		} // DeleteKey

		void _DeleteKey(string key)
		{
			m_connection.Delete<LSKeyValue>(key);
		}
		
		public void DeleteAll()
		{
			m_tempDict.Clear();
			m_connection.DeleteAll<LSKeyValue>();
		} // DeleteAll

		public bool HasKey (string key)
		{
			bool result = false;

			// Reads only the database, so keys not yet flushed are not counted.
			List<LSKeyValue> queryList = m_connection.Query<LSKeyValue>("select key from LSKeyValue where key=?", key);
			result = (queryList.Count > 0);

			return result;
		}

	} // LocalStorage
} // Lib
