/*
 * Shows an animated red border for each of two players, built from a pool of sprite units cloned
 * from m_template. Appear returns the player's previous units to the pool, then lays new ones
 * along the top, bottom and outer side of that player's half of the screen with random spacing,
 * roll, scale, alpha, depth and delays, each fading in through its group-0 TweenAlpha. Update
 * counts down the player's hold time, then starts every unit's group-1 fade-out, and once none is
 * still enabled HideDirect returns them to the free stack. Player 0 uses the left half, player 1
 * the right.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[AddComponentMenu("NGUI/Interaction/Hunter/Red Mask")]
public class HunterUIRedMask : MonoBehaviour
#region Private Class
{
    // 为了Inspector上不被展开，所以使用Class
    // 不能用Struct, 是UnityEngine限制
    // The serialization system can not serialized structs that contain references to objects (like referencing static members)
    private class RedMaskUnit
    {
        public Transform m_trans;
        public UISprite m_sprite;
        public NGUISpriteChange m_sptites;
        public TweenAlpha m_tweenAlpha0; ///< 动画组0   
        public TweenAlpha m_tweenAlpha1; ///< 动画组1

        /// <summary>
        /// Returns null when the object lacks a group-0 or group-1 TweenAlpha, an NGUISpriteChange
        /// on itself or a child, or a UISprite beside that NGUISpriteChange; extra TweenAlphas of
        /// an already filled group are skipped with a warning, and other groups are ignored. Both
        /// tweens are left disabled and the sprite fully transparent.
        /// </summary>
        public static RedMaskUnit GameObject2RedMaskUnit(GameObject _go)
        {
            RedMaskUnit unit = new RedMaskUnit();

            // Alpha Tween
            TweenAlpha[] tweenAlphas = _go.GetComponents<TweenAlpha>();
            if (tweenAlphas == null || tweenAlphas.Length == 0)
            {
                Debug.LogError("RedMaskUnit::GameObject2RedMaskUnit(), the game object assigned is not contain TweenAlpha");
                return null;
            }
            foreach (TweenAlpha tweenAlph in tweenAlphas)
            {
                if (tweenAlph.tweenGroup == 0)
                {
                    if (unit.m_tweenAlpha0 != null)
                    {
                        Debug.LogWarning("RedMaskUnit::GameObject2RedMaskUnit(), the game object contain same tweenGrooup TweenAlpha");
                        continue;
                    }
                    else
                        unit.m_tweenAlpha0 = tweenAlph;
                }
                else if (tweenAlph.tweenGroup == 1)
                {
                    if (unit.m_tweenAlpha1 != null)
                    {
                        Debug.LogWarning("RedMaskUnit::GameObject2RedMaskUnit(), the game object contain same tweenGrooup TweenAlpha");
                        continue;
                    }
                    else
                        unit.m_tweenAlpha1 = tweenAlph;
                }
            }

            if (unit.m_tweenAlpha0 == null)
            {
                Debug.LogError("RedMaskUnit::GameObject2RedMaskUnit(), the game object assigned is not contain TweenAlpha that tweenGroup is 0");
                return null;
            }
            if (unit.m_tweenAlpha1 == null)
            {
                Debug.LogError("RedMaskUnit::GameObject2RedMaskUnit(), the game object assigned is not contain TweenAlpha that tweenGroup is 1");
                return null;
            }
            
            unit.m_tweenAlpha0.enabled = false;
            unit.m_tweenAlpha1.enabled = false;

            // NGUI Sprite
            unit.m_sptites = _go.GetComponentInChildren<NGUISpriteChange>();
            if (unit.m_sptites == null)
            {
                Debug.LogError("RedMaskUnit::GameObject2RedMaskUnit(), the game object assigned is not contain NGUISpriteChange");
                return null;
            }
            unit.m_sprite = unit.m_sptites.GetComponent<UISprite>();
            if (unit.m_sprite == null)
            {
                Debug.LogError("RedMaskUnit::GameObject2RedMaskUnit(), the game object assigned is not contain UISprite");
                return null;
            }
            unit.m_sprite.alpha = 0f;

            unit.m_trans = _go.transform;

            return unit;
        }
    }
    #endregion

    #region Public Member
    public GameObject m_template;
    public IntRange m_horizonDistane = new IntRange();
    public IntRange m_horizonCenter = new IntRange();
    public IntRange m_virticleDistane = new IntRange();
    public IntRange m_virticleCenter = new IntRange();
    public IntRange m_roll = new IntRange();
    public FloatRange m_scaleX = new FloatRange();
    public FloatRange m_scaleY = new FloatRange();
    public IntRange m_alpha = new IntRange();
    public IntRange m_depth = new IntRange();
    public FloatRange m_appearDelay = new FloatRange();
    public FloatRange m_appearTime = new FloatRange();
    public FloatRange m_remainTime = new FloatRange();
    public FloatRange m_disappearDelay = new FloatRange();
    public FloatRange m_disappearTime = new FloatRange();
    public bool m_ingoreTimeScale = true;       
    #endregion

    #region Private Member
    private UIRoot m_root;
    /// <summary>
    /// Every unit ever created; the ids in the stacks below index this list, and index 0 is the
    /// template itself.
    /// </summary>
    private List<RedMaskUnit> m_unitList = new List<RedMaskUnit>();
    private Stack<int> m_usableID = new Stack<int>();  
    /// <summary>
    /// Ids shown by player 0 and player 1; HideDirect and Distribute move ids between these stacks
    /// and m_usableID.
    /// </summary>
    private Stack<int>[] m_usedID = new Stack<int>[2] { new Stack<int>(), new Stack<int>() };
    /// <summary>
    /// Per player, seconds left before the fade-out tweens start; at or below zero while units are
    /// in use means the fade-out is running or done.
    /// </summary>
    private float[] m_remainTimes = new float[2];
    private float m_lastTime;
    #endregion  

    void Awake()
    {
        // The template is converted first and becomes unit 0; if it lacks a required component,
        // the whole mask is disabled.
        RedMaskUnit unit = Translate2RedMaskUnit(m_template);
        if (unit == null)
        {
            Debug.LogError("HunterUIRedMask::Awake(), m_template need necessary components");
            enabled = false;
            return;
        }

        m_unitList.Add(unit);
        m_usableID.Push(0);

        // Prefers the nearest UIRoot above this object, otherwise the first scene UIRoot holding a
        // UICamera on this object's layer; the root's manualHeight sizes the pool.
        m_root = NGUITools.FindInParents<UIRoot>(gameObject);
        if (m_root == null)
        {            
            Object[] roots = FindSceneObjectsOfType(typeof(UIRoot));
            foreach (UIRoot root in roots)
            {
                UICamera[] uiCameras = root.gameObject.GetComponentsInChildren<UICamera>();
                foreach (UICamera uiCamera in uiCameras)
                {
                    if (uiCamera.gameObject.layer == gameObject.layer)
                    {
                        m_root = root;
                        break;
                    }
                }
				
				if (m_root != null)
                {
                    break;
                }
            }            		
        }

        int screenH = m_root.manualHeight;
        int screenW = screenH * Screen.width / Screen.height;
        // Rough count of units for one screen at minimum spacing, in integer arithmetic: a
        // manualHeight of 720 on a 16:9 screen gives a width of 1280, and minimum spacings of 64
        // and 48 give (20 + 15 + 2) * 2 = 74 units.
        int maxUnit = (screenW / m_horizonDistane.LowerBound + screenH / m_virticleDistane.LowerBound + 2) * 2;

        // Starts at 1 because the template already fills slot 0.
        for (int i = 1; i < maxUnit; ++i )
        {
            GameObject go = Instantiate(m_template) as GameObject;
            RedMaskUnit ru = Translate2RedMaskUnit(go);
            m_unitList.Add(ru);
            m_usableID.Push(i);
        }
    }


    void Start()
    {
        HideAllDirect();
        m_lastTime = Time.time;
    }

	void Update()
	{
        float deltaTime = m_ingoreTimeScale ? Time.time - m_lastTime : Time.deltaTime;
        m_lastTime = Time.time;

		for (int playerID = 0; playerID < 2; ++playerID)
		{
			if (m_usedID[playerID].Count > 0)
			{
				// Hold phase: when the countdown reaches zero, every unit of the player has its
				// fade-out enabled in the same frame; the per-unit delays set in Distribute
				// stagger them.
				if (m_remainTimes[playerID] > 0.0f)
				{
					m_remainTimes[playerID] -= deltaTime;
					if (m_remainTimes[playerID] <= 0.0f)
					{
						foreach (int unitID in m_usedID[playerID])
						{
							m_unitList[unitID].m_tweenAlpha1.enabled = true;
						}
					}
				}
				else
				{
					// Fade-out phase: units are released only when no fade-out tween is still
					// enabled, so one slow unit keeps the whole set on screen.
					bool tweenFinish = true;
					foreach (int unitId in m_usedID[playerID])
					{
						if (m_unitList[unitId].m_tweenAlpha1.enabled)
						{
							tweenFinish = false;
							break;
						}
					}

					if (tweenFinish)
					{
						HideDirect(playerID);
					}
				}
			}
		}
	}

    private RedMaskUnit Translate2RedMaskUnit(GameObject _go)
    {
        RedMaskUnit unit = RedMaskUnit.GameObject2RedMaskUnit(_go);
        if (unit != null)
        {
            unit.m_sprite.enabled = false;
            // Clones move under the template's parent so their local positions share its UI space.
            unit.m_trans.parent = m_template.transform.parent;
        }
        return unit;
    }

    #region Public Method
    public void Appear(int _playerID, float _degreee)
    {
        // Ids outside 0 and 1 fold onto the nearest of them.
        _playerID = Mathf.Clamp(_playerID, 0, 1);
        _degreee = Mathf.Clamp01(_degreee);

        float remainTime = m_remainTime.GetDegreeValue(_degreee);

        if (m_usedID[_playerID].Count > 0)
        {
            HideDirect(_playerID);
        }        

        // 随机出现消失延迟时间
        int depthRange = m_depth.GetLength();

        // One delay slot per depth value, cumulative: random delays of 0.1 and 0.2 give slots 0,
        // 0.1 and 0.3.
        float[] appearDelayTime = new float[depthRange];
        appearDelayTime[0] = 0.0f;

        float[] disappearDelayTime = new float[depthRange];
        disappearDelayTime[0] = 0.0f;

        float appearDelaySum = 0.0f;
        float disappearDelaySum = 0.0f;

        for (int i = 1; i < depthRange; ++i)
        {
            appearDelayTime[i] = appearDelaySum + m_appearDelay.GetRandomValue();
            disappearDelayTime[i] = disappearDelaySum + m_disappearDelay.GetRandomValue();

            appearDelaySum = appearDelayTime[i];
            disappearDelaySum = disappearDelayTime[i];
        }
        
        // Half extents: positions run from -screenH to +screenH vertically and from the centre out
        // to screenW horizontally, with the width taken from the screen's aspect ratio.
        int screenH = m_root.manualHeight / 2;
        int screenW = screenH * Screen.width / Screen.height;
        
        // Bottom strip, top strip, then the outer side strip of the player's half.
        Distribute(_playerID, remainTime, appearDelayTime, disappearDelayTime, screenH, screenW, true, true);
        Distribute(_playerID, remainTime, appearDelayTime, disappearDelayTime, screenH, screenW, true, false);
        Distribute(_playerID, remainTime, appearDelayTime, disappearDelayTime, screenH, screenW, false, false);
    }

    public void HideDirect(int _playerID)
    {
        _playerID = Mathf.Clamp(_playerID, 0, 1);

        // Returns every unit of the player to the free stack with its sprite hidden and both
        // tweens rewound and disabled, then clears the hold timer so Update treats the player as
        // idle.
        while (m_usedID[_playerID].Count > 0)
        {
            int unitID = m_usedID[_playerID].Pop();

            m_unitList[unitID].m_sprite.enabled = false;
            m_unitList[unitID].m_sprite.alpha = 0.0f;

            m_unitList[unitID].m_tweenAlpha0.Reset();
            m_unitList[unitID].m_tweenAlpha0.enabled = false;

            m_unitList[unitID].m_tweenAlpha1.Reset();
            m_unitList[unitID].m_tweenAlpha1.enabled = false;

            m_usableID.Push(unitID);
        }

        m_remainTimes[_playerID] = 0.0f;
    }

    public void HideAllDirect()
    {
        HideDirect(0);

        HideDirect(1);
    }
    #endregion

    #region Private Method
    private void Distribute(int _playerID, float _remainTime, float[] _appearDelayTime, float[] _disappearDelayTime, int _height, int _width, bool _isHorizon, bool _isDown)
    {
        // 选定起始位置
        int horizonDis = 0;
        // Horizontal strips walk x from the centre out to _width; the side strip walks y from
        // -_height up to _height. Each step adds a random spacing and the walk stops once it
        // passes the edge, so every placed unit lies within it.
        int virticleDis = -_height;

        while (true)
        {
            if (_isHorizon)
            {
                horizonDis += m_horizonDistane.GetRandomValue();
                if (horizonDis > _width)
                    break;
            }
            else
            {
                virticleDis += m_virticleDistane.GetRandomValue();
                if (virticleDis > _height)
                    break;
            }


            // 增加格子
            if (m_usableID.Count <= 0)
            {
                int screenH = m_root.manualHeight;
                int unitCountPrev = m_unitList.Count;

                // 根据屏幕高和最小间隔算出Sprite理论最大值                
                int screenHeight = screenH;
                int screenWidth = screenHeight * Screen.width / Screen.height;
                int maxUnit = (screenWidth / m_horizonDistane.LowerBound + screenHeight / m_virticleDistane.LowerBound + 2) * 2;

                // 最大化策略
                if (maxUnit == m_unitList.Count)
                {
                    maxUnit += 5;
                }

                // 生成新Unit并压入可用堆栈
                for (int i = unitCountPrev; i < maxUnit; ++i)
                {
                    GameObject go = Instantiate(m_template) as GameObject;
                    RedMaskUnit ru = Translate2RedMaskUnit(go);
                    m_unitList.Add(ru);
                    m_usableID.Push(i);
                }                
            }


            // 在可用堆栈弹出，并压入已用堆栈
            int id = m_usableID.Pop();
            m_usedID[_playerID].Push(id);


            // 根据中间位置浮动立刻生成的位置
            if (_isHorizon)
            {
                // Horizontal units sit inward from the top edge by a random amount, mirrored to
                // the bottom for _isDown; side units sit inward from the outer edge.
                virticleDis = _height - m_horizonCenter.GetRandomValue();
                if (_isDown) 
                    virticleDis = -virticleDis;
            }
            else
            {
                horizonDis = _width - m_virticleCenter.GetRandomValue();
            }

            // 随机Roll, 比例, 亮度
            int randomRoll = m_roll.GetRandomValue();
            float randomScaleX = m_scaleX.GetRandomValue();
            float randomScaleY = m_scaleY.GetRandomValue();
            // Alpha is drawn in 0-255 and scaled to 0-1, e.g. 51 gives 0.2.
            float randomAlpha = (float)m_alpha.GetRandomValue() / 255f;

            // 随机出现消失渐变时间;
            float appearTime = m_appearTime.GetRandomValue();
            float disappearTime = m_disappearTime.GetRandomValue();

            int randomDepth = m_depth.GetRandomValue();
            // The unit's depth picks its fade-in delay slot, so units drawn at the same depth
            // start fading in together; the fade-out slot comes from a second, independent depth
            // draw.
            int appearIdnex = randomDepth - m_depth.LowerBound;
            int disappearIndex = m_depth.GetRandomValue() - m_depth.LowerBound;

            RedMaskUnit unit = m_unitList[id];

            Vector3 vec = unit.m_trans.localPosition;
            vec.x = _playerID == 0 ? -horizonDis : horizonDis;
            vec.y = virticleDis;
            unit.m_trans.localPosition = vec;
            vec = unit.m_trans.localEulerAngles;
            vec.z = randomRoll;
            unit.m_trans.localEulerAngles = vec;
            vec = unit.m_trans.localScale;
            vec.x = randomScaleX;
            vec.y = randomScaleY;
            unit.m_trans.localScale = vec;
            unit.m_sptites.ChangeSprite(Random.Range(0, unit.m_sptites.SpriteTotalNum));            

            // 动画Pass 0
            unit.m_tweenAlpha0.from = 0f;
            unit.m_tweenAlpha0.to = randomAlpha;
            unit.m_tweenAlpha0.delay = _appearDelayTime[appearIdnex];
            unit.m_tweenAlpha0.duration = appearTime;

            unit.m_tweenAlpha0.enabled = true;

            // The player's hold timer becomes the latest fade-in end plus the hold time across all
            // its units, so fade-out starts only after the slowest unit has appeared and held.
            float remainTime = _appearDelayTime[appearIdnex] + appearTime + _remainTime;
            if (remainTime > m_remainTimes[_playerID])
            {
                m_remainTimes[_playerID] = remainTime;
            }

            // 动画Pass 1
            unit.m_tweenAlpha1.from = randomAlpha;
            unit.m_tweenAlpha1.to = 0f;
            unit.m_tweenAlpha1.delay = _disappearDelayTime[disappearIndex];
            unit.m_tweenAlpha1.duration = disappearTime;

            unit.m_sprite.depth = randomDepth;

            unit.m_sprite.enabled = true;
        }                
    }
    #endregion
}
