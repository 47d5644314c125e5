/*
 * Relays presses and releases of the line add and decrease buttons to an InputHandler found in the
 * scene as Unity messages, and while the freeze flag in GameData is set it disables both buttons'
 * combo components every frame.
 */
using UnityEngine;

public class LineHandler : MonoBehaviour {
    public	UIButton			m_AddBtn;
    public	UIButton			m_DecBtn;
    InputHandler	m_InputHandler;

    void	Start() {
        // The four relay methods below call SendMessage on this reference, so it must be found
        // here at Start.
        m_InputHandler = FindObjectOfType(typeof(InputHandler)) as InputHandler;
    }

    void	OnDestroy() {
        m_InputHandler = null;
    }

    void	Update() {
        // Checked every frame, so while the flag stays set, any re-enabling done elsewhere is
        // undone on the next Update.
        if( GameData.Instance.m_bFreezeLine ) {
            FreezeLine();
        }
    }

    public	void	FreezeLine() {
        m_AddBtn.gameObject.GetComponent<UIComboButton>().isEnabled = false;
        m_DecBtn.gameObject.GetComponent<UIComboButton>().isEnabled = false;
    }

    public	void	SetButtonEnble(bool bIsEnble) {
    }

    void	AddLineButtonsPress()	{
        m_InputHandler.SendMessage("OnLineButtonPress");
    }
    void	AddLineButtonsRelease()	{
        m_InputHandler.SendMessage("OnLineButtonRelease");
    }
    void	DecLineButtonsPress()	{
        m_InputHandler.SendMessage("OnLineDecButtonPress");
    }
    void	DecLineButtonsRelease()	{
        m_InputHandler.SendMessage("OnLineDecButtonRelease");
    }
}
