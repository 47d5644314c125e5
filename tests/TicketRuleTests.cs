// The rules the ticket center and the platform jobs rest on, without a server: the patch wait-queue limit that stops
// taps in the ticket menu (P3), the content version a file list yields (P3), and the triple-seven reels' stop order
// around a prewin (T1).
using System;
using System.Collections;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Hosting;
using Xunit;

[Collection("Engine")]
public class TicketRuleTests
{
    const BindingFlags Any = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;


    [Fact]
    public void PatchManager_TheWaitQueueLimitStopsNewTapsInTheTicketMenu()
    {
        var patch = new PatchManager(new GameObject("Patch"));
        patch.MaxWaiting = 1;
        Assert.False(patch.IsReachWaitQueueLimit());
        ((System.Collections.Generic.Queue<int>)typeof(PatchManager).GetField("_WaitQueue", Any).GetValue(patch)).Enqueue(3);
        Assert.True(patch.IsReachWaitQueueLimit());
        patch.MaxWaiting = -1;
        Assert.False(patch.IsReachWaitQueueLimit());
    }

    [Fact]
    public void PatchFileService_TakesTheHighestFileListVersionNotAboveTheApp()
    {
        Host.Reset();
        var service = new GameObject("Patch").AddComponent<PatchFileService>();
        var versions = new Hashtable { { "1.0.0", new Hashtable() }, { "1.3.0", new Hashtable() }, { "1.2.0", new Hashtable() } };
        typeof(PatchFileService).GetField("m_ResultDic_S3", Any).SetValue(service, new Hashtable { { "Game02", versions } });

        Assert.Equal("1.2.0", service.GetLastestVersionFromFileList("Game02", "1.2.5"));
        Assert.Equal("1.3.0", service.GetLastestVersionFromFileList("Game02", "1.3.0"));
        Assert.Equal("0.0.0", service.GetLastestVersionFromFileList("Game02", "0.9.0"));
        Assert.Equal("0.0.0", service.GetLastestVersionFromFileList("Game03", "2.0.0"));
    }

    [Fact]
    public void SevenWheel_StopsEachReelOnItsResultAndTellsAroundAPrewin()
    {
        Host.Reset();
        var go = new GameObject("Seven");
        var model = go.AddComponent<SevenWheelModel>();
        model.m_Wheels = Enumerable.Range(0, 3).Select(i => new SevenWheelModel.Reel { m_Drum = new GameObject("Drum" + i).transform }).ToArray();
        int started = 0, stopped = 0;
        Action start = () => started++, stop = () => stopped++;
        SevenWheelModel.StartPrewinHandler += start;
        SevenWheelModel.StopPrewinHandler += stop;
        try
        {
            model.Spin();
            model.SetStopCover(new[] { 2, 2, 5 });
            model.StartPrewinStop(2, 2, 1);
            Host.Step(2);
            Assert.False(model.m_bIsAllStop);
            Assert.True(Host.RunUntil(() => model.m_bIsAllStop, 10f));
        }
        finally
        {
            SevenWheelModel.StartPrewinHandler -= start;
            SevenWheelModel.StopPrewinHandler -= stop;
        }
        Assert.Equal(new[] { 2, 2, 5 }, model.m_Wheels.Select(r => r.m_iSymbol));
        Assert.True(Vector3.Distance(SevenWheelModel.SymbolAngles(5), model.m_Wheels[2].m_Drum.localEulerAngles) < 0.01f);
        Assert.Equal(1, started);
        Assert.Equal(1, stopped);
    }
}
