using UnityEngine;

/// <summary>Frees the memory of what the previous scene loaded before the next game loads.</summary>
public class AssetMachine
{
    private static AssetMachine _instance = new AssetMachine();
    public static AssetMachine Instance
    {
        get { return _instance; }
    }

    public void UnloadResourceWhenLoadGame()
    {
        Resources.UnloadUnusedAssets();
        System.GC.Collect();
    }
}
