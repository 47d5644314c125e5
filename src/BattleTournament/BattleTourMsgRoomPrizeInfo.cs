/*
 * Fills the room prize popup from the prize_ary in its open data. The largest prize goes in the
 * final round label, and each remaining prize becomes one list item, highest first, under a UIGrid
 * in a scroll view. Items are instantiated on open and all destroyed on close, so each opening
 * builds the list anew.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine;

namespace BattleTournament
{
	// Token: 0x02000777 RID: 1911
	public class BattleTourMsgRoomPrizeInfo : BattleTourMsgBase
	{
		// Token: 0x06003378 RID: 13176 RVA: 0x0011C97C File Offset: 0x0011AB7C
		public override void OnOpenWindowEvent()
		{
			base.OnOpenWindowEvent();
			this.m_Grid = this.m_RoundPrizeGridObj.GetComponent<UIGrid>();
			double[] sortArray = this.m_data.ToArray<double>("prize_ary");
			// An ascending sort puts the final round prize last, whatever order the server sent.
			Array.Sort<double>(sortArray);
			// N0 gives no decimals and adds group separators; for example, 1000 becomes "1,000" in
			// an English culture.
			this.m_FinalRoundPrizeLabel.text = string.Format("{0:N0}", sortArray[sortArray.Length - 1]);
			// Only the shortfall is instantiated; with an empty list and 4 prizes, 3 items are
			// created.
			if (this.m_PrizeItemList.Count < sortArray.Length - 1)
			{
				int iNewItem = this.m_PrizeItemList.Count;
				int i = 0;
				while (i < sortArray.Length - 1 - iNewItem)
				{
					GameObject newItem = UnityEngine.Object.Instantiate<GameObject>(this.m_RoundPrizeItemPrefab);
					this.m_PrizeItemList.Add(newItem);
					i++;
				}
			}
			// Walks the sorted prizes from the second largest down. For example, [100, 300, 500,
			// 1000] gives round 3 = 500, round 2 = 300 and round 1 = 100, in that item order.
			int indexRound = sortArray.Length - 2;
			int index = 0;
			while (indexRound >= 0)
			{
				GameObject item = this.m_PrizeItemList[index];
				// Each item is parented and has its scale and position reset before the grid
				// repositions it.
				item.transform.parent = this.m_RoundPrizeGridObj.transform;
				item.transform.localScale = Vector3.one;
				item.transform.localPosition = Vector3.zero;
				item.GetComponent<BattleTourRoundPrizeItem>().InitData(indexRound + 1, sortArray[indexRound], this);
				indexRound--;
				index++;
			}
			this.m_RoundPrizeScrollView.ResetPosition();
			this.m_Grid.Reposition();
		}

		// Token: 0x06003379 RID: 13177 RVA: 0x0011CAC4 File Offset: 0x0011ACC4
		public override void OnCloseWindowEvent()
		{
			base.OnCloseWindowEvent();
			// Destroying every item and clearing the list keeps the list matched to the scene for
			// the next open.
			for (int i = 0; i < this.m_PrizeItemList.Count; i++)
			{
				GameObject item = this.m_PrizeItemList[i];
				UnityEngine.Object.Destroy(item);
			}
			this.m_PrizeItemList.Clear();
		}

		// Token: 0x04003534 RID: 13620
		public List<GameObject> m_PrizeItemList = new List<GameObject>();

		// Token: 0x04003535 RID: 13621
		public UILabel m_FinalRoundPrizeLabel;

		// Token: 0x04003536 RID: 13622
		public GameObject m_RoundPrizeItemPrefab;

		// Token: 0x04003537 RID: 13623
		public GameObject m_RoundPrizeGridObj;

		// Token: 0x04003538 RID: 13624
		public UIScrollView m_RoundPrizeScrollView;

		// Token: 0x04003539 RID: 13625
		public Transform m_finalCoinTrans;

		// Token: 0x0400353A RID: 13626
		public Transform m_finalNumTrans;

		// Token: 0x0400353B RID: 13627
		private UIGrid m_Grid;
	}
}
