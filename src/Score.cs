using UnityEngine;

/// <summary>
/// G01 bonus: the point label of a painting; LostScore's label plus a dimmed display for the
/// paintings the player did not pick.
/// </summary>
public class Score : LostScore
{
    public Color DarkColor = new Color(0.5f, 0.5f, 0.5f, 1f);

    public void ShowDrakPoint()
    {
        if (Point < 0)
            return;
        _ScoreLable.enabled = true;
        _ScoreLable.text = Point.ToString();
        _ScoreLable.color = DarkColor;
    }
}
