/*
 * Test button that asks GameManager to load the named default asset bundle. Start subscribes to
 * the load-complete event, and the handler prints the file name and bundle, then instantiates the
 * bundle's main asset at the origin.
 */
using UnityEngine;
using DG.Tweening;
using System;

public class TestLoadDefaultAsset : MonoBehaviour
{
    public string AssetName = "Res001";
    public Rect ButtonRegion = new Rect(0, 0, 200, 100);

    private void HandleLoadAssetBundleCompleteEvent(object sender, EventArgs e)
    {
        GameManager.AssetBundleArgs args = (e as GameManager.AssetBundleArgs);
        print("loaded fileName: " + args.FileName);
        print("loaded AssetName: " + args.AssetBundle);

        // Completion events from other loader types are only printed and are not instantiated.
        if (args.LoaderType == AssetBundleLoader.AssetTypes.Default)
        {
            GameObject b = Instantiate(args.AssetBundle.mainAsset, Vector3.zero, Quaternion.identity) as GameObject;
        }
    }
    // Use this for initialization
    void Start()
    {
        GameManager.Instance.LoadAssetBundleCompleteEvent += HandleLoadAssetBundleCompleteEvent;
    }
    void OnGUI()
    {
        if (GUI.Button(ButtonRegion, "Load: " + AssetName))
        {
            GameManager.Instance.LoadDefaultAsset(AssetName);
        }
    }
}
