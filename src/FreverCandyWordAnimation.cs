using UnityEngine;

public class FreverCandyWordAnimation : MonoBehaviour
{
	// Use this for initialization
	void Start()
	{

	}

	// Update is called once per frame
	void Update()
	{
	}
	/// <summary>
	/// 动画的结束
	/// </summary>
	private void wordAnimationLater()
	{
		CandyShopFeverGame.Instance.wordEffectLater();
	}
}
