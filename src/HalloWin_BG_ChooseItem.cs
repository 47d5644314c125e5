/*
 * Handles one door on the choose screen. A press locks every door, asks the bonus core to resolve
 * the choice and starts the door flashing. When the flash time passes, Update opens the door once
 * and plays its sounds. The manager sets each door's life count and character, and later darkens
 * and opens the doors that were not chosen.
 */
using UnityEngine;
using System.Collections.Generic;
public class HalloWin_BG_ChooseItem : MonoBehaviour
{
    /// <summary>
    /// Used as the index into the manager's _Items, so it must match this item's position in that
    /// list.
    /// </summary>
    public int DoorID;
	public HalloWin_BG_ChooseManager _Mgr;
	public GameObject _Background;
    public GameObject _Character;
    public GameObject _Door;
    public List<GameObject> _FailIcon = new List<GameObject>();

    /// <summary>
    /// Half-cycle length handed to SelectEffect.
    /// </summary>
    float m_fFlashFreq = 0.5f;
    float m_fDelayTime = 0f;
    float m_fLastTime = 0f;

    bool m_bIsSelected = false;
    bool m_bIsOpened = false;
    public bool IsOpen{
        get{
            return m_bIsOpened;
        }
    }
    int m_nPlayerLife;
    public int Life
    {
        get
        {
            return m_nPlayerLife;
        }
    }
    int m_nCharacterID;
    public int CharacterID
    {
        get
        {
            return m_nCharacterID;
        }
    }

    TweenColor m_twcCharacter;
    UISprite m_spBackground;
    UISprite m_spCharacter;
    UISprite m_spDoor;
    UISpriteAnimationPlus m_animDoor;

    void Awake()
    {
        m_spBackground = _Background.GetComponent<UISprite>();
        m_spCharacter = _Character.GetComponent<UISprite>();
        m_twcCharacter = _Character.GetComponent<TweenColor>();
        m_spDoor = _Door.GetComponentInChildren<UISprite>();
        m_animDoor = _Door.GetComponentInChildren<UISpriteAnimationPlus>();
    }

	// Use this for initialization
	void Start ()
    {
	
	}
	
	// Update is called once per frame
	void Update ()
    {
        // Only the pressed door opens here. Setting m_fDelayTime to -1 afterwards makes this run
        // once.
        if (m_fDelayTime > 0f && Time.time - m_fLastTime > m_fDelayTime && m_bIsSelected)
        {
            
            Flash(false);
            OpenDoor();
            m_fDelayTime = -1f;
            MonoSingleton<SoundManager>.Instance.StopSound("DoorSelected");
            MonoSingleton<SoundManager>.Instance.PlaySound("DoorOpen");
            PlayOpenDoorSound();
        }
	}

    void OnPress(bool isDown)
    {
		if(!isDown)
			return;
        if (this.GetComponent<Collider>().enabled == false)
        {
            return;
        }
        if(m_bIsSelected)
        {
            return;
        }

		// Locks all doors before OnChooseDoor runs, so a second press cannot start another choice.
		_Mgr.DisableAllChooseItem();
        m_bIsSelected = true;
		// OnChooseDoor runs first and, when resolved locally, already sets a 2 second timer
		// through the manager's Open; this call then replaces it with 3 cycles (3 s). In host mode
		// it passes 0, which leaves the door flashing until the manager's Open later sets a 2
		// second timer.
		SelectEffect(m_fFlashFreq, MonoSingleton<HalloWin_BG_BonusGameCore>.Instance.OnChooseDoor(DoorID)? 3:0);
    }

    public void SelectEffect(float fDuration, int nCount)
    {
        m_fLastTime = Time.time;
        // Example: 0.5 s times 3 times 2 gives 3 s. A count of 0 gives 0, which Update treats as
        // no timer.
        m_fDelayTime = fDuration * nCount * 2;
        Flash(true);
        
    }

    public void Flash(bool bEnable)
    {
        m_animDoor.enabled = false;
        m_animDoor.Reset();
        // Both paths park the door on its first flash frame; only enabling continues into the
        // ping-pong animation.
        m_spDoor.spriteName = "doorFlash_001";
        if(!bEnable)
        {
            return;
        }
        m_animDoor.namePrefix = "doorFlash_";
        m_animDoor.framesPerSecond = 4;
        m_animDoor.style = UITweener.Style.PingPong;
        m_animDoor.enabled = true;
    }

    public void OpenDoor()
    {
        m_animDoor.enabled = false;
        m_animDoor.Reset();
        // The character's colour tween is restarted together with the door animation, so both play
        // in step.
        m_twcCharacter.enabled = false;
        m_twcCharacter.Reset();

        m_spDoor.spriteName = "bonus_door_001";
        m_animDoor.namePrefix = "bonus_door_";
        m_animDoor.framesPerSecond = 8;
        m_animDoor.style = UITweener.Style.Once;

        m_twcCharacter.enabled = true;
        m_animDoor.enabled = true;
        m_bIsOpened = true;
    }

    public void Darken()
    {
        m_spDoor.color = Color.gray;
		// Changing the tween target makes the character fade to gray when OpenDoor replays the
		// tween.
		m_twcCharacter.to = Color.gray;
        m_spBackground.color = Color.gray;
    }

    public void SetCharacter(int nID)
    {
        // The ID is also the life count: 2, 3 and 4 pick the three characters. Any other value
        // keeps the current sprite but is still stored.
        switch (nID)
        {
            case 2:
                m_spCharacter.spriteName = "mummy";
                break;

            case 3:
                m_spCharacter.spriteName = "sorceress";
                break;

            case 4:
                m_spCharacter.spriteName = "vampire";
                break;
        }
        m_spCharacter.MakePixelPerfect();
        m_nCharacterID = nID;
    }

    public void SetLifes(int nLife)
    {
        m_nPlayerLife = nLife;
        // Shows the first nLife fail icons and hides the rest.
        for(int i = 0; i < _FailIcon.Count; i++)
        {
            if(i < nLife)
            {
                _FailIcon[i].SetActive(true);
            }
            else
            {
                _FailIcon[i].SetActive(false);
            }
        }

        // Spaces the visible icons about 42 units apart, centred on the door. Counts outside 2 to
        // 4 keep their old positions, and _FailIcon must hold at least nLife entries.
        switch(nLife)
        {
            case 2:
                _FailIcon[0].transform.localPosition = new Vector3(-22f, 0, -2);
                _FailIcon[1].transform.localPosition = new Vector3(22f, 0, -2);
                break;
            case 3:
                _FailIcon[0].transform.localPosition = new Vector3(-42f, 0, -2);
                _FailIcon[1].transform.localPosition = new Vector3(0f, 0, -2);
                _FailIcon[2].transform.localPosition = new Vector3(42f, 0, -2);
                break;
            case 4:
                _FailIcon[0].transform.localPosition = new Vector3(-64f, 0, -2);
                _FailIcon[1].transform.localPosition = new Vector3(-22f, 0, -2);
                _FailIcon[2].transform.localPosition = new Vector3(22f, 0, -2);
                _FailIcon[3].transform.localPosition = new Vector3(64f, 0, -2);
                break;
        }


    }

    void PlayOpenDoorSound()
    {
        switch (m_nCharacterID)
        {
            case 2:
                MonoSingleton<BgmManager>.Instance.PlayBgm("Sound_MummyRole");
                break;

            case 3:
                MonoSingleton<BgmManager>.Instance.PlayBgm("Sound_WitchRole");
                break;

            case 4:
                MonoSingleton<BgmManager>.Instance.PlayBgm("Sound_VampireRole");
                break;
        }

    }
}
