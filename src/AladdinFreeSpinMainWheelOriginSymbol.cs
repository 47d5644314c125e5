/*
 * Holds the two sprite changers of one origin-symbol overlay, which the free-spin manager swaps
 * and shows.
 */
using UnityEngine;

public class AladdinFreeSpinMainWheelOriginSymbol : MonoBehaviour {

    public NGUISpriteChange m_SpCardLightSymbol;
    public NGUISpriteChange m_SpCardNormalSymbol;

    void Start ()
    {
        
    }
	
	void Update ()
    {
	
	}
}
