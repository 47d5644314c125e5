/*
 * Slides a hint object between hide and show positions with a TweenPosition, using one position
 * pair when GameManager reports a bonus game and another otherwise. m_state makes repeated show or
 * hide calls do nothing. Hiding plays the tween in reverse and deactivates the object after the
 * tween's duration, and a show that comes first cancels that pending deactivation.
 */
using UnityEngine;

public class SlotsRaceHintCtrl : MonoBehaviour
{
    public enum GameMode
    {
        MainGame,
        BonusGame,
    }

    public enum State
    {
        Hide,
        Show,
    }

    public TweenPosition m_twp;

    /// <summary>
    /// Both arrays are indexed by (int)GameMode, so each needs an entry at 0 for the main game and
    /// at 1 for the bonus game.
    /// </summary>
    public Vector3[] m_HintHidePos;

    public Vector3[] m_HintShowPos;

    /// <summary>
    /// Starts as Hide, so the first ShowHint runs.
    /// </summary>
    State m_state;

    // Use this for initialization
    void Start()
    {
        ResetHintPos();
        ActiveHintObj(false);
    }

    public void ShowHint()
    {
        if (m_state == State.Show)
        {
            return;
        }
        m_state = State.Show;
        // Cancels a deactivation still pending from a HideHint, so the object is not switched off
        // partway through showing.
        CancelInvoke("HideHintObj");

        m_twp.Reset();
        ResetHintPos();
        ActiveHintObj(true);

        m_twp.Play();
    }

    public void HideHint()
    {
        if (m_state == State.Hide)
        {
            return;
        }

        m_state = State.Hide;
        m_twp.PlayReverse();

        // Deactivates the object once the reverse tween has had time to finish.
        Invoke("HideHintObj", m_twp.duration);
    }

    void ResetHintPos()
    {
        if (GameManager.Instance != null)
        {
            // Only the BonusGame state uses index 1; every other state, and a missing GameManager,
            // uses the main-game pair.
            switch (GameManager.Instance.Status)
            {
                case GameManager.State.BonusGame:
                    {
                        m_twp.gameObject.transform.localPosition = m_HintHidePos[(int)GameMode.BonusGame];
                        m_twp.from = m_HintHidePos[(int)GameMode.BonusGame];
                        m_twp.to = m_HintShowPos[(int)GameMode.BonusGame];
                    }
                    break;

                default:
                    m_twp.gameObject.transform.localPosition = m_HintHidePos[(int)GameMode.MainGame];
                    m_twp.from = m_HintHidePos[(int)GameMode.MainGame];
                    m_twp.to = m_HintShowPos[(int)GameMode.MainGame];
                    break;
            }
        }
        else
        {
            m_twp.gameObject.transform.localPosition = m_HintHidePos[(int)GameMode.MainGame];
            m_twp.from = m_HintHidePos[(int)GameMode.MainGame];
            m_twp.to = m_HintShowPos[(int)GameMode.MainGame];
        }

    }

    void HideHintObj()
    {
        ActiveHintObj(false);
    }

    void ActiveHintObj(bool active)
    {
        TigerCtrl.ShowGameObject(gameObject, active, 10000);
    }
}
