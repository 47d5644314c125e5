/*
 * Shows pay-table pages one at a time. Public calls only move currentPage, and Update applies the
 * change by calling ShowPage whenever currentPage differs from showingPage, the page last shown.
 * ShowPage activates the control root and only the chosen page. An index outside the pages hides
 * both roots and resets both fields to -1, which also leaves Update idle.
 */
using UnityEngine;

public class PayTableControl : MonoBehaviour 
{
	public GameObject payTablePageRoot = null;
	public GameObject payTableControlRoot = null;
	public GameObject[] payTablePages = null;
	public GameObject payTableBackground = null;
	
	public int currentPage = -1;
	protected int showingPage = -1;
	
	public MainGameAudioManager m_AudioMager = null;

	// Use this for initialization
	void Start () 
	{
	}
	
	// Update is called once per frame
	void Update () 
	{
		// Check if show different page
		if(showingPage != currentPage)
			ShowPage(currentPage);
	}
	
	//hide payTablePageRoot and payTableControlRoot
	//reset current page
	private void Hide()
	{
		Debug.Log("Hide");
        if (MainGameAudioManager.Instance)
            MainGameAudioManager.Instance.StopFreeResultSound();

		if(payTablePageRoot != null && payTablePageRoot.activeSelf == true)
		{
			payTablePageRoot.SendMessage("hide");
			payTablePageRoot.SetActiveRecursively(false);
		}
		
		if(payTableControlRoot != null && payTableControlRoot.activeSelf == true)
		{
			payTableControlRoot.SetActiveRecursively(false);
		}
		
		currentPage = -1;
		showingPage = -1;
	}
	
	
	/// <summary>
	/// use root and 1st pay table, but never close payTablePageRoot
	/// </summary>
	public void ShowPayTable()
	{
		if(m_AudioMager == null)
			m_AudioMager = MainGameAudioManager.Instance;
		
		if(m_AudioMager != null)
		m_AudioMager.PlayPayTableClickSound();

        Debug.Log("ShowPayTable");
		
		// The click sound plays even when the roots are unassigned and nothing is shown.
		if(payTablePageRoot == null || payTablePages == null)
			return;

        payTablePageRoot.SetActive(true);
        Debug.Log("ShowPayTable payTablePageRoot.active = true");

        if (payTableBackground != null)
        {
            payTableBackground.SetActiveRecursively(true);
            Debug.Log("ShowPayTable payTableBackground.SetActiveRecursively(true)");
        }

		// ShowPage is called directly here rather than left to Update, so page 0 is visible in the
		// same frame.
		ShowPage(0);
	}
	
	public void ShowNextPage()
	{
		int iPage_Index = currentPage + 1;
		// Example: with three pages and page 2 showing, index 3 fails the length check and the
		// page stays; an accepted change is drawn on the next Update.
		if(payTablePages != null && payTablePages.Length > iPage_Index)
		{
			currentPage = iPage_Index;
		}
	}
	
	public void ShowPreviousPage()
	{
		int iPage_Index = currentPage - 1;
		// Going back from page 0 gives -1, which is rejected, so paging never hides the table.
		if(payTablePages != null && payTablePages.Length > iPage_Index && iPage_Index >= 0)
		{
			currentPage = iPage_Index;
		}
	}
	
	private void ShowPage(int index)
    {
        Debug.Log("ShowPage index");
		if(payTablePageRoot == null || payTablePages == null)
			return;

        if (index < 0 || index >= payTablePages.Length)
		{
            Debug.Log("ShowPage Hide()");
			Hide();
		}
		else
		{
			if(payTableControlRoot.activeSelf == false)
			{
				payTableControlRoot.SetActiveRecursively(true);
			}

			for(int i = 0; i < payTablePages.Length; i++)
			{
				bool show = ( i == index  );
				
				if(payTablePages[i].activeSelf != show)
				{
					Debug.Log("payTablePages["+i+"].active");
					payTablePages[i].SetActiveRecursively(show);
				}
			}
			
			currentPage = index;
			showingPage = index;
		}		
	}
	
}
