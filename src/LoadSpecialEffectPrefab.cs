/*
 * Loads the special-effects prefab from Resources in Awake and parents the clone under this
 * object. Then in Start it hides a dark-screen blocker and turns off the effect root objects. If
 * no blocker was assigned, it looks for one by child path under the parent container.
 */
using UnityEngine;

public class LoadSpecialEffectPrefab : MonoBehaviour {
    public GameObject	DarkScreenObj;
    public GameObject	Panel10;
    public GameObject	MainGameHost;

    string	m_sSpecialEffectPrefab = "SpecialEffects";

    void Awake() {
        CloneSpecialEffects();
    }

	// Use this for initialization
	void Start () {
        DarkScreenSetActive(false);
        // This runs in Start, after the clone from Awake exists, so the EffectManager found here
        // can be the one inside that clone.
        if(gameObject.GetComponentInChildren<EffectManager>() != null)	{
            gameObject.GetComponentInChildren<EffectManager>().ActiveRootObjs(false);
        }
	}

    void	CloneSpecialEffects() {
        GameObject	prefab = Resources.Load(m_sSpecialEffectPrefab) as GameObject;
        GameObject	go = (GameObject) Instantiate(prefab);
        go.transform.parent = gameObject.transform;
        go.transform.localScale = new Vector3(1f, 1f, 1f);
        go.transform.localPosition = new Vector3(0, 0, -1000);
    }
    void DarkScreenSetActive(bool m_bSetActive = false)
    {
        // The lookup runs only when no blocker was assigned. A blocker it finds is stored in
        // DarkScreenObj, so later calls skip the search.
        if (DarkScreenObj == null)
        {
            GameObject MainUIContainer = this.gameObject.transform.parent.gameObject;
            if( MainUIContainer == null)	{
                Debug.LogWarning("DarkScreen = null");
                return;
            }

            if (MainUIContainer.transform.FindChild("Panel 11 (special effect static)") != null)                
            {
                if (MainUIContainer.transform.FindChild("Panel 11 (special effect static)").gameObject.transform.FindChild("DarkScreenBlocker") != null)
                {
                    DarkScreenObj = MainUIContainer.transform.FindChild("Panel 11 (special effect static)").gameObject.transform.FindChild("DarkScreenBlocker").gameObject;
                }  
            }
        }

		// If neither the assignment nor the lookup produced a blocker, the call does nothing.
		if( DarkScreenObj != null ) {
            DarkScreenObj.SetActive(m_bSetActive);
        }
    }

    public	string	GetPrefabName()
    {
        return m_sSpecialEffectPrefab;
    }
}
