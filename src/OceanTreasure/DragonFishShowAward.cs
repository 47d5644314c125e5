namespace OceanTreasure
{
    /// <summary>
    /// The declared board of a caught dragon fish: spawned at the catcher's seat through
    /// ShowAwardsManager like a skill's board, with the catch's win scrolled in after the delay.
    /// </summary>
    public class DragonFishShowAward
    {
        private static readonly DragonFishShowAward instance = new DragonFishShowAward();
        public static DragonFishShowAward Instance { get { return instance; } }

        public void ShowDeclaredBoard(string EffectType, int Seat, int LangID, bool IsMainPlayer, string AudioName, float NarrowDelay,
            double TotalWin, int TotalOdds, double Credits, float ScrollingDelay, int FishID)
        {
            if (ShowAwardsManager.Instance == null)
            {
                return;
            }

            var _SpecEvent = new SpecialDeclareEventArgs()
            {
                Seat = Seat,
                LangID = LangID,
                IsMainPlayer = IsMainPlayer,
                NarrowDelay = NarrowDelay,
                TotalWin = TotalWin,
                TotalOdds = TotalOdds,
                PlayerCredits = Credits,
                EffectType = EffectType,
                AudioName = AudioName,
                IsShowMoney = TotalWin > -1,
                ScrollingDelay = ScrollingDelay,
            };

            ShowAwardsManager.Instance.ShowSpecialDeclare(_SpecEvent, (Board) =>
            {
                Board.AddDieFishIDToList(FishID);
            });
        }
    }
}
