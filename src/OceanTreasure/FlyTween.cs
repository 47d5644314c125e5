/*
 * Flies an item, coin or diamond from a start point to a target with DOTween, growing and then
 * shrinking it on the way. On arrival it hides the image and shows the particle object. Each entry
 * point parents and places the object, builds a path sequence and a parallel scale sequence, and
 * destroys the object 1.5 seconds later.
 */
using System;
using UnityEngine;
using DG.Tweening;

namespace OceanTreasure
{
	/// <summary>
	/// 金幣、發言、獎勵物件飛行動畫
	/// </summary>
	public class FlyTween : MonoBehaviour
	{
		public GameObject mImg;
		public GameObject mParticle;
		public UnityEngine.UI.Image mSprite;
		public Animator mAni;
		Vector3 InitPos;
		Vector3 MovePos;
		
		void myFunction()
		{
			mImg.SetActive(false);
			mParticle.SetActive(true);
		}
		public void SetMoveData(Vector3 initPos, Vector3 movePos, int itemid, Transform parent, float width, float heigh)
		{

			this.InitPos = initPos;
			this.MovePos = movePos;

			GetComponent<RectTransform>().sizeDelta = new Vector2(width, heigh);
			transform.SetParent(parent, false);
			transform.position = initPos;
			
			// The animation and the destroy timer start only in the sprite callback, so nothing
			// moves until the sprite arrives.
			ItemMgr.Instance.GetItemSprite(itemid, getSpriteCB);
		}

		void getSpriteCB(Sprite s)
		{
			mSprite.sprite = s;
			mSprite.gameObject.SetActive(true);
			
			Sequence seq1 = DOTween.Sequence();
			// The first leg dips 10 world units below the start in 0.5 s, and the second leg then
			// eases to the target. Arrival is at 1.0 s, which leaves the particle 0.5 s before the
			// object is destroyed.
			seq1.Append(transform.DOMoveY(InitPos.y-10,0.5f));
			seq1.Append(transform.DOMove(MovePos, 0.5f).OnComplete(myFunction).SetEase(Ease.InOutSine));
			
			Sequence seq2 = DOTween.Sequence();
			seq2.Append(transform.DOScale(2,0.5f));
			seq2.Append(transform.DOScale(0.2f,0.5f));
			Destroy(gameObject,1.5f);
		}
		
		/// <summary>
		/// 金幣、發言
		/// </summary>
		/// <param name="InitPos">初始位置</param>
		/// <param name="MovePos">移動後位置</param>
		public void SetMoveCoin( Vector3 initPos, Vector3 movePos,Transform parent)
		{
			// Reseeds Unity's shared random generator from a fresh Guid hash, which also changes
			// the sequence for every later Random call.
			UnityEngine.Random.seed = Guid.NewGuid().GetHashCode();
			mAni.SetTrigger("Coin");
			transform.SetParent(parent, false);
			transform.position = initPos;
			Sequence seq1 = DOTween.Sequence();
			// The integer Random.Range excludes its maximum, so x shifts by -9 to +10 and y drops
			// by 5 to 9 units; z is set to 0.
			seq1.Append(transform.DOMove(new Vector3(transform.position.x - UnityEngine.Random.Range(-10,10), transform.position.y - UnityEngine.Random.Range(5,10),0 ), 0.8f));
			seq1.Append(transform.DOMove(movePos, 0.5f).OnComplete(myFunction).SetEase(Ease.InOutSine));
			
			Sequence seq2 = DOTween.Sequence();
			seq2.Append(transform.DOScale(1.5f,0.8f));
			seq2.Append(transform.DOScale(0.2f,0.5f));
			Destroy(gameObject,1.5f);
		}
		public void SetMoveDiamond( Vector3 initPos, Vector3 movePos,Transform parent)
		{
			UnityEngine.Random.seed = Guid.NewGuid().GetHashCode();
			mAni.SetTrigger("Diamond");
			transform.SetParent(parent, false);
			transform.position = initPos;
			Sequence seq1 = DOTween.Sequence();
			seq1.Append(transform.DOMove(new Vector3(transform.position.x - UnityEngine.Random.Range(-10,10), transform.position.y - UnityEngine.Random.Range(5,10),0 ), 0.8f));
			seq1.Append(transform.DOMove(movePos, 0.5f).OnComplete(myFunction).SetEase(Ease.InOutSine));
			
			Sequence seq2 = DOTween.Sequence();
			seq2.Append(transform.DOScale(1.5f,0.8f));
			seq2.Append(transform.DOScale(0.2f,0.5f));
			Destroy(gameObject,1.5f);
		}
	}
}
