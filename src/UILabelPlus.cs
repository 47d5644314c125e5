using UnityEngine;

/// <summary>
/// The game's label: an NGUI label.
/// </summary>
public class UILabelPlus : UILabel
{
}
