using UnityEngine;

/// <summary>
/// Show Clip Range of Report Panel
/// </summary>
public class ReportPanelClipRange : MonoBehaviour 
{	
	public UIPanel reportPanel;
	public UILabel printOnLabel;

	/// <summary>
	/// Update text which can be seen
	/// </summary>
	void updateText()
	{
		// Lets the component sit idle until a panel is assigned; printOnLabel gets no such check.
		if (reportPanel == null)
		{
			return;
		}
		
		Vector2 screenSize = new Vector2(Screen.width, Screen.height);        
		Vector4 clipRange = reportPanel.clipRange;
		
		// Shows the panel clip range on the first line and the screen size on the second.
		string display = string.Format("Clp: {0}\n{1}",
		                                     clipRange.ToString(),
		                                     screenSize.ToString()
		                                     );
		
		printOnLabel.text = display;
	}
	
	// Use this for initialization
	void Start () 
	{
		if (printOnLabel == null)
		{
			// Falls back to a label on this same GameObject when none is assigned.
			printOnLabel = GetComponent<UILabel>();
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
		updateText();
	}
}
