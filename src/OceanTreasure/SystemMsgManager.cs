using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace OceanTreasure
{
    /// <summary>The kinds of system message: a passing notice, a request to the player, a hint while a skill shoots.</summary>
    public enum ESystemMsgType
    {
        NormaldMsg,
        RequestMsg,
        SkillShootMsg,
    }

    /// <summary>
    /// The one-line system message of the table: UpdateSystemMsg shows the text of a language key
    /// (LanguageManager) for ShowTime seconds (a skill-shoot hint stays until OnShowTimeOut), and a
    /// newer message replaces the one showing.
    /// </summary>
    public class SystemMsgManager : MonoBehaviour
    {
        public static SystemMsgManager Instance;

        [SerializeField]
        private GameObject m_MsgRoot;
        [SerializeField]
        private Text m_MsgText;
        public float ShowTime = 2f;

        private ESystemMsgType m_MsgType = ESystemMsgType.NormaldMsg;
        private Coroutine m_HideCoroutine;

        private void Awake()
        {
            Instance = this;
            m_MsgRoot.SetActive(false);
        }

        private void OnDestroy()
        {
            if (Instance == this)
                Instance = null;
        }

        public ESystemMsgType GetMsgType()
        {
            return m_MsgType;
        }

        public void UpdateSystemMsg(string key, ESystemMsgType type = ESystemMsgType.NormaldMsg)
        {
            m_MsgType = type;
            string text = LanguageManager.Instance.GetStaticString(key);
            m_MsgText.text = string.IsNullOrEmpty(text) ? key : text;
            m_MsgRoot.SetActive(true);

            if (m_HideCoroutine != null)
                StopCoroutine(m_HideCoroutine);
            m_HideCoroutine = type == ESystemMsgType.SkillShootMsg ? null : StartCoroutine(HideAfter(ShowTime));
        }

        /// <summary>Hides the message after delay seconds (0: now).</summary>
        public void OnShowTimeOut(float delay)
        {
            if (m_HideCoroutine != null)
                StopCoroutine(m_HideCoroutine);
            m_HideCoroutine = StartCoroutine(HideAfter(delay));
        }

        private IEnumerator HideAfter(float delay)
        {
            if (delay > 0f)
                yield return new WaitForSeconds(delay);
            m_MsgRoot.SetActive(false);
            m_MsgType = ESystemMsgType.NormaldMsg;
            m_HideCoroutine = null;
        }
    }
}
