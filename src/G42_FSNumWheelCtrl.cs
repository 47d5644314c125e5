using UnityEngine;

/// <summary>
/// G42 free spins: the multiplier number wheel beside the wild reels; G42_NumWheelParticleCtrl
/// finds it among its children. Each free spin turns it through its numbers with the wild reels
/// (SpinWheel), and it stops on the multiplier of the spin's win that the server's result gives
/// (StopWheel), which its frame (G42_FrameEF) shows with a shine.
/// </summary>
public class G42_FSNumWheelCtrl : MonoBehaviour
{
    public UILabel m_NumLabel;
    public G42_FrameEF m_FrameEF;
    /// <summary>
    /// The numbers the wheel turns through.
    /// </summary>
    public int[] m_iNumArr;

    [SerializeField]
    private float m_fStepTime = 0.05f;

    private bool m_bSpinning;
    private int m_iIndex;
    private float m_fTime;

    void Update()
    {
        if (!m_bSpinning || m_iNumArr.Length == 0)
            return;

        m_fTime += Time.deltaTime;
        if (m_fTime < m_fStepTime)
            return;

        m_fTime = 0;
        m_iIndex = (m_iIndex + 1) % m_iNumArr.Length;
        m_NumLabel.text = "x" + m_iNumArr[m_iIndex];
    }

    public void SpinWheel()
    {
        m_FrameEF.ResetEffect();
        m_bSpinning = true;
    }

    public void StopWheel(int num)
    {
        m_bSpinning = false;
        m_NumLabel.text = "x" + num;
        m_FrameEF.PlayNumEffect(num);
    }
}
