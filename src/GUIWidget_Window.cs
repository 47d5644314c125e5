using UnityEngine;
/// <summary>
/// A UnityEngine.GUI.Window Wrapper
/// </summary>
public class GUIWidget_Window : MonoBehaviour 
{
    /// <summary>
    /// Names of GUI skin styles: OnGUI looks up the style by the enum member's name, so each member
    /// must match a style in the active skin.
    /// </summary>
    public enum LooknFeels
    {
        Window,
        Box,
        Button,
        Label,
    }
    public LooknFeels LooknFeel;

    /// <summary>
    /// Position and size in screen pixels; GUI.Window returns the dragged rect, which is written
    /// back here each OnGUI.
    /// </summary>
    public Rect WindowRect = new Rect(0, 0, 320, 160);
    public bool CanDrag = true;

    public string Title = "Title";
    /// <summary>
    /// Copies of Title and Content from the last refresh, so Update can spot changes without
    /// rebuilding the content every frame.
    /// </summary>
    private string _title = string.Empty;
    public string Content = string.Empty;
    private string _content = string.Empty;
    public int FontSize = 12;
    private GUIContent _guiContent = new GUIContent();

    /// <summary>
    /// Shared across all instances so that each window gets its own id, since GUI.Window needs a
    /// distinct id per window.
    /// </summary>
    private static int s_windowID = 0;
    private int _id;
    public int ID
    {
        get
        {
            return _id;
        }
    }

    //
    // Update GUIContent by Texts
    //
    void RefreshGUIContent()
    {
        _title = Title;
        _content = Content;

        // Title goes on the first line and Content on the following lines of the same caption.
        _guiContent.text = _title + System.Environment.NewLine + _content;
    }

    //
    // allow window can be dragged by mouse
    //
    protected virtual void dragWindow(int windowID)
    {
        // With no drag rect given, the whole window area acts as the drag handle.
        GUI.DragWindow();
    }

    //
    // just window, not be interactive
    //
    protected virtual void nothingWindow(int windowID)
    {
    }

    //
    // Use this for initialization
    //
    protected virtual void Awake()
    {
        // Taken in Awake, so ids follow the order in which instances wake, starting at 0.
        _id = s_windowID;
        s_windowID += 1;
    }

    //
    // Use this for initialization
    //
    protected virtual void Start()
    {
        RefreshGUIContent();
    }

    //
    // Update is called once per frame
    //
    protected virtual void Update()
    {
        // Update GUIContent by Texts if needed
        if (Title != _title || Content != _content)
        {
            RefreshGUIContent();
        }
    }

    //
    // Window Draw
    //
    protected virtual void OnGUI()
    {
        // Style names come from the enum, e.g. Box looks up the skin's "Box" style.
        GUIStyle style = GUI.skin.GetStyle(LooknFeel.ToString());
        style.alignment = TextAnchor.UpperLeft;
        style.fontSize = FontSize;

        // Draw Window
        if (CanDrag)
            WindowRect = GUI.Window(_id, WindowRect, dragWindow, _guiContent, style);
        else
            WindowRect = GUI.Window(_id, WindowRect, nothingWindow, _guiContent, style);
    }
}
