using UnityEngine;

/// <summary>
/// G04 bonus: the point label of a bank; LostScore's label (Point, ShowPoint, HidePoint) that can
/// also be dimmed, like the bank's ghost, for the banks the player did not open.
/// </summary>
public class BankScore : LostScore
{
    public Color DarkColor = new Color(0.5f, 0.5f, 0.5f, 1f);

    public void Dark()
    {
        _ScoreLable.color = DarkColor;
    }
}
