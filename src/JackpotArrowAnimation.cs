/*
 * Restarts its children on a cycle by counting frame time through a playing span, then a relax
 * span, and then switching every child off and on again. With the defaults, the restart comes
 * about every 6.01 seconds, and the loop runs while IsPlaying is true.
 */
using UnityEngine;
using System.Collections;

public class JackpotArrowAnimation : MonoBehaviour {

    public float PlayingTime = 3.01f; //每 3.01 秒自己動一次

    public float RelaxTime = 3; //多少秒秒動一次

    [System.NonSerialized]
    public bool IsPlaying = false;

    void Start()
    {
        IsPlaying = true;
        StartCoroutine(_DoRunTweenLoop());
    }

    void OnDestroy()
    {
        // Clearing the flag ends the while loop at its next check.
        IsPlaying = false;
        StopCoroutine(_DoRunTweenLoop());
    }

    void Update()
    {

    }

    private IEnumerator _DoRunTweenLoop()
    {
        float _Timer = 0;
        int _Status = 0; //0 = Playing, 1 = Relax

        while (IsPlaying)
        {
            yield return new WaitForEndOfFrame();
            // Time is added once per frame, after the frame ends, so each span ends on the first
            // frame that reaches it.
            _Timer += Time.deltaTime;

            if (_Status == 0)
            {
                if (_Timer >= PlayingTime)
                {
                    _Timer = 0;
                    _Status = 1;
                }
            }
            else if (_Status == 1)
            {
                if (_Timer >= RelaxTime)
                {
                    _Timer = 0;
                    _Status = 0;
                    // Turning the children off and back on in the same frame lets their components
                    // run their enable logic again.
                    SetChildrenActive(false);
                    SetChildrenActive(true);
                }
            }
        }
    }

    private void SetChildrenActive(bool IsActive)
    {
        foreach (Transform _Child in this.transform)
        {
            _Child.gameObject.SetActive(IsActive);
        }
    }
}
