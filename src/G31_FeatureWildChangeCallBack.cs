/*
 * Passes the end of a wild change animation to G31_FeatureGameHost, which advances only on the
 * first such call per round.
 */
using UnityEngine;

public class G31_FeatureWildChangeCallBack : MonoBehaviour
{
    void Start()
    {

    }

    void Update()
    {

    }

    /// <summary>
    /// 狗標地雷轉成Wild後CallBack
    /// </summary>
    public void WildIntoCallBack()
    {
        Debug.Log("G31 WildIntoCallBack ", Debug.PrintLevel.all);
        G31_FeatureGameHost.Instance.WildSymChangeEndCallBack();
    }

}
