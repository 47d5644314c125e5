/*
 * Fills a pay-odds panel: Awake collects the Symbol_Number and Symbol_Pay child of each entry in
 * _SymbolOdds into two parallel lists, and Start writes scene-data text into their UILabels, row i
 * taking scene-data entry i+10.
 */
using UnityEngine;
using System.Collections.Generic;
public class RainBowLuckOddsTable : MonoBehaviour
{
	public List<GameObject> _SymbolOdds = new List<GameObject>();

	private List<GameObject> _SymbolNumbers = new List<GameObject>();
	private List<GameObject> _SymbolPays = new List<GameObject>();

	// Use this for initialization
	void Awake ()
	{
		foreach(GameObject obj in _SymbolOdds)
		{
			_SymbolNumbers.Add(obj.transform.FindChild("Symbol_Number").gameObject);
			_SymbolPays.Add(obj.transform.FindChild("Symbol_Pay").gameObject);
		}
	}

	void Start()
	{
		for(int i = 0 ; i < _SymbolOdds.Count ; i++)
		{
			// Scene data is read from index 10 upward, so row 0 shows entry 10 and row 3 shows
			// entry 13.
			SetOddsSymbolNumber(GameData.Instance.sceneData.getNormalOddsLabel(i+10),i);
			SetOddsSymbolPay(GameData.Instance.sceneData.getNormalOddsContent(i+10),i);
		}
	}

	// Update is called once per frame
	void Update ()
	{
	
	}

	void SetOddsSymbolNumber(string sMsg ,int nSymbolKind)
	{
		// Rows outside 0 to 9 are logged and skipped, whatever the list length.
		if(nSymbolKind < 0 || nSymbolKind >= 10)
		{
			Debug.Log("SetOddsSymbolNumber Error iSymboKind:["+nSymbolKind+"]");
			return;
		}
		// An empty message re-applies the label's current text, so the label keeps what it already
		// shows.
		if(sMsg.Length == 0 || sMsg == string.Empty)
		{
			sMsg = _SymbolNumbers[nSymbolKind].GetComponent<UILabel>().text;
		}
		_SymbolNumbers[nSymbolKind].GetComponent<UILabel>().text = sMsg;
	}

	void SetOddsSymbolPay(string sMsg ,int nSymbolKind)
	{
		if(nSymbolKind < 0 || nSymbolKind >= 10)
		{
			Debug.Log("SetOddsSymbolNumber Error iSymboKind:["+nSymbolKind+"]");
			return;
		}
		if(sMsg.Length == 0 || sMsg == string.Empty)
		{
			sMsg = _SymbolPays[nSymbolKind].GetComponent<UILabel>().text;
		}
		_SymbolPays[nSymbolKind].GetComponent<UILabel>().text = sMsg;
	}
}
