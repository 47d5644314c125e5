/*
 * Drives one skill button. SetData picks the usable quantity, sizes the diamond badge, shows
 * either the count or the cost, and locks the icon when the data is locked. ShowCDEffect sets
 * IsClickLocked and runs ColdDown, which drains the mask and clears the lock when it finishes;
 * UnLock stops it early. OnEnable restarts an interrupted cooldown unless the lock came from
 * VipNotEnough.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using System;

namespace OceanTreasure
{
    public class SkillIcon : MonoBehaviour
    {
        public ESkillType IconID = ESkillType.None;
        [NonSerialized] public int IconIndex = 0;

        [SerializeField] private Image m_CDMask;
        [SerializeField] private Text m_CountLabel;
        [SerializeField] private GameObject m_DimondObject;
        [SerializeField] private Text m_DimondLabel;

        [NonSerialized] public bool IsClickLocked = false;
        [NonSerialized] public bool IsUsing = false;
        /// <summary>
        /// Set by SetData from the data's lock flag. It stops OnEnable from starting a cooldown on
        /// a locked icon.
        /// </summary>
        public bool VipNotEnough = false;

        private int m_Quantity = 0;
        private int m_NeedDiamond = 0;
        private float m_CDTime = 0;

        public bool IsLocking { get { return false; } }
        public bool IsCostDiamond { get { return m_DimondObject.activeSelf; } }
        public bool IsQentityZero { get { return m_Quantity <= 0; } }
        public int ItemCost { get { return m_NeedDiamond; } }


        private void Start()
        {
            m_CountLabel.gameObject.SetActive(false);
            m_DimondObject.SetActive(false);
        }

        /// <summary>
        /// A disable stops the cooldown coroutine before it clears the click lock, so the cooldown
        /// starts again here.
        /// </summary>
        private void OnEnable()
        {
            if (IsClickLocked && !VipNotEnough)
            {
                StopCDEffect();
                ShowCDEffect();
            }
        }

        public void Init(int Index, SkillIconData Data)
        {
            IconIndex = Index;
            SetData(Data);
        }

        public void SetData(SkillIconData Data)
        {
            m_CountLabel.gameObject.SetActive(true);
            // The binding quantity is used whenever it is positive. Otherwise the normal quantity
            // is used.
            m_Quantity = (Data.IsBinding) ? Data.BindingQuantity : Data.NormalQuantity;
            m_CDTime = Data.ColdDownTime;
            m_NeedDiamond = Data.Diamond;

            //Diamond Setting
            m_DimondObject.SetActive(true);
            m_DimondLabel.text = m_NeedDiamond.ToString();
            m_DimondObject.GetComponent<RectTransform>().sizeDelta = GetDiamondObjectSize();
            m_DimondObject.SetActive(false); //Start is Close

            // A count of zero or less shows the diamond cost instead of the count.
            SetShow(m_Quantity <= 0);
            SetCount(m_Quantity);


            if (Data.IsLocking)
            {
                VipNotEnough = true;
                SetLock();
            }
            else
            {
                VipNotEnough = false;
            }
        }

        public void UnLock()
        {
            StopCDEffect();
            IsUsing = false;
            IsClickLocked = false;
            m_CDMask.fillAmount = 0;
        }

        public void SetCount(int Count)
        {
            m_CountLabel.text = Count.ToString();
        }

        public bool CheckDimond(int PlayersDimond)
        {
            // Having exactly the needed diamonds passes.
            return (PlayersDimond >= m_NeedDiamond) ? true : false;
        }

        public void SetShow(bool IsCounZero = false)
        {
            m_CountLabel.gameObject.SetActive(!IsCounZero);
            m_DimondObject.SetActive(IsCounZero);
        }


        private Vector2 GetDiamondObjectSize()
        {
            //原始框
            Vector2 SizeDeliat = new Vector2(90, 32);
            //依钻石位数调整
            int TextLength = m_DimondLabel.text.Length;
            if (TextLength == 1)
                SizeDeliat.x = 58;
            if (TextLength == 2)
                SizeDeliat.x = 74;
            if (TextLength == 3)
                SizeDeliat.x = 90;

            return SizeDeliat;
        }

        public void SetLock()
        {
            // Leaves the mask full with no coroutine running to drain it. UnLock resets it.
            IsClickLocked = true;
            SetCDShowing();
            m_DimondObject.SetActive(false);
            m_CountLabel.gameObject.SetActive(false);
        }

        public void SetCDShowing()
        {
            m_CDMask.fillAmount = 1;
        }

        public void StopCDEffect()
        {
            // The coroutine is started and stopped by name, so both calls must use the string
            // "ColdDown".
            StopCoroutine("ColdDown");
        }

        public void ShowCDEffect()
        {
            IsClickLocked = true;
            StartCoroutine("ColdDown");
        }

        private IEnumerator ColdDown()
        {

            // A cooldown of zero or less skips the drain and unlocks at once.
            if (m_CDTime > 0)
            {
                m_CDMask.fillAmount = 1;

                while (m_CDMask.fillAmount > 0)
                {
                    yield return 0;
                    // Each frame removes deltaTime / m_CDTime, so with 10 s the mask empties after
                    // about 10 seconds of frames.
                    m_CDMask.fillAmount -= Time.deltaTime / m_CDTime;
                }
            }

            IsClickLocked = false;
        }

    }
}
