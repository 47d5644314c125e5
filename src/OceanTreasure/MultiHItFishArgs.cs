/*
 * Bundles four public lists (fish objects, wins, odds and stay times) that callers fill for a
 * chained multi-hit settlement.
 */
using System.Collections.Generic;
using UnityEngine;

namespace OceanTreasure {

  ///连环鞭快结算专用资料储存器
  public class MultiHItFishArgs {
    public List<GameObject> fishObj = new List<GameObject>();
    public List<double> Wins = new List<double>();
    public List<int> Odds = new List<int>();
    public List<float> StayTimeList = new List<float>();
  }
}
