/*
 * Holds a wild animation that is hidden at load; PlayWildAnim restarts it by disabling, resetting
 * and re-enabling it.
 */
using UnityEngine;

public class G34_FeatureWild : MonoBehaviour {

    public UISpriteAnimationPlus _AnimPlus;

	void Awake ()
    {
        gameObject.SetActive(false);
        _AnimPlus.enabled = false;	
	}

    public void PlayWildAnim()
    {
        _AnimPlus.enabled = false;
        _AnimPlus.Reset();
        _AnimPlus.enabled = true;
    }
}
