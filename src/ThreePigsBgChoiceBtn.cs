/*
 * Per-button data: stage, choice number and a touchable flag; Start is empty.
 */
using UnityEngine;

public class ThreePigsBgChoiceBtn : MonoBehaviour {

    public int m_iStage;
    public int m_iChoiceNum;
    public bool m_isTouchable = true;
    
	void Start () {
	}
}
