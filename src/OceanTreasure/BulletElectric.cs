/*
 * Collects the fish that touch this object during a short window. StartGettingFish clears the
 * list, shows the object and opens a 0.1-second stay window, and StopGettingFish stops entry
 * collection and hides it. Enter and stay callbacks can both add the same fish, so m_HitFish may
 * hold duplicates.
 */
using ValriZo;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnitySteer2D.Behaviors;

namespace OceanTreasure
{
	public class BulletElectric : MonoBehaviour
	{
		public List<Fish2D> m_HitFish = new List<Fish2D>();

		private Coroutine m_Coroutine;


		private void OnDestroy()
		{
			if (m_Coroutine != null)
				StopCoroutine(m_Coroutine);
		}

		private bool IsEnd = true;
        public void OnTriggerEnter2D(Collider2D Coll)
        {
			if(IsEnd)
				return;
			var f = Coll.GetComponentInParent<Fish2D>();
            if (f != null)
				m_HitFish.Add(f);
        }

		private bool IsTriggerStayEnd = true;
		public void OnTriggerStay2D(Collider2D Coll)
		{
			if (IsTriggerStayEnd)
				return;
			var f = Coll.GetComponentInParent<Fish2D>();
			if (f != null)
				m_HitFish.Add(f);
		}
		public void StartGettingFish()
		{
			IsEnd = false;
            m_HitFish.Clear();
            gameObject.SetActive(true);
			m_Coroutine = StartCoroutine(StartToTriggerStay());
		}
		public void StopGettingFish()
		{
			IsEnd = true;
			gameObject.SetActive(false);
		}

		/// <summary>
		/// Opens the stay window for 0.1 seconds of scaled game time, so fish already overlapping
		/// when the object appears are also recorded.
		/// </summary>
		IEnumerator StartToTriggerStay()
		{
			IsTriggerStayEnd = false;
			yield return new WaitForSeconds(0.1f);
			IsTriggerStayEnd = true;
		}
	}

}
