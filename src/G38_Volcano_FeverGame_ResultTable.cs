using UnityEngine;

/// <summary>
/// G38 fever: marks the fever result table object; G38_Volcano_FeverGame looks it up when the
/// fever starts.
/// </summary>
public class G38_Volcano_FeverGame_ResultTable : MonoBehaviour
{
}
