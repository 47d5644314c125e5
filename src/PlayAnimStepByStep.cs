/*
 * Shows effect objects one after another. Play starts one delayed activation per ActiveObject,
 * Stop cancels pending activations and hides the objects, and Reset also rewinds the animations
 * and restarts the particles and sprite animations. isPlaying reports true while any animation,
 * particle system or sprite animation runs, and also while any ActiveObject is active.
 */
using UnityEngine;
using System.Collections;

public class PlayAnimStepByStep : MonoBehaviour
{
    // Wait Time
    public float[] fWaitTimeAry;

    // Object Animation Array
    public Animation[] AnimAry;

    // UI Sprite Animation Array
    public UISpriteAnimationPlus[] UISpriteAry;

    // Particle System Array
    public ParticleSystem[] ParticleAry;

    // Active Object Array
    public GameObject[] ActiveObject;



    #region --- for test ---

    // Debug Windows Object
    private Rect windowRect = new Rect(200, 100, 200, 300);
    private static bool OpenDebugWindow = false;

    // Start Function
    void Start()
    {
        // Objects start hidden so that Play can reveal them.
        for (int i = 0; i < ActiveObject.Length; i++)
        {
            ActiveObject[i].SetActive(false);
        }
    }

    // Update Function
    void Update()
    {
    }

    // Draw GUI Window
    void OnGUI()
    {
    }

    // GUI Detail Function
    void DebugWindow(int windowID)
    {
    }

    #endregion

    // Check Animation Is Playing Or Not
    public bool isPlaying
    {
        get
        {
            // Returns at the first running item. Objects that Play activated stay active, so this
            // stays true until Stop or Reset hides them.
            for (int i = 0; i < AnimAry.Length; i++)
            {
                if (AnimAry[i].isPlaying)
                {
                    return true;
                }
            }

            for (int i = 0; i < ActiveObject.Length; i++)
            {
                if (ActiveObject[i].activeSelf)
                {
                    return true;
                }
            }

            for (int i = 0; i < ParticleAry.Length; i++)
            {
                if (ParticleAry[i].GetComponent<ParticleSystem>().isPlaying)
                {
                    return true;
                }
            }

            for (int i = 0; i < UISpriteAry.Length; i++)
            {
                if (UISpriteAry[i].isPlaying)
                {
                    return true;
                }
            }

            return false;
        }
    }

    // Play Animation
    public void Play()
    {
        // fWaitTimeAry needs at least as many entries as ActiveObject. All delays count from this
        // call and do not add up: waits of 0.5 and 1.0 show the second object 0.5 seconds after
        // the first.
        for (int i = 0; i < ActiveObject.Length; i++)
        {
            StartCoroutine(Active(fWaitTimeAry[i], i));
        }
    }

    // Stop Animation
    public void Stop()
    {
        // Cancelling every coroutine on this component drops activations that have not fired yet,
        // so those objects stay hidden.
        StopAllCoroutines();

        for (int i = 0; i < ActiveObject.Length; i++)
        {
            ActiveObject[i].SetActive(false);
        }
    }

    // Execute Step By Step
    IEnumerator Active(float fTime, int i)
    {
        yield return new WaitForSeconds(fTime);

        ActiveObject[i].SetActive(true);
    }

    // Reset Animation
    public void Reset()
    {
        StopAllCoroutines();

        for (int i = 0; i < AnimAry.Length; i++)
        {
            // Rewind returns each clip to its start before the component is enabled again.
            AnimAry[i].Rewind();
            AnimAry[i].enabled = true;
        }

        for (int i = 0; i < ActiveObject.Length; i++)
        {
            ActiveObject[i].SetActive(false);
        }

        for (int i = 0; i < ParticleAry.Length; i++)
        {
            // Stop and Clear remove the particles already alive, so Play restarts from an empty
            // system.
            ParticleAry[i].GetComponent<ParticleSystem>().Stop();
            ParticleAry[i].GetComponent<ParticleSystem>().Clear();

            ParticleAry[i].GetComponent<ParticleSystem>().Play();
        }

        for (int i = 0; i < UISpriteAry.Length; i++)
        {
            // Sprite animations are reset to their start and then played again right away.
            UISpriteAry[i].ResetSpriteAnim();
            UISpriteAry[i].PlaySpriteAnim();
        }
    }
}
