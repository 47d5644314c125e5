/*
 * Shows lives or HP as icons in one sprite list, with two opposite display rules. In Reset,
 * DecLife and SetLife a shown icon marks a lost life, while in SetHP and DecHP a shown icon marks
 * one still held. RemainLife is stored apart from the icons and is set directly by SetLife, SetHP
 * and EndLife.
 */
using UnityEngine;
using System.Collections.Generic;


public class Life : MonoBehaviour {
    public List<GameObject> _AllLifeObj;
    private int _nRemainLife;
    public int RemainLife {
        get { return _nRemainLife;}
    }
    public int MaxLife {
        get { return _AllLifeObj.Count;}
    }

    void Awake() {
        Reset();        
    }

    public void Reset() {
        // Hides every icon, so RemainLife ends up equal to the icon count.
        _nRemainLife = 0;
        foreach (GameObject go in _AllLifeObj) {
            go.GetComponent<UISprite>().enabled = false;
            _nRemainLife++;
        }
    }

    public void DecLife() {
        if(RemainLife <= 0) return;

        foreach (GameObject go in _AllLifeObj) {
            // The first hidden icon in list order becomes the next one shown as lost.
            if(!(go.GetComponent<UISprite>().enabled)) {
                go.GetComponent<UISprite>().enabled = true;
                _nRemainLife--;
                break;
            }
        }
    }

    public void SetLife(int value) {
        _nRemainLife = value;
        Debug.Log("s_Life : " + _nRemainLife);
        for (int i = 0; i < _AllLifeObj.Count; i++) {
            // The first Count minus value icons show; e.g. with 5 icons and value 3, indices 0 and
            // 1 show and 2 to 4 hide.
            _AllLifeObj[i].GetComponent<UISprite>().enabled = ((_AllLifeObj.Count - i) > _nRemainLife);
        }
    }

    public void EndLife() {
        // Only the count changes; the icons keep their current state.
        _nRemainLife = 0;
    }

    public void SetHP(int value) {
        _nRemainLife = value;
        for(int i = 0; i < _AllLifeObj.Count; i++) {
            // The last value icons show; e.g. with 5 icons and value 3, indices 2 to 4 show.
            _AllLifeObj[i].GetComponent<UISprite>().enabled = ((_AllLifeObj.Count - i) <= _nRemainLife);
        }
    }

    public void DecHP() {
        if(RemainLife <= 0) return;

        foreach (GameObject go in _AllLifeObj) {
            // Hides the first shown icon, which under SetHP's layout is the lowest-index one.
            if(go.GetComponent<UISprite>().enabled) {
                go.GetComponent<UISprite>().enabled = false;
                _nRemainLife--;
                break;
            }
        }
    }
}
