using DG.Tweening;
using UnityEngine;

/// <summary>
/// Moves one row of the tournament live rank. m_iID is the row's place from the top (1..rows); a
/// roll shifts every row one place, the row leaving one end coming in at the other. Every movement
/// reports its end to TourRankManager (RankMovementEnd), which counts the running ones.
/// </summary>
public class TourRankMovement : MonoBehaviour
{
    public int m_iID;

    /// <summary>The row's name is its place, read back when the rows are sorted into front and back.</summary>
    public void SetRankItemName()
    {
        gameObject.name = m_iID.ToString();
    }

    public void MovementScale(Vector3 scale, float fTime)
    {
        transform.DOScale(scale, fTime).OnComplete(End);
    }

    public void MovementRight(float fDist, float fTime)
    {
        transform.DOLocalMoveX(transform.localPosition.x + fDist, fTime).OnComplete(End);
    }

    public void MovementLeft(float fDist, float fTime)
    {
        transform.DOLocalMoveX(transform.localPosition.x - fDist, fTime).OnComplete(End);
    }

    /// <summary>One place down; the last row comes in at the top.</summary>
    public void MovementDown(float fDist, float fTime)
    {
        Roll(1, -fDist, fTime);
    }

    /// <summary>One place up; the first row comes in at the bottom.</summary>
    public void MovementUp(float fDist, float fTime)
    {
        Roll(-1, fDist, fTime);
    }

    /// <summary>Steps down and back, making way for the player's row passing it.</summary>
    public void ChangeRankDown(float fDist, float fTime)
    {
        Bounce(-fDist, fTime);
    }

    public void ChangeRankUp(float fDist, float fTime)
    {
        Bounce(fDist, fTime);
    }

    private void Roll(int iStep, float fDist, float fTime)
    {
        int iRows = TourRankManager.Instance.m_RankItemList.Count;
        float fY = transform.localPosition.y;
        m_iID += iStep;
        if (m_iID > iRows)
        {
            m_iID = 1;
            fY -= fDist * iRows;
        }
        else if (m_iID < 1)
        {
            m_iID = iRows;
            fY -= fDist * iRows;
        }
        transform.localPosition = new Vector3(transform.localPosition.x, fY, transform.localPosition.z);
        transform.DOLocalMoveY(fY + fDist, fTime).OnComplete(End);
    }

    private void Bounce(float fDist, float fTime)
    {
        float fY = transform.localPosition.y;
        DOTween.Sequence()
            .Append(transform.DOLocalMoveY(fY + fDist, fTime / 2))
            .Append(transform.DOLocalMoveY(fY, fTime / 2))
            .OnComplete(End);
    }

    private void End()
    {
        TourRankManager.Instance.RankMovementEnd();
    }
}
