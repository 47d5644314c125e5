/*
 * Activates one entry of AllAct chosen by index, taken from an ActType or ActorType value, and
 * deactivates all the others, scaling the chosen object and switching a shared effect object. Show
 * multiplies the chosen object's scale by its AllScale entry (1 if absent) and turns the effect
 * on; ReduceShow scales it by 0.85 and turns the effect off; Hide deactivates every entry.
 */
using UnityEngine;
using System.Collections.Generic;

public class MoActor : MonoBehaviour
{
	public enum ActType {
		NONE = -1,
		READY,
        WIN,
		LOSE,
		CHANGE,
		EXIT,
	};
	
	public enum ActorType {
		NONE = -1,
       	LADY,	// SCARLETLADY
		VAMPIRE,
		CATWOMAN
	};
	
	public GameObject EffectObj;
	public List<GameObject>	AllAct;
	public List<float> AllScale;
	
	public void Awake()
	{
		HideEffect();
	}

	public void Show()
	{
	    // READY is 0, the same index as LADY, so both select the first entry.
	    Show((int)ActType.READY);
	}

	public void Show(ActType t)
	{
	    Show((int)t);
	}
	
	public void Show(ActorType t)
	{
	    Show((int)t);
	}
	
	public void Show(int t)
	{
	    int	n = 0;
	    foreach (GameObject obj in AllAct)
	    {
			if (n == t)
			{
				float	fScale = (n < AllScale.Count) ? AllScale[n] : 1.0f;
				// This multiplies the current scale, so two Show calls on an entry with scale 1.2
				// give 1.44.
				obj.transform.localScale = new Vector3(obj.transform.localScale.x * fScale, obj.transform.localScale.y * fScale, obj.transform.localScale.z * fScale);
			}
	        // The index advances here; an index outside the list, such as NONE (-1), deactivates
	        // every entry while the effect still turns on.
	        obj.SetActiveRecursively(n++ == t);
	    }

		ShowEffect();
	}

	public void ReduceShow()
	{
	    ReduceShow((int)ActType.READY);
	}

	public void ReduceShow(ActType t)
	{
	    ReduceShow((int)t);
	}
	
	public void ReduceShow(ActorType t)
	{
	    ReduceShow((int)t);
	}
	
	public void ReduceShow(int t)
	{
	    int	n = 0;
	    foreach (GameObject obj in AllAct)
	    {
			if (n == t)
			{
				obj.transform.localScale = new Vector3(obj.transform.localScale.x * 0.85f, obj.transform.localScale.y * 0.85f, obj.transform.localScale.z * 0.85f);
			}
	        obj.SetActiveRecursively(n++ == t);
	    }

		HideEffect();
	}

	public void Hide()
	{
	    foreach (GameObject obj in AllAct)
	    {
	        obj.SetActiveRecursively(false);
	    }
	}
	
	public void ShowEffect()
	{
		if (EffectObj) EffectObj.SetActiveRecursively(true);
	}
	
	public void HideEffect()
	{
		if (EffectObj) EffectObj.SetActiveRecursively(false);
	}
}
