/*
 * Plays the vortex skill for one seat and pays out the fish it caught. UseSkill places the wind
 * object near the seat's weapon and grows it, shakes the camera and hands the fish IDs to
 * FeatureVortex, which shrinks each found fish over the duration and then kills it. UnuseSkill
 * shrinks the wind away and, when that tween completes, sends one award per caught fish before
 * calling the base teardown. m_DieFishes carries the fish from the first phase to the second.
 */
using ValriZo;
using DG.Tweening;
using UnityEngine;
using UnitySteer2D.Behaviors;
namespace OceanTreasure
{
    public class SkillWind : SkillModel
    {
        const string m_FishKillKey = "KillingFishKey";
        [SerializeField]
        GameObject m_Wind;
        double m_TotalWin;
        int m_TotalOdds;
        double m_PlayerBet;
        Fish2D[] m_DieFishes;
        float m_Duration = 4f;
        /// <summary>
        /// 使用技能之後，創造一個漩渦在魚群中心，將所有時間內被靠近的魚都吸進漩渦之中
        /// </summary>
        /// <param name="Win"> 使用技能者將獲得的金額，將會被回傳給使用者 </param>
        /// <param name="Fishes"> 在時間限制內被吸進漩渦的魚 </param>
        public void UseSkill(double Win, int Odds, int[] Fishes)
        {
            //Play declared board animation
            ShowDeclaredBoard(1, "SpecialDeclare_Vortex", "14_wind_title", 0.5f, -1, 0, 0f, 0);

            //Wind Animation
            m_Wind.SetActive(true);
            m_Wind.transform.localScale *= 0.1f;
            m_Wind.transform.DOScale(m_SIGN_SHOW_TIME, 0.5f);

            if (AudioManager.Instance != null)
            {
                AudioManager.Instance.PlayOneShot("15_wind_main", (m_IsPlayerSelf ? 1f : 0.4f));
            }

            Vector3 _WeaponParent = WeaponManager.Instance.GetWeaponParent(SeatID).transform.position;
            // Seats 0 and 1 place the vortex 380 units above the weapon; other seats place it 370
            // below.
            float _OffsetY = (SeatID <= 1) ? 380 : -370;
            m_Wind.transform.position = _WeaponParent + new Vector3(0, _OffsetY, 0);

            m_TotalWin = Win;
            m_TotalOdds = Odds;

            //Featrue effect
            double _PlayerBet = Win / Odds;

            float _Duration = m_Duration;
            Camera.main.DOShakePosition(m_Duration, new Vector3(10, 10, 0), 30, 90, true).SetEase(Ease.OutExpo).OnComplete(UnityExtensionMethods.ResetMainCameraPositionXY); ;

            SetDeclaredFinalMoney(m_TotalWin, m_TotalOdds);

            FeatureVortex(Fishes, _PlayerBet);

            // The skill lasts as long as the vortex effect, four seconds by default.
            m_LimitTime = m_Duration;

            base.UseSkill();
        }
        public override void UnuseSkill()
        {
            // The base teardown runs only in the completion callback, after the 0.5-second shrink.
            m_Wind.transform.DOScale(0, 0.5f).OnComplete(() =>
            {

                m_Wind.SetActive(false);

                //Set Data and play wind animation
                for (int i = 0; i < m_DieFishes.Length; i++)
                {

                    // The win and odds are split evenly, with integer division for odds: a win of
                    // 300 with odds 31 over 3 fish gives 100 and 10 each. The loop runs only when
                    // there is at least one fish, so it never divides by zero.
                    int Odds = m_TotalOdds / m_DieFishes.Length;
                    double Win = m_TotalWin / m_DieFishes.Length;

                    // A slot that FeatureVortex left empty is still declared, with ID 0, and still
                    // sent an award.
                    if (m_DieFishes[i] != null)
                        AddFishIDToDeclared(m_DieFishes[i].sid);
                    else
                        AddFishIDToDeclared(0);

                    // Awards are staggered by 0.2 seconds per fish, so the fourth starts at 0.6.
                    DieFishData _AwardVortexData = GetDieFishData(m_DieFishes[i], Win, Odds, (int)SkillType, 0f, 0.2f * i);
                    _AwardVortexData.Pos = m_Wind.transform.position; // 被吸捲而來的位置計算
                    if (m_SkillSystem != null)
                    {
                        m_SkillSystem.SendShowFishAward(SeatID, _AwardVortexData, false, CreditType.skWind);
                    }
                }
                base.UnuseSkill();
            });
        }

        public override void Destroy()
        {
            base.Destroy();
        }

        public void FeatureVortex(int[] Fishes, double PlayerBet)
        {
            // With no fish, m_DieFishes is left empty, so UnuseSkill pays out no fish.
            if (Fishes == null || Fishes.Length == 0)
            {
                m_DieFishes = new Fish2D[0];
                return;
            }
            m_PlayerBet = PlayerBet;
            m_DieFishes = new Fish2D[Fishes.Length];
            for (int i = 0; i < Fishes.Length; i++)
            {
                int _SID = Fishes[i];
                // An ID with no live fish leaves a null slot, so m_DieFishes keeps the same length
                // as Fishes.
                Fish2D _Fish = FishMaintainer.Instance.GetFishBySID(_SID);
                if (_Fish != null)
                {
                    _Fish.EnableShadow(false);
                    _Fish.CatchByVortexEffect( SeatID , m_Duration );

                    m_DieFishes[i] = _Fish;
                    // The shrink ends 0.1 seconds before the skill duration, then restores the
                    // shadow and kills the fish; the tween ID groups these kill tweens under
                    // m_FishKillKey.
                    _Fish.transform.DOScale(0.1f, m_Duration - 0.1f).SetEase(Ease.InExpo)
                              .OnComplete(() =>
                              {
                                  if (_Fish != null)
                                  {
                                      _Fish.EnableShadow(true);
                                      _Fish.KillImmediately();
                                  }
                              })
                              .SetId(m_FishKillKey);
                }
            }
        }
    }
}
