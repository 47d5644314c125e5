/*
 * Displays one leaderboard row from a RankData: photo, flag, VIP badge, name, reward, score and
 * rank. It also builds a Player from the same data, so tapping the photo can open that player's
 * info popup. DailyRankManager binds rows through SetRankData and blanks the fixed top rows with
 * ClearData. The photo starts as the default picture and is replaced when GetFBSprite calls
 * SetFBPhoto.
 */
using UnityEngine;
using UnityEngine.UI;
using ValriZo;

namespace OceanTreasure
{
    public class DailyRankObj : MonoBehaviour
    {
        [SerializeField]
        private Image m_PhotoImg;
        [SerializeField]
        private Image m_FlagImg;
        [SerializeField]
        private Image m_VipImg;

        [SerializeField]
        private Text m_NameTxt;
        [SerializeField]
        private Text m_AwardTxt;
        [SerializeField]
        private Text m_ScoreTxt;
        [SerializeField]
        private Text m_RankTxt;

        [SerializeField]
        private GameObject m_CoinImg;

        /// <summary>
        /// ID of the bound player, 0 before the first bind or after ClearData; an unchanged ID
        /// skips reloading the photo.
        /// </summary>
        private int m_currentID;
        private bool isReady;
        /// <summary>
        /// Taken from the VIP image on the first SetRankData; ClearData uses it to reset the flag
        /// and VIP images.
        /// </summary>
        Sprite defaultImg;

        public int UIIndex;

        private Player player = new Player();
        /// <summary>
        /// A non-numeric id parses to 0, and 0 always counts as changed, so such a row reloads its
        /// photo on every bind.
        /// </summary>
        public void SetRankData(RankData data)
        {
            if (defaultImg == null) { defaultImg = m_VipImg.sprite; }  
            int _IDTxt = 0;
            int.TryParse(data.id, out _IDTxt);

            if (m_currentID == 0 || m_currentID != _IDTxt)
            {                
                m_PhotoImg.sprite = PlayerUIManager.Instance.m_defaultPic;
                PlayerUIManager.Instance.GetFBSprite(data.FBID, SetFBPhoto);
            }            

            m_NameTxt.text = data.nickname;

            m_FlagImg.sprite = LanguageManager.Instance.GetFlagStrite(data.country);
            m_FlagImg.color = new Color(1, 1, 1, 1);
            // Reward and score use the format ##,###, so 12345 shows as 12,345; zero or less shows
            // a dash, and the coin icon is hidden along with the reward.
            if (data.reward_coin > 0)
            {
                m_AwardTxt.text = data.reward_coin.ToString("##,###");
                if (m_CoinImg != null)
                {
                    if (!m_CoinImg.activeSelf)
                    {
                        m_CoinImg.SetActive(true);  
                    }
                }
            }
            else
            {
                m_AwardTxt.text = "-";
                if (m_CoinImg != null)
                {
                    m_CoinImg.SetActive(false);
                }
            }
            if (data.score > 0)
            {
                m_ScoreTxt.text = data.score.ToString("##,###");
            }
            else
            {
                m_ScoreTxt.text = "-";
            }
            m_VipImg.sprite = PlayerUIManager.Instance.GetVIPSprite(data.vip_level);
            m_VipImg.color = new Color(1, 1, 1, 1);

            if (m_RankTxt != null)
            {
                if (data.rank > 0)
                {
                    m_RankTxt.text = data.rank.ToString();
                }
                else
                {
                    m_RankTxt.text = "-";
                }
            }
            UIIndex = data.UIIndex;

            // OpenProfile reads this Player copy, and isReady marks the row as clickable.
            player.id = _IDTxt;
            m_currentID = _IDTxt;
            player.FBID = data.FBID;
            player.gem = data.gem;
            player.coin = data.coin;
            player.name = data.nickname;
            player.level = data.level;
            player.country = data.country;
            player.vip_lv = data.vip_level;
            isReady = true;
        }

        /// <summary>
        /// Makes the flag and VIP images transparent rather than removing them, and resets the ID
        /// so the next bind loads a photo again.
        /// </summary>
        public void ClearData()
        {
            m_AwardTxt.text = "-";
            m_ScoreTxt.text = "-";
            m_NameTxt.text = string.Empty;
            m_FlagImg.sprite = defaultImg;
            m_FlagImg.color = new Color(1, 1, 1, 0);
            m_VipImg.sprite = defaultImg;
            m_VipImg.color = new Color(1, 1, 1, 0);
            m_PhotoImg.sprite = PlayerUIManager.Instance.m_defaultPic;
            m_currentID = 0;
            isReady = false;
        }

        private void SetFBPhoto(Sprite s)
        {
            m_PhotoImg.sprite = s;
        }

        /// <summary>
        /// Ignores the local player's own row and rows not yet bound. The popup is offset from the
        /// photo by half the summed widths and half the height difference, scaled by the canvas
        /// root: a 100 by 100 photo, a 300 by 200 popup and scale 1 give x + 200 and y - 50.
        /// </summary>
        public void OpenProfile()
        {
            if (player.id == ValriZo.GameClient.Instance.getGameSystem().getMainPlayer().id || !isReady)
            {
                return;
            }
            //防呆沒資料的人不能點

            Vector3 _pos = m_PhotoImg.transform.position;
            RectTransform _btnRect = m_PhotoImg.GetComponent<RectTransform>();
            Vector2 _size = PlayerUIManager.Instance.GetPlayerInfoSize();
            _pos.x +=  (_btnRect.sizeDelta.x + _size.x)*0.5f*PlayerUIManager.Instance.m_CanvasRoot.localScale.x;
            _pos.y += (_btnRect.sizeDelta.y - _size.y) * 0.5f * PlayerUIManager.Instance.m_CanvasRoot.localScale.y;
            if(PlayerUIManager.Instance.CheckPlayerInfoOpened(player.id,_pos))
                PlayerUIManager.Instance.OpenPlayerInfo(player.id, _pos,PopWindow_Global.Instance.DailyRankPannel.transform);
        }
    }
}
