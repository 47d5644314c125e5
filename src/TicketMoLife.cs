/*
 * Tracks remaining lives against a cap and shows or hides the label and optional sprite among its
 * children; a cap of zero or less means lives never run out.
 */
using UnityEngine;

public class TicketMoLife : MonoBehaviour
{
    public int MaxLife = 1;
    private int _nRemainLife;

    public int RemainLife { get { return _nRemainLife; } }
    /// <summary>
    /// Counts as visible when the label or the first child sprite, if any, is enabled; a
    /// UILabelPlus child must exist.
    /// </summary>
    public bool Visible
    {
        get
        {
            bool b = false;
            if(gameObject.GetComponentInChildren<UISprite>())
            {
                b = gameObject.GetComponentInChildren<UISprite>().enabled;
            }
            return gameObject.GetComponentInChildren<UILabelPlus>().enabled || b;
        }
        set
        {
            gameObject.GetComponentInChildren<UILabelPlus>().enabled = value;
            if(gameObject.GetComponentInChildren<UISprite>())
            {
                gameObject.GetComponentInChildren<UISprite>().enabled = value;
            }
        }
   }

    // show是顯示最後一種狀態
    public void Show()
    {
        Refresh();
        Visible = true;
    }
    // hide↓將本物件隱藏
    public void Hide()
    {
        Visible = false;
    }
    public void Reset()
    {
        _nRemainLife = MaxLife;
        Refresh();
    }
    public void DecLife()
    {
        DecLife(1);
    }
    public void DecLife(int n)
    {
        // Negative amounts are ignored and an empty counter stays at zero. A larger amount is
        // clamped, so 3 lives minus 5 leaves 0.
        if(n < 0 || _nRemainLife <= 0)
        {
            return;
        }
        // 扣太多時.最多扣到零
        if(n > _nRemainLife)
        {
            n = _nRemainLife;
        }
        // 扣分不能低於0
        _nRemainLife = _nRemainLife - n;
        Refresh();
    }
    public void SetLife(int n)
    {
        // Negative values are ignored. SetLife(0) empties the counter, after which IsAlive depends
        // only on MaxLife.
        if(n < 0)
        {
            return;
        }
        // 生命上限自動調整
        if(n > MaxLife)
        {
            // Raising the amount above MaxLife raises the cap; the remaining life is then set to
            // the requested amount.
            MaxLife = n;
        }
        _nRemainLife = n;
        Refresh();
    }
    public bool IsAlive()
    {
        // 生命沒有下限,只有扣到0時停止,無限生命時,傳回永遠是真.
        return MaxLife <= 0 || _nRemainLife > 0;
    }

    private void Refresh()
    {
    }
}
