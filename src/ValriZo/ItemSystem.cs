/*
 * Item subsystem of the game client, registered under "item". Init stores the skill system and
 * registers the "use" and "gain" handlers, which only log the payloads they receive. useItem packs
 * seat, id, name, type and value into JSON and sends it as "use".
 */
using UnityEngine;
using OceanTreasure;

namespace ValriZo
{
    public class ItemSystem : BaseSystem
    {
        public ItemSystem(GameClient gameClient) : base(gameClient, "item")
        {
        }

        public override void Init()
        {
            m_SkillSystem = m_GameClient.getSkillSystem();

            Register("use", onUseItem);
            Register("gain", onGainItem);
        }

        //使用道具
        public void useItem(int seat, string name, int id, int type, int value)
        {
            JSON json = new JSON();
            json["seat"] = seat;
            json["id"] = id;
            json["name"] = name;
            json["type"] = type;
            json["value"] = value;

            // The request is sent before it is logged, so the log shows exactly the serialized
            // payload that went out.
            Send("use", json);
            Debug.Log("ItemSystem useItem:" + json.serialized, Debug.PrintLevel.all);
        }

        //AckUseItem
        public void onUseItem(JSON data)
        {
            Debug.Log("ItemSystem onUseItem:"+data.serialized, Debug.PrintLevel.all);
        }

        //AckGainItem
        public void onGainItem(JSON data)
        {
            Debug.Log("ItemSystem onGainItem:" + data.serialized, Debug.PrintLevel.all);
        }


        private SkillSystem m_SkillSystem = null;

    }
}
