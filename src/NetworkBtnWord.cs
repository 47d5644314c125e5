/*
 * Toggles or sets the static GameManager.m_bIsNetworkMode flag. Start disables the component when
 * no target label is assigned, but the public methods still run when they are called.
 */
using UnityEngine;

public class NetworkBtnWord : MonoBehaviour 
{
    public UILabel targetUI;
    protected GameManager gameManager;
    public NetworkForDownload netDownload;

    private void Start()
    {
        if (targetUI != null)
        {
            gameManager = GameManager.Instance;
        }
        else
        {
            enabled = false;
        }
    }

    public void SetOnOff()
    {
        SetOnOff(!GameManager.m_bIsNetworkMode);
    }

    public void SetOnOff(bool bIsNetmode)
    {
        GameManager.m_bIsNetworkMode = bIsNetmode;
    }
}
