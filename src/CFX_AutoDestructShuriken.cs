/*
 * Every half second after the object is enabled, this checks whether the attached particle system
 * or any of its children still has live particles. Once none remain, it deactivates or destroys
 * the game object and stops checking.
 */
using UnityEngine;
using System.Collections;
 
[RequireComponent(typeof(ParticleSystem))]
public class CFX_AutoDestructShuriken : MonoBehaviour
{
    public bool OnlyDeactivate;
 
    private void OnEnable()
    {
        // Started by name on every enable, so an object that was deactivated and then re-enabled
        // starts polling again.
        StartCoroutine("CheckIfAlive");
    }
    
    private IEnumerator CheckIfAlive ()
    {
        while(true) 
        {
            yield return new WaitForSeconds(0.5f);

            if (!GetComponent<ParticleSystem>().IsAlive(true))
            {
                if(OnlyDeactivate)
                {
                    this.gameObject.SetActive(false);      
                }
                else
                    GameObject.Destroy(this.gameObject);
                
                break;
            }
        }
    }
}
