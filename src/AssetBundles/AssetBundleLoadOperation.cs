/*
 * Load operations that a Unity coroutine can yield on. MoveNext returns true until IsDone is true,
 * so the coroutine resumes once the load ends. The simulation variant wraps an object that is
 * already loaded and reports done at once.
 */
using UnityEngine;
using System.Collections;

namespace AssetBundles
{
	public abstract class AssetBundleLoadOperation : IEnumerator
	{
		public object Current
		{
			get
			{ 
				return null;
			}
		}
		
		public bool MoveNext()
		{
			return !IsDone();
		}
		
		public void Reset()
		{
		}
		
		public abstract bool Update();
		
		public abstract bool IsDone();
	}
	
	public abstract class AssetBundleLoadAssetOperation : AssetBundleLoadOperation
	{
		public abstract T GetAsset<T>() where T : UnityEngine.Object;
	}

	public class AssetBundleLoadAssetOperationSimulation : AssetBundleLoadAssetOperation
	{
		private Object m_SimulatedObject;

		public AssetBundleLoadAssetOperationSimulation(Object simulatedObject)
		{
			m_SimulatedObject = simulatedObject;
		}
		
		public override T GetAsset<T>()
		{
			// The as cast yields null when the stored object is not a T.
			return m_SimulatedObject as T;
		}
		
		public override bool Update()
		{
			return false;
		}
		
		public override bool IsDone()
		{
			return true;
		}
	}
	
}
