using UnityEngine;

/// <summary>
/// G09 bonus: one pick of a level. Opening it shows its points, or the ghost when it holds none;
/// at the end of the level the picks not opened show what they held, dimmed.
/// </summary>
public class PirateSelect : MonoBehaviour
{
    public PirateGhost _Ghost;
    public PirateScore _Score;

    private bool m_bIsOpen = false;

    public bool IsOpen
    {
        get { return m_bIsOpen; }
    }

    public void OpenAnim()
    {
        m_bIsOpen = true;
        if (_Score != null && _Score.Point > 0)
        {
            _Score.Show(false);
            if (_Ghost != null)
                _Ghost.Hide();
        }
        else if (_Ghost != null)
        {
            _Ghost.Show();
        }
    }

    public void ShowDraken()
    {
        if (_Score != null && _Score.Point > 0)
        {
            _Score.Show(true);
            UILabel label = _Score._ScoreLabel != null ? _Score._ScoreLabel : _Score.GetComponent<UILabel>();
            if (label != null)
                label.color = new Color32(150, 150, 150, 255);
        }
        else if (_Ghost != null)
        {
            _Ghost.ShowDraken();
        }
    }
}
