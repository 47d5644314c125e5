/*
 * Drives the 3D background of a three-stage wolf-and-houses scene through legacy Animation clips,
 * delayed coroutines and polled InvokeRepeating calls. A controller calls WolfPlayBlow and then
 * HouseAnimation or TakeAll. Each of those waits, then polls until m_isServerAPIGET is true before
 * animating house pieces away. After the blow, the public flags m_isGameOver and m_isNextStage
 * choose between a game-over scene, a stage change and a plain finish; this class reads them but
 * never sets them true. The wolf entrance and the blow sequences end in AnimationFinish, which
 * hands control back to m_ThreePigsBgMainControl.
 */
using UnityEngine;
using System.Collections;

public class ThreePigsBg3DZoneMain : MonoBehaviour {

    public ThreePigsBgMainControl m_ThreePigsBgMainControl;
    public AudioManager m_AudioManager;


    public GameObject m_ObjMainHouseScene;
    public GameObject m_ObjMainWolf;
    public GameObject m_ObjWolfBag;
    public GameObject m_ObjWolfFace;

    public GameObject m_ObjGrassHouseBack;
    public GameObject m_ObjGrassHouseBackSave;
    /// <summary>
    /// Grass house pieces, indexed by piece number; the piece number plus one forms the clip name
    /// suffix, so piece 0 plays "appPIG_BG_BGtha_001".
    /// </summary>
    public GameObject[] m_ObjGrassHouseAry = new GameObject[11];
    /// <summary>
    /// Marks grass pieces already blown away one at a time, so HouseAllFlyAway skips them.
    /// m_isTakewood and m_isTakeBrick play the same role for their houses.
    /// </summary>
    public bool[] m_isTakeGrass = new bool[11];

    public GameObject m_ObjWoodHouseBack;
    public GameObject m_ObjWoodHouseBackSave;
    public GameObject[] m_ObjWoodHouseAry = new GameObject[11];
    public bool[] m_isTakewood = new bool[11];

    public GameObject m_ObjBrickHouseBack;
    public GameObject m_ObjBrickHouseBackSave;
    public GameObject[] m_ObjBrickHouseAry = new GameObject[9];
    public bool[] m_isTakeBrick = new bool[11];

    public GameObject m_ObjMainPigs;

    public GameObject[] m_ObjPigAry;
    public GameObject[] m_ObjThrowOneAry;
    public GameObject[] m_ObjThrowTwoAry;
    public GameObject m_ObjThrowThree;

    public GameObject m_ObjStageOneDoor;
    public GameObject m_ObjStageTwoDoor;
    public GameObject m_ObjStageThreeDoor;
    public GameObject[] m_ObjTakeThreePigsAry;
    public GameObject[] m_ObjStage;

    public GameObject m_ObjWind;
    /// <summary>
    /// Gate for the polled house animations: HouseDoAnimation and HouseAnimationTakeAll return and
    /// retry on every tick while this is false.
    /// </summary>
    public bool m_isServerAPIGET = true;

    /// <summary>
    /// Current stage, 1 to 3. HouseAnimation sets it to the house number, and TakeAll sets it to
    /// the house number plus one, so after a take-all it names the stage to move to.
    /// </summary>
    int m_iStage = 1;
    /// <summary>
    /// House whose pieces the take-all sequence animates: 1 selects the grass objects, 2 the wood
    /// objects and 3 the brick objects.
    /// </summary>
    int m_iHouseCount = 1;
    private int[] m_iCanTouchBooDin;
    public bool m_isGameOver;
    public bool m_isGameFinish;
    public bool m_isNextStage;
    /// <summary>
    /// Stage and piece saved by HouseAnimation for the delayed HouseDoAnimation call, which takes
    /// no arguments.
    /// </summary>
    int m_iPreAnimationHouse;
    int m_iPreAnimationBooDin;
    bool m_isTakeAll;
    /// <summary>
    /// Cursor over the pieces for HouseAllFlyAway. It advances by one per tick and resets to 0 when
    /// a pass ends, so the next pass starts at the first piece.
    /// </summary>
    int m_iFlyAwayCount;


    /// <summary>
    /// Plays the wolf entrance when the scene starts; that sequence reaches AnimationFinish after
    /// 0.3 s.
    /// </summary>
    void Start() {
        int[] _iAry = new int[5];
        for (int i = 0; i < 5; i++)
        {
            _iAry[i] = i;
        }
        int[] _ary_number = new int[5];
        for (int i = 0; i < 5; i++)
        {
            _ary_number[i] = 0;
        }

        WolfPlayComing();
    }


    /// <summary>
    /// Plays the starting clip of each listed piece of the stage's house. Each entry of
    /// _iCanTouchBooDin is a piece index, so entry 2 in stage 1 plays "appPIG_BG_BGtha_003".
    /// Entries must lie within that house's array. Stages other than 1 to 3 play nothing.
    /// </summary>
    public void SetHouse(int _iStage, int[] _iCanTouchBooDin)
    {
        m_iCanTouchBooDin = new int[5];
        // Keeps the caller's array by reference, so later changes made by the caller are seen
        // here.
        m_iCanTouchBooDin = _iCanTouchBooDin;

        switch (_iStage)
        {
            case 1:
                for (int i = 0; i < _iCanTouchBooDin.Length; i++)
                    m_ObjGrassHouseAry[_iCanTouchBooDin[i]].GetComponent<Animation>().Play("appPIG_BG_BGtha_00" + (_iCanTouchBooDin[i] + 1).ToString());
                
                break;
            case 2:
                for (int i = 0; i < _iCanTouchBooDin.Length; i++)
                    m_ObjWoodHouseAry[_iCanTouchBooDin[i]].GetComponent<Animation>().Play("appPIG_BG_BGwoo_00" + (_iCanTouchBooDin[i] + 1).ToString());
                
                break;
            case 3:
                for (int i = 0; i < _iCanTouchBooDin.Length; i++)
                    m_ObjBrickHouseAry[_iCanTouchBooDin[i]].GetComponent<Animation>().Play("appPIG_BG_BGbic_00" + (_iCanTouchBooDin[i] + 1).ToString());
               
                break;
        }
    }

    /// <summary>
    /// Rebuilds a stage on restore. Each listed piece first gets its starting clip. Score entry i
    /// then decides the i-th listed piece: 0 replays its clip, and any other value hides it. For
    /// example, with _iCanTouchBooDin {3, 7} and _iScore {0, 5}, piece 3 stays and piece 7 is
    /// hidden. _iScore must be no longer than _iCanTouchBooDin. JumpStage then sets the house pose,
    /// score box and music.
    /// </summary>
    public void SetHouseRecovery(int _iStage, int[] _iCanTouchBooDin, int[] _iScore)
    {
        switch (_iStage)
        {
            case 1:
                for (int i = 0; i < _iCanTouchBooDin.Length; i++)
                    m_ObjGrassHouseAry[_iCanTouchBooDin[i]].GetComponent<Animation>().Play("appPIG_BG_BGtha_00" + (_iCanTouchBooDin[i] + 1).ToString());

                // j walks _iCanTouchBooDin in step with i, pairing each score with the piece at
                // the same position.
                int j = 0;
                for (int i = 0; i < _iScore.Length; i++)
                {
                    if (_iScore[i] == 0)
                        m_ObjGrassHouseAry[_iCanTouchBooDin[j]].GetComponent<Animation>().Play("appPIG_BG_BGtha_00" + (_iCanTouchBooDin[j] + 1).ToString());
                    else
                        m_ObjGrassHouseAry[_iCanTouchBooDin[j]].SetActive(false);

                    j++;
                }

                
                JumpStage(_iStage);
                break;
            case 2:
                // Shows the stage-two house with its _Stop clip instead of the transition clip
                // that NextStage plays.
                m_ObjMainHouseScene.GetComponent<Animation>().Play("House02_Stop");

                for (int i = 0; i < _iCanTouchBooDin.Length; i++)
                    m_ObjWoodHouseAry[_iCanTouchBooDin[i]].GetComponent<Animation>().Play("appPIG_BG_BGwoo_00" + (_iCanTouchBooDin[i] + 1).ToString());

                j = 0;
                for (int i = 0; i < _iScore.Length; i++)
                {
                    if (_iScore[i] == 0)
                        m_ObjWoodHouseAry[_iCanTouchBooDin[j]].GetComponent<Animation>().Play("appPIG_BG_BGwoo_00" + (_iCanTouchBooDin[j] + 1).ToString());
                    else
                        m_ObjWoodHouseAry[_iCanTouchBooDin[j]].SetActive(false);

                    j++;
                }


                JumpStage(_iStage);
                break;
            case 3:
                m_ObjMainHouseScene.GetComponent<Animation>().Play("House03_Stop");

                for (int i = 0; i < _iCanTouchBooDin.Length; i++)
                    m_ObjBrickHouseAry[_iCanTouchBooDin[i]].GetComponent<Animation>().Play("appPIG_BG_BGbic_00" + (_iCanTouchBooDin[i] + 1).ToString());

                j = 0;
                for (int i = 0; i < _iScore.Length; i++)
                {
                    if (_iScore[i] == 0)
                        m_ObjBrickHouseAry[_iCanTouchBooDin[j]].GetComponent<Animation>().Play("appPIG_BG_BGbic_00" + (_iCanTouchBooDin[j] + 1).ToString());
                    else
                        m_ObjBrickHouseAry[_iCanTouchBooDin[j]].SetActive(false);

                    j++;
                }

                
                JumpStage(_iStage);
                break;
        }
    }

    /// <summary>
    /// Puts stage scenery and music straight into place with no transition clips. The music state
    /// is the stage minus one, so stage 3 gives 2. Stage 1 only sets music and leaves the score
    /// boxes as they are.
    /// </summary>
    private void JumpStage(int _iStage)
    {
        switch (_iStage)
        {
            case 1:
                AudioManager.Instance.SetMusicState(0);
                break;
            case 2:
                m_ObjMainHouseScene.GetComponent<Animation>().Play("House02_Stop");
                ChangeScoreBox(_iStage);
                AudioManager.Instance.SetMusicState(1);
                break;
            case 3:
                m_ObjMainHouseScene.GetComponent<Animation>().Play("House03_Stop");
                ChangeScoreBox(_iStage);
                AudioManager.Instance.SetMusicState(2);
                break;
        }
    }

    /// <summary>
    /// Waits _fDelay, then clears m_isNextStage so that a later blow does not advance again. It
    /// plays the transition and sets music to the stage minus one. It then brings the wolf back
    /// after 2 s, or hands control back at once when m_isGameFinish is set.
    /// </summary>
    IEnumerator NextStage(int _iStage, float _fDelay)
    {
        yield return new WaitForSeconds(_fDelay);

        m_isNextStage = false;

        NextStage(_iStage);
        AudioManager.Instance.SetMusicState(_iStage - 1);

        if (!m_isGameFinish)
            StartCoroutine(WolfPlayComing(2.0f));
        else
            AnimationFinish();
    }
    /// <summary>
    /// Plays the house transition clip and swaps the score box for stages 2 and 3; stage 1 changes
    /// nothing.
    /// </summary>
    public void NextStage(int _iStage)
    {
        switch (_iStage)
        {
            case 1:
                break;
            case 2:
                m_ObjMainHouseScene.GetComponent<Animation>().Play("appPIG_BG_house02");
                ChangeScoreBox(_iStage);
                break;
            case 3:
                m_ObjMainHouseScene.GetComponent<Animation>().Play("appPIG_BG_house03");
                ChangeScoreBox(_iStage);
                break;
        }
    }

    /// <summary>
    /// Starts the blow: a sound after 0.1 s, the prepare clips at once, and after 3 s
    /// WolfPlayBlowing turns the wind on. The end of the blow comes from HouseDoAnimation, which
    /// starts WolfPlayBlowend.
    /// </summary>
    public void WolfPlayBlow()
    {
        StartCoroutine(PlaySound(0, 0.1f));
        m_ObjMainWolf.GetComponent<Animation>().Play("Wolf_prepare");
        m_ObjWolfFace.GetComponent<Animation>().Play("Tex_prepare");
        // Starting the coroutine by name passes 3.0f as its delay argument.
        StartCoroutine("WolfPlayBlowing", 3.0f);
    }

    
    #region Wolf_Animations

    /// <summary>
    /// Delayed form of the entrance; the NextStage coroutine calls it with 2 s after the transition
    /// clip starts.
    /// </summary>
    private IEnumerator WolfPlayComing(float _fDelay)
    {
        yield return new WaitForSeconds(_fDelay);
        WolfPlayComing();
    }
    /// <summary>
    /// The wolf enters with the bag hidden. After 0.3 s, WolfPlayIdle switches to idle and reports
    /// back through AnimationFinish.
    /// </summary>
    private void WolfPlayComing()
    {
        m_ObjMainWolf.GetComponent<Animation>().Play("Wolf_coming");
        m_ObjWolfFace.GetComponent<Animation>().Play("Tex_coming");

        m_ObjWolfBag.SetActive(false);
        StartCoroutine(WolfPlayIdle(0.3f));
    }
    private void WolfPlayFail()
    {
        m_ObjMainWolf.GetComponent<Animation>().Play("Wolf_fail");
        m_ObjWolfFace.GetComponent<Animation>().Play("Tex_fail");
    }
    private IEnumerator WolfPlayAway(float _fDelay)
    {
        yield return new WaitForSeconds(_fDelay);
        WolfPlayAway();
    }
    /// <summary>
    /// Shows the bag before the away clips, so the wolf leaves with the bag visible.
    /// </summary>
    private void WolfPlayAway()
    {
        m_ObjWolfBag.SetActive(true);
        m_ObjMainWolf.GetComponent<Animation>().Play("Wolf_away");
        m_ObjWolfFace.GetComponent<Animation>().Play("Tex_away");
    }

    private void WolfPlayIdleNow()
    {
        m_ObjMainWolf.GetComponent<Animation>().Play("Wolf_idle");
        m_ObjWolfFace.GetComponent<Animation>().Play("Tex_idle");
    }

    /// <summary>
    /// WolfPlayBlowend polls this every 0.05 s. It returns while the wolf's clip is still playing,
    /// then plays idle and cancels its own polling. Without m_isNextStage it reports back at once.
    /// With it, the wolf leaves after 0.5 s and the next stage for m_iStage starts after 3 s.
    /// </summary>
    private void WolfPlayIdleAfterBlow()
    {
        if (m_ObjMainWolf.GetComponent<Animation>().isPlaying)
            return;

        m_ObjMainWolf.GetComponent<Animation>().Play("Wolf_idle");
        m_ObjWolfFace.GetComponent<Animation>().Play("Tex_idle");
        
        CancelInvoke("WolfPlayIdleAfterBlow");

        if (!m_isNextStage)
        {
            AnimationFinish();
        }
        else
        {
            StartCoroutine(WolfPlayAway(0.5f));
            StartCoroutine(NextStage(m_iStage, 3.0f));
        }
    }

    /// <summary>
    /// Same polling pattern for game over: once the wolf's clip stops, the wolf idles and
    /// GameOverAnim runs 3 s later for the current stage.
    /// </summary>
    private void WolfPlayFailAfterBlow()
    {
        if (m_ObjMainWolf.GetComponent<Animation>().isPlaying)
            return;

        m_ObjMainWolf.GetComponent<Animation>().Play("Wolf_idle");
        m_ObjWolfFace.GetComponent<Animation>().Play("Tex_idle");

        StartCoroutine(GameOverAnim(m_iStage, 3.0f));
        CancelInvoke("WolfPlayFailAfterBlow");
    }

    private void isBagVisiable(bool _isVisiable)
    {
        if (_isVisiable)
            m_ObjWolfBag.SetActive(true);
        else
            m_ObjWolfBag.SetActive(false);
    }

    /// <summary>
    /// Ends the blow after _fDelay. Stop halts every clip on the wolf before blowend plays, and the
    /// wind is hidden. m_isGameOver takes precedence; otherwise a pending stage change first shows
    /// the taken pig. Both branches then poll until the blowend clip has finished.
    /// </summary>
    private IEnumerator WolfPlayBlowend(float _fDelay)
    {
        yield return new WaitForSeconds(_fDelay);

        m_ObjMainWolf.GetComponent<Animation>().Stop();
        m_ObjMainWolf.GetComponent<Animation>().Play("Wolf_blowend");
        m_ObjWolfFace.GetComponent<Animation>().Play("Tex_blowend");
        m_ObjWind.SetActive(false);

        if (m_isGameOver)
        {
            InvokeRepeating("WolfPlayFailAfterBlow", 0.0f, 0.05f);
        }
        else
        {
            if (m_isNextStage)
            {
                TakePig(m_iStage);
            }
        
            InvokeRepeating("WolfPlayIdleAfterBlow",0.0f, 0.05f);
        }
    }

    /// <summary>
    /// Delayed second step of WolfPlayBlow: switches to the blowing clips and shows the wind.
    /// </summary>
    private IEnumerator WolfPlayBlowing(float _fDelay)
    {
        yield return new WaitForSeconds(_fDelay);
        m_ObjMainWolf.GetComponent<Animation>().Play("Wolf_blowing");
        m_ObjWolfFace.GetComponent<Animation>().Play("Tex_blowing");
        m_ObjWind.SetActive(true);
    }

    private IEnumerator WolfPlayIdle(float _fDelay)
    {
        yield return new WaitForSeconds(_fDelay);
        m_ObjMainWolf.GetComponent<Animation>().Play("Wolf_idle");
        m_ObjWolfFace.GetComponent<Animation>().Play("Tex_idle");
        AnimationFinish();
    }

    /// <summary>
    /// Hand-back point to the controller, reached after the entrance, a plain blow, game over and a
    /// finished game.
    /// </summary>
    private void AnimationFinish()
    {
        m_ThreePigsBgMainControl.AnimationFinishDoNext();
    }

    #endregion

    /// <summary>
    /// Records which house and piece the blow removes and sets m_iStage to the house. After 4 s
    /// DoHouseAnimation starts polling, so the piece flies away only once m_isServerAPIGET allows
    /// it.
    /// </summary>
    public void HouseAnimation(int _iHouse, int _iBooDin, bool _isSuccess)
    {
        m_iStage = _iHouse;

        m_iPreAnimationHouse = _iHouse;
        m_iPreAnimationBooDin = _iBooDin;
        StartCoroutine("DoHouseAnimation", 4.0f);
            
    }

    /// <summary>
    /// Waits, then polls HouseDoAnimation every 0.1 s; the polling is stopped only inside
    /// HouseDoAnimation.
    /// </summary>
    private IEnumerator DoHouseAnimation(float _fDelay)
    {

        yield return new WaitForSeconds(_fDelay);

        InvokeRepeating("HouseDoAnimation", 0.0f, 0.1f);

    }

    /// <summary>
    /// Each tick returns while m_isServerAPIGET is false. Once it is true, the saved piece is
    /// marked taken and plays its fly-away clip, whose name ends in "a"; grass piece 4, for
    /// example, plays "appPIG_BG_BGtha_005a". WolfPlayBlowend follows after 2 s, and the polling is
    /// cancelled.
    /// </summary>
    private void HouseDoAnimation()
    {


        if (!m_isServerAPIGET)
            return;

        switch (m_iPreAnimationHouse)
        {
            case 1:
                m_isTakeGrass[m_iPreAnimationBooDin] = true;

                m_ObjGrassHouseAry[m_iPreAnimationBooDin].GetComponent<Animation>().Play("appPIG_BG_BGtha_00" + (m_iPreAnimationBooDin + 1) + "a");
                StartCoroutine(PlaySound(5, 0.1f));
                break;
            case 2:
                m_isTakewood[m_iPreAnimationBooDin] = true;

                m_ObjWoodHouseAry[m_iPreAnimationBooDin].GetComponent<Animation>().Play("appPIG_BG_BGwoo_00" + (m_iPreAnimationBooDin + 1) + "a");
                StartCoroutine(PlaySound(9, 0.1f));
                break;
            case 3:
                m_isTakeBrick[m_iPreAnimationBooDin] = true;

                m_ObjBrickHouseAry[m_iPreAnimationBooDin].GetComponent<Animation>().Play("appPIG_BG_BGbic_00" + (m_iPreAnimationBooDin + 1) + "a");
                StartCoroutine(PlaySound(9, 0.1f));
                break;
        }

        StartCoroutine("WolfPlayBlowend", 2.0f);
        CancelInvoke("HouseDoAnimation");
    }

    /// <summary>
    /// Restarts the delayed fly-away with the house and piece stored by the last HouseAnimation
    /// call.
    /// </summary>
    public void HouseSingleFlyAway(int _iStage, int _iSelect)
    {
        StartCoroutine("DoHouseAnimation", 4.0f);
    }

    /// <summary>
    /// Blows the whole house away. m_iStage becomes the next stage, so TakeAll(1) sets it to 2.
    /// Polling of HouseAnimationTakeAll starts after 5 s and repeats every 0.1 s.
    /// </summary>
    public void TakeAll(int _iHouse)
    {
        m_iHouseCount = _iHouse;
        m_iStage = _iHouse + 1;

        InvokeRepeating("HouseAnimationTakeAll", 5.0f, 0.1f);
    }

    #region TakeAll_Animation

    /// <summary>
    /// Each tick returns while m_isServerAPIGET is false. Once it is true, it plays both back
    /// clips, schedules CloseHouse and starts HouseAllFlyAway, which sends one piece per tick: 0.25
    /// s apart for grass and 0.15 s for the others. It then cancels its own polling.
    /// </summary>
    public void HouseAnimationTakeAll()
    {
        Debug.LogWarning("m_iHouseCount :: " + m_iHouseCount);

        if (!m_isServerAPIGET)
            return;

        switch (m_iHouseCount)
        {
            case 1:
                m_ObjGrassHouseBack.GetComponent<Animation>().Play("appPIG_BG_BGtha_back");
                m_ObjGrassHouseBackSave.GetComponent<Animation>().Play("appPIG_BG_BGtha_back");
                StartCoroutine(CloseHouse(m_iHouseCount));
                InvokeRepeating("HouseAllFlyAway", 0.0f, 0.25f);
                break;
            case 2:
                m_ObjWoodHouseBack.GetComponent<Animation>().Play("appPIG_BG_BGwoo_back");
                m_ObjWoodHouseBackSave.GetComponent<Animation>().Play("appPIG_BG_BGwoo_back");
                StartCoroutine(CloseHouse(m_iHouseCount));
                InvokeRepeating("HouseAllFlyAway", 0.0f, 0.15f);
                break;
            case 3:
                m_ObjBrickHouseBack.GetComponent<Animation>().Play("appPIG_BG_BGbric_back");
                m_ObjBrickHouseBackSave.GetComponent<Animation>().Play("appPIG_BG_BGbric_back");
                StartCoroutine(CloseHouse(m_iHouseCount));
                InvokeRepeating("HouseAllFlyAway", 0.0f, 0.15f);
                break;
        }

        CancelInvoke("HouseAnimationTakeAll");
    }
    /// <summary>
    /// After 4 s, hides the back wall and every piece of the given house; the matching Save back
    /// object is left active.
    /// </summary>
    private IEnumerator CloseHouse(int _iHouse)
    {
        yield return new WaitForSeconds(4.0f);
        switch (_iHouse)
        {
            case 1:
                m_ObjGrassHouseBack.SetActive(false);
                for (int i = 0; i < m_ObjGrassHouseAry.Length; i++)
                {
                    m_ObjGrassHouseAry[i].SetActive(false);
                }
                break;
            case 2:
                m_ObjWoodHouseBack.SetActive(false);
                for (int i = 0; i < m_ObjWoodHouseAry.Length; i++)
                {
                    m_ObjWoodHouseAry[i].SetActive(false);
                }
                break;
            case 3:
                m_ObjBrickHouseBack.SetActive(false);
                for (int i = 0; i < m_ObjBrickHouseAry.Length; i++)
                {
                    m_ObjBrickHouseAry[i].SetActive(false);
                }
                break;
            default:
                break;
        }
    }
    /// <summary>
    /// Steps through pieces with m_iFlyAwayCount. A piece not marked taken plays its fly-away clip;
    /// a taken piece is skipped but still counted. One tick after the last piece, the counter
    /// resets, the closing sound plays and polling stops, so a house of 11 pieces needs 12 ticks.
    /// </summary>
    private void HouseAllFlyAway()
    {
        switch (m_iHouseCount)
        {
            case 1:
                if (m_iFlyAwayCount < m_ObjGrassHouseAry.Length)
                {
                    if (!m_isTakeGrass[m_iFlyAwayCount])
                        m_ObjGrassHouseAry[m_iFlyAwayCount].GetComponent<Animation>().Play("appPIG_BG_BGtha_00" + (m_iFlyAwayCount + 1) + "a");

                    m_iFlyAwayCount++;
                }
                else
                {
                    m_iFlyAwayCount = 0;
                    StartCoroutine(PlaySound(6, 0.1f));
                    CancelInvoke("HouseAllFlyAway");
                }
                break;
            case 2:
                if (m_iFlyAwayCount < m_ObjWoodHouseAry.Length)
                {
                    if (!m_isTakewood[m_iFlyAwayCount])
                        m_ObjWoodHouseAry[m_iFlyAwayCount].GetComponent<Animation>().Play("appPIG_BG_BGwoo_00" + (m_iFlyAwayCount + 1) + "a");

                    m_iFlyAwayCount++;
                }
                else
                {
                    m_iFlyAwayCount = 0;
                    StartCoroutine(PlaySound(8, 0.1f));
                    CancelInvoke("HouseAllFlyAway");
                }
                break;
            case 3:
                if (m_iFlyAwayCount < m_ObjBrickHouseAry.Length)
                {
                    if (!m_isTakeBrick[m_iFlyAwayCount])
                        m_ObjBrickHouseAry[m_iFlyAwayCount].GetComponent<Animation>().Play("appPIG_BG_BGbic_00" + (m_iFlyAwayCount + 1) + "a");

                    m_iFlyAwayCount++;
                }
                else
                {
                    m_iFlyAwayCount = 0;
                    StartCoroutine(PlaySound(10, 0.1f));
                    CancelInvoke("HouseAllFlyAway");
                }
                break;
        }
    }

    #endregion

    /// <summary>
    /// Swaps score boxes in m_ObjStage, at index stage minus one. The new box is activated and
    /// plays its in clip while the previous box plays its out clip. The previous box stays active
    /// for that clip and is deactivated one change later; box 0, for example, goes inactive when
    /// stage 3 starts.
    /// </summary>
    private void ChangeScoreBox(int _iStage)
    {
        switch (_iStage)
        {
            case 1:
                m_ObjStage[0].SetActive(true);
                m_ObjStage[1].SetActive(false);
                m_ObjStage[2].SetActive(false);
                m_ObjStage[0].GetComponent<Animation>().Play("StageIN_Animation");
                break;
            case 2:
                m_ObjStage[1].SetActive(true);
                m_ObjStage[2].SetActive(false);
                m_ObjStage[0].GetComponent<Animation>().Play("StageOut_Animation");
                m_ObjStage[1].GetComponent<Animation>().Play("StageIN_Animation");
                break;
            case 3:
                m_ObjStage[0].SetActive(false);
                m_ObjStage[2].SetActive(true);
                m_ObjStage[1].GetComponent<Animation>().Play("StageOut_Animation");
                m_ObjStage[2].GetComponent<Animation>().Play("StageIN_Animation");
                break;
        }
    }

    /// <summary>
    /// After _fDelay, opens the current stage's door and shows the pig and the two thrown objects
    /// at index stage minus one, along with m_ObjThrowThree. It then plays the wolf's hit clips and
    /// sound 14 before handing control back.
    /// </summary>
    IEnumerator GameOverAnim(int _iStage, float _fDelay)
    {
        yield return new WaitForSeconds(_fDelay);
        switch (_iStage)
        {
            case 1:
                m_ObjStageOneDoor.GetComponent<Animation>().Play("OpenDoor");
                m_ObjMainPigs.SetActive(true);
                m_ObjPigAry[0].SetActive(true);

                m_ObjThrowOneAry[0].SetActive(true);
                m_ObjThrowTwoAry[0].SetActive(true);
                m_ObjThrowThree.SetActive(true);
                break;
            case 2:
                m_ObjStageTwoDoor.GetComponent<Animation>().Play("OpenDoor");
                m_ObjMainPigs.SetActive(true);
                m_ObjPigAry[1].SetActive(true);

                m_ObjThrowOneAry[1].SetActive(true);
                m_ObjThrowTwoAry[1].SetActive(true);
                m_ObjThrowThree.SetActive(true);
                break;
            case 3:
                m_ObjStageThreeDoor.GetComponent<Animation>().Play("OpenDoor");
                m_ObjMainPigs.SetActive(true);
                m_ObjPigAry[2].SetActive(true);


                m_ObjThrowOneAry[2].SetActive(true);
                m_ObjThrowTwoAry[2].SetActive(true);
                m_ObjThrowThree.SetActive(true);
                break;
        }

        m_ObjMainWolf.GetComponent<Animation>().Play("Wolf_hit");
        m_ObjWolfFace.GetComponent<Animation>().Play("Tex_hit");
        AudioManager.Instance.PlaySound(14);
        AnimationFinish();
    }

    /// <summary>
    /// Switches on _iStage minus one because m_iStage already points one past the house taken, so
    /// stage 2 shows pig 0 and stage 3 shows pig 1. Each pig is hidden again after 2.7 s. Stage 1
    /// shows no pig but still plays both sounds.
    /// </summary>
    private void TakePig(int _iStage)
    {
        switch (_iStage - 1)
        {
            case 1:
                m_ObjTakeThreePigsAry[0].SetActive(true);
                StartCoroutine(PigDisappear(0, 2.7f));
                break;
            case 2:
                m_ObjTakeThreePigsAry[1].SetActive(true);
                StartCoroutine(PigDisappear(1, 2.7f));
                break;
            case 3:
                m_ObjTakeThreePigsAry[2].SetActive(true);
                StartCoroutine(PigDisappear(2, 2.7f));
                break;
        }

        StartCoroutine(PlaySound(4, 0.5f));
        StartCoroutine(PlaySound(13, 2.5f));
    }

    IEnumerator PigDisappear(int _iIndex, float _fDelay)
    {
        yield return new WaitForSeconds(_fDelay);
        m_ObjTakeThreePigsAry[_iIndex].SetActive(false);
    }

    /// <summary>
    /// Plays sound _iIndex through AudioManager.Instance after _fDelay seconds; TakePig uses this
    /// to stagger two sounds, at 0.5 s and at 2.5 s.
    /// </summary>
    IEnumerator PlaySound(int _iIndex, float _fDelay)
    {
        
        yield return new WaitForSeconds(_fDelay);
        AudioManager.Instance.PlaySound(_iIndex);
    }
}
