/*
 * Acts as the target that collected coins fly to. SetReceiveEffect arms a coin count and a delay,
 * Update starts the glow and zoom once the delay runs out, and each GetCoin call from an arriving
 * coin counts down until the effects stop at zero. It also restores its scale when its tween ends
 * and copies the game's sound setting to its audio source.
 */
using UnityEngine;

public class CoinReceptor : MonoBehaviour
{
    //事件
    public static event System.EventHandler PlayEffectEvent;
    public static event System.EventHandler StopEffectEvent;

    // 头顶响应的光环
    public CoinLightEffect _LightEffect;

    //音樂
    public AudioSource _ReceptorAudio;
    
    //变量
    int m_iCoinMax;
    int m_iCoinAmount;
    float m_fDelayTime;
    float m_fLastTime;
    float m_fLastSyncMute;
    TweenScale _tws;
    
    
    bool m_bIsEffectFinish = false;
    bool m_bIsPlayAudio = false;
    
    void Start()
    {
        _tws = this.GetComponent<TweenScale>();
    }

    void Update()
    {
        // A delay of zero or less never fires here, and after firing the delay is set to -1 so the
        // effect starts once; e.g. a delay of 0.5 starts it half a second after arming.
        if (m_fDelayTime > 0 && Time.time - m_fLastTime > m_fDelayTime)
        {
            PlayEffect();
            m_fDelayTime = -1;
        }

        if (_tws != null)
        {
            if (_tws.enabled)
            {
                m_bIsEffectFinish = false;
            }
            else if (m_bIsEffectFinish == false)
            {
                m_bIsEffectFinish = true;
                SetOrigin();
            }
        }

        //每秒同步一次靜音設定
        if (Time.time - m_fLastSyncMute >= 1f)
        {
            _ReceptorAudio.mute = GameManager.Instance.m_bIsSoundOn ? false : true;
            m_fLastSyncMute = Time.time;
        }
    }
    
    public void GetCoin()
    {
        // Audio starts only with the first coin and keeps playing until StopEffect.
        if (m_bIsPlayAudio == false)
        {
            _ReceptorAudio.Play();
            m_bIsPlayAudio = true;
        }

        m_iCoinAmount--;

        //動畫播完停止
        if (m_iCoinAmount <= 0)
        {
            StopEffect();
        }
    }

    public void SetReceiveEffect(int amount, float delayTime)
    {
        m_iCoinMax = amount;
        m_iCoinAmount = amount;
        m_fDelayTime = delayTime;
        m_fLastTime = Time.time;
    }

    public void PlayEffect()
    {
        if (_LightEffect == null) return;
        _LightEffect.PlayLightEffect();
        PlayZoomEffect();
    }
    
    public void StopEffect()
    {
        // Without a light effect nothing is stopped, the audio included.
        if (_LightEffect == null) return;
        _LightEffect.StopLightEffect();
        CloseZoomEffect();
        _ReceptorAudio.Stop();
        m_bIsPlayAudio = false;
        m_fDelayTime = -1;
    }

    private void SetOrigin()
    {
        if (_tws != null)
        {
            UISprite _sp = this.GetComponent<UISprite>();
            _sp.gameObject.transform.localScale = _tws.from;
        }
    }

    private void PlayZoomEffect()
    {
        TweenScale tws = this.GetComponent<TweenScale>();
        if (tws == null)
        {
            this.gameObject.AddComponent<TweenScale>();
            tws = this.GetComponent<TweenScale>();
            // Sets up a looping shrink from the current scale to 40 percent of it; _tws was read
            // in Start, so a tween added here is not watched by Update.
            tws.style = UITweener.Style.Loop;
            tws.from = this.transform.localScale;
            tws.to = new Vector3(this.transform.localScale.x * 0.4f, this.transform.localScale.y * 0.4f, this.transform.localScale.z * 0.4f);
        }

        tws.enabled = false;
        tws.Reset();
        tws.enabled = true;
    }

    private void CloseZoomEffect()
    {
        TweenScale tws = this.GetComponent<TweenScale>();
        if (tws == null)
        {
            Debug.Log("Not find TweenScale component !!!", Debug.PrintLevel.all);
            return;
        }

        tws.enabled = false;
    }
}
