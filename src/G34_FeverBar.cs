/*
 * Slides a text bar in and out with a position tween. Display(true) activates the bar and moves it
 * from the authored start to the authored end. Display(false) moves it back and deactivates it
 * when the tween finishes.
 */
using UnityEngine;

public class G34_FeverBar : MonoBehaviour {

    public UILabelPlus _content;

    private bool m_bIsDisplay;

    private UnityEngine.Vector3 m_posFrom;
    private UnityEngine.Vector3 m_posTo;
    private TweenPosition m_twp;

    public bool IsDisplay { get { return m_bIsDisplay; } }

    void Awake () 
	{
        m_twp = GetComponent<TweenPosition>();

        // The authored endpoints are cached because MoveBar overwrites the tween's from and to.
        m_posFrom = m_twp.from;
        m_posTo = m_twp.to;

        m_twp.enabled = false;
        gameObject.SetActive(false);
    }

	void Start () 
	{

	}

    public void SetContent(string sContent)
    {
        _content.text = sContent;
    }

    public void Display(bool bIsDisplay)
    {
        m_bIsDisplay = bIsDisplay;

        if (bIsDisplay)
        {
            m_twp.eventReceiver = gameObject;
            // Clears any pending hide, so a bar shown again during its exit slide is not
            // deactivated.
            m_twp.callWhenFinished = string.Empty;
            gameObject.SetActive(true);
            MoveBar(m_posFrom, m_posTo);
        }
        else
        {
            m_twp.eventReceiver = gameObject;
            // The object stays active during the slide out. DisplayEnd, called by name when the
            // tween finishes, then hides it.
            m_twp.callWhenFinished = "DisplayEnd";
            MoveBar(m_posTo, m_posFrom);
        }
    }

    private void DisplayEnd()
    {
        gameObject.SetActive(false);
    }

    private void MoveBar(UnityEngine.Vector3 begin, UnityEngine.Vector3 end)
    {
         m_twp.enabled = false;
        m_twp.Reset();

        m_twp.from = begin;
        m_twp.to = end;

        m_twp.enabled = true;
    }
}
