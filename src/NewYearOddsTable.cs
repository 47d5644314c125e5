/*
 * Fills the odds table labels from scene data. Awake collects each odds entry's number and pay
 * child objects into two parallel lists, and Start writes the label and content for scene slots 10
 * onward into them. An empty string keeps the label's current text.
 */
using UnityEngine;
using System.Collections.Generic;

public class NewYearOddsTable : MonoBehaviour
{
	public List<GameObject> _SymbolOdds = new List<GameObject>(); // 賠率桌-第一層（SymbolOdds_xxxx）

	private List<GameObject> _SymbolNumbers = new List<GameObject>();
	private List<GameObject> _SymbolPays = new List<GameObject>();
	
	// Use this for initialization
	void Awake()
	{	
		// Both lists stay index-aligned with _SymbolOdds, and the setters rely on that.
		foreach(GameObject iObj in _SymbolOdds)
		{
			_SymbolNumbers.Add(iObj.transform.FindChild("Symbol_Number").gameObject);
			_SymbolPays.Add(iObj.transform.FindChild("Symbol_Pay").gameObject);
		}
			
	}
	
	void Start()
	{
		for(int i=0; i<_SymbolOdds.Count; i++)
		{
			// Entry i reads scene odds slot i+10, so entry 0 shows slot 10 and entry 3 shows slot
			// 13.
			SetOddsSymbolNumber(GameData.Instance.sceneData.getNormalOddsLabel(i+10), i);
			SetOddsSymbolPay(GameData.Instance.sceneData.getNormalOddsContent(i+10), i);
		}
	}

	// Update is called once per frame
	void Update()
	{
	
	}
	
	// 如果要製作多語言的多國語言支援, 字型和賠率桌的格局需要整個重新, 目前先直接改, 等到制定好長度後編寫
	void SetOddsSymbolNumber(string sMsg, int nSymbolKind)
	{
		// Only indices 0 to 9 are written; any other index is logged and ignored.
		if(nSymbolKind<0 || nSymbolKind>=10)
		{
			Debug.Log("SetOddsSymbolNumber Error iSymboKind:["+nSymbolKind+"]", Debug.PrintLevel.all);
			return;
		}
		if(sMsg.Length==0 || sMsg==string.Empty)
		{
			sMsg = _SymbolNumbers[nSymbolKind].GetComponent<UILabel>().text;
		}
		_SymbolNumbers[nSymbolKind].GetComponent<UILabel>().text = sMsg;
	}
	
	// 如果要製作多語言的多國語言支援, 字型和賠率桌的格局需要整個重新, 目前先直接改, 等到制定好長度後編寫
	void SetOddsSymbolPay(string sMsg, int nSymbolKind)
	{
		if(nSymbolKind<0 || nSymbolKind>=10)
		{
			Debug.Log("SetOddsSymbolNumber Error iSymboKind:["+nSymbolKind+"]", Debug.PrintLevel.all);
			return;
		}
		if(sMsg.Length==0 || sMsg==string.Empty)
		{
			sMsg = _SymbolPays[nSymbolKind].GetComponent<UILabel>().text;
		}
		_SymbolPays[nSymbolKind].GetComponent<UILabel>().text = sMsg;
	}
}
