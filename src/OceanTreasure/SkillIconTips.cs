/*
 * Tooltip panel that hides itself on Start and reappears through ShowTips. The skill type passed
 * in does not change what is shown.
 */
using UnityEngine;

namespace OceanTreasure
{
    public class SkillIconTips : MonoBehaviour
    {

        [SerializeField]
        private RectTransform Background;
        [SerializeField]
        private GameObject Tip;

        // Use this for initialization
        void Start()
        {
            this.gameObject.SetActive(false);
        }

        public void ShowTips(ESkillType SkillID)
        {
            this.gameObject.SetActive(true);
        }
    }
}
