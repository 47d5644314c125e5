/*
 * Holds the light and normal sprite changers of one special-symbol overlay on the free-spin wheel.
 */
using UnityEngine;

public class AladdinFreeSpinSymbolChange : MonoBehaviour 
{
    public NGUISpriteChange m_SpCardLightSymbol;
    public NGUISpriteChange m_SpCardNormalSymbol;
    
    void Start ()
    {
        
    }
	
	void Update ()
    {
	
	}
}
