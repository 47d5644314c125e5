using System.Collections.Generic;

/// <summary>
/// The shared asset names of each slot theme: the lobby's and the main games' common set, and each theme's main
/// and bonus set, by index (AssetManagerData hands them in once). Enable tells whether the manager still takes
/// names.
/// </summary>
public class AssetManager
{
    private static AssetManager s_Instance;

    public static AssetManager Instance
    {
        get
        {
            if (s_Instance == null) s_Instance = new AssetManager();
            return s_Instance;
        }
    }

    public bool Enable = true;

    private Dictionary<int, List<string>> m_MainMaterialNames = new Dictionary<int, List<string>>();
    private Dictionary<int, List<string>> m_BonusMaterialNames = new Dictionary<int, List<string>>();
    private Dictionary<int, List<string>> m_CommonMaterialNames = new Dictionary<int, List<string>>();

    public void SetMainMaterialName(int iIndex, List<string> names) { Set(m_MainMaterialNames, iIndex, names); }
    public void SetBonusMaterialName(int iIndex, List<string> names) { Set(m_BonusMaterialNames, iIndex, names); }
    public void SetCommonMaterialName(int iIndex, List<string> names) { Set(m_CommonMaterialNames, iIndex, names); }

    void Set(Dictionary<int, List<string>> table, int iIndex, List<string> names)
    {
        if (!Enable) return;
        table[iIndex] = names == null ? new List<string>() : new List<string>(names);
    }
}
