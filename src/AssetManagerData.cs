/*
 * Registers inspector-assigned lists of material names with the AssetManager singleton. Awake
 * builds a table of nine main/bonus list pairs, passes each row under its row index, then
 * registers the lobby and shared main-game lists under common slots 0 and 1. Finally it sets
 * AssetManager.Enable to false.
 */
using System.Collections.Generic;
using UnityEngine;

public class AssetManagerData : MonoBehaviour
{
    public List<string> _Lobby;
    public List<string> _MainGameCommon;

    public List<string> _MagicBrushMain;
    public List<string> _MagicBrushBonus;
    
    public List<string> _TheOceanMain;
    public List<string> _TheOceanBonus;

    public List<string> _FastFoodMain;
    public List<string> _FastFoodBonus;
    
    public List<string> _AnimalMafiaMain;
    public List<string> _AnimalMafiaBonus;
    
    public List<string> _HappyHourMain;
    public List<string> _HappyHourBonus;
    
    public List<string> _MonsterMain;
    public List<string> _MonsterBonus;
    
    public List<string> _WildWestMain;
    public List<string> _WildWestBonus;
    
    public List<string> _EgyptMain;
    public List<string> _EgyptBonus;
    
    public List<string> _PirateMain;
    public List<string> _PirateBonus;
    
    /// <summary>
    /// Static, so it is shared by every instance for the whole process: only the first instance to
    /// wake registers its lists, and later copies return at once with their lists ignored.
    /// </summary>
    static bool isInit = false;

    void Awake()
    {
        if (isInit)
        {
            return;
        }

        isInit = true;
        // Row order fixes the index each game's lists are registered under. MagicBrush is row 0
        // and Pirate is row 8, so reordering rows moves a game's materials to another index.
        List<string>[,] bundleMaterialArray =
        {
            {_MagicBrushMain, _MagicBrushBonus},
            {_TheOceanMain, _TheOceanBonus},
            {_FastFoodMain, _FastFoodBonus},
            {_AnimalMafiaMain, _AnimalMafiaBonus},
            {_HappyHourMain, _HappyHourBonus},
            {_MonsterMain, _MonsterBonus},
            {_WildWestMain, _WildWestBonus},
            {_EgyptMain, _EgyptBonus},
            {_PirateMain, _PirateBonus},
        };
        // GetLength(0) counts rows (nine), not total cells (eighteen).
        int length = bundleMaterialArray.GetLength(0);
        for (int i = 0; i < length; i++)
        {
            AssetManager.Instance.SetMainMaterialName(i, bundleMaterialArray[i, 0]);
            AssetManager.Instance.SetBonusMaterialName(i, bundleMaterialArray[i, 1]);
        }

        AssetManager.Instance.SetCommonMaterialName(0, _Lobby);
        AssetManager.Instance.SetCommonMaterialName(1, _MainGameCommon);

        bundleMaterialArray = null;

        Debug.Log("================  AssetManager  ================");
        AssetManager.Instance.Enable = false;
        Debug.Log("Disable AssetManager");
    }
}
