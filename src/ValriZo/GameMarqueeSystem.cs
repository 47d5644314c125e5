/*
 * Handles one kind of pushed game message through BaseSystem rather than SystemModule. Init hands
 * onMarquee to Register under the name game_marquee. onMarquee then logs the raw payload and
 * copies twelve named fields from it into a fresh game_Marq_info, reading each with ToString. No
 * state is kept between messages.
 */
using UnityEngine;

namespace ValriZo
{
    public class GameMarqueeSystem : BaseSystem
    {
        /// <summary>
        /// Holds every value as a string, including counts, prices and bets, so no number parsing
        /// happens when a message arrives.
        /// </summary>
        public struct game_Marq_info
        {
            public string id;
            public string vip_level;
            public string diamond_type;
            public string diamond_level;
            public string nickname;
            public string fish_code;
            public string item_qty;
            public string item_id;
            public string item_price;
            public string barrel_bet;
            public string total_win;
            public string time_out;
        }

        /// <summary>
        /// Passes the client and the system name gamemarquee on to BaseSystem.
        /// </summary>
        public GameMarqueeSystem(GameClient gameClient) : base(gameClient, "gamemarquee")
        {
        }

        public override void Init()
        {
            Register("game_marquee", onMarquee);
        }

        public override void Update()
        {
        }

        public void onMarquee(JSON data)
        {
            Debug.Log("onMarquee    " + data.serialized, Debug.PrintLevel.all);
            game_Marq_info Gamedata = new game_Marq_info();
            Gamedata.id = data.ToString("id");
            Gamedata.vip_level = data.ToString("vip_level");
            Gamedata.diamond_type = data.ToString("diamond_type");
            Gamedata.diamond_level = data.ToString("diamond_level");
            Gamedata.nickname = data.ToString("nickname");
            Gamedata.fish_code = data.ToString("fish_code");
            Gamedata.item_qty = data.ToString("item_qty");
            Gamedata.item_id = data.ToString("item_id");
            Gamedata.item_price = data.ToString("item_price");
            Gamedata.barrel_bet = data.ToString("barrel_bet");
            Gamedata.total_win = data.ToString("total_win");
            Gamedata.time_out = data.ToString("time_out");
        }
    }
}
