using System;
using EntityLibrary;
using UnityEngine;

namespace OceanTreasure
{
    /// <summary>
    /// Item pictures: the icon prefab the item table names for an item, loaded from the game's
    /// bundle, and the sprite on it handed to the caller (null when there is none).
    /// </summary>
    public class ItemMgr
    {
        private static ItemMgr instance;
        public static ItemMgr Instance
        {
            get
            {
                if (instance == null)
                    instance = new ItemMgr();
                return instance;
            }
        }

        public void GetItemSprite(int itemID, Action<Sprite> callback)
        {
            ItemTemplate item = TableManager.GetItemTemplate((uint)itemID);
            if (item == null)
            {
                Debug.LogError("ItemMgr: no item " + itemID);
                callback(null);
                return;
            }
            SourceManager.Instance.Load("games", item.IconPrefab, (GameObject icon) =>
            {
                SpriteRenderer sr = icon != null ? icon.GetComponentInChildren<SpriteRenderer>() : null;
                UnityEngine.UI.Image image = icon != null ? icon.GetComponentInChildren<UnityEngine.UI.Image>() : null;
                callback(sr != null ? sr.sprite : image != null ? image.sprite : null);
            });
        }
    }
}
