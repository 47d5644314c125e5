/*
 * Drives one weapon slot in the weapon-change window: the slot's gun picture, name sprite, lock,
 * equipped marker and a countdown to the gun's unlock time. Start reads the unlock time for
 * m_GunID from m_WeaponUIManager through SetTiming. Each frame, Update turns the remaining time
 * into text with ShowTime. When the countdown reaches zero, the slot hides its timer, shows its
 * lock and calls m_Handler.ChangeLock. ChangeStatus and LoadGun refresh the slot from outside, and
 * ClickMove turns a click on a side slot into a left or right button call on m_Handler based on
 * m_PosName.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace OceanTreasure
{
    public class WeaponSelect : MonoBehaviour
    {

        [SerializeField]
        public int m_GunID;
        [SerializeField]
        GameObject m_GunObj;
        [SerializeField]
        public ChangeWeaponWindowHandler m_Handler;
        [SerializeField]
        public WeaponUIManager m_WeaponUIManager;
        [SerializeField]
        public string m_PosName;
        [SerializeField]
        public Image[] m_ImageArray;
        [SerializeField]
        public GameObject m_View;
        [SerializeField]
        public GameObject m_Lock;
        [SerializeField]
        public GameObject m_Equip;
        [SerializeField]
        public GameObject m_Time;
        [SerializeField]
        public Image m_GunName;
        [SerializeField]
        public GameObject m_Frame;
        [SerializeField]
        public GameObject m_Gun;
        [SerializeField]
        public bool m_GunType;
        [SerializeField]
        public Image m_GumImage;
        [SerializeField]
        public GameObject m_ChildCanvas;
        /// <summary>
        /// Unlock moment for this gun, copied from the manager's m_WeaponTiming in SetTiming;
        /// Update compares it with DateTime.Now, so it is read as local clock time.
        /// </summary>
        [SerializeField]
        public DateTime m_Timing;

        /// <summary>
        /// Scratch fields that ShowTime resets and refills on every call.
        /// </summary>
        int m_Day;
        int m_Hour;
        int m_Minute;
        int m_Second;

        string m_TimeString = string.Empty;

        // Use this for initialization
        void Start()
        {
         
            // SetTiming runs before the first Update, so m_Timing already holds the stored unlock
            // time when the countdown is first checked.
            SetTiming();
            LoadUseImage();
        }

        // Update is called once per frame
        void Update()
        {

            // Once the unlock time has passed, ShowTime is no longer called, so the last text and
            // lock state stay as they are.
            if (m_Timing < DateTime.Now)
            {
                return;
            }

            // The cast truncates, so a remaining 0.7 seconds becomes 0 and ShowTime takes its
            // all-zero branch, which ends the countdown.
            double l_TotalSeconds = (m_Timing - DateTime.Now).TotalSeconds;
            ShowTime((int)l_TotalSeconds);
          

        }

        void LoadUseImage()
        {
            // GetComponentsInChildren includes this object and, by default, skips inactive
            // children.
            m_ImageArray = this.gameObject.GetComponentsInChildren<Image>();
        }

        void ShowTime(int TotalSeconds)
        {
            m_Day = 0;
            m_Hour = 0;
            m_Minute = 0;
            m_Second = 0;
            m_TimeString = string.Empty;
           
            // Splits the total by successive division; for 3725 seconds this gives seconds 5 and
            // minutes 62, then hours 1 and minutes 2, with days 0.
            m_Second = TotalSeconds % 60;
            //秒 > 60(分)
            if (TotalSeconds >= 60)
            {
                //分
                m_Minute = TotalSeconds / 60;

                //分 > 60(小时)
                if (m_Minute >= 60)
                {
                    //小时
                    m_Hour = m_Minute / 60;
                    m_Minute = m_Minute % 60;

                    //小时 > 24(天)
                    if (m_Hour >= 24)
                    {
                        //天
                        m_Day = m_Hour / 24;
                        m_Hour = m_Hour % 24;
                    }
                }
            }

            //==分钟的时间显示
            if (m_Minute != 0)
            {
              // Pads single-digit minutes, so 2 gives "02:"; zero minutes go to the else branch
              // and give "00:".
              if( m_Minute >0 && m_Minute <= 9)
                {
                    m_TimeString = "0" + m_Minute.ToString() + ":";
                }
              else
                {
                    m_TimeString = m_Minute.ToString() + ":";
                }

            }
            else
            {
                m_TimeString = "00:";
            }

            //==秒钟的时间显示
            if (m_Second != 0)
            {
               // Inside the non-zero branch only 1 to 9 reach here, so 5 appends "05"; for 3725
               // seconds the text is now "02:05".
               if( m_Second >=0 && m_Second <=9)
                {
                    m_TimeString = m_TimeString + "0" + m_Second.ToString();
                }
                else
                {
                     m_TimeString+= m_Second.ToString();
                }
            }
            else
            {
                m_TimeString += "00";
            }

            //==小时的时间显示
            if (m_Hour != 0)
            {
                // A non-zero hour replaces the whole minutes-and-seconds text with only the hour
                // count and hour suffix, so 3725 seconds shows 1 with that suffix.
                m_TimeString = m_Hour.ToString() + "小时";
            }

            //==天数的时间显示
            if (m_Day != 0)
            {
                // A non-zero day count likewise replaces everything; 90061 seconds (1 day, 1 hour,
                // 1 minute, 1 second) shows only 1 with the day suffix.
                m_TimeString = m_Day.ToString() + "天";
            }

            m_Time.GetComponent<Text>().text = m_TimeString;

            // Reached when the remaining time truncates to 0. The text is blanked and hidden, the
            // lock is shown, and the handler is given this gun's ID with false.
            if (m_Second == 0 && m_Minute == 0 && m_Hour == 0 && m_Day == 0)
            {
                m_Time.GetComponent<Text>().text = string.Empty;
                m_Time.SetActive(false);
                m_Lock.SetActive(true);

                if (m_Handler != null)
                {
                    m_Handler.ChangeLock(m_GunID, false);
                }

            }
        }

        /// <summary>
        ///加载对应的武器
        /// </summary>
        public void LoadGun(string GunName, int GunID)
        {
            m_View.SetActive(true);
            ShowGunName();
            // Resets scale and local position, then lifts the holder 10 units on local y. The
            // rotation reset below sets world rotation, not local rotation.
            m_Gun.transform.localScale = Vector3.one;
            m_Gun.transform.localPosition = Vector3.zero;
            Vector3 pos = m_Gun.transform.localPosition;
            pos.y += 10;
            m_Gun.transform.localPosition = pos;
            // Resets the rotation to the identity.
            m_Gun.transform.rotation = Quaternion.identity;

            if (m_GumImage == null)
            {
                Debug.LogError("m_GumImage Null");
                return;
            }

            // Gun ID 0 clears the picture and requests no sprite.
            if (GunID == 0)
            {
                m_GumImage.sprite = null;
                return;
            }
            // The sprite arrives through a callback, so m_GumImage may change after LoadGun
            // returns; a null sprite only logs and keeps the previous one.
            ItemMgr.Instance.GetItemSprite(GunID, (Sprite GunSprite) => {

                if (GunSprite != null)
                {
                    m_GumImage.sprite = GunSprite;
                }
                else
                {
                    Debug.LogError("GunSprite Null");
                }

            });
        }

        public void ClearGun()
        {
            // The result also includes m_Gun itself, so a GunManager on the holder destroys the
            // holder too; Destroy takes effect at the end of the frame.
            var l_Gun = m_Gun.GetComponentsInChildren<GunManager>();
            for (int i = 0; i < l_Gun.Length; i++)
            {
                GameObject.Destroy(l_Gun[i].gameObject);
            }
        }

        /// <summary>
        /// If the gun has no entry, only the timer is hidden; m_Timing keeps whatever value it
        /// already had.
        /// </summary>
        public void SetTiming()
        {
            if (m_WeaponUIManager == null)
            {
                Debug.LogError("m_WeaponUIManager is null");
                return;
            }

            if (m_WeaponUIManager.m_WeaponTiming.ContainsKey(m_GunID))
            {
                DateTime l_Timing = m_WeaponUIManager.m_WeaponTiming[m_GunID];
                m_Timing = l_Timing;
            }
            else
            {
                m_Time.GetComponent<Text>().text = string.Empty;
                m_Time.SetActive(false);
            }
        }

        //武器属性
        //锁（未解锁的武器）
        //已装备
        //未装备
        public void ChangeStatus(int EquipID, Dictionary<int, bool> LockDict)
        {
            // SetTiming runs first. The lock branch below then decides timer visibility and can
            // switch on a timer that SetTiming just hid.
            SetTiming();

            // A gun mapped to false shows the lock and hides the timer, and a gun mapped to true
            // does the reverse. A gun missing from the dictionary shows neither.
            if (LockDict.ContainsKey(m_GunID))
            {
                if (!LockDict[m_GunID])
                {
                    m_Lock.SetActive(true);
                    m_Time.SetActive(false);
                }
                else
                {
                    m_Lock.SetActive(false);
                    m_Time.SetActive(true);
                }
            }
            else
            {
                m_Lock.SetActive(false);
                m_Time.SetActive(false);
            }

            // An empty slot hides its view and returns before the equip marker and frame are
            // touched.
            if (m_GunID == 0)
            {
                m_View.SetActive(false);
                return;
            }
            else
            {
                m_View.SetActive(true);
            }

            if (EquipID == m_GunID)
            {
                m_Equip.SetActive(true);
            }
            else
            {
                m_Equip.SetActive(false);
            }

            //主武器不显示
            if (m_PosName == "M")
            {
                m_Equip.SetActive(false);
            }
            else
            {
                m_Frame.SetActive(true);
            }

            //临时武器槽不显示底图
            if (m_PosName == "Temp")
            {
                m_View.SetActive(false);
            }
        }

        public void ShowGunName()
        {
            // Loads "GunName" from "games" asynchronously. Its SpritesBundle maps gun ID strings
            // to name sprites, and the callback reads m_GunID when it runs, not when the load
            // starts.
            SourceManager.Instance.Load("games", "GunName", (UnityEngine.Object obj) => {

                GameObject GunNameGameObj = obj as GameObject;
                SpritesBundle l_SpriteBundle = GunNameGameObj.GetComponent<SpritesBundle>();
                if (!l_SpriteBundle.SpriteDic.ContainsKey(m_GunID.ToString()))
                {
                    m_GunName.gameObject.SetActive(false);
                    return;
                }

                m_GunName.gameObject.SetActive(true);

                Rect l_Rect = l_SpriteBundle.SpriteDic[m_GunID.ToString()].rect;
                
                m_GunName.sprite = l_SpriteBundle.SpriteDic[m_GunID.ToString()];
                
                // Sizes the name image to the sprite's rect so it draws at the sprite's pixel
                // size.
                m_GunName.rectTransform.sizeDelta = new Vector2(l_Rect.width, l_Rect.height);
            });
        }

        /// <summary>
        /// Right slots call OnLeftBtn and left slots call OnRigthBtn. The flag is false for the
        /// R1/L1 slots and true for R2/L2, and any other name does nothing.
        /// </summary>
        public void ClickMove()
        {
            if (m_PosName == "M")
            {
                return;
            }

            if (m_PosName == "R1")
            {
                m_Handler.OnLeftBtn(false);
            }

            if (m_PosName == "L1")
            {
                m_Handler.OnRigthBtn(false);
            }

            if (m_PosName == "R2")
            {
                m_Handler.OnLeftBtn(true);
            }

            if (m_PosName == "L2")
            {
                m_Handler.OnRigthBtn(true);
            }

        }
    }
}
