/*
 * Keeps the column of symbols in m_symbolList, where each symbol's list position is its target
 * slot, and drives the sequence of fade out, refill and fall. FadeOutSymbol fades the symbol at a
 * slot. When the fade ends, FadeOutEndFromSymbol drops that symbol from the list and notifies
 * RobinHoodFeverGame. CheckPrepareAddSymbol then tops the list back up to three with ids saved by
 * SetPrepareDisk, placing new symbols above the visible slots. FallAction makes each symbol whose
 * slot differs from its list index fall there, and the game's FallEnd is called once all have
 * landed.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class RobinHoodWheelControl : MonoBehaviour { 
	/// <summary>
	/// DOWN, CENTER and UP are the visible slots. FRONT_ONE to FRONT_THREE lie above them and serve
	/// as start points for new symbols.
	/// </summary>
	public enum SymbolPos {
		NONE = -1,
		DOWN = 0,
		CENTER = 1, 
		UP = 2,
		FRONT_ONE = 3,
		FRONT_TWO = 4,
		FRONT_THREE = 5,
	}
	public GameObject m_defaultSymbolObject = null;

	private int m_iFallTotalNum = 0;
	private int m_iCurrentFallNum = 0;

	private List<int> m_prepareSymbolList = new List<int>();
	private List<RobinHoodSymbol> m_symbolList = new List<RobinHoodSymbol>();

	void Start() {
	}

	void Update() {
	}

	public void SetDisk(int iDownSymbol, int iCenterSymbol, int iUpSymbol) {
		// Any count other than three rebuilds the column. With exactly three, list order decides
		// which symbol gets which id, regardless of slot.
		if (m_symbolList.Count != 3) {
			ClearDisk();
			
			CreateNewDisk(iDownSymbol, SymbolPos.DOWN);
			CreateNewDisk(iCenterSymbol, SymbolPos.CENTER);
			CreateNewDisk(iUpSymbol, SymbolPos.UP);
		}
		else {
			m_symbolList[0].gameObject.SetActive(true);
			m_symbolList[0].SetSymbol(iDownSymbol);
			
			m_symbolList[1].gameObject.SetActive(true);
			m_symbolList[1].SetSymbol(iCenterSymbol);
			
			m_symbolList[2].gameObject.SetActive(true);
			m_symbolList[2].SetSymbol(iUpSymbol);
		}
	}

	public void HideAllDisk() {
		foreach (RobinHoodSymbol wheel in m_symbolList) {
			wheel.gameObject.SetActive(false);
		}
	}

	public void SetPrepareDisk(int iDownSymbol, int iCenterSymbol, int iUpSymbol) {
		m_prepareSymbolList.Clear();
		m_prepareSymbolList.Add(iDownSymbol);
		m_prepareSymbolList.Add(iCenterSymbol);
		m_prepareSymbolList.Add(iUpSymbol);
	}

	public void CreateNewDisk(int iSymbol, SymbolPos typePos) {
		int posIndex = (int)typePos;
		// create default symbol
		GameObject symbolObject = (GameObject)UnityEngine.Object.Instantiate(m_defaultSymbolObject);
		symbolObject.SetActive(true);
		// Setting transform.parent keeps world scale, so the template's local scale is saved first
		// and reapplied afterwards.
		Vector3 defaultScale = symbolObject.transform.localScale;
		
		Vector3 wheelScale = new Vector3(defaultScale.x, defaultScale.y, defaultScale.z);
		symbolObject.transform.parent = this.gameObject.transform;
		symbolObject.transform.localScale = wheelScale;
		
		RobinHoodSymbol symbol = symbolObject.GetComponent<RobinHoodSymbol>();
		symbol.SetWheelControl(this);
		symbol.SetSymbol(iSymbol);
		symbol.SetCurrentPosIndex(posIndex);
		
		m_symbolList.Add(symbol);
	}

	public void CheckPrepareAddSymbol() {
		int index = 0;
		int prepareNum = 0;
		if (m_symbolList.Count < 3) {
			int symbolPosIndex = (int)SymbolPos.FRONT_ONE;
			// For example, after the center symbol fades, two symbols remain, so one new symbol is
			// made from m_prepareSymbolList[0] at FRONT_ONE. Entries are read by index, so
			// SetPrepareDisk must have supplied enough of them.
			prepareNum = 3 - m_symbolList.Count;
			for (index = 0; index < prepareNum; index++) {
				CreateNewDisk(m_prepareSymbolList[index], (SymbolPos)symbolPosIndex);
				symbolPosIndex++;
			}
		}
	}

	public void FallAction() {
		m_iFallTotalNum = 0;
		m_iCurrentFallNum = 0;
		int index = 0;
		RobinHoodSymbol symbol = null;
		
		// For example, a list holding slots [0, 2, 3] makes the last two symbols fall to slots 1
		// and 2, so two landings are awaited.
		for (index = 0; index < m_symbolList.Count; index++) {
			symbol = m_symbolList[index];
			if (symbol.GetCurrentPosIndex() != index) {
				m_iFallTotalNum++;
				symbol.FallToPoint(index);
			}
		}

		// With nothing to move, no symbol will call CheckFallEnd, so the end is reported here
		// instead.
		if (m_iFallTotalNum == 0) {
			RobinHoodFeverGame.Instance.FallEnd();
		}
	}

	public void CheckFallEnd() {
		m_iCurrentFallNum++;
		Debug.Log( "[stand] RobinHoodWheelControl CheckFallEnd() m_iCurrentFallNum:" + m_iCurrentFallNum, Debug.PrintLevel.all);
		// A landing forced by a symbol's timer counts the same as a normal one, because both
		// arrive through the symbol's FallEnd.
		if (m_iFallTotalNum == m_iCurrentFallNum) {
			RobinHoodFeverGame.Instance.FallEnd();
		}
	}

	public void ClearDisk() {
		foreach (RobinHoodSymbol symbol in m_symbolList) {
			Destroy(symbol.gameObject);
		}
		
		m_symbolList.Clear();
	}

	public void FadeOutSymbol(SymbolPos typePos) {
		int index = 0;
		RobinHoodSymbol symbol = null;
		
		for (index = 0; index < m_symbolList.Count; index++) {
			symbol = m_symbolList[index];
			// Only the first symbol found at that slot is faded. If no symbol matches, nothing
			// happens.
			if (symbol.GetCurrentPosIndex() == (int)typePos) {
				symbol.FadeOutSymbol();
				break;
			}
		}
	}

	public void FadeOutEndFromSymbol(RobinHoodSymbol symbol) {
		// Removal shifts later symbols down in the list, and FallAction then uses those new
		// positions as their target slots.
		m_symbolList.Remove(symbol);
		Destroy(symbol.gameObject);
		RobinHoodFeverGame.Instance.FadeOutSymbolEnd();
	}

	public void HideSymbolFromIndex(SymbolPos typePos) {
		int index = 0;
		RobinHoodSymbol symbol = null;
		
		for (index = 0; index < m_symbolList.Count; index++) {
			symbol = m_symbolList[index];
			if (symbol.GetCurrentPosIndex() == (int)typePos) {
				m_symbolList[index].gameObject.SetActive(false);
				break;
			}
		}
	}

	public void ShowSymbolAndChangeWild(SymbolPos typePos) {
		int index = 0;
		RobinHoodSymbol symbol = null;
		
		for (index = 0; index < m_symbolList.Count; index++) {
			symbol = m_symbolList[index];
			if (symbol.GetCurrentPosIndex() == (int)typePos) {
				m_symbolList[index].gameObject.SetActive(true);
				m_symbolList[index].SetSymbol(1);
				break;
			}
		}
	}
}
