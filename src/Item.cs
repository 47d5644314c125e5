/*
 * Shows, hides and tints an item's sprites. An item either has a UISprite of its own or shows one
 * sprite chosen from AllType by index, and AllItem sprites are always switched on or off together
 * with it.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Item.
/// </summary>
public class Item : MonoBehaviour
{
	public List<UISprite> AllType;
	public List<UISprite> AllItem;
	public GameObject _EffectObj = null;
	
	public bool Show(int nType)
	{
		return Show(nType, false);
	}
	/// <summary>
	/// With bEffect, the optional effect animation is reset and restarted. Returns true when the
	/// object has its own UISprite, leaving AllType untouched; otherwise only the AllType entry at
	/// position nType is enabled, so an out-of-range nType hides them all.
	/// </summary>
	public bool Show(int nType, bool bEffect)
	{
		if (bEffect && _EffectObj != null && _EffectObj.GetComponent<UISprite>())
		{
			_EffectObj.GetComponent<UISprite>().enabled = true;
			UISpriteAnimationPlus spa = _EffectObj.GetComponent<UISpriteAnimationPlus>();
			if (spa)
			{
				spa.enabled = false;
				spa.Reset();
				spa.enabled = true;
			}
		}
		foreach(UISprite spr in AllItem)
			spr.enabled = true;

		if (GetComponent<UISprite>())
		{
			GetComponent<UISprite>().enabled = true;
			return true;
		}

		int i = 0;
		foreach(UISprite spr in AllType)
			spr.enabled = (i++ == nType);

		return false;
	}
	public void Hide()
	{
		if (_EffectObj != null && _EffectObj.GetComponent<UISprite>())
		{
			_EffectObj.GetComponent<UISprite>().enabled = false;
			UISpriteAnimationPlus spa = _EffectObj.GetComponent<UISpriteAnimationPlus>();
			if (spa)
			{
				spa.enabled = false;
			}
		}
		foreach(UISprite spr in AllItem)
			spr.enabled = false;
		
		if (GetComponent<UISprite>())
		{
			GetComponent<UISprite>().enabled = false;
			return;
		}
		
		foreach(UISprite spr in AllType)
			spr.enabled = false;
	}

	/// <summary>
	/// Tints the object's own sprite and every AllType sprite; AllItem sprites keep their colour.
	/// </summary>
	public void SetColor(Color32 c)
	{
		if (GetComponent<UISprite>())
		{
			GetComponent<UISprite>().color = c;
		}
		foreach(UISprite spr in AllType)
			spr.color = c;
	}
}
