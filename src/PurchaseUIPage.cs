using UnityEngine;

/// <summary>
/// One page of the store window (coin and gem lists, weekly pass): PurchaseUICtrl shows the page
/// of the open tab and hands it the product list.
/// </summary>
public abstract class PurchaseUIPage : MonoBehaviour
{
    public abstract void Init();

    public abstract void Reset();

    /// <summary>
    /// Fills the page from the list of that type; false when there is nothing to show.
    /// </summary>
    public abstract bool Set(ProductInfo.Type Type, object Data);

    public virtual void SetBackground(bool Enabled)
    {
    }

    public void Show()
    {
        gameObject.SetActive(true);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }
}
