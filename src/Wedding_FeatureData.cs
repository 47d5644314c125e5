/*
 * Singleton holding position lists, scale lists and a default symbol scale for the wedding feature
 * code; SYMBOL_WHEEL_POS is indexed by reel column and SYMBOL_DEF_SCALE sizes the symbol board.
 */
using System.Collections.Generic;
using UnityEngine;

public class Wedding_FeatureData : MonoSingleton<Wedding_FeatureData>
{
    public List<Vector3> SYMBOL_WHEEL_POS = new List<Vector3>();
    public List<Vector3> BIGWILD_PORTRAIT_POS = new List<Vector3>();
    public List<Vector3> BIGWILD_WORD_POS = new List<Vector3>();
    public List<Vector3> BIGWILD_WORD_SCALE = new List<Vector3>();
    public List<Vector3> FLASH_SCALE = new List<Vector3>();

    public Vector3 SYMBOL_DEF_SCALE;
}
