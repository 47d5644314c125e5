/*
 * Runs one prize car of the feature: a fake three-symbol wheel refilled with the stopped
 * middle-reel IDs, a sprite change into the moving car, the move with its smoke and gold
 * particles, and a sprite change back. Sprite-finished callbacks by method name chain the steps.
 * PlayTurnToMoveAnim ends in PlayMoveAnim, G31_FeatureCarMoveCallBack.MineCarGo starts
 * PlayMoveToTurnAnim, and that ends in PlayMoveToTurnEnd. PlayMoveToTurnEnd then tells
 * G31_FeatureGameHost to start the wild change. The host supplies the IDs through SymIDAry and the
 * direction through its two flags before starting the car.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 特色 獎車控制
/// 三台獎車 左右兩邊(3、7)的獎車要特別處理，分成(1、3、7)
/// 中間的(5)獎車不需要分開處理
/// </summary>
public class G31_FeatureCarCtrl : MonoBehaviour
{
    public G31_FeatureFakeWheelCtrl m_FakeWheelCtrl;        // Fake Wheel 控制
    public UISpriteAnimationPlus m_CarTurnToMoveSpChange;   // 狗標動畫轉換 Sprite anim
    public GameObject m_CarMoveObj;                         // 車子移動物件
    public Animator m_CarMoveAnim;                          // 車子移動
    public Animator m_CarParticleAnim;                      // 車子後方煙霧 Animator
    public Animator m_CarParticleAnim2;                     // 車子後方金片 Animator
    public ParticleSystem m_CarParticle;                    // 車子後方煙霧
    public ParticleSystem m_CarParticle2;                   // 車子後方金片
    public GameObject m_CarTopObj;                          // 上方獎車移動物件
    public GameObject m_CarMidObj;                          // 中間獎車移動物件
    public GameObject m_CarDownObj;                         // 下方獎車移動物件
    public UISpriteAnimationPlus m_CarTopSpChange;          // 上車頭尾燈動畫 Sprite anim
    public UISpriteAnimationPlus m_CarMidSpChange;          // 中車頭尾燈動畫 Sprite anim
    public UISpriteAnimationPlus m_CarDownSpChange;         // 下車頭尾燈動畫 Sprite anim
    public AnimInMaterial_v2 m_CarTopAnimMat;               // 上車頭尾燈動畫Material
    public AnimInMaterial_v2 m_CarMidAnimMat;               // 中車頭尾燈動畫Material
    public AnimInMaterial_v2 m_CarDownAnimMat;              // 下車頭尾燈動畫Material

    /// <summary>
    /// Seconds PlayMoveToTurnEndCallBack waits after the down car's sprite ends before it calls the
    /// host.
    /// </summary>
    public float m_fCallBackWaitTime;                       // 善後時間
    /// <summary>
    /// Index into the fake wheel's symbol array; that symbol is hidden one frame after
    /// HideMGWheelSymWhenCarTurn runs.
    /// </summary>
    public int m_iMainWheelSymID;

    /// <summary>
    /// Three middle-reel symbol IDs. The host assigns its own array here, so every car shares one
    /// array instance, and the array allocated in Start is replaced once the host assigns.
    /// </summary>
    private int[] m_SymIDAry;               // 中輪停下符號陣列

    public int[] SymIDAry
    {
        get { return m_SymIDAry; }
        set { m_SymIDAry = value; }
    }

    void Start()
    {
        ResetAllCarMoveObj();
        m_SymIDAry = new int[3];
    }

    void Update()
    {

    }
    
    /// <summary>
    /// 播放變換 Sprite動畫
    /// </summary>
    public void PlayTurnToMoveAnim()
    {
        if (m_CarTurnToMoveSpChange != null)
        {
            m_CarTurnToMoveSpChange.gameObject.SetActive(true);
            m_CarTurnToMoveSpChange.ResetSpriteAnim();
            m_CarTurnToMoveSpChange.PlaySpriteAnim();
            // The finish callback is named by method with this object as receiver, so renaming
            // PlayMoveAnim cuts the link to the move step.
            m_CarTurnToMoveSpChange.callWhenFinished = "PlayMoveAnim";
            m_CarTurnToMoveSpChange.eventReceiver = this.gameObject;
        }

        //隱藏中間輪帶
        StartCoroutine(G31_FeatureGameHost.Instance.HideMGMiddleWheelSymbol());
        // 啟動假輪帶符號
        m_FakeWheelCtrl.gameObject.SetActive(true);
        // 關閉輪帶動畫
        m_FakeWheelCtrl.m_Animatior.enabled = false;
        // 重置位置都在預設上
        m_FakeWheelCtrl.ResetAll();
        // 將停下的符號用原圖換到假輪盤上
        m_FakeWheelCtrl.ChangeFakeWheelSymToMainWheel(m_SymIDAry);
        // 設定轉動方向
        SetFakeWheelAnimatorBool();
    }

    /// <summary>
    /// 假輪帶動畫轉場後，下行中獎的中輪帶符號隱藏
    /// 等車子開完後再做隱藏事情
    /// </summary>
    public void HideMGWheelSymWhenCarTurn()
    {
        // The host calls this in its CAR_MOVE state, and only for cars whose middle symbol is the
        // mine-car ID.
        StartCoroutine(m_FakeWheelCtrl.HideFakeWheelSymWhenCarTurn(m_iMainWheelSymID));
    }

    /// <summary>
    /// 設定小輪帶動畫方向
    /// </summary>
    private void SetFakeWheelAnimatorBool()
    {
        // Copies the host's two direction flags into the animator parameters whose names the fake
        // wheel holds. Both can be true at once, when neither the first nor the last middle entry
        // is the mine-car ID.
        m_FakeWheelCtrl.m_Animatior.SetBool( m_FakeWheelCtrl.m_sTopToDown, G31_FeatureGameHost.Instance.IsUpToDownDirection);
        m_FakeWheelCtrl.m_Animatior.SetBool(m_FakeWheelCtrl.m_sDownToUp, G31_FeatureGameHost.Instance.IsDownToUpDirection);
        Debug.LogError("DownToTop == " + G31_FeatureGameHost.Instance.IsDownToUpDirection.ToString() + " TopToDown == " + G31_FeatureGameHost.Instance.IsUpToDownDirection.ToString());

        // The values are read back only for the log line below.
        bool bTopBtn = m_FakeWheelCtrl.m_Animatior.GetBool(m_FakeWheelCtrl.m_sTopToDown);
        bool bDownBtn = m_FakeWheelCtrl.m_Animatior.GetBool(m_FakeWheelCtrl.m_sDownToUp);
        Debug.LogError(" downtop == " + bDownBtn.ToString() + " topdown == " + bTopBtn.ToString());
    }


    /// <summary>
    /// 播放車子移動動畫
    /// </summary>
    public void PlayMoveAnim()
    {
        // 關掉 spAnim 和讓 Animator 起來
        StartCoroutine(CarTurnToMoveSpChange());
        // The animator was disabled in PlayTurnToMoveAnim while the fake wheel was reset and
        // refilled. Enabling it here starts the wheel's run in the direction set earlier.
        m_FakeWheelCtrl.m_Animatior.enabled = true;

        if (m_CarMoveObj != null)
        {
            m_CarMoveObj.SetActive(true);

            // 車子後方的特效
            if (m_CarParticle != null)
            {
                // Stop, Clear and Play restart each trail from no particles, so particles from a
                // previous run don't show.
                m_CarParticle.GetComponent<ParticleSystem>().Stop();
                m_CarParticle.GetComponent<ParticleSystem>().Clear();
                m_CarParticle.GetComponent<ParticleSystem>().Play();
            }

            if (m_CarParticle2 != null)
            {
                m_CarParticle2.GetComponent<ParticleSystem>().Stop();
                m_CarParticle2.GetComponent<ParticleSystem>().Clear();
                m_CarParticle2.GetComponent<ParticleSystem>().Play();
            }
        }
    }

    /// <summary>
    /// 下個frame關掉 slAnim物件
    /// </summary>
    /// <returns></returns>
    IEnumerator CarTurnToMoveSpChange()
    {
        yield return null;
        // Hiding one frame later keeps the turn sprite up during the frame in which the moving car
        // appears.
        m_CarTurnToMoveSpChange.gameObject.SetActive(false);
    }

    /// <summary>
    /// 撞到樹，需要轉換動畫時，播放動畫
    /// </summary>
    public void PlayMoveToTurnAnim()
    {
        // 將開跑物件暫時都關掉
        StartCoroutine(CloseMoveAnimObj());

        // The three cars are shown together and each plays its own sprite change. Only the down
        // car's finish is wired to PlayMoveToTurnEnd, so its length decides when the host moves
        // on.
        if (m_CarTopObj != null)
        {
            m_CarTopObj.SetActive(true);

            if (m_CarTopSpChange != null)
            {
                m_CarTopSpChange.gameObject.SetActive(true);
                m_CarTopSpChange.ResetSpriteAnim();
                m_CarTopSpChange.PlaySpriteAnim();
            }

            if (m_CarTopAnimMat != null)
            {
                m_CarTopAnimMat.times = 1;
            }
        }

        if (m_CarMidObj != null)
        {
            m_CarMidObj.SetActive(true);

            if (m_CarMidSpChange != null)
            {
                m_CarMidSpChange.gameObject.SetActive(true);
                m_CarMidSpChange.ResetSpriteAnim();
                m_CarMidSpChange.PlaySpriteAnim();
            }
            if (m_CarMidAnimMat != null)
            {
                m_CarMidAnimMat.times = 1;
            }

        }

        if (m_CarDownObj != null)
        {
            m_CarDownObj.SetActive(true);

            if (m_CarDownSpChange != null)
            {
                m_CarDownSpChange.gameObject.SetActive(true);
                m_CarDownSpChange.ResetSpriteAnim();
                m_CarDownSpChange.PlaySpriteAnim();
                m_CarDownSpChange.callWhenFinished = "PlayMoveToTurnEnd";
                m_CarDownSpChange.eventReceiver = this.gameObject;
            }

            if (m_CarDownAnimMat != null)
            {
                m_CarDownAnimMat.times = 1;
            }
        }

    }

    /// <summary>
    /// 下一個frame關掉開跑物件
    /// </summary>
    /// <returns></returns>
    IEnumerator CloseMoveAnimObj()
    {
        yield return null;
        // Runs one frame after PlayMoveToTurnAnim, so the moving car and the three turned cars
        // overlap for one frame.
        m_CarMoveObj.SetActive(false);
    }

    /// <summary>
    /// spriteAnim 結束開動時
    /// </summary>
    public void PlayMoveToTurnEnd()
    {
        StartCoroutine(PlayMoveToTurnEndCallBack());
    }

    /// <summary>
    /// 善後 開動結束等 等等這個
    /// </summary>
    /// <returns></returns>
    IEnumerator PlayMoveToTurnEndCallBack()
    {
        yield return new WaitForSeconds(m_fCallBackWaitTime);
        // Hands control back to the host, which sets its state to MINE_SYMBOL_TO_WILD and acts on
        // it in its next Update.
        G31_FeatureGameHost.Instance.PlayMoveToTurnAnimEndCallBack();

    }

    /// <summary>
    /// 重置車子移動 物件
    /// </summary>
    public void ResetAllCarMoveObj()
    {
        // Hides every car visual but leaves the fake wheel alone; the host uses
        // DisableFakeWheelObj and ResetAllFakeWheel for that.
        if(m_CarTurnToMoveSpChange != null)
        {
            m_CarTurnToMoveSpChange.gameObject.SetActive(false);
        }
        
        if(m_CarMoveObj != null)
        {
            m_CarMoveObj.SetActive(false);
        }
            
        if (m_CarTopObj != null)
        {
            m_CarTopObj.SetActive(false);
        }

        if (m_CarMidObj != null)
        {
            m_CarMidObj.SetActive(false);
        }

        if(m_CarDownObj != null)
        {
            m_CarDownObj.SetActive(false);
        }
    }

    /// <summary>
    /// 重置 假輪帶物件
    /// </summary>
    public void ResetAllFakeWheel()
    {
        // Returns the fake wheel to the local position recorded in its Start and hides its
        // symbols.
        m_FakeWheelCtrl.ResetAll();
    }

    /// <summary>
    /// 關掉Fake輪帶物件
    /// </summary>
    public void DisableFakeWheelObj()
    {
        this.m_FakeWheelCtrl.gameObject.SetActive(false);
    }

}
