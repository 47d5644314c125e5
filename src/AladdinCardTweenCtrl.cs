/*
 * Shows the scatter card picked in a second-stage effect. It activates the effect container, sets
 * each card's symbol sprite from the card array, and starts position and scale tweens on the
 * clicked card while hiding the others. Two more methods move the fever UI panels and change the
 * card tweens' end point for tournament layout.
 */
using UnityEngine;
using System.Collections.Generic;

public class AladdinCardTweenCtrl : MonoBehaviour {

    public GameObject m_StageTwoTweenEffectObj;
    public GameObject m_FeverUIWhileSelectingObj;
    public GameObject m_FeverUIWhilePlayingObj;

    public List<GameObject> m_ScatterCardTweenObjList = new List<GameObject>();
    /// <summary>
    /// Stays -1 until a card is chosen, which matches no loop index.
    /// </summary>
    private int m_ClickCardIndex = -1;
    private TweenAlpha m_TweenAlpha;


    // Use this for initialization
    void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}

    /// <summary>
    /// m_ScatterCardTweenObjList needs at least as many entries as iScatterCardAry, and each entry
    /// needs an AladdinCardTweenEffect.
    /// </summary>
    public void ReceiveScatterCardTweenEffectValue(int[] iScatterCardAry, int idx)
    {
        this.m_StageTwoTweenEffectObj.SetActive(true);
        this.m_ClickCardIndex = idx;

        for (int i = 0; i < iScatterCardAry.Length; i++)
        {
            AladdinCardTweenEffect tempEft = this.m_ScatterCardTweenObjList[i].GetComponent<AladdinCardTweenEffect>();
            // Card values are 10 above sprite indices, so a card value of 13 shows sprite 3.
            tempEft.m_SpCardSymbol.ChangeSprite(iScatterCardAry[i] - 10);

            if (i == m_ClickCardIndex)
            {
                this.m_ScatterCardTweenObjList[i].SetActive(true);

                tempEft.TweenPositionSetting();
                tempEft.TweenScaleSetting();
            }
            else
            {
                this.m_ScatterCardTweenObjList[i].SetActive(false);
            }
        }
    }

    public void ChangeUIPositionForTournament()
    {
        this.m_FeverUIWhileSelectingObj.transform.localPosition = new Vector3(-50, -30, 0);
        this.m_FeverUIWhilePlayingObj.transform.localPosition = new Vector3(-50, -30, -100);
    }

    public void ChangePokerTweenPositionForTournamnet(int[] iScatterCardAry)
    {
        for (int i = 0; i < iScatterCardAry.Length; i++)
        {
            TweenPosition tempPos = this.m_ScatterCardTweenObjList[i].GetComponent<TweenPosition>();
            // Every card's tween gets the same end point, whichever card is clicked later.
            tempPos.to = new Vector3(370, -294, -200);

            
        }
    }

}
