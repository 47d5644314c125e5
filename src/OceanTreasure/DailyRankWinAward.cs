/*
 * Shows the reward popup for a finished daily ranking and lets the player claim its coins.
 * onSettle fills the title, message, coin amount and, for each leader in the list, a flag, avatar
 * and name from the first promo entry, then shows the panel and wires the OK button once. Pressing
 * OK credits the coins, asks the player system to refresh, and hides the panel. The refresh
 * callback then plays the coin drop and the HUD coin animation. isGeting blocks repeated claims
 * until that callback or the three-second timeout in Update clears it.
 */
using UnityEngine;
using UnityEngine.UI;
using ValriZo;
using DragonBones;
using OceanTreasure;

namespace OceanTreasure
{
    public class DailyRankWinAward : MonoBehaviour
    {

        public Image m_TitleTxt;
        public Text m_WinTxt;
        public Text m_WinCoinTxt;
        /// <summary>
        /// Indexed in parallel with m_RankPic and m_RankName by leader position, so each array
        /// needs at least as many entries as the server's leader list.
        /// </summary>
        public Image[] m_RankFlag;
        public Image[] m_RankPic;
        public Text[] m_RankName;

        public Button m_OkBtn;
        public Text m_BtnText;
        bool isInit = false;
        int m_WinCoin = 0;
        bool isGeting = false;
        public Sprite[] TitleLang;
		float FPSTimeOut;
      
        public void onSettle(JSON data)
        {
            JSON[] promo_infos = data.ToArray<JSON>("promo_info_list");
            // An empty promo list leaves the panel unchanged, and it stays hidden if it was
            // hidden.
            if (promo_infos.Length <= 0) return;

            AudioManager.Instance.PlaySound("IngameTour_result2_v01", false, 1f);

            JSON win_data = promo_infos[0].ToJSON("data");
            m_BtnText.text = win_data.ToString("btn");
            m_WinTxt.text = MarqueeHandler.ConvertStringColor(win_data.ToString("msg"));
            m_WinCoin = win_data.ToJSON("reward").ToInt("coin");
            m_WinCoinTxt.text = m_WinCoin.ToString("N0");
            JSON[] players = win_data.ToArray<JSON>("leader");
            for (int i = 0; i < players.Length; i++)
            {
                m_RankFlag[i].sprite = LanguageManager.Instance.GetFlagStrite(players[i].ToString("country"));
                m_RankName[i].text = players[i].ToString("nickname");
                // Copies the loop index so each avatar callback writes to its own slot; a callback
                // capturing i would see its value after the loop has ended.
                int _index = i;
                if (players[i].ToJSON("third_party_info").ToString("type") == "facebook")
                {
                    PlayerUIManager.Instance.GetFBSprite(players[i].ToJSON("third_party_info").ToString("id"), (Sprite s) =>
                    {
                        m_RankPic[_index].sprite = s;
                    });
                }
                else
                {
                    m_RankPic[_index].sprite = PlayerUIManager.Instance.m_defaultPic;
                }
            }
            // Only the CHT language uses the first title sprite; every other language uses the
            // second.
            if (LanguageManager.Instance.GetLanguage() == "CHT")
            {
                m_TitleTxt.sprite = TitleLang[0];
            }
            else
            {
                m_TitleTxt.sprite = TitleLang[1];
            }
            m_TitleTxt.SetNativeSize();
            if (!gameObject.activeSelf) gameObject.SetActive(true);
            // The listener is added only once; otherwise each settle would add another onClick to
            // the button.
            if (!isInit)
            {
                init();
                isInit = true;
            }
        }

        void init()
        {
            m_OkBtn.onClick.AddListener(onClick);
        }

        void onClick()
        {
            if (isGeting) return;
            isGeting = true;
            // Subscribes before calling ReflashCoin so the refresh reply reaches onReflashCoinCB.
            GameClient.Instance.getPlayerSystem().OnReFlashEvent += onReflashCoinCB;
            GameClient.Instance.getGameSystem().AddMoneyToList(m_WinCoin, false, CreditType.None, 0, ItemType.Coin);
            GameClient.Instance.getPlayerSystem().ReflashCoin();
            gameObject.SetActive(false);
        }

        void onReflashCoinCB(double coin, double gem, int vip_level)
        {
            // Unsubscribes first so the animation runs once per claim and not on every later coin
            // refresh.
            GameClient.Instance.getPlayerSystem().OnReFlashEvent -= onReflashCoinCB;
            DropItemManager.Instance.DropCoins(1000, m_WinCoin, 0, GameClient.Instance.getGameSystem().getMainPlayerSeat(), Vector3.zero);
            PlayerUIManager.Instance.DoDelayHUDCoin(m_WinCoin, GameClient.Instance.getGameSystem().getMainPlayerSeat(), DropItemManager.Instance.FlyTime);
            isGeting = false;
        }

		void Update()
		{
			FPSTimeOut += Time.deltaTime;
			if(isGeting && FPSTimeOut >= 3f){
				FPSTimeOut = 0;
				isGeting = false; 
			}
		}
    }
}
