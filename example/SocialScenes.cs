// The lobby's store, social and sales windows as the lobby scene file and its prefabs hold them (component classes and
// serialized field values by name, so the rows may name classes whose files are not in the build yet): the store
// window under the top bar (TopBarControl.m_BuyCoinUI: PurchaseUICtrl with its coin, gem and weekly-pass pages and
// their product rows, each row's buy button wired to ProductListItem.OnBuyBtnClicked).
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.Hosting;
using UnityEngine.SceneManagement;

public static class SocialScenes
{
    const BindingFlags Any = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
    const int ProductRows = 6;

    /// <summary>The prefabs the windows are made of.</summary>
    public static void AddPrefabs(SceneTable prefabs)
    {
        prefabs.Add("Social/PurchaseUI", "PurchaseUICtrl");
        prefabs.Add("Social/ProductPage", "PurchaseUIList");
        prefabs.Add("Social/ProductRow", "ProductListItem", "UIButton");
        prefabs.Add("Social/PassPage", "PurchaseUIPass");
        prefabs.Add("Social/PassRow", "ProductWeeklyPassItem");
    }

    /// <summary>Adds the windows to a lobby scene row.</summary>
    public static void Add(SceneTable table, string scene)
    {
        table.Add(scene, new Type[0]).Setup += s =>
        {
            try { BuildStore(s); }
            catch (Exception e) { Debug.LogError("[SocialScenes] " + scene + ": " + e.Message); }
        };
    }

    static void BuildStore(Scene scene)
    {
        var bar = Root(scene, "TopBarControl");
        var store = Make("Social/PurchaseUI", bar.transform, "BuyCoinUI");
        store.SetActive(false);
        Set(bar, "m_BuyCoinUI", store);
        var ctrl = store.GetComponent("PurchaseUICtrl");

        var pageType = SceneTable.FindType("PurchaseUIPage");
        var pages = Array.CreateInstance(pageType, 3);
        for (int p = 0; p < 2; p++)
        {
            var page = Make("Social/ProductPage", store.transform, "Page" + p).GetComponent("PurchaseUIList");
            var rows = Array.CreateInstance(SceneTable.FindType("ProductListItem"), ProductRows);
            for (int i = 0; i < ProductRows; i++)
            {
                var row = Make("Social/ProductRow", page.transform, "Product" + i);
                var item = row.GetComponent("ProductListItem");
                Set(item, "ProductImg", new[] { Child(row, "CoinImg"), Child(row, "GemImg"), Child(row, "PassImg") });
                var flags = new TweenAlpha[4];    // one per ProductTag
                for (int f = 0; f < flags.Length; f++) flags[f] = Child(row, "Tag" + f).AddComponent<TweenAlpha>();
                Set(item, "BestFlagObj", flags);
                Set(item, "m_purchaseUICtrl", ctrl);
                var click = (EventDelegate.Callback)Delegate.CreateDelegate(typeof(EventDelegate.Callback), item, "OnBuyBtnClicked");
                EventDelegate.Add(row.GetComponent<UIButton>().onClick, click);
                rows.SetValue(item, i);
            }
            Set(page, "m_ProductItem", rows);
            pages.SetValue(page, p);
        }
        var pass = Make("Social/PassPage", store.transform, "Page2").GetComponent("PurchaseUIPass");
        var passRows = Array.CreateInstance(SceneTable.FindType("ProductWeeklyPassItem"), 1);
        passRows.SetValue(Make("Social/PassRow", pass.transform, "Pass0").GetComponent("ProductWeeklyPassItem"), 0);
        Set(pass, "m_ItemList", passRows);
        Set(pass, "m_PurchaseCtrl", ctrl);
        pages.SetValue(pass, 2);
        Set(ctrl, "m_Pages", pages);

        var tabs = (Component)Get(ctrl, "m_TabRoot");
        Set(tabs, "m_TabButtons", new[] { Child(tabs.gameObject, "CoinTab"), Child(tabs.gameObject, "GemTab"), Child(tabs.gameObject, "PassTab") });
        Set(tabs, "m_Receiver", store);
    }

    /// <summary>An instance of a prefab row, under that parent.</summary>
    static GameObject Make(string prefab, Transform parent, string name)
    {
        var go = (GameObject)UnityEngine.Object.Instantiate(Resources.Load(prefab, typeof(GameObject)));
        go.name = name;
        go.transform.SetParent(parent, false);
        return go;
    }

    static GameObject Child(GameObject parent, string name)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent.transform, false);
        return go;
    }

    static Component Root(Scene scene, string className)
    {
        foreach (var go in scene.GetRootGameObjects())
        {
            var c = go.GetComponent(className);
            if (c != null) return c;
        }
        throw new InvalidOperationException("scene " + scene.name + " holds no " + className);
    }

    static FieldInfo Field(object target, string name)
    {
        for (var t = target.GetType(); t != null; t = t.BaseType)
        {
            var f = t.GetField(name, Any | BindingFlags.DeclaredOnly);
            if (f != null) return f;
        }
        throw new InvalidOperationException(target.GetType().Name + " has no field " + name);
    }

    static void Set(object target, string name, object value) { Field(target, name).SetValue(target, value); }

    static object Get(object target, string name) { return Field(target, name).GetValue(target); }
}
