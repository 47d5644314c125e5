// S7 for the titles whose bonus cores read a protocol of their own (G01, G03, G09, G13, G15, G16, G18, G19, G21, G37),
// as BonusTests plays the others: the machine entered by taps, the bonus forced (ForceNextSpin 3) and SPIN tapped; the
// start page's OK, the picks or moves tapped and answered by the server, the result page showing the total times the
// per-line bet, its OK tapped, and the main game back with the win on the balance.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Hosting;
using Xunit;

[Collection("Engine")]
public class BonusCoreTests
{
    static GameObject OK(GameObject page)
    {
        return page.transform.Find("OK").gameObject;
    }

    static T Core<T>() where T : Component
    {
        return UnityEngine.Object.FindObjectOfType<T>();
    }

    /// <summary>The result page shows the total times the per-line bet; the main game comes back with that win paid.</summary>
    static void Result(GameObject page, double balance, int points, float perLineBet, string textClass = "PageComment")
    {
        double win = points * perLineBet;
        Comment text = (Comment)page.GetComponentInChildren(Type.GetType(textClass + ", Assembly-CSharp"));
        Assert.Equal("$" + win.ToString("N0"), text._BonusWin.text);
        BonusTests.BackToMainGame(OK(page), balance, win);
    }


    [Fact]
    public void G01_ClothPanels_GhostsTakeTheLives()
    {
        double balance = BonusTests.EnterBonus(0);
        Main core = Core<Main>();
        Assert.True(UICamera.Click(OK(core._CommentObj)));
        BonusTests.Pick<Fabric>(f => f.gameObject, () => core._ResultObj.activeSelf);
        Result(core._ResultObj, balance, core._TotalWin.Points, core.PerLineBet);
    }

    [Fact]
    public void G21_Chests_ThreePicksOrTakeAll()
    {
        double balance = BonusTests.EnterBonus(20);
        AladdinBonusCore core = Core<AladdinBonusCore>();
        Assert.True(UICamera.Click(core._CommentObj));
        BonusTests.Pick<AladdinChestManager>(m => core.CanPress ? m.m_SelectChestList.Where((c, i) => !m.m_bIsOpenChestAry[i]).FirstOrDefault() : null,
            () => core._ResultObj.activeSelf);
        AladdinPageComment page = core._ResultObj.GetComponent<AladdinPageComment>();
        double win = core._TotalWin.m_iPoints * core.PerLineBet;
        Assert.Equal("$" + win.ToString("N0"), page._BonusWin.text);
        BonusTests.BackToMainGame(core._ResultObj, balance, win);
    }

    [Fact]
    public void G03_CoveredDishes_StagesUntilABug()
    {
        double balance = BonusTests.EnterBonus(2);
        FoodMain core = Core<FoodMain>();
        Assert.True(UICamera.Click(OK(core._CommentObj)));
        BonusTests.Pick<Cover>(c => c.gameObject, () => core._ResultObj.activeSelf);
        Result(core._ResultObj, balance, core._TotalWin.Points, core.PerLineBet);
    }
}
