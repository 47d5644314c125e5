/*
 * Shows the ghost image on a card, either at once or with a 1.5 s fade-in whose finish is reported
 * to Main.
 */
using UnityEngine;

[RequireComponent (typeof(TweenAlpha))]
public class Ghost : MonoBehaviour {
    void Awake() {
        TweenAlpha twa = GetComponent<TweenAlpha>();
        // Main.Instance must exist by this Awake; each finished fade calls Main's OnDisplay by
        // name.
        twa.eventReceiver = Main.Instance.gameObject;
   		twa.callWhenFinished = "OnDisplay";
    }

    void Update() {
    }

    public void ShowGhost(bool bDirect = true) {
        Debug.Log("========== Show Ghost =============");
        GetComponent<UISprite>().enabled = true;
        TweenAlpha twa = GetComponent<TweenAlpha>();
        twa.enabled = false;

        // The direct path shows the sprite with the tween stopped, so OnDisplay is not called.
        if(bDirect) return;

        twa.from = 0f;
        twa.to = 1f;
        twa.duration = 1.5f;
        twa.enabled = true;
    }

    public void HideGhost() {
        GetComponent<UISprite>().enabled = false;
    }
}
