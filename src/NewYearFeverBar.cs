using UnityEngine;

public class NewYearFeverBar : MonoBehaviour
{
	public UILabelPlus _content;
	bool _bIsDisplay;//출력 여부

	public bool IsDisplay
	{
		get { return _bIsDisplay; }
	}

	//생성시 놔둠. 활성화 비활성화한다.
	void Awake()
	{
		// Hidden on creation; IsDisplay stays false until Display(true) shows it.
		this.gameObject.SetActive(false);
	}

	void Start()
	{
	}

	//내용입력
	public void SetContent(string sContent)
	{
		_content.text = sContent;
	}

	//출력 활성화 비활성화
	public void Display(bool bIsDisplay)
	{
		// IsDisplay reports this flag, not whether the object is active.
		_bIsDisplay = bIsDisplay;
		if (bIsDisplay)
		{
			this.gameObject.SetActive(true);
		}
		else
		{
			this.gameObject.SetActive(false);
		}
	}
	
	//출력 종료
	private void DisplayEnd() 
	{ 
		this.gameObject.SetActive(false);
	}
}
