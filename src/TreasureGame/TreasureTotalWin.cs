/*
 * Drives a treasure progress panel. A slider and a "score / target" label track the current score
 * toward a target win, while a left and a right chest sprite show closed or open art from
 * TreasureBoxSprites. Init stores the score and game status and clears m_IsInitTarget, so the next
 * ChangeTarget or ChangeChest applies sprites at once. After that, each change replays that side's
 * change particles and swaps the sprite one second later in a coroutine. The last chest index
 * switches to a final layout that hides the right chest, the slider and the win label.
 */
using System.Collections;
using UnityEngine;

namespace TreasureGame
{
  public class TreasureTotalWin : MonoBehaviour
  {
    [SerializeField]
    private GameObject m_WinLabel;
    [SerializeField]
    private GameObject m_FinalChestLabel;
    [SerializeField]
    private UISlider m_Slider;
    [SerializeField]
    private UILabel m_WinScore;

    // Left Box
    [Header("Left Chest")]
    [SerializeField]
    private UISprite m_LeftBox;
    [SerializeField]
    private ParticleSystem m_LeftOpenPart;
    [SerializeField]
    private GameObject m_LeftChangePart;

    // Right Box
    [Header("Right Chest")]
    [SerializeField]
    private UISprite m_RightBox;
    [SerializeField]
    private ParticleSystem m_RightOpenPart;
    [SerializeField]
    private GameObject m_RightChangePart;

    // Chest Style
    [Header("Chest Style")]
    [SerializeField]
    private TreasureBoxSprites m_BoxSprites;
    [SerializeField]
    private Color[] m_BoxColor;

    // Value
    private EGameStatus m_Status;
    private double m_NowScore;
    /// <summary>
    /// False until the first chest or target update after Init; decides between an immediate sprite
    /// swap and the delayed animated one.
    /// </summary>
    private bool m_IsInitTarget;

    /// <summary>
    /// Each holds only the most recently started coroutine for its side, which is what OnDestroy
    /// stops.
    /// </summary>
    private Coroutine m_RightCoroutine;
    private Coroutine m_LeftCoroutine;

    private void Awake()
    {

    }

    private void OnDestroy()
    {
      if (null != m_RightCoroutine)
        StopCoroutine(m_RightCoroutine);
      if (null != m_LeftCoroutine)
        StopCoroutine(m_LeftCoroutine);
    }

    /// <summary>
    /// Call before ChangeTarget or ChangeChest, since both read the stored score and ChangeChest
    /// also reads the status.
    /// </summary>
    public void Init(EGameStatus Status, double Now)
    {
      m_NowScore = Now;
      m_Status = Status;

      m_FinalChestLabel.SetActive(false);
      m_IsInitTarget = false;
    }

    public void ChangeTarget(double TargetWin, int TargetIndex)
    {
      // A score of 500 against a target of 2000 gives 0.25 and a closed box. Any score at or above
      // the target clamps to exactly 1, which the Percent == 1 checks below rely on.
      float Percent = (float)m_NowScore / (float)TargetWin;
      if (Percent > 1f)
        Percent = 1f;

      m_Slider.value = Percent;
      m_WinScore.text = m_NowScore.ToString("N0") + " / " + TargetWin.ToString("N0");
      // Indices past the last sprite reuse the last chest's art.
      if (TargetIndex >= m_BoxSprites.Length)
        TargetIndex = m_BoxSprites.Length - 1;

      string BoxImage;
      if (Percent < 1f)
        BoxImage = m_BoxSprites.GetCloseBox(TargetIndex);
      else
        BoxImage = m_BoxSprites.GetOpenBox(TargetIndex);

      if (m_IsInitTarget)
      {
        m_RightCoroutine = StartCoroutine(DoShowRight(BoxImage, Percent == 1, TargetIndex));
      }
      else
      {
        m_RightBox.atlas = m_BoxSprites.SpriteAtlas;
        m_RightBox.spriteName = BoxImage;
        m_RightOpenPart.gameObject.SetActive(Percent == 1);
        m_IsInitTarget = true;
      }
    }

    public void ChangeChest(int NowLevel, int ChestIndex, double TargetWin)
    {
      bool IsCanOpen = (ChestIndex == NowLevel) && (m_Status == EGameStatus.CAN_DRAW);
      string LeftBoxImage = IsCanOpen ? m_BoxSprites.GetOpenBox(ChestIndex) : m_BoxSprites.GetCloseBox(ChestIndex);

      // Show Final Chest
      if (ChestIndex == m_BoxSprites.Length - 1)
      {
        ShowFinalChest(LeftBoxImage, IsCanOpen, ChestIndex);
        return;
      }

      // Not Final Chest
      if (!m_WinLabel.activeSelf)
      {
        // Restores the regular layout that ShowFinalChest hid; the win label's active state is the
        // signal for the whole group.
        m_WinLabel.SetActive(true);
        m_RightBox.gameObject.SetActive(true);
        m_Slider.gameObject.SetActive(true);
        m_FinalChestLabel.SetActive(false);
      }

      // The right chest previews the next chest, and the clamp keeps its index inside the sprite
      // set.
      int RightIndex = ChestIndex + 1;
      if (RightIndex >= m_BoxSprites.Length)
        RightIndex = m_BoxSprites.Length - 1;

      bool IsOpen = false;
      string WinScore = "0";
      float SliderNum = 0f;
      // The current level shows live progress, so 750 of 1000 gives 0.75. Earlier chests show as
      // completed with a full slider, and later chests keep the zero defaults and a closed box.
      if (ChestIndex == NowLevel)
      {
        IsOpen = false;
        SliderNum = (float)m_NowScore / (float)TargetWin;
        WinScore = m_NowScore.ToString("N0");
      }
      else if (ChestIndex < NowLevel)
      {
        IsOpen = true;
        SliderNum = 1f;
        WinScore = TargetWin.ToString("N0");
      }

      // Set Slider
      m_Slider.value = SliderNum;
      m_WinScore.text = WinScore + " / " + TargetWin.ToString("N0");

      string RightBoxImage = IsOpen ? m_BoxSprites.GetOpenBox(RightIndex) : m_BoxSprites.GetCloseBox(RightIndex);
      if (m_IsInitTarget)
      {
        // Both sides animate together, and the particle colors on both sides use ChestIndex.
        m_RightCoroutine = StartCoroutine(DoShowRight(RightBoxImage, IsOpen, ChestIndex));
        m_LeftCoroutine = StartCoroutine(DoShowLeft(LeftBoxImage, IsCanOpen, ChestIndex));
      }
      else
      {
        ShowLeftChest(LeftBoxImage, IsCanOpen, ChestIndex);
        ShowRightChest(RightBoxImage, IsOpen, ChestIndex);
        m_IsInitTarget = true;
      }
    }

    private void ShowLeftChest(string ImageName, bool IsOpen, int ChestIndex)
    {
      m_LeftBox.atlas = m_BoxSprites.SpriteAtlas;
      m_LeftBox.spriteName = ImageName;
      m_LeftOpenPart.gameObject.SetActive(IsOpen);
      // m_BoxColor needs an entry for every ChestIndex passed in, or this indexing throws.
      m_LeftOpenPart.startColor = m_BoxColor[ChestIndex];
    }

    private void ShowRightChest(string ImageName, bool IsOpen, int ChestIndex)
    {
      m_RightBox.atlas = m_BoxSprites.SpriteAtlas;
      m_RightBox.spriteName = ImageName;
      m_RightOpenPart.gameObject.SetActive(IsOpen);
      m_RightOpenPart.startColor = m_BoxColor[ChestIndex];
    }

    private void ShowFinalChest(string ImageName, bool IsOpen, int ChestIndex)
    {
      if (!m_IsInitTarget)
      {
        ShowLeftChest(ImageName, IsOpen, ChestIndex);
        m_IsInitTarget = true;
      }
      else
      {
        m_LeftCoroutine = StartCoroutine(DoShowLeft(ImageName, IsOpen, ChestIndex));
      }
      // The hidden right chest still gets the same image and state as the left one.
      ShowRightChest(ImageName, IsOpen, ChestIndex);
      m_RightBox.gameObject.SetActive(false);
      m_Slider.gameObject.SetActive(false);
      m_WinLabel.SetActive(false);
      m_FinalChestLabel.SetActive(true);
    }

    private IEnumerator DoShowRight(string ImageName, bool IsOpen, int ChestIndex)
    {
      // Turning the effect object off and then on restarts it before each child particle system is
      // told to play.
      m_RightChangePart.SetActive(false);
      m_RightChangePart.SetActive(true);
      var _Particles = m_RightChangePart.GetComponentsInChildren<ParticleSystem>();
      for (int i = 0; i < _Particles.Length; ++i)
        _Particles[i].Play();

      // The sprite changes only after one second of scaled game time, while the effect plays.
      yield return new WaitForSeconds(1f);
      ShowRightChest(ImageName, IsOpen, ChestIndex);
    }

    private IEnumerator DoShowLeft(string ImageName, bool IsOpen, int ChestIndex)
    {
      m_LeftChangePart.SetActive(false);
      m_LeftChangePart.SetActive(true);
      var _Particles = m_LeftChangePart.GetComponentsInChildren<ParticleSystem>();
      for (int i = 0; i < _Particles.Length; ++i)
        _Particles[i].Play();

      yield return new WaitForSeconds(1f);
      ShowLeftChest(ImageName, IsOpen, ChestIndex);
    }
  }
}
