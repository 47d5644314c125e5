using UnityEngine;

public class RobinHoodFire : MonoBehaviour {
	public int m_index = 0;
	// Use this for initialization
	void Awake() {
	}

	void Start() {	
	}
	
	// Update is called once per frame
	void Update() {

	}

	/// <summary>
	/// Reset before play so the fire animation restarts from its first frame even if it already ran
	/// once.
	/// </summary>
	public void PlayFireAnimation() {
		UISpriteAnimationPlus spriteAnim = gameObject.GetComponent<UISpriteAnimationPlus>();
		spriteAnim.Reset();
		spriteAnim.PlaySpriteAnim();
	}
}
