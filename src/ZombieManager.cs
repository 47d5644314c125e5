/*
 * Runs a nine-slot bonus wheel sequence as a per-frame state machine, where Update passes _state
 * to GameProcess and each case waits for animations before calling SwitchState or Delay. Start
 * shuffles character indices 0–8 into m_ZombieChooseList, and PutZombieOnWheel and
 * LitFuseWithLisfer each pop from the front of that queue. LitFuseWithLisfer launches one
 * character (FLY), then FlyZombieById moves to SCARE, which attaches it to the wheel. SCARE either
 * hands control back to ZombieNewYearBgManager or, once the queue is empty, starts the small
 * blow-up chain that ends in EXPLOSIVE and GAMEOVER. zombieIdOnWheel, m_iZombieID and
 * m_smallBonOrder are shared across these steps and coroutines.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ZombieManager : MonoBehaviour
{

    /// <summary>
    /// GameProcess acts only on NONE, FLY, SCARE, EXPLOSIVE, TIMERESET and DELAY; any other value
    /// makes each frame do nothing.
    /// </summary>
    public enum State
    {
        NONE,
        IDLE,
        JUMP,
        FLY,
        SCARE,
        CHOOSEN,
        EXPLOSIVE,
        TIMERESET,
        DELAY,
        END,
    }

    /// <summary>
    /// SMALL burns characters one after another in m_smallBonOrder; LARGE burns every character at
    /// once and then calls PlayBon.
    /// </summary>
    public enum BlowType
    {
        SMALL,
        LARGE,
    }

    #region Animation
    /// <summary>
    /// Suffixes appended to a GameObject's name with "_" to form its clip name, e.g.
    /// "&lt;name&gt;_idle".
    /// </summary>
    const string Anim_idle = "idle";
    const string Anim_scare = "scare";
    const string Anim_rot = "rot";
    const string Anim_afraid = "afraid";
    const string Anim_jump = "jump";
    const string Anim_fly = "fly";
    const string Anim_bon = "bon";

    /// <summary>
    /// Body clips, always played together with the matching face clip below through PlayLisferAnim.
    /// </summary>
    const string LisferMove_idle = "app_ZB_lisfer_idle";
    const string LisferMove_fire = "app_ZB_lisfer_fire";
    const string LisferMove_yahoo = "app_ZB_lisfer_yahoo";
    const string LisferMove_over = "app_ZB_lisfer_over";

    const string LisferFace_idle = "app_ZB_Lisfer_tex_idle";
    const string LisferFace_fire = "app_ZB_Lisfer_tex_fire";
    const string LisferFace_yahoo = "app_ZB_Lisfer_tex_yahoo";
    const string LisferFace_over = "app_ZB_Lisfer_tex_over";

    #endregion

    public enum WheelSound
    {
        //矩陣劈啪
        WHEELSCORE = 15,
        //出現矩陣
        WHEELSTART = 20,
        //轉盤
        WHEELLOOP = 21,
        //沒選到
        WHEELMISS = 22,
        //選到
        WHEELWIN = 23,
        WHEELSHAKE = 26,
        WHEELWINX3 = 38,
    }

    /// <summary>
    /// Values are passed as int to AudioManager.PlaySound; ZOMBIEFLY_0..8 are consecutive so
    /// ZOMBIEFLY_0 plus a character index picks that character's sound.
    /// </summary>
    public enum ZombieSound
    {
        //戳 緊張
        NERVOUS = 18,
        //月光
        LISFERFUSE = 19,
        FUSEFIRE = 24,
        BEFOREFLY = 25,
        ZOMBIEFLY_0 = 27,
        ZOMBIEFLY_1 = 28,
        ZOMBIEFLY_2 = 29,
        ZOMBIEFLY_3 = 30,
        ZOMBIEFLY_4 = 31,
        ZOMBIEFLY_5 = 32,
        ZOMBIEFLY_6 = 33,
        ZOMBIEFLY_7 = 34,
        ZOMBIEFLY_8 = 35,
        LISFERLITHAPPY = 36,
        //煙火小爆炸
        SMALLBON = 37,
        FUSESPARK = 39,
        BEGINVIDEO = 41,
    }

    /// <summary>
    /// Assigned in Start, so it is unset until this component has started.
    /// </summary>
    public static ZombieManager Instance;
    public GameObject LisferMoves;
    public GameObject LisferFaces;
    /// <summary>
    /// These arrays are all indexed by character index 0–8 and must line up entry for entry;
    /// Explosives, SmokeParticle, TrailParticle and ZombiesDummy follow the same indexing.
    /// </summary>
    public GameObject[] Zombies;
    public GameObject[] ZombiesPath;
    public GameObject[] ZombiesBurn;
    public GameObject[] FusesPath;
    public GameObject[] EatFuses;
    public GameObject[] FuseFires;
    public GameObject[] Explosives;
    public GameObject[] SmokeParticle;
    public GameObject[] TrailParticle;
    public GameObject Wheel;
    public GameObject Bon;
    public GameObject FuseSpark;
    public CameraShake ShakeWheel;

    private Timer m_timer = new Timer();
    /// <summary>
    /// State entered when the DELAY state's timer passes m_fDelay.
    /// </summary>
    private State m_nNextState;
    private State _state;
    private float m_fDelay;
    /// <summary>
    /// Character currently being animated; FLY, SCARE and EXPLOSIVE read its path animation to know
    /// when to advance.
    /// </summary>
    private int m_iZombieID;

    /// <summary>
    /// Queue of character indices not yet placed; its count decides whether a round continues or
    /// the final blow-up starts.
    /// </summary>
    public List<int> m_ZombieChooseList = new List<int>();
    public GameObject[] ZombiesDummy;
    /// <summary>
    /// Local position and z rotation for wheel slot i, used when PutZombieOnWheel places a
    /// character in that slot.
    /// </summary>
    private float[] modifyX = new float[] { -27, -91, -100, -71, -10, 59, 105, 89, 38 };
    private float[] modifyY = new float[] { 93, 59, -16, -83, -104, -89, -23, 50, 100 };
    private float[] modifyR = new float[] { 342, 294, 270, 230, 173, 138, 104, 65, 31 };
    /// <summary>
    /// Maps wheel slot to character index; -1 means the slot has not been filled yet.
    /// </summary>
    private int[] zombieIdOnWheel = new int[]{-1,-1,-1,-1,-1,-1,-1,-1,-1};
    /// <summary>
    /// Expected wheel z angle for each slot, stepping down 40 degrees per slot so the nine slots
    /// cover 360.
    /// </summary>
    private int[] perfectWheelAngle = new int[]{342,302,262,222,182,142,102,62,22};
    [SerializeField]
    private float[] modifyX_FlyEnd = new float[]{0.033554f,0.03077f,-0.19604f,0.050643f,0.049375f,-0.1906f,-0.18989f,-0.19056f,-0.19426f};
    [SerializeField]
    private float[] modifyY_FlyEnd = new float[]{-0.0334f,-0.03494f,0.052055f,-0.00699f,0.067107f,0.051754f,0.049481f,0.053337f,0.049329f};

    /// <summary>
    /// Wait before FixRotateError measures the wheel angle; ErrorFixValue divides the angle error
    /// into a y offset.
    /// </summary>
    public float m_iFixFlyErrorTime;
    public float ErrorFixValue = 50;
    /// <summary>
    /// Slot order for the small chain, filled only when the queue empties in LitFuseWithLisfer.
    /// </summary>
    private List<int> m_smallBonOrder = new List<int>();


    void Start()
    {
        Instance = this;

        foreach (var zombie in Zombies)
        {
            zombie.GetComponent<Animation>().Play(zombie.name + "_" + Anim_idle);
        }
        foreach (var fuseFire in FuseFires)
        {
            fuseFire.SetActive(false);
        }
        Bon.SetActive(false);
        FuseSpark.SetActive(false);
        PlayLisferAnim(LisferMove_idle, LisferFace_idle);

        //選出九個不同動物
        int i = 0;
        // Rejection sampling: Random.Range(0, 9) yields 0–8, and repeats are discarded until all
        // nine distinct indices are queued, giving a random permutation.
        while (i < 9)
        {
            int randInt = Random.Range(0, 9);
            if (!m_ZombieChooseList.Contains(randInt))
            {
                m_ZombieChooseList.Add(randInt);
                i++;
            }
        }
    }

    void Update()
    {
        GameProcess(_state);
    }


    void GameProcess(State nState)
    {
        switch (nState)
        {
            case State.NONE:
                break;

            // Waits for the jump path animation to finish before starting the flight.
            case State.FLY:
                if (ZombiesPath[m_iZombieID].GetComponent<Animation>().isPlaying)
                    return;
                FlyZombieById(m_iZombieID);
                break;
            case State.SCARE:
                // Waits for both the fly path animation and the wheel shake (ShakeWheel enabled)
                // before settling.
                if (ZombiesPath[m_iZombieID].GetComponent<Animation>().isPlaying || ShakeWheel.enabled)
                    return;

                // The path animation is stopped before the offset fix so it cannot overwrite the
                // snapped dummy position.
                ZombiesPath[m_iZombieID].GetComponent<Animation>().Stop();
                FixFlyEndError(m_iZombieID);

                Zombies[m_iZombieID].GetComponent<Animation>().Rewind();

                Zombies[m_iZombieID].GetComponent<Animation>().Play(Zombies[m_iZombieID].name + "_" + Anim_scare);
                // Parenting to the wheel makes the character turn with it; z -100 matches the
                // depth used in PutZombieOnWheel.
                Zombies[m_iZombieID].transform.parent = this.Wheel.transform;
                Zombies[m_iZombieID].transform.localPosition = new Vector3(Zombies[m_iZombieID].transform.localPosition.x, Zombies[m_iZombieID].transform.localPosition.y, -100);

                // Characters left in the queue mean another round, so control returns to the
                // background manager; an empty queue means every slot is filled and the final
                // chain begins.
                if (m_ZombieChooseList.Count > 0)
                {
                    ZombieNewYearBgManager.Instance.ChangeGameState(ZombieNewYearBgManager.GameState.INIT, 0.1f);
                }
                else
                {
                    StartCoroutine(BlowUpZombieByType(BlowType.SMALL));
                }

                //轉盤顏色恢復
                for (int i = 0; i < BonusWheelMain.Instance.m_darkDisk.Length; i++)
                {
                    BonusWheelMain.Instance.m_darkDisk[i].SetActive(false);
                }

                PlayLisferAnim(LisferMove_idle, LisferFace_idle);
                SwitchState(State.NONE);
                break;

            // For the small chain this waits on the last launched character; after PlayBon it
            // waits on the highest still-queued index.
            case State.EXPLOSIVE:
                if (ZombiesPath[m_iZombieID].GetComponent<Animation>().isPlaying)
                    return;

                ZombieNewYearBgManager.Instance.ChangeGameState(ZombieNewYearBgManager.GameState.GAMEOVER, 3f);
                SwitchState(State.NONE);
                break;

            // Splitting reset and wait over two states makes the timer restart on the frame after
            // Delay is called. For example, Delay(4.5, EXPLOSIVE) resets here, then DELAY polls
            // until 4.5 s pass.
            case State.TIMERESET:
                m_timer.Reset();
                SwitchState(State.DELAY);
                break;

            case State.DELAY:
                if (m_timer.IsAbove(m_fDelay, true))
                {
                    SwitchState(m_nNextState);
                    m_timer.Reset();
                }
                break;
        }
    }

    /// <summary>
    /// Only sets the state, which GameProcess acts on next frame; EXPLOSIVE is the only entry with
    /// an immediate side effect.
    /// </summary>
    public void SwitchState(State State)
    {
        _state = State;

        switch (State)
        {
            case State.NONE:
                break;
            case State.IDLE:
                break;
            case State.JUMP:
                break;
            case State.FLY:
                break;
            case State.SCARE:
                break;
            case State.CHOOSEN:
                break;
            case State.EXPLOSIVE:
                PlayLisferAnim(LisferMove_over, LisferFace_over);
                break;
        }
    }

    public void LitFuse(int winWheelID)
    {
        StartCoroutine(LitFuseWithLisfer(winWheelID));
    }


    /// <summary>
    /// Enables the effects, replays the fly path from the start, schedules the shake 0.9 s later
    /// and hands off to SCARE.
    /// </summary>
    public void FlyZombieById(int _zombieID)
    {
        m_iZombieID = _zombieID;

        SmokeParticle[_zombieID].SetActive(true);
        TrailParticle[_zombieID].SetActive(true);

        ZombiesPath[_zombieID].GetComponent<Animation>().Rewind();
        ZombiesPath[_zombieID].GetComponent<Animation>().Play(ZombiesPath[_zombieID].name + "_fly");
        StartCoroutine(shakeWheel());
        SwitchState(State.SCARE);
    }


    private void FixFlyEndError(int zombieID)
    {
        ZombiesDummy[zombieID].transform.localPosition = new Vector3(modifyX_FlyEnd[zombieID], modifyY_FlyEnd[zombieID], ZombiesDummy[zombieID].transform.localPosition.z);
        Debug.Log("FixFlyEndError : x:[" + modifyX_FlyEnd[zombieID] + "] y:[" + modifyY_FlyEnd[zombieID] + "] z:[" + ZombiesDummy[zombieID].transform.localPosition.z, Debug.PrintLevel.all);
    }


    IEnumerator shakeWheel()
    {
        yield return new WaitForSeconds(0.9f);
        ShakeWheel.Shake();
    }


    /// <summary>
    /// Always starts the fire arrow effect and waits 1 s before either blow-up type.
    /// </summary>
    IEnumerator BlowUpZombieByType(BlowType type, int zombieIndex = 0)
    {
        StartCoroutine(BonusWheelMain.Instance.SpreadFireArrowEff());

        yield return new WaitForSeconds(1f);

        switch (type)
        {
            case BlowType.SMALL:

                // Each burn starts 0.5 s after the previous one. With nine slots, the last starts
                // at 4.0 s and EXPLOSIVE follows at 4.5 s.
                float _delayTime = 0.5f;
                int count = 0;
                for (int i = 0; i < m_smallBonOrder.Count; i++)
                {
                    // m_smallBonOrder holds slots, which zombieIdOnWheel turns into character
                    // indices.
                    StartCoroutine(BlowUpZombie(zombieIdOnWheel[m_smallBonOrder[i]], count * _delayTime));
                    count++;
                }

                AudioManager.Instance.PlaySound((int)ZombieSound.SMALLBON);
                Delay(count * _delayTime, State.EXPLOSIVE);
                break;

            case BlowType.LARGE:
                //播放爆炸動作
                foreach (var zombieburn in ZombiesBurn)
                {
                    zombieburn.GetComponent<Animation>().Rewind();
                    zombieburn.GetComponent<Animation>().Play();
                }
                //放上Bon
                Bon.SetActive(true);

                // Example: zombieIndex 3 gives 27 + 3 = 30, ZOMBIEFLY_3.
                AudioManager.Instance.PlaySound((int)ZombieSound.ZOMBIEFLY_0 + zombieIndex);
                //放上Bon不再有延遲關係
                PlayBon();
                break;
        }
    }


    /// <summary>
    /// Deactivating then reactivating the explosive restarts its effect even if it was already
    /// active.
    /// </summary>
    IEnumerator BlowUpZombie(int zombieID, float fDelayTime)
    {
        yield return new WaitForSeconds(fDelayTime);
        ZombiesBurn[zombieID].GetComponent<Animation>().Rewind();
        ZombiesBurn[zombieID].GetComponent<Animation>().Play();
        Explosives[zombieID].SetActive(false);
        Explosives[zombieID].SetActive(true);
    }


    //開場隨機排上轉盤
    public void PutZombieOnWheel(float[] wheelInfoAry)
    {
        // Fills only the slots whose entry is 0, taking one queued index per slot. Other slots
        // stay -1 until LitFuseWithLisfer fills the winning slot, so the queue must hold at least
        // as many indices as there are zero entries.
        for (int i = 0; i < wheelInfoAry.Length; i++)
        {
            if (wheelInfoAry[i] == 0)
            {
                int randInt = m_ZombieChooseList[0];
                m_ZombieChooseList.Remove(m_ZombieChooseList[0]);

                Zombies[randInt].transform.parent = this.Wheel.transform;
                Zombies[randInt].transform.localPosition = new Vector3(modifyX[i], modifyY[i]
                    , -100);
                Zombies[randInt].transform.localEulerAngles = new Vector3(0, 180, modifyR[i]);
                Zombies[randInt].GetComponent<Animation>().Rewind();
                Zombies[randInt].GetComponent<Animation>().Play(Zombies[randInt].name + "_scare");

                FusesPath[randInt].SetActive(false);

                zombieIdOnWheel[i] = randInt;
            }
        }
    }



    /// <summary>
    /// A nonzero queue count means a large blast centred on this slot's character; otherwise the
    /// small chain runs.
    /// </summary>
    public void chooseZombieById(int _chooseID)
    {
        Zombies[zombieIdOnWheel[_chooseID]].GetComponent<Animation>().Rewind();
        Zombies[zombieIdOnWheel[_chooseID]].GetComponent<Animation>().Play(Zombies[zombieIdOnWheel[_chooseID]].name + "_" + Anim_afraid);

        if (m_ZombieChooseList.Count > 0)
        {
            StartCoroutine(BlowUpZombieByType(BlowType.LARGE, zombieIdOnWheel[_chooseID]));
        }
        else
        {
            StartCoroutine(BlowUpZombieByType(BlowType.SMALL));
        }
        ZombieNewYearBgManager.Instance.ChangeGameState(ZombieNewYearBgManager.GameState.INIT, 3f);
    }


    /// <summary>
    /// Characters still queued (never placed on the wheel) play rot and bon. m_iZombieID ends as
    /// the highest such index, because the loop runs upward. Every fuse path is hidden.
    /// </summary>
    public void PlayBon()
    {
        int i = 0;
        foreach (var zombie in Zombies)
        {
            if (m_ZombieChooseList.Contains(i))
            {
                zombie.GetComponent<Animation>().Rewind();
                ZombiesPath[i].GetComponent<Animation>().Rewind();
                zombie.GetComponent<Animation>().Play(zombie.name + "_" + Anim_rot);
                ZombiesPath[i].GetComponent<Animation>().Play(ZombiesPath[i].name + "_" + Anim_bon);
                m_iZombieID = i;
            }

            FusesPath[i].SetActive(false);
            i++;
        }

        SwitchState(State.EXPLOSIVE);
    }

    /// <summary>
    /// Goes through TIMERESET so the reset happens inside the state machine rather than at call
    /// time.
    /// </summary>
    public void Delay(float fTime, State NextState)
    {
        m_nNextState = NextState;
        m_fDelay = fTime;

        SwitchState(State.TIMERESET);
    }

    /// <summary>
    /// Rewinding first makes a clip restart even when it is already playing.
    /// </summary>
    private void PlayLisferAnim(string MoveAnimName, string FaceAnimName)
    {
        LisferMoves.GetComponent<Animation>().Rewind();
        LisferFaces.GetComponent<Animation>().Rewind();

        LisferMoves.GetComponent<Animation>().Play(MoveAnimName);
        LisferFaces.GetComponent<Animation>().Play(FaceAnimName);
    }


    //Lisfer拉看火把, 點燃開場集合前三的Fuse 讓動物飛出去
    IEnumerator LitFuseWithLisfer(int winWheelID)
    {
        // Timeline: fire pose at 0 s, spark and happy pose at 2 s, fuse fire and launch at 2.5 s.
        AudioManager.Instance.PlaySound((int)ZombieSound.LISFERFUSE);

        LisferMoves.GetComponent<Animation>().Rewind();
        LisferFaces.GetComponent<Animation>().Rewind();
        LisferMoves.GetComponent<Animation>().Play(LisferMove_fire);
        LisferFaces.GetComponent<Animation>().Play(LisferFace_fire);
        // The count is checked before this call's pop, so the arrow effect is stopped only when
        // this is not the last character.
        if (m_ZombieChooseList.Count > 1)
        {
            StartCoroutine(BonusWheelMain.Instance.StopFireArrowEff());
        }


        yield return new WaitForSeconds(2f);  //讓Lisfer火柴闔上再點燃
        AudioManager.Instance.PlaySound((int)ZombieSound.FUSESPARK);
        AudioManager.Instance.PlaySound((int)ZombieSound.LISFERLITHAPPY);
        PlayLisferAnim(LisferMove_yahoo, LisferFace_yahoo);
        FuseSpark.SetActive(false);
        FuseSpark.SetActive(true);


        yield return new WaitForSeconds(0.5f); //火星不馬上點到

        AudioManager.Instance.PlaySound((int)ZombieSound.FUSEFIRE);


        // Pops the next character to launch; the same queue order was used by PutZombieOnWheel.
        int _fuseID = m_ZombieChooseList[0];
        m_ZombieChooseList.Remove(m_ZombieChooseList[0]);

        // After the last pop, builds the chain order for all nine slots, starting at the winning
        // slot and wrapping. For example, winWheelID 7 gives 7, 8, 0, 1, …, 6.
        if (m_ZombieChooseList.Count <= 0)
        {
            int _tempIndex = winWheelID;
            for (int i = 0; i < zombieIdOnWheel.Length; i++)
            {
                m_smallBonOrder.Add(_tempIndex);
                _tempIndex++;
                if (_tempIndex > zombieIdOnWheel.Length - 1)
                {
                    _tempIndex = 0;
                }
            }
        }

        m_iZombieID = _fuseID;

        ZombiesPath[_fuseID].GetComponent<Animation>().Rewind();
        ZombiesPath[_fuseID].GetComponent<Animation>().Play(ZombiesPath[_fuseID].name + "_jump");
        FusesPath[_fuseID].GetComponent<Animation>().Rewind();
        FusesPath[_fuseID].GetComponent<Animation>().Play();
        EatFuses[_fuseID].GetComponent<Animation>().Rewind();
        EatFuses[_fuseID].GetComponent<Animation>().Play();
        FuseFires[_fuseID].SetActive(false); //從上個順序播放過來 渣渣停止再開啟
        FuseFires[_fuseID].SetActive(true);

        // Records the launched character in its slot so later slot lookups (chooseZombieById, the
        // small chain) find it.
        zombieIdOnWheel[winWheelID] = _fuseID;

        SwitchState(State.FLY);

        // Runs alongside the FLY/SCARE states, adjusting the path mid-flight.
        StartCoroutine(FixRotateError(winWheelID, _fuseID));
    }

    private IEnumerator FixRotateError(int wheelAnswerIndex, int zombieIndex)
    {
        yield return new WaitForSeconds(m_iFixFlyErrorTime);

        // Example: wheel at 350 with slot 0 (342) gives error 8, so y rises by 8 / 50 = 0.16. A
        // negative error lowers y by the same rule, making both branches equal to adding error /
        // ErrorFixValue.
        float error = Wheel.transform.localEulerAngles.z - perfectWheelAngle[wheelAnswerIndex];
        if (error > 0)
        {
            ZombiesPath[zombieIndex].transform.localPosition = new Vector3(ZombiesPath[zombieIndex].transform.localPosition.x, ZombiesPath[zombieIndex].transform.localPosition.y + error / ErrorFixValue, ZombiesPath[zombieIndex].transform.localPosition.z);
        }
        else
        {
            error = error * (-1f);
            ZombiesPath[zombieIndex].transform.localPosition = new Vector3(ZombiesPath[zombieIndex].transform.localPosition.x, ZombiesPath[zombieIndex].transform.localPosition.y - error / ErrorFixValue, ZombiesPath[zombieIndex].transform.localPosition.z);
        }
    }

}
