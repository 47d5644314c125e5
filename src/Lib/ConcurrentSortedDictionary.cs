using System.Collections.Generic;

namespace Lib
{
	/// <summary>A sorted dictionary that the socket's threads may share: every call holds its lock.</summary>
	public class ConcurrentSortedDictionary<TKey, TValue>
	{
		private readonly SortedDictionary<TKey, TValue> m_dic = new SortedDictionary<TKey, TValue>();
		private readonly object m_lock = new object();

		public int Count
		{
			get { lock (m_lock) { return m_dic.Count; } }
		}

		/// <summary>A copy of the keys, safe to walk while others change the dictionary.</summary>
		public List<TKey> Keys
		{
			get { lock (m_lock) { return new List<TKey>(m_dic.Keys); } }
		}

		public void Add(TKey key, TValue value)
		{
			lock (m_lock) { m_dic.Add(key, value); }
		}

		public bool Remove(TKey key)
		{
			lock (m_lock) { return m_dic.Remove(key); }
		}

		public bool ContainsKey(TKey key)
		{
			lock (m_lock) { return m_dic.ContainsKey(key); }
		}

		public bool TryGetValue(TKey key, out TValue value)
		{
			lock (m_lock) { return m_dic.TryGetValue(key, out value); }
		}
	}
}
