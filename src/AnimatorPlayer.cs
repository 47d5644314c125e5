/*
 * Drives Animator layer weights on timers: each entry waits its delays, sets one layer's weight
 * and can restart that layer's current clip. Play starts one coroutine per once-play entry and,
 * for each loop group, one self-rescheduling coroutine per entry plus an optional cancel
 * coroutine. Those coroutines share the groups' m_bLoop flags. With Debug set, enabling the
 * component plays at once and an on-screen window offers Active and Reset buttons.
 */
using UnityEngine;
using System.Collections;

public class AnimatorPlayer : MonoBehaviour
{
	[System.Serializable]
	public class AnimatorPlayOption
	{
		public int m_iLayerIndex;
		public float m_fDelayTime;
		public bool m_bReSetAnimation;
		
		[Range(0, 1)]
		public float m_fWeight = 1;
	}
	
	[System.Serializable]
	public class AnimatorLoopPlayOption
	{
		public float m_fStartDelayTime;
		public float m_fEndTime;
		public float m_fLoopDelayTime;
		
		public AnimatorPlayOption[] m_AnimatorPlayOption;
		
		[HideInInspector]
		public bool m_bLoop = true;
	}
	
	public Animator m_Animator;
	
	public AnimatorPlayOption[] m_AnimatorOncePlayOption;
	public AnimatorLoopPlayOption[] m_AnimatorLoopPlayOption;
	
	public bool Debug = false;
	bool OpenDebugWindow = false;
	
	void OnEnable()
	{
		if (Debug)
			Play();
	}
	
	public void Play()
	{
		// Replaces any Inspector-assigned Animator with the one on this GameObject, so both
		// methods below skip when none is attached.
		m_Animator = GetComponent<Animator>();
		
		SetOncePlayActive();
		SetLoopPlayActive();
	}
	
	public void SetOncePlayActive()
	{
		if (m_Animator == null || m_AnimatorOncePlayOption.Length == 0)
			return;
		
		for (int i = 0; i < m_AnimatorOncePlayOption.Length; i++)
			StartCoroutine(Active(m_AnimatorOncePlayOption[i].m_iLayerIndex, m_AnimatorOncePlayOption[i].m_fWeight, 
			                      m_AnimatorOncePlayOption[i].m_fDelayTime, m_AnimatorOncePlayOption[i].m_bReSetAnimation));
	}
	
	public void SetLoopPlayActive()
	{
		if (m_Animator == null || m_AnimatorLoopPlayOption.Length == 0)
			return;
		
		for (int i = 0; i < m_AnimatorLoopPlayOption.Length; i++)
		{
			// Re-arm the flag so a group cancelled by an earlier play loops again.
			m_AnimatorLoopPlayOption[i].m_bLoop = true;
			
			for (int j = 0; j < m_AnimatorLoopPlayOption[i].m_AnimatorPlayOption.Length; j++)
				StartCoroutine(Active(m_AnimatorLoopPlayOption[i].m_AnimatorPlayOption[j].m_iLayerIndex, m_AnimatorLoopPlayOption[i].m_AnimatorPlayOption[j].m_fWeight, 
				                      m_AnimatorLoopPlayOption[i].m_AnimatorPlayOption[j].m_fDelayTime, m_AnimatorLoopPlayOption[i].m_AnimatorPlayOption[j].m_bReSetAnimation, 
				                      m_AnimatorLoopPlayOption[i].m_fStartDelayTime, m_AnimatorLoopPlayOption[i].m_fLoopDelayTime, i));
			
			// A negative end time leaves the group looping with no cancel.
			if (m_AnimatorLoopPlayOption[i].m_fEndTime >= 0)
				StartCoroutine(CancelLoopPlayOptionGroupLoop(i, m_AnimatorLoopPlayOption[i].m_fEndTime));
		}
	}
	
	/// <summary>
	/// Waits the start delay, then the delay. Once-play calls keep the default loop delay of -1, so
	/// they fire once. Example: start 1, delay 0.5, loop 2 and end 4 fire at 1.5, 3.5 and 5.5. The
	/// 5.5 firing sees the flag cleared and stops rescheduling.
	/// </summary>
	IEnumerator Active(int _iLayerIndex, float _fWeight, float _fDelayTime, bool _bReSetAnimation, float _fStartDelayTime = 0, float _fLoopDelayTime = -1, int _iIndex = 0)
	{
		yield return new WaitForSeconds(_fStartDelayTime);
		yield return new WaitForSeconds(_fDelayTime);
		
		m_Animator.SetLayerWeight(_iLayerIndex, _fWeight);
		
		if (_bReSetAnimation)
			m_Animator.Play(m_Animator.GetCurrentAnimatorClipInfo(_iLayerIndex)[0].clip.name, _iLayerIndex, 0);
		
		if (_fLoopDelayTime >= 0 && m_AnimatorLoopPlayOption[_iIndex].m_bLoop)
			StartCoroutine(Active(_iLayerIndex, _fWeight, _fLoopDelayTime, _bReSetAnimation, 0, _fLoopDelayTime, _iIndex));
	}
	
	IEnumerator CancelLoopPlayOptionGroupLoop(int _iInde, float _fDelayTime)
	{
		yield return new WaitForSeconds(_fDelayTime);
		
		m_AnimatorLoopPlayOption[_iInde].m_bLoop = false;
	}
	
	void Reset()
	{
		if (m_AnimatorOncePlayOption == null)
			return;
		
		if (Debug)
			StopAllCoroutines();
		
		for (int i = 0; i < m_AnimatorLoopPlayOption.Length; i++)
		{
			// The cancel coroutine clears the flag only after it resumes from its wait, so the
			// clear lands after the true assignment below.
			StartCoroutine(CancelLoopPlayOptionGroupLoop(i, 0));
			m_AnimatorLoopPlayOption[i].m_bLoop = true;
		}
		
		// Zero every layer weight except the base layer at index 0.
		for (int i = 1; i < m_Animator.layerCount; i++)
			m_Animator.SetLayerWeight(i, 0);
	}
	
	void OnGUI()
	{
		if (Debug)
		{
			if (GUI.Button(new Rect(Screen.width - 150, 0, 150, 50), "OpenAnimatorCtrl"))
				OpenDebugWindow = !OpenDebugWindow;
			
			if (OpenDebugWindow)
				GUI.Window(0, new Rect(Screen.width - 300, 0, 150, 150), DebugWindow, "Animator Window");
		}
	}
	
	void DebugWindow(int windowID)
	{
		if (Debug)
		{
			if(GUI.Button(new Rect(25, 20, 100, 50), "Active"))
				Play();
			
			if(GUI.Button(new Rect(25, 70, 100, 50), "Reset"))
				Reset();
		}
	}
}
