/*
 * Plays the dragon's defeat sound and restarts its Animation to run once; deathLater runs the
 * callback set through actionDeathLater, if one has been assigned.
 */
using UnityEngine;

public class DragonDeath : MonoBehaviour
{
	public delegate void ActionDragonDeathLater();

	private ActionDragonDeathLater m_action;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public ActionDragonDeathLater actionDeathLater{
		set{m_action = value;}
	}

	void deathLater()
	{
		if(m_action != null)
			m_action();
	}



	public void playDeath()
	{
		AudioManager.Instance.PlaySound((int)AudioSystem.SOUND_2D.DRAGON_LOSE);
		Animation ani = gameObject.GetComponent<Animation>();
		ani.Stop();
		ani.wrapMode = WrapMode.Once;
		ani.Play();
	}
}
