/*
 * Keeps one GameObject named "ArkObject", preserved across scene loads, as the shared home for the
 * framework's components and helper objects. Every public method first calls ensureArkObjExist,
 * which builds the root on first use and builds a new one if the old one is gone. AddGameObject
 * parents objects under the root; AddComponent and EnsureComponentExist put components on the root
 * itself.
 */
using UnityEngine;

namespace Ark
{
	public class ArkObject
	{
		public const string Name = "ArkObject";

		private static GameObject arkObject = null;
		private static Transform arkTransform;

		public static bool AddGameObject(GameObject obj)
		{
			ensureArkObjExist();
			// FindChild searches only direct children, by name. An object whose name is already
			// taken under the root is refused with false and keeps its current parent.
			Transform found = arkTransform.FindChild(obj.name);
			if (found != null)
				return false;

			obj.transform.parent = arkTransform;
			return true;
		}

		public static T AddComponent<T>() where T : Component
		{
			ensureArkObjExist();

			return arkObject.AddComponent<T>();
		}

		public static bool EnsureComponentExist<T>() where T : Component
		{
			// Returns true only when it had to add the component. This is the opposite sense to
			// ArkSingletonBehavior.EnsureExist, which returns true when the instance already
			// existed.
			bool initialized = false;
			ensureArkObjExist();

			T component = arkObject.GetComponent<T>();
			if (component == null)
			{
				AddComponent<T>();
				initialized = true;
			}

			return initialized;
		}
			
		private static void ensureArkObjExist()
		{
			if (arkObject == null || arkTransform == null)
			{
				arkObject = new GameObject(Name);
				GameObject.DontDestroyOnLoad(arkObject);
				arkTransform = arkObject.transform;
			}
		}
	}
}
