/*
 * Plays a repeating attention animation on a buy icon. Start schedules PlayBuyIconAnim with
 * InvokeRepeating: first after 1 second, then every m_delayTime seconds. Each run restarts the
 * sprite animation, the particle system and the material light from their beginning, and skips any
 * of them that is not assigned.
 */
using UnityEngine;

public class BuyIconManager : MonoBehaviour 
{
    
    public UISpriteAnimationPlus CoinAnim;
    public ParticleSystem CoinParticle;
    public AnimInMaterial_v2 BuyLight;
    
    /// <summary>
    /// Read only once, in Start, so changing it later does not alter the repeat interval.
    /// </summary>
    public float m_delayTime = 4f;

    private TopBarControl m_TopBarControl;
	// Use this for initialization
	void Start ()
    {
        m_TopBarControl = FindObjectOfType(typeof(TopBarControl)) as TopBarControl;
        InvokeRepeating("PlayBuyIconAnim", 1f, m_delayTime);
	}
	
	// Update is called once per frame
	void Update () 
    {
        
	}
    
    private void PlayBuyIconAnim()
    {
        PlayCoinAnim();
        PlayCoinParticle();
        PlayBuyLight();
    }
    private void PlayCoinAnim()
    {
        if (CoinAnim != null)
        {
            CoinAnim.ResetSpriteAnim();
            CoinAnim.PlaySpriteAnim();
        }
    }
    private void PlayCoinParticle()
    {
        if (CoinParticle != null)
        {
            CoinParticle.Stop();
            CoinParticle.Play();
        }
    }
    private void PlayBuyLight()
    {
        if (BuyLight != null)
        {
            BuyLight.StopAndGoToBegin();
            BuyLight.PlayFromBegin((int)AnimInMaterial_v2.CurveType.Rotation);
        }
    }
    private void onBuyIconClick()
    {
    }
}
