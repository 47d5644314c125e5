/*
 * Shows one side's status panel: name, picture, country flag, spins left and a minutes:seconds
 * countdown, switching to a done state when time runs out or the round is marked finished. A
 * waiting placeholder shows from Start until SetPlayerData. SetLeftTime runs a local countdown of
 * one second per step and resyncs only when the incoming time differs by more than
 * m_fUpdateTolerance. When the countdown reaches zero, it calls the times-up delegate and marks
 * the panel done. After isDoneSpinning is set, time and spin updates are ignored, and nothing here
 * clears it again.
 */
using UnityEngine;
using System.Collections;

namespace BattleTournament
{
    public class BattleTourContestTopBarGameState : MonoBehaviour
    {
        public GameObject           m_LeftSpinGO;
        public GameObject           m_LeftTimeGO;
        public GameObject           m_DoneGO;
        public GameObject           m_WaitingGO;
        public GameObject           m_CountryFlagGO;
        public GameObject           m_PlayerNameGO;
        public GameObject           m_PlayerPicGO;
        public UISprite             m_PlayerCountryFlag;
        public UILabel              m_SpinLeftNumLabel;
        public UILabel              m_TimeLeftNumLabel;

        /// <summary>
        /// Played as a pulse when the spin count changes after the first value has been shown.
        /// </summary>
        public TweenScale           m_LeftSpinTimeTweenScale;
        public TweenRotation        m_LeftSpinTimeTweenRotation;

        private UILabel             m_PlayerNameLabel;
        private UserFBPic           m_PlayerFBPic;

        public delegate void TimesUpDelegate();
        public TimesUpDelegate      m_TimesUpDelegate;

        public GameObject m_LeftSpinLightBGGO;

        // Parameter
        [Header("Parameter Settings")]
        public float m_fUpdateTolerance;
        private int                 m_CountDownTime;
        private Coroutine           m_CounterCoroutine;
        private bool                isDoneSpinning;
        /// <summary>
        /// Stays false until the first spin count is shown, so that value appears without the
        /// pulse.
        /// </summary>
        public bool                 isUpdateSpin;

        public void Start()
        {
            m_CountDownTime = 0;
            m_CounterCoroutine = null;

            // Cached here, so SetPlayerData must not run before Start.
            m_PlayerNameLabel = m_PlayerNameGO.GetComponent<UILabel>();
            m_PlayerFBPic = m_PlayerPicGO.GetComponent<UserFBPic>();

            // GameObject Visible
            m_LeftSpinGO.SetActive(false);
            m_LeftTimeGO.SetActive(false);
            m_DoneGO.SetActive(false);

            m_WaitingGO.SetActive(true);
            m_CountryFlagGO.SetActive(false);
            m_PlayerNameGO.SetActive(false);
            m_PlayerPicGO.SetActive(true);
            m_PlayerCountryFlag.gameObject.SetActive(false);

            isDoneSpinning = false;
            isUpdateSpin = false;
        }

        public void SetPlayerData(string _name, string _fbID, string _country)
        {
            m_PlayerNameGO.SetActive(true);
            m_CountryFlagGO.SetActive(true);
            m_WaitingGO.SetActive(false);
            
            // Update name
            m_PlayerNameLabel.text = _name;

            // Update Face
            m_PlayerFBPic.SetUserPic(_fbID, false, true);

            // Update Country Flag
            SetCountryFlag(_country);
        }

        /// <summary>
        /// A time of 0 marks the panel done at once, without calling the times-up delegate. After
        /// that, any other time is ignored. With a tolerance of 2 and a running count of 100, an
        /// incoming 99 is ignored, while 95 resyncs the label and restarts the countdown coroutine.
        /// </summary>
        public void SetLeftTime(int _leftTime)
        {
            if (_leftTime == 0)
            {
                ShowDoneSpinning();
                return;
            }
            else if (isDoneSpinning)
            {
                return;
            }

            ShowLeftTime();

            if (Mathf.Abs(m_CountDownTime - _leftTime) > m_fUpdateTolerance)
            {
                m_CountDownTime = _leftTime;

                // Update Text
                m_TimeLeftNumLabel.text = getTimeString(m_CountDownTime);
                
                if (m_CounterCoroutine != null)
                {
                    StopCoroutine(m_CounterCoroutine);
                }

                m_CounterCoroutine = StartCoroutine(CountDownTimer());
            }
        }

        public void SetLeftSpin(int _leftSpin)
        {
            if (isDoneSpinning)
            {
                return;
            }

            // Check update
            if (m_SpinLeftNumLabel.text == _leftSpin.ToString())
            {
                return;
            }

            ShowLeftTime();
            m_SpinLeftNumLabel.text = _leftSpin.ToString();
            if(isUpdateSpin){
                m_LeftSpinTimeTweenScale.ResetToBeginning();
                m_LeftSpinTimeTweenScale.PlayForward();

                m_LeftSpinTimeTweenRotation.ResetToBeginning();
                m_LeftSpinTimeTweenRotation.PlayForward();

                StartCoroutine(SpinBGLight());
            }

            isUpdateSpin = true;
        }

        IEnumerator SpinBGLight()
        {
            m_LeftSpinLightBGGO.SetActive(true);
            yield return new WaitForSeconds(1f);
            m_LeftSpinLightBGGO.SetActive(false);
        }

        public bool IsDoneSpining()
        {
            return isDoneSpinning;
        }

        public void SetTimesUpDelegate(TimesUpDelegate _TimesUpDelegate)
        {
            m_TimesUpDelegate = _TimesUpDelegate;
        }

        /// <summary>
        /// A starting value of 0 or below calls the delegate and finishes right away, without
        /// waiting.
        /// </summary>
        IEnumerator CountDownTimer()
        {
            while (m_CountDownTime > 0)
            {
                yield return new WaitForSeconds(1.0f);
                m_CountDownTime--;
                m_TimeLeftNumLabel.text = getTimeString(m_CountDownTime);
            }

            // To win
            if (m_TimesUpDelegate != null)
            {
                m_TimesUpDelegate();
            }

            ShowDoneSpinning();
        }

        public void ShowDoneSpinning()
        {
            m_LeftSpinGO.SetActive(false);
            m_LeftTimeGO.SetActive(false);
            m_DoneGO.SetActive(true);

            isDoneSpinning = true;
        }

        private void ShowLeftTime()
        {
            m_LeftSpinGO.SetActive(true);
            m_LeftTimeGO.SetActive(true);
            m_DoneGO.SetActive(false);
        }

        private string getTimeString(int iTime)
        {
            // Negative times show as 00:00.
            if (iTime < 0)
            {
                iTime = 0;
            }

            int _Second = iTime % 60;
            // Minutes wrap at 60, so 3725 s shows as 02:05.
            int _Minute = (iTime / 60) % 60;

            return string.Format("{0:00}:{1:00}", _Minute, _Second);
        }

        private void SetCountryFlag(string _flagCode)
        {
            if (m_PlayerCountryFlag != null)
            {
                string _flagName = FlagCtrl.Instance.GetFlagNameByCode(_flagCode);

                // If the code has no flag name or the atlas lacks that sprite, the flag at index 0
                // is tried instead. Whichever name exists in the atlas is shown; otherwise the
                // flag stays hidden.
                if (string.IsNullOrEmpty(_flagName) || !BaseFunc.GetSpriteNameExist(m_PlayerCountryFlag.atlas, _flagName))
                {
                    _flagName = FlagCtrl.Instance.GetFlagNameByIndex(0);
                    m_PlayerCountryFlag.gameObject.SetActive(false);
                }

                if (BaseFunc.GetSpriteNameExist(m_PlayerCountryFlag.atlas, _flagName))
                {
                    m_PlayerCountryFlag.spriteName = _flagName;
                    m_PlayerCountryFlag.gameObject.SetActive(true);
                }
                else
                {
                    m_PlayerCountryFlag.gameObject.SetActive(false);
                }
            }
        }
                
    }
}
