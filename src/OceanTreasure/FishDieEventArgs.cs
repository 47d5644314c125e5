using System;
using System.Collections.Generic;
using UnityEngine;
using ValriZo;

namespace ValriZo {
  /// <summary>
  /// 鱼死掉回传参数
  /// </summary>
  public class FishDieEventArgs : EventArgs {
    /// <summary>
    /// 玩家Seat
    /// </summary>
    public int PlaySeat;

    /// <summary>
    /// 延迟开始时间
    /// </summary>
    public float Delay;

    /// <summary>
    /// 鱼价值
    /// </summary>
    public double FishCredits;

    /// <summary>
    /// 货币属性
    /// </summary>
    public CreditType creditType;

    /// <summary>
    /// 是否掉落
    /// </summary>
    public bool IsDrop = true;

    /// <summary>
    /// 服务器ID
    /// </summary>
    public string BulletID = string.Empty;

    /// <summary>
    /// 是否顯示UI
    /// </summary>
    public bool ShowUI = true;


    public List<DieFishData> DieFishDataList = new List<DieFishData>();
  }


}
