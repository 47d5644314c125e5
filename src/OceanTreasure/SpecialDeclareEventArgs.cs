using System;

#pragma warning disable 1591

namespace OceanTreasure {
  /// <summary>
  /// 广播专用事件回传参数
  /// </summary>
  public class SpecialDeclareEventArgs : EventArgs {
    /// <summary>
    /// 座位
    /// </summary>
    public int Seat;

    /// <summary>
    /// 多结果ID
    /// </summary>
    public int LangID;

    /// <summary>
    /// 获得金额
    /// </summary>
    public double TotalWin;

    /// <summary>
    /// 获得的倍率
    /// </summary>
    public int TotalOdds;

    /// <summary>
    /// 玩家金额
    /// </summary>
    public double PlayerCredits;

    /// <summary>
    /// 特效类型
    /// </summary>
    public string EffectType = string.Empty;

    /// <summary>
    /// 渐入间隔
    /// </summary>
    public float NarrowDelay = 1f;

    /// <summary>
    /// 音效类型
    /// </summary>
    public string AudioName = string.Empty;

    /// <summary>
    /// 是否为Main Player
    /// </summary>
    public bool IsMainPlayer = false;

    /// <summary>
    /// 当播放完特效，跳回奖金, 控制是否要有奖金数字
    /// </summary>
    public bool IsShowMoney = false;

    /// <summary>
    /// 卷轴延迟
    /// </summary>
    public float ScrollingDelay = 0;
  }
}
