using UnityEngine;

/// <summary>
/// A player's decoration badge beside the name or picture: shown when the player has decorations,
/// with their number.
/// </summary>
public class SocialDecoratePlayerDecoUI : MonoBehaviour
{
    private const string con_sPrefabPath = "SocialDecoratePlayerDeco";

    public GameObject m_DecorateObj;
    public UILabel m_AmountLabel;

    public void SetPlayerDecorateInfo(int iDecorateAmount, bool bIsShowAmount = true)
    {
        bool bIsShow = iDecorateAmount > 0;
        m_DecorateObj.SetActive(bIsShow);
        m_AmountLabel.text = iDecorateAmount.ToString();
        m_AmountLabel.gameObject.SetActive(bIsShow && bIsShowAmount);
    }

    /// <summary>
    /// Makes a badge under the parent at the local position and scale and sets it.
    /// bDestroyOld: badges made under the parent before are removed first.
    /// </summary>
    public static SocialDecoratePlayerDecoUI sNewPlayerDecoratePrefabAndSetInfo(GameObject parent, Vector3 vecLocalPos, Vector3 vecLocalScale,
        int iDecorateAmount, bool bIsShowAmount, bool bDestroyOld)
    {
        if (bDestroyOld)
        {
            foreach (SocialDecoratePlayerDecoUI old in parent.GetComponentsInChildren<SocialDecoratePlayerDecoUI>(true))
            {
                Destroy(old.gameObject);
            }
        }

        SocialDecoratePlayerDecoUI prefab = Resources.Load<SocialDecoratePlayerDecoUI>(con_sPrefabPath);
        if (prefab == null)
        {
            Debug.LogError("SocialDecoratePlayerDecoUI: no prefab " + con_sPrefabPath);
            return null;
        }

        SocialDecoratePlayerDecoUI deco = Instantiate(prefab) as SocialDecoratePlayerDecoUI;
        deco.transform.parent = parent.transform;
        deco.transform.localPosition = vecLocalPos;
        deco.transform.localScale = vecLocalScale;
        deco.SetPlayerDecorateInfo(iDecorateAmount, bIsShowAmount);
        return deco;
    }
}
