/*
 * Start hooks up five server replies and the card, cell and collect taps, then asks for the game
 * and for the player's card together. The loading circle shown here is hidden by ReceiveCard, not
 * by ReceiveGameInfo. m_bIsPlaying splits play into two phases: choosing a card, where only card
 * taps act, and scratching one, where only cell and collect taps act. m_iPick holds the one cell
 * waiting for a reply. ShowCard serves both the card reply and the cell reply, and collecting ends
 * with the scene reloading two seconds later.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The scratch-card ticket game ("HotChilies"). Entering asks the server for the game (TICKET_SCRATCH_INFO: the card's
/// price and the best win) and the player's card (TICKET_SCRATCH_USER): either the cards on offer, or the card being
/// scratched with the cells opened so far. Buying a card (TICKET_SCRATCH_SELECT_CARD) covers its cells; tapping a
/// cell asks the server what it holds (TICKET_SCRATCH_SELECT_GRID) and scratches it open (ScratchGameCardGrid);
/// collecting (TICKET_SCRATCH_COLLECT) opens the rest and pays the card's win.
/// </summary>
public class ScratchGameCore : MonoBehaviour
{
    public ScratchGameCardGrid[] m_Grids = new ScratchGameCardGrid[0];
    public GameObject[] m_CardButtons = new GameObject[0];
    public UILabel m_BetLabel;
    public UILabel m_BestWinLabel;
    public UILabel m_CardWinLabel;
    public GameObject m_CollectButton;

    public List<string> m_CardList = new List<string>();
    public int m_iBet = 0;
    public bool m_bIsPlaying = false;

    private int m_iPick = -1;

    void Start()
    {
        // The user-info reply and the card-purchase reply both go to ReceiveCard, which reads
        // either one as ScratchCardArgs.
        NetworkConnt.Instance.ReceiveScratchGameInfoEvent += ReceiveGameInfo;
        NetworkConnt.Instance.ReceiveScratchUserInfoEvent += ReceiveCard;
        NetworkConnt.Instance.ReceiveScratchSelectCardEvent += ReceiveCard;
        NetworkConnt.Instance.ReceiveScratchSelectGridEvent += ReceiveSelectGrid;
        NetworkConnt.Instance.ReceiveScratchCollectAwardEvent += ReceiveCollect;
        for (int i = 0; i < m_CardButtons.Length; i++)
            UIEventListener.Get(m_CardButtons[i]).onClick = OnCardClick;
        // A cell without a click region gets no handler, so it can never be picked by tapping.
        for (int i = 0; i < m_Grids.Length; i++)
            if (m_Grids[i].ClickRegionBtn != null) UIEventListener.Get(m_Grids[i].ClickRegionBtn.gameObject).onClick = OnGridClick;
        UIEventListener.Get(m_CollectButton).onClick = OnCollect;
        // Collect stays hidden until ReceiveCard finds a card in play.
        m_CollectButton.SetActive(false);
        TicketGameManager.Instance.ShowLoadingCircle();
        NetworkConnt.Instance.sendGetScratchGameInfo();
        NetworkConnt.Instance.sendGetScratchUserInfo();
    }

    /// <summary>
    /// Every handler added in Start is removed here, so NetworkConnt does not call back into this
    /// destroyed component.
    /// </summary>
    void OnDestroy()
    {
        NetworkConnt.Instance.ReceiveScratchGameInfoEvent -= ReceiveGameInfo;
        NetworkConnt.Instance.ReceiveScratchUserInfoEvent -= ReceiveCard;
        NetworkConnt.Instance.ReceiveScratchSelectCardEvent -= ReceiveCard;
        NetworkConnt.Instance.ReceiveScratchSelectGridEvent -= ReceiveSelectGrid;
        NetworkConnt.Instance.ReceiveScratchCollectAwardEvent -= ReceiveCollect;
    }

    void ReceiveGameInfo(object sender, EventArgs e)
    {
        NetworkConnt.ScratchGameInfoArgs args = (NetworkConnt.ScratchGameInfoArgs)e;
        // A rejected reply keeps the earlier bet; until one arrives, m_iBet is 0, and OnCardClick
        // checks the ticket balance against that amount.
        if (!args.Islegal) return;
        m_iBet = args.Bet;
        // "N0" gives whole numbers with group separators, e.g. 1500 shows as "1,500" in an English
        // culture.
        m_BetLabel.text = args.Bet.ToString("N0");
        m_BestWinLabel.text = args.BestBalance.ToString("N0");
    }

    /// <summary>The player's card: the cards on offer, or the card being scratched with its opened cells.</summary>
    void ReceiveCard(object sender, EventArgs e)
    {
        NetworkConnt.ScratchCardArgs args = (NetworkConnt.ScratchCardArgs)e;
        // The circle is hidden before the legality check, so a rejected reply does not leave it
        // spinning.
        TicketGameManager.Instance.HideLoadingCircle();
        if (!args.Islegal) return;
        PlayerData.Instance.m_iTicketBalance = args.UserInfo.Ticket;
        // Offered cards, or no serial number, mean no card is in play. With 3 cards offered,
        // buttons 0 to 2 show and the rest are hidden.
        if (args.CardList.Count > 0 || string.IsNullOrEmpty(args.CardSerialNumber))
        {
            m_bIsPlaying = false;
            m_CardList = new List<string>(args.CardList);
            for (int i = 0; i < m_CardButtons.Length; i++)
                m_CardButtons[i].SetActive(i < m_CardList.Count);
            // Every cell is covered so the previous card's prizes do not show through.
            foreach (ScratchGameCardGrid grid in m_Grids) grid.Cover();
            return;
        }
        m_bIsPlaying = true;
        foreach (GameObject button in m_CardButtons) button.SetActive(false);
        // -1 matches no cell, so each opened cell appears open without the scratch effect, e.g.
        // when a card is resumed on entering.
        ShowCard(args, -1);
        m_CollectButton.SetActive(true);
    }

    /// <summary>Opened cells show their prizes; the cell just picked is scratched open, the others stand open.</summary>
    void ShowCard(NetworkConnt.ScratchCardArgs args, int iScratch)
    {
        m_CardWinLabel.text = args.CardBalance.ToString("N0");
        // The loop stops at the shorter of the two lists, and any extra cells keep their current
        // state.
        for (int i = 0; i < m_Grids.Length && i < args.Grids.Count; i++)
        {
            NetworkConnt.ScratchGrid cell = args.Grids[i];
            if (!cell.IsOpened)
            {
                // Only a cell whose status is None is covered; a cell in any other state keeps its
                // look.
                if (m_Grids[i].NowStatus == ScratchGameCardGrid.Status.None) m_Grids[i].Cover();
                continue;
            }
            if (i == iScratch)
            {
                // Only a cell reply can carry a super win; a card reply, from buying or resuming,
                // never does.
                m_Grids[i].Setup(cell.Balance, cell.Ticket, cell.BonusLetter, args is NetworkConnt.ScratchSelectGridArgs && ((NetworkConnt.ScratchSelectGridArgs)args).IsSuperWin, null);
                m_Grids[i].Scratch();
            }
            else if (!m_Grids[i].IsSetted)
            {
                // IsSetted stops cells that are already shown from being set up and opened again
                // each time the card is redrawn.
                m_Grids[i].Setup(cell.Balance, cell.Ticket, cell.BonusLetter ?? string.Empty, false, null);
                m_Grids[i].Open();
            }
        }
    }

    void OnCardClick(GameObject button)
    {
        int index = Array.IndexOf(m_CardButtons, button);
        // Taps are ignored while a card is in play, or when the button has no offered card behind
        // it.
        if (m_bIsPlaying || index < 0 || index >= m_CardList.Count) return;
        if (!TicketGameManager.Instance.CheckTicketEnough(m_iBet)) return;
        TicketGameManager.Instance.ShowLoadingCircle();
        // The reply comes back through the select-card event to ReceiveCard.
        NetworkConnt.Instance.sendScratchSelectCard(m_CardList[index]);
    }

    void OnGridClick(GameObject region)
    {
        // Only one pick can wait at a time; m_iPick is reset only in ReceiveSelectGrid.
        if (!m_bIsPlaying || m_iPick >= 0) return;
        for (int i = 0; i < m_Grids.Length; i++)
        {
            if (m_Grids[i].ClickRegionBtn.gameObject != region) continue;
            // Only a Closed cell can be picked; a tap on any other cell ends the search without a
            // request.
            if (m_Grids[i].NowStatus != ScratchGameCardGrid.Status.Closed) return;
            m_iPick = i;
            // The server gets the cell's index in m_Grids, the same order ShowCard uses to read
            // args.Grids.
            NetworkConnt.Instance.sendScratchSelectGrid(i);
            return;
        }
    }

    void ReceiveSelectGrid(object sender, EventArgs e)
    {
        NetworkConnt.ScratchSelectGridArgs args = (NetworkConnt.ScratchSelectGridArgs)e;
        // The pick is copied and cleared before the legality check, so a rejected reply still
        // frees the next tap.
        int pick = m_iPick;
        m_iPick = -1;
        if (!args.Islegal) return;
        PlayerData.Instance.m_iTicketBalance = args.UserInfo.Ticket;
        // The picked cell gets the scratch effect, while other opened cells that are not yet set
        // up simply open.
        ShowCard(args, pick);
    }

    void OnCollect(GameObject btn)
    {
        if (!m_bIsPlaying) return;
        // The button is hidden at once, so a second tap cannot send a second collect request.
        m_CollectButton.SetActive(false);
        TicketGameManager.Instance.ShowLoadingCircle();
        NetworkConnt.Instance.sendScratchCollectAward();
    }

    /// <summary>The card's win is paid: the rest of the cells open, and the balance shows the server's.</summary>
    void ReceiveCollect(object sender, EventArgs e)
    {
        NetworkConnt.ScratchCollectAwardArgs args = (NetworkConnt.ScratchCollectAwardArgs)e;
        TicketGameManager.Instance.HideLoadingCircle();
        if (!args.Islegal) return;
        for (int i = 0; i < m_Grids.Length && i < args.Grids.Count; i++)
        {
            // Cells already shown are skipped; the rest open straight away with no scratch effect.
            if (m_Grids[i].IsSetted) continue;
            m_Grids[i].Setup(args.Grids[i].Balance, args.Grids[i].Ticket, args.Grids[i].BonusLetter, false, null);
            m_Grids[i].Open();
        }
        // UpdateCoin is given the change from the local balance, e.g. a local 10,000 and a server
        // 12,500 pass 2,500.
        TicketGameManager.Instance.UpdateCoin(args.Balance - PlayerData.Instance.m_dMoneyNum, true);
        PlayerData.Instance.m_iTicketBalance = args.Ticket;
        // Clearing the flag blocks cell and collect taps during the wait before the reload.
        m_bIsPlaying = false;
        StartCoroutine(Reload());
    }

    IEnumerator Reload()
    {
        // The two seconds leave the opened cells on screen before the scene reloads.
        yield return new WaitForSeconds(2f);
        TicketGameManager.Instance.ReloadGameScene();
    }
}
