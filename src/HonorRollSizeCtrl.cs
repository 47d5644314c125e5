/*
 * Chooses a size profile from the screen shape and uses it to lay out the honor roll's background,
 * title and three equal winner boxes. Awake picks the profile and publishes Instance.
 * SetHonorRollSize computes the box width that SetWinnerListSize and SetWinnerNameSize use, so it
 * has to run before them (the width is 0 until then). The list and item scripts reach this class
 * through Instance and skip sizing when it is null.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Per-profile layout values, filled in the Inspector for each of the three screen profiles.
/// </summary>
[Serializable]
public class HonorRollSizeData
{
    public Vector3 m_RankTitleScale;
    
    public int m_TitleBackgroundWidth;
    
    public float m_WinnerListPostionX;
    
    public Vector3 m_WinnerBoxScale;
    
    public int m_WinnerNameFontSize;
}

public class HonorRollSizeCtrl : MonoBehaviour
{
    public static HonorRollSizeCtrl Instance;

    [Header("------4:3 Size Data-------")]
    public HonorRollSizeData m_HonorRollSizeData_4_3;

    [Header("------16:9 Size Data-------")]
    public HonorRollSizeData m_HonorRollSizeData_16_9;

    [Header("------Other Size Data-----")]
    public HonorRollSizeData m_HonorRollSizeData_Other;

    [Header("------Controlling Object------")]
    public Transform m_HonorRollBarTransform;

    public UIWidget m_BackgroundWidget;

    public UIWidget m_TitleBackgroundWidget;

    public UIRoot m_Root;

    [HideInInspector]
    public ScreenSizeType m_ScreenSize;

    private int m_iBackgroundWidth;

    private int m_iWinnerBoxWidth;

    private HonorRollSizeData m_NowData;

     private void Awake()
    {
        if (BaseFunc.IsPadScale)
        {
            m_NowData = m_HonorRollSizeData_4_3;
            m_ScreenSize = ScreenSizeType.Size_4_3;
        }
        else if ((float)Screen.width / (float)Screen.height  > 1.7f)
        {
            m_NowData = m_HonorRollSizeData_16_9;
            m_ScreenSize = ScreenSizeType.Size_16_9;
        }
        else
        {
            m_NowData = m_HonorRollSizeData_Other;
            m_ScreenSize = ScreenSizeType.Size_Other;
        }
        
        Instance = this;
    }

    public void SetHonorRollSize()
    {
        
        if (m_Root == null)
        {
            Debug.LogError("The Root NO Ref in the Object!!");
        }

        // Converts screen width into UI units at the root's fixed height; for example, 1920x1080
        // with manualHeight 720 gives 1280.
        int width = Screen.width * m_Root.manualHeight / Screen.height ;

        m_iBackgroundWidth = width - (int) m_HonorRollBarTransform.localPosition.x;

        m_BackgroundWidget.width = m_iBackgroundWidth;

        m_TitleBackgroundWidget.width = m_NowData.m_TitleBackgroundWidth;

        // Splits the space right of the winner list start into three boxes with integer division:
        // background 1180 and list x 200 give (1180-200-5)/3 = 325.
        m_iWinnerBoxWidth = (m_BackgroundWidget.width - (int)(m_NowData.m_WinnerListPostionX) - 5) / 3;
    }

    public void SetWinnerListSize(ref List<GameObject> obj)
    {
        // obj[0] is the title; it is scaled so its widget width equals the title background width
        // minus 20 and then centred in that background.
        float scale = (float)(m_NowData.m_TitleBackgroundWidth - 20)/(float)obj[0].GetComponent<UIWidget>().width;

        obj[0].transform.localScale = new Vector3(scale, scale);
        obj[0].transform.localPosition = new Vector3(m_NowData.m_TitleBackgroundWidth/2, obj[0].transform.localPosition.y);

        for (int i = 1; i < obj.Count; i++)
        {
            obj[i].GetComponent<BoxCollider>().size = new Vector3(m_iWinnerBoxWidth, obj[i].GetComponent<BoxCollider>().size.y);

            obj[i].GetComponent<BoxCollider>().center = new Vector3(m_iWinnerBoxWidth/2, 0f);

            obj[i].transform.localScale = m_NowData.m_WinnerBoxScale;

            // Winner boxes sit side by side from m_WinnerListPostionX, each with a collider sized
            // to the box and centred at half its width.
            obj[i].transform.localPosition = new Vector3((i-1) * m_iWinnerBoxWidth + m_NowData.m_WinnerListPostionX, 0f);
            
            obj[i].GetComponent<HonorWinnerItem>().m_UserNameLabel.fontSize = m_NowData.m_WinnerNameFontSize;
            obj[i].GetComponent<HonorWinnerItem>().m_UserNameEndLabel.fontSize = m_NowData.m_WinnerNameFontSize;
        }
    }

    public void SetWinnerNameSize(ref UILabelPlus Obj)
    {    
        // Divides the box width by the box x scale to get the box's local units, then subtracts
        // the label's offset: 325 / 0.5 - 100 gives 550.
        float tempWidth = (float)m_iWinnerBoxWidth / m_NowData.m_WinnerBoxScale.x - Obj.transform.localPosition.x;

        Obj.width = (int)tempWidth;
    }

    private void Destroy()
    {
        Instance = null;
    }
}
