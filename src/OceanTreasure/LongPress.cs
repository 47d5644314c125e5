/*
 * Turns a pointer held on this UI object for TriggerDuration seconds into a long-press trigger,
 * repeating every TriggerDuration while held if Repeat is set. Pointer down sets a deadline and
 * reports true, and pointer up disarms and reports false. Leaving the object disarms only when
 * CancelOnExit is set. Update fires the trigger once the deadline passes.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace OceanTreasure
{
  public class LongPress : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerExitHandler {
	//Press duration required to trigger a long press
	public float TriggerDuration = 0.5f;
	//Cancel long press trigger if pointer leaves the collider that the script is attached to
	public bool CancelOnExit = true;

	[System.Serializable]
	public class LongPressEvent : UnityEngine.Events.UnityEvent<GameObject> {
	}
	//Event to subscribe in order to receive the trigger event
	public LongPressEvent m_LongPressEvent = new LongPressEvent();

	[System.Serializable]
	public class PointerDownEvent : UnityEngine.Events.UnityEvent<bool> {
	}
	public PointerDownEvent m_PointerDownEvent = new PointerDownEvent();

	private float m_TriggerTime;
	private bool m_Press;
	public bool Repeat;

	void Update()
	{
		// Real time is used, so the trigger still fires while Time.timeScale is 0. With Repeat
		// false the press disarms after one trigger; otherwise the deadline moves forward by
		// TriggerDuration.
		if (m_Press && Time.realtimeSinceStartup >= m_TriggerTime)
		{
			m_Press = Repeat;
			m_TriggerTime = Time.realtimeSinceStartup + TriggerDuration;

			_TriggerLongPress();
		}
	}

	public void OnPointerDown(PointerEventData eventData)
	{
		m_Press = true;
		m_TriggerTime = Time.realtimeSinceStartup + TriggerDuration;

		m_PointerDownEvent.Invoke (m_Press);

		Debug.Log(GetType().Name + " OnPointerDown" , Debug.PrintLevel.all );
	}

	public void OnPointerUp(PointerEventData eventData)
	{
		m_Press = false;		

		m_PointerDownEvent.Invoke (m_Press);

		Debug.Log(GetType().Name + " OnPointerUp" , Debug.PrintLevel.all );
	}

	public void OnPointerExit(PointerEventData eventData)
	{
		// Exit does not raise the pointer-down event with false.
		if(CancelOnExit) m_Press = false;

		Debug.Log(GetType().Name + " OnPointerExit" , Debug.PrintLevel.all );
	}

	private void _TriggerLongPress()
	{
		Debug.Log(GetType().Name + " _TriggerLongPress" , Debug.PrintLevel.all );
		// Notifies OnLongPress receivers on this object and then UnityEvent subscribers.
		SendMessage("OnLongPress", SendMessageOptions.DontRequireReceiver);
		m_LongPressEvent.Invoke(gameObject);
	}
}
}
