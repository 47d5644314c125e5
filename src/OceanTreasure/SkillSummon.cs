/*
 * Summon skill. On use, a magic circle moves from the seat's weapon to one of eight fixed points
 * chosen from the first fish ID. OnSummonFish shows a boss title when the first fish is a boss
 * kind, then FishCreate aims each fish from the circle toward the ocean centre. Plain entries go
 * to FishMaintainer, and formation entries are read against the formation config.
 * SetCreateFishData must fill the list before UseSkill, which reads its first entry.
 */
using UnityEngine;
using UnitySteer2D.Behaviors;
using DG.Tweening;
using System.Collections.Generic;
using ValriZo;
namespace OceanTreasure
{
	public class SkillSummon : SkillModel
	{
        private Animator m_Animator = null;
        [SerializeField]
        private GameObject m_SummonMagic;
        private Renderer[] m_Renderer;

		[SerializeField]
        string NextEffect;

        /// <summary>
        /// Set for each use by SetCreateFishData. Entry 0 chooses the circle's target point and
        /// decides whether the boss title appears.
        /// </summary>
        [SerializeField]
        private List<CreateFishData> m_FishList;
        //召喚的魚隨機召喚位置上限
        private static readonly Vector2[] m_SummonPos = new Vector2[8]{
            new Vector2(300f, 200f), new Vector2(-300f, 200f), new Vector2(300f, -200f), new Vector2(-300f, -200f), new Vector2(750f, 200f), new Vector2(-750f, 200f), new Vector2(750f, -200f), new Vector2(-750f, -200f)
        };

        #region override method
        public void Awake()
        {
            m_Renderer = m_SummonMagic.GetComponentsInChildren<Renderer>();
            for (int i = 0; i < m_Renderer.Length; i++)
            {
                m_Renderer[i].sortingLayerName = "Feature_front";
            }
        }

        public override void UseSkill()
        {
			// Fixed at 10 seconds whatever Init received. It has to be set before base.UseSkill
			// starts the timer.
			m_LimitTime = 10f;
            base.UseSkill();
            m_SummonMagic.transform.position = MainGameHandler.Instance.GetWeaponPos(SeatID);
            // Index is the first fish ID mod 8 into m_SummonPos. For example, ID 13 gives 5 and
            // the target (-750, 200). The list must be non-empty and the ID non-negative for a
            // valid index.
            int _RandomPosId = m_FishList[0].ID % 8;
            Vector3 _MovePos = new Vector3(m_SummonPos[_RandomPosId].x, m_SummonPos[_RandomPosId].y, 0);

            // The renderers move to the back layer only after the 0.5 s move ends, so the circle
            // draws in front while it travels.
            m_SummonMagic.transform.DOMove(_MovePos, 0.5f).SetEase(Ease.InOutSine).OnComplete(() =>
            {
                for (int i = 0; i < m_Renderer.Length; i++)
                {
                    m_Renderer[i].sortingLayerName = "Feature_back";
                }
            });

            //播放召喚音樂
			if(AudioManager.Instance != null)
				AudioManager.Instance.PlayOneShot ("skill_callfish");

            // Reports the skill released to SkillSystem right after start, using seat 0. This
            // object keeps running until OnAnimationEnd or the limit timer calls UnuseSkill.
            m_SkillSystem.UnuseSkill(this, 0);
        }

        public override void UnuseSkill()
        {
			base.UnuseSkill();
        }
        #endregion
        #region init methods

        public void SetCreateFishData(List<CreateFishData> FishesList)
        {
            m_FishList = FishesList;
        }
        #endregion

        #region OnAnimationEvents
        public void OnAnimationEnd()
        {
            UnuseSkill();
        }

        public void OnSummonFish()
        {
            TriggerSummonsTitle();
            FishCreate(m_SummonMagic.transform.position);
        }
        #endregion

        #region fish create simulator
        public void FishCreate(Vector3 Pos)
        {
            // Works in the coordinates returned by Fish2D.unity2Cocos, and builds the vector from
            // the spawn point to the centre of the conOceanWidth × conOceanHeight area.
            var _FishDestination = Fish2D.unity2Cocos(Pos);
            var _FishPos = new Vector3(OceanKingGameData.conOceanWidth / 2f - _FishDestination.x, OceanKingGameData.conOceanHeight / 2f - _FishDestination.y, 0);
            // Degrees of that vector minus 90. For example, a vector of (100, 0) gives 0 − 90 =
            // −90.
            float _FishAngle = Mathf.Rad2Deg * Mathf.Atan2(_FishPos.y, _FishPos.x) - 90; 
            for (int i = 0; i < m_FishList.Count; i++)
            {
                CreateFishData _CurFishData = m_FishList[i];
                // Every entry gets the same point and angle, so all summoned groups start together
                // and head the same way.
                _CurFishData.PosX = _FishDestination.x;
                _CurFishData.PosY = _FishDestination.y;
                _CurFishData.Angle = _FishAngle;
                if (_CurFishData.IsFormation())
                {
                    FishFormationActive(_CurFishData);
                }
                else
                {
                    FishActive(_CurFishData);
                }
            }
        }

        /// <summary>
        /// Only Types[0] is used. The feature array has one slot per fish, all zero except the slot
        /// at FeaturePos.
        /// </summary>
        public void FishActive(CreateFishData FishData)
        {
            // feature的index(index和star_id之間有對應關係, 詳情看function)
            int[] _Features;
            //(为了避免误植locked_time, 所以先将所有fish的feature设为0(无feature)
            _Features = new int[FishData.Num];
            // 若是有feature且feature position小於fish num數量, 帶入實際對應key
            if (_Features.Length > FishData.FeaturePos)
            {
                // With Num 5, FeaturePos 2 and Feature 7, the array becomes [0, 0, 7, 0, 0]. A
                // FeaturePos of 5 or more leaves every slot zero.
                _Features[FishData.FeaturePos] = FishData.Feature;
            }
            // 實際魚類產生器流程, 把對應訊息帶入產生魚, 外加有設置true, 會帶入對應格式中, 更新血量, 方向, 狀態等
            FishMaintainer.Instance.FishActive((UnitySteer2D.Behaviors.Fish2D.enumFishType)FishData.Types[0], FishData.PosX, FishData.PosY, FishData.Angle, _Features, FishData.CombineType, FishData.ID, FishData.Num, true, 0f);
        }

        public void FishFormationActive(CreateFishData FishData)
        {
            JSON _FishFormationStart = m_SkillSystem.m_FishFormationConfig.GetFishFormationData(FishData.FormationKey);
            float[] _FomationPos_X = _FishFormationStart.ToArray<float>("x");
            float[] _FomationPos_Y = _FishFormationStart.ToArray<float>("y");
            int[] _FomationType = _FishFormationStart.ToJSON("type").ToArray<int>(FishData.FormationType);
            // The layout's x and y counts must equal the server's fish count. On a mismatch, the
            // details are logged and nothing more is built.
            if (_FomationPos_X.Length != FishData.Num || _FomationPos_Y.Length != FishData.Num)
            {
                Debug.LogError("[Fish Create] The number of the fish which pass by server is not corresponding with config file.");
                Debug.LogError("[Fish Create] fish_id:" + FishData.ID.ToString() + ", fish_type:" + FishData.Types[0].ToString() + ", feature:" + FishData.Feature.ToString() + ", feature_position:" + FishData.FeaturePos.ToString() + ", fish_num:" + FishData.Num.ToString() + ", formation_key:" + FishData.FormationKey.ToString() + ", formationType_key:" + FishData.FormationType);
                return;
            }
            // fomation_type要實際代入的魚種類
            int[] _Types = new int[_FomationType.Length];
            // Formation type entries are indices into FishData.Types. For example, Types [7, 9]
            // with indices [0, 1, 1] gives [7, 9, 9].
            for (int j = 0; j < _Types.Length; j++)
            {
                _Types[j] = FishData.Types[_FomationType[j]];
            }

            // feature的index(index和star_id之間有對應關係, 詳情看function)
            int[] _Features;
            //(为了避免误植locked_time, 所以先将所有fish的feature设为0(无feature)
            _Features = new int[FishData.Num];
            // 若是有feature且feature position小於fish num數量, 帶入實際對應key
            if (_Features.Length > FishData.FeaturePos)
            {
                _Features[FishData.FeaturePos] = FishData.Feature;
            }
        }
        #endregion

        #region Sign
        /// <summary>
        /// Only the first fish decides. A null or empty list, or a non-boss kind, shows nothing.
        /// </summary>
        private void TriggerSummonsTitle()
        {
            if (m_FishList == null || m_FishList.Count <= 0)
                return;

            var _Fish = m_FishList[0];
            if (FishRules.IsBossFish(Fish2D.FishType[_Fish.Types[0]].kind)) 
            {
                SourceManager.Instance.SpawnEffect("SummonBossTitle", (_FX) => 
                {
                    if (_FX != null)
                    {

                        var _Parent = GameObject.FindGameObjectWithTag("SceneCavasRoot");
                        var _UICam = GameObject.FindGameObjectWithTag("CanvasCamera").GetComponent<Camera>();
                        Vector3 _Pos = MainGameHandler.Instance.GetEffectPos(SeatID);
                        // Converts the seat's world effect position into overlay space for the
                        // canvas camera found by tag, before parenting under the canvas root.
                        _Pos = UnityExtensionMethods.WorldToOverlayPosition(_Pos, _UICam);
                        _FX.transform.SetParent(_Parent.transform);

                        _FX.transform.position = _Pos;
                        _FX.transform.localScale = Vector2.zero;
                        // Grows from zero to full size over 2 s with an overshoot ease, and the
                        // effect is despawned after 4 s.
                        _FX.transform.DOScale(1f, 2f).SetEase(Ease.OutBack);

                        float _DelayTime = 4f;
                        SourceManager.Instance.EffectDespawn(_FX, _DelayTime, true);
                    }
                });
            }
            
        }
        #endregion
    }
}
