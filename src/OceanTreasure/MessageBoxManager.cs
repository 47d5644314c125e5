/*
 * Tracks message box instances created under owner components, so they can be closed one at a
 * time, per owner, or all at once. Instance lazily creates a persistent GameObject on the UI layer
 * carrying the manager if none exists. Awake keeps only the first manager. Open clones a prefab
 * under the owner's GameObject, records the clone in the owner's list and moves it first among its
 * siblings. The Close methods destroy recorded objects and drop them from the map.
 */
using System.Collections.Generic;
using UnityEngine;

namespace OceanTreasure
{
    public class MessageBoxManager : MonoBehaviour
    {
        private static MessageBoxManager m_Instance = null;

        public static MessageBoxManager Instance
        {
            get
            {
                if (m_Instance == null)
                {
                    var _New = new GameObject(typeof(MessageBoxManager).Name) {layer = LayerMask.NameToLayer("UI")};
                    m_Instance = _New.AddComponent<MessageBoxManager>();
                }

                return m_Instance;
            }
            private set { m_Instance = value; }
        }

        private Dictionary<MonoBehaviour, List<GameObject> > m_Dic =
            new Dictionary<MonoBehaviour, List<GameObject>>();

        private void Awake()
        {
            // Any later manager, whether from a scene or created again, destroys itself, so the
            // first one stays the only instance across scene loads.
            if (m_Instance == null)
            {
                m_Instance = this;
            }

            if (m_Instance != this)
            {
                Destroy(gameObject);
                return;
            }

            DontDestroyOnLoad(gameObject);
        }

        /// <summary>
        /// Appends to the owner's list and creates the list on first use. The same object added
        /// twice is stored twice.
        /// </summary>
        private void Add(MonoBehaviour Owner, GameObject Target)
        {
            if (m_Dic.ContainsKey(Owner))
            {
                m_Dic[Owner].Add(Target);
            }
            else
            {
                var _New = new List<GameObject>();
                _New.Add(Target);
                m_Dic.Add(Owner, _New);
            }
        }

        public static GameObject Open(MonoBehaviour Owner, GameObject Prefab)
        {
            var _Clone = AddChild(Owner.gameObject, Prefab);
            Instance.Add(Owner, _Clone);
            // As first sibling the box is drawn before the owner's other children, so in UI it
            // sits behind them.
            _Clone.transform.SetAsFirstSibling();
            return _Clone;
        }

        public static GameObject Open(MonoBehaviour Owner, string PrefabPath)
        {
            // Logs an error and returns null when no prefab exists at the path.
            var _Prefab = Resources.Load(PrefabPath) as GameObject;
            if (_Prefab == null)
            {
                Debug.LogError(Instance.GetType().Name + " Open MessageBox PrefabPath:" + PrefabPath + " not exist");
                return null;
            }

            return Open(Owner, _Prefab);
        }

        /// <summary>
        /// Removes and destroys the first recorded match. An object that Open did not record is
        /// left untouched, and the owner's list stays in the map even when it becomes empty.
        /// </summary>
        public static void Close(GameObject Target)
        {
            var _Dic = Instance.m_Dic;
            foreach (var _MessageBox in _Dic)
            {
                if (_MessageBox.Value.Remove(Target))
                {
                    Destroy(Target);
                    return;
                }
            }
        }

        /// <summary>
        /// An unknown owner is a no-op; otherwise every box of that owner is destroyed and the
        /// owner is removed.
        /// </summary>
        public static void Close(MonoBehaviour Owner)
        {
            var _Dic = Instance.m_Dic;
            if (_Dic.ContainsKey(Owner) == false)
            {
                return;
            }

            var _List = _Dic[Owner];
            for (var i = 0; i < _List.Count; ++i)
            {
                Destroy(_List[i]);
            }

            _List.Clear();
            _Dic.Remove(Owner);
        }

        /// <summary>
        /// Destroys every recorded box for every owner, then empties the map.
        /// </summary>
        public static void CloseAll()
        {
            var _Dic = Instance.m_Dic;
            foreach (var _MessageBoxes in _Dic)
            {
                var _List = _MessageBoxes.Value;
                for (var i = 0; i < _List.Count; ++i)
                {
                    Destroy(_List[i]);
                }

                _List.Clear();
            }

            _Dic.Clear();
        }

        /// <summary>
        /// The clone is placed at the parent's origin with identity rotation, unit scale and the
        /// parent's layer. With a null parent it is returned unparented and untouched.
        /// </summary>
        public static GameObject AddChild(GameObject parent, GameObject prefab)
        {
            var _Target = GameObject.Instantiate(prefab) as GameObject;
            if (_Target != null && parent != null)
            {
                var _Transform = _Target.transform;
                _Transform.parent = parent.transform;
                _Transform.localPosition = Vector3.zero;
                _Transform.localRotation = Quaternion.identity;
                _Transform.localScale = Vector3.one;
                _Target.layer = parent.layer;
            }

            return _Target;
        }
    }
}
