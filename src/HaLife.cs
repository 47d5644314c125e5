/*
 * Tracks remaining lives up to MaxLife and shows them as "x N" on a child label, with an optional
 * child sprite shown or hidden alongside it. The count starts at zero until Reset or SetLife fills
 * it to MaxLife.
 */
using UnityEngine;

public class HaLife : MonoBehaviour
{
    public int		MaxLife = 1;
    int				_nRemainLife;

    public int RemainLife
	{
		get { return _nRemainLife; }
	}

    public bool Visible
	{
        get {
			bool	bItemVisible = false;
			if (GetComponentInChildren<UISprite>()) {
				bItemVisible = GetComponentInChildren<UISprite>().enabled;
			}
			// Counts as visible if either the label or the sprite is enabled.
			return GetComponentInChildren<UILabelPlus>().enabled || bItemVisible;
		}

        set {
			GetComponentInChildren<UILabelPlus>().enabled = value;
			if (GetComponentInChildren<UISprite>()) {
				GetComponentInChildren<UISprite>().enabled = value;
			}
		}
	}

    public void Show()
    {
        Refresh();
        Visible = true;
    }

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

	public void DecLife(int n) {
        // Negative amounts and an already empty count are ignored; larger amounts are clamped, so
        // 5 with 2 left gives 0.
        if (n < 0 || _nRemainLife <= 0) return;
		if (n > _nRemainLife) {
			n = _nRemainLife;
		}
		
        _nRemainLife -= n;
        Refresh();
    }

    public void SetLife(int n)
    {
        if (n < 0) return;
		// MaxLife is only ever raised here; Reset then refills to MaxLife, so SetLife(1) with
		// MaxLife 3 gives 3 lives.
		if (n > MaxLife) {
			MaxLife = n;
		}
		
        Reset();
    }

    void Refresh()
    {
        GetComponentInChildren<UILabelPlus>().text = "x " + _nRemainLife;
    }
}
