/*
 * Handles a fish's death: Kill sets "isKilled" on every child Animator, then disables this
 * object's Collider2D so the fish stops taking part in 2D collisions.
 */
using UnityEngine;

public class FishBehavior : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    private void Kill()
    {
        DeadAnimation();
        DisableCollider();
    }

    private void DeadAnimation()
    {
        Animator[] AnimList = transform.GetComponentsInChildren<Animator>();

        for (int i = 0; i < AnimList.Length; ++i)
        {
            AnimList[i].SetBool("isKilled", true);
        }
    }

    private void DisableCollider()
    {
        GetComponent<Collider2D>().enabled = false;
    }

}
