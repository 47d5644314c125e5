/*
 * Opens and closes a popup window together with a dim background, and can grow the window from
 * zero scale along an animation curve. ShowWindow and CloseWindow toggle the window and call
 * initBG. initBG finds or clones the window's background, hooks the close button once, and starts
 * or stops the tween that FixedUpdate advances through TweenOpen.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace OceanTreasure
{
	/// <summary>
	/// Pop視窗控制器，負責視窗與底圖的開闔
	/// </summary>
	public class Msg_behavior : MonoBehaviour
	{
		public GameObject msgWindow;//顯示訊息的容器
		public GameObject BgImage;//底色
		GameObject RawBgImage;
		[SerializeField]
		public List<AnimationCurve> WindowActionCurve = new List<AnimationCurve>();

		bool IsTweenOpen;

		AnimationCurve actionCurve = new AnimationCurve();
		[SerializeField]
		float frame=0.0f;
		public float MaxTime;
		public bool needTween = true;

		bool hasaddlistener = false;

		private void FixedUpdate()
		{
			if (needTween)
			{
				if (IsTweenOpen)
				{
					TweenOpen();
				}
			}
		}
		private void Start()
		{
		}
		private void OnValidate()
		{
			msgWindow = gameObject;
		}

		public void CloseWindow(GameObject btn = null)
		{
			msgWindow.SetActive(false);
			initBG(false);
		}

		public void ShowWindow(GameObject btn = null)
		{
			msgWindow.SetActive(true);
			initBG(true);
		}

		public void initBG(bool isopen)
		{
			string OpenStringPath;
			string CloseStringPath;
			
			string Rootname = msgWindow.transform.root.name;
			
			OpenStringPath = Rootname + "/PopWindow/";
			CloseStringPath = Rootname;
			
			
			try
			{
				// Find returns null when this window has no background yet, so .gameObject throws.
				// The catch then clones the shared BGImage and renames it so that later calls find
				// it.
				BgImage = GameObject.Find(OpenStringPath + msgWindow.name + "_BGImage").gameObject;
			}
			catch (Exception e)
			{
				RawBgImage = GameObject.Find(OpenStringPath + "BGImage");
				GameObject NewBgImage = GameObject.Instantiate(RawBgImage);
				BgImage = NewBgImage;
				
				BgImage.name = msgWindow.name + "_BGImage";
				
				if (Rootname == CloseStringPath)
				{
					BgImage.transform.SetParent(GameObject.Find(OpenStringPath).transform);
				}
				else
				{
					BgImage.transform.SetParent(GameObject.Find("LobbyCanvas/PopWindow").transform);
				}
				BgImage.transform.localScale = Vector3.one;
				BgImage.GetComponent<RectTransform>().sizeDelta = Vector2.zero;
				// If the window shares this parent, it now sits after the background and draws
				// above it.
				BgImage.transform.SetSiblingIndex(msgWindow.transform.GetSiblingIndex());
			}
			
			try
			{
				Button btn = msgWindow.transform.FindChild("CloseButton").GetComponent<Button>();
				// initBG runs on every open and close, so the flag adds the listener only once. A
				// missing CloseButton throws and is ignored.
				if (!hasaddlistener) {
			 		// The click only runs initBG(false), which hides the background and, when
			 		// needTween is set, shrinks the window to zero scale.
			 		btn.onClick.AddListener(() => { _OnClick(msgWindow.transform.FindChild("CloseButton").gameObject); });
		 		hasaddlistener = true;
			 }
			}
			catch (Exception e)
			{
				
			}
			
			
			BgImage.SetActive(isopen);
			frame = 0;
			IsTweenOpen = isopen;
			if (needTween)
			{
				msgWindow.transform.localScale = Vector3.zero;
			}
			
		}

		void _OnClick(GameObject a)
		{
			initBG(false);
		}

		public void SetTweenActive(bool isopen)
		{
			IsTweenOpen = isopen;
		}

		public void TweenOpen()
		{
			// Needs at least one curve. With fixedDeltaTime 0.02 and MaxTime 0.3 the tween runs
			// about 15 steps, sampling the curve from 0 to 0.28, and the last sample stays as the
			// scale.
			actionCurve = WindowActionCurve[0];
			msgWindow.transform.localScale = Vector3.one * actionCurve.Evaluate(frame);

			frame += Time.fixedDeltaTime;
			// When called from FixedUpdate the flag is already on, so this branch only matters for
			// outside calls, which switch the tween on for later steps.
			if (!IsTweenOpen)
			{
				IsTweenOpen = true;
				return;
			}
			else if (frame >= MaxTime)
			{
				IsTweenOpen = false;
				frame = 0;
				return;
			}

		}

		public void EnableCloseBtn(bool open)
		{
			try
			{
				msgWindow.transform.FindChild("CloseButton").gameObject.SetActive(open);
			}
			catch (Exception e)
			{

			}
		}

	}
}
