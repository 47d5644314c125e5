/*
 * Wraps an enumerator and holds a shared read lock from construction until Dispose, so writers
 * using the same lock wait while iteration runs.
 */
using System.Threading;
using System.Collections;
using System.Collections.Generic;

namespace Lib
{
	public class SafeEnumerator<T> : IEnumerator<T>
	{
		private readonly IEnumerator<T> _enumerator;

		private System.Threading.ReaderWriterLockSlim _lock;

		public SafeEnumerator(IEnumerator<T> inner, System.Threading.ReaderWriterLockSlim readWriteLock)
		{
			_enumerator = inner;
			_lock = readWriteLock;
			_lock.EnterReadLock();
		}

		object IEnumerator.Current
		{
			get { return Current; }
		}

		/// <summary>
		/// Call once, on the thread that was constructing; foreach disposes automatically.
		/// </summary>
		public void Dispose()
		{
			_lock.ExitReadLock();
		}

		public bool MoveNext()
		{
			return _enumerator.MoveNext();
		}

		public void Reset()
		{
			_enumerator.Reset();
		}

		public T Current
		{
			get { return _enumerator.Current; }
		}
	}
}
