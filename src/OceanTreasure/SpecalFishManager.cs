/*
 * Picks the sprite for ComingImge from Lang according to the current language code, then resizes
 * the image to that sprite's native size.
 */
using UnityEngine;
using UnityEngine.UI;


namespace OceanTreasure
{
    public class SpecalFishManager : MonoBehaviour
    {
        [SerializeField] public GameObject[] SpecalFishObj;
        [SerializeField] public Sprite[] Lang;
        [SerializeField] public Image ComingImge;


        public void init()
        {
            // Lang must hold at least three sprites: index 0 for CHT, 1 for CHS and 2 for any
            // other language.
            if (LanguageManager.Instance.GetLanguage() == "CHT")
            {
                ComingImge.sprite = Lang[0];
            }
            else if (LanguageManager.Instance.GetLanguage() == "CHS")
            {
                ComingImge.sprite = Lang[1];
            } 
            else
            {
                ComingImge.sprite = Lang[2];
            } 
            ComingImge.SetNativeSize(); 
        }
    }
}
