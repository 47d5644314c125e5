using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnitySteer2D.Behaviors;

namespace OceanTreasure
{
	/************************************************************************************/
	/// Path data struct
	/// (include main group, normal group, line and so on)
	/// 
	/// Path include: Main group, group.
	/// Main group include: Group list.
	/// Group include: Line list.
	/// (Attention:Save the data with hierarchical nesting, first to the lowest level.)
	/// 
	/// Line include: Control points.
	/// 
	/// Load: Sort by LineData.DelayTime.
	/// 
	public class PathScript
	{
		/// Path manager
		public class PathManager
		{ 
			/// main group
			public MainGroupData m_mainGroupData;
			/// line list. sorted by DelayTime in order.
			public List<LineData> m_lineList;
			/// key: group name. value: group data
			public Dictionary<string, GroupData> m_groupDic;
			/// key: line name. value: line data
			public Dictionary<string, LineData> m_lineDic;

			/// Singleton
			private static readonly PathManager m_instance = new PathManager();
			public static PathManager Instance
			{
				get { return m_instance; }
			}
			public string MainGroupName { get { return m_mainGroupData.Name; } }
			public List<LineData> LineList
			{
				get { return m_lineList; }
			}

			public void Init()
			{
				m_groupDic = new Dictionary<string, GroupData>();
				m_lineDic = new Dictionary<string, LineData>();
				m_lineList = new List<LineData>();
			}

			public void Release()
			{
				m_lineList = null;
				m_groupDic = null;
				m_lineDic = null;
			}

			/// Clear all informations
			public void Clear()
			{
				m_mainGroupData = null;
				if (m_lineList != null)
				{
					m_lineList.Clear();
				}

				if (m_groupDic != null)
				{
					m_groupDic.Clear();
				}

				if (m_lineDic != null)
				{
					m_lineDic.Clear();
				}
			}
			/// <summary>
			/// load all informations that include group, and line.
			/// </summary>
			public void LoadMainGroup(string path)
			{
				StreamReader sr = new StreamReader(path);
				string result = sr.ReadLine();
				sr.Close();

				// Read all json into data
				List<GroupData> tempAllGroupList = new List<GroupData>();
				// Only the first line of the file is read, so the whole main group must be saved
				// as one line of JSON.
				m_mainGroupData = JsonUtility.FromJson<MainGroupData>(result);
				Debug.Log("Main group name: " + m_mainGroupData.Name, Debug.PrintLevel.all);
				foreach (string groupDataJson in m_mainGroupData.GroupDataJsonList)
				{
					// Create new data by json
					GroupData gData = JsonUtility.FromJson<GroupData>(groupDataJson);
					// The runtime line list is rebuilt from the JSON strings, so anything left in
					// it from an earlier load is dropped.
					if (gData.LineDataList == null)
					{
						gData.LineDataList = new List<LineData>();
					}
					else
					{
						gData.LineDataList.Clear();
					}
					// Groups and lines are nested as JSON strings, so each level needs its own
					// FromJson call, working down from the main group.
					foreach (string lineDataJson in gData.LineDataJsonList)
					{
						LineData lData = JsonUtility.FromJson<LineData>(lineDataJson);
						lData.BeOwnedBy = gData;
						gData.LineDataList.Add(lData);
						// A duplicate line name keeps the first entry in the dictionary, but every
						// copy still goes into the group's line list.
						if (!m_lineDic.ContainsKey(lData.Name))
						{
							m_lineDic.Add(lData.Name, lData);
						}
					}
					tempAllGroupList.Add(gData);
					if (!m_groupDic.ContainsKey(gData.Name))
					{
						m_groupDic.Add(gData.Name, gData);
					}
				}

				// loop
				List<GroupData> tempLoopGroupDataList = new List<GroupData>();
				for (int i = 0; i < tempAllGroupList.Count; i++)
				{
					GroupData gData = tempAllGroupList[i];
					// Each loop adds a copy of the group, and copy j starts (j + 1) intervals
					// later. For example, delay 2, interval 5 and LoopCount 2 give copies at 7 and
					// 12.
					if (gData.LoopCount > 0)
					{
						for (int j = 0; j < gData.LoopCount; j++)
						{
							GroupData loopGData = new GroupData();
							loopGData.Name = gData.Name;
							// Only the group gets the shifted delay. The cloned lines keep their
							// own DelayTime, and the line list is sorted by that.
							loopGData.DelayTime = gData.DelayTime + gData.LoopIntervalTime * (j + 1);
							// Copies get a loop count of zero, so this pass never expands them
							// again.
							loopGData.LoopCount = 0;
							loopGData.LoopIntervalTime = 0.0f;
							loopGData.LineDataList = new List<LineData>();
							foreach (LineData lData in gData.LineDataList)
							{
								// Each clone shares PtArray and TimeCountArray with its source, so
								// changing an array in one copy changes it in all of them.
								LineData newLData = lData.Clone();
								newLData.BeOwnedBy = loopGData;
								loopGData.LineDataList.Add(newLData);
							}
							loopGData.LineDataJsonList = null;
							tempLoopGroupDataList.Add(loopGData);
						}
					}
				}
				// Loop copies are added after all the originals, so they never affect the first
				// pass.
				tempAllGroupList.AddRange(tempLoopGroupDataList);

				// Generate to line list
				foreach (GroupData gData in tempAllGroupList)
				{
					foreach (LineData lData in gData.LineDataList)
					{
						m_lineList.Add(lData);
					}
				}
				// List.Sort is not stable, so lines with equal DelayTime can end up in any order.
				m_lineList.Sort(delegate (LineData lhs, LineData rhs)
				{
					return lhs.DelayTime.CompareTo(rhs.DelayTime);
				});
			}
		}

		/// Main group data
		public class MainGroupData
		{
			/// Name
			public string Name;
			/// Group data json string list
			public List<string> GroupDataJsonList;
		}

		/// Main group factor
		public static class MainGroupFactor
		{
			public static MainGroupData GetMainGroupData(Transform target)
			{
				if (target.childCount < 1)
				{
					return null;
				}

				MainGroupData mainGroupData = new MainGroupData();
				mainGroupData.Name = target.name;
				mainGroupData.GroupDataJsonList = new List<string>();
				for (int g = 0; g < target.childCount; g++)
				{
					Transform it_child = target.GetChild(g);
					if (!it_child.gameObject.activeSelf)
						continue;

					// Only active children whose name starts with 'G' are saved as groups. An
					// empty name throws here.
					if (it_child.name[0] == 'G')
					{
						// group
						GroupData groupData = GroupFactor.GetGroupData(it_child);
						if (groupData != null)
						{
							string groupDataStr = JsonUtility.ToJson(groupData);
							mainGroupData.GroupDataJsonList.Add(groupDataStr);
						}
					}
				}
				return mainGroupData;
			}
		}

		/// Group data
		public class GroupData
		{
			/// name
			public string Name;
			/// delay time
			public float DelayTime;
			/// loop count
			public int LoopCount;
			/// loop interval time
			public float LoopIntervalTime;
			/// LineData list.
			public List<LineData> LineDataList;
			/// LineData json string list.
			public List<string> LineDataJsonList;
		}

		/// Group factor
		public static class GroupFactor
		{
			public static GroupData GetGroupData(Transform target)
			{
				// A null group is skipped by the caller, so nothing is saved for it.
				if (target.childCount < 1)
				{
					return null;
				}

				GroupDrawGizmos gdg = target.GetComponent<GroupDrawGizmos>();
				if (gdg == null)
				{
					return null;
				}

				GroupData groupData = new GroupData();
				groupData.Name = target.name;
				groupData.DelayTime = gdg.DelayTime;
				groupData.LoopCount = gdg.LoopCount;
				groupData.LoopIntervalTime = gdg.LoopIntervalTime;
				groupData.LineDataJsonList = new List<string>();
				for (int l = 0; l < target.childCount; l++)
				{
					Transform it_child_2 = target.GetChild(l);
					if (!it_child_2.gameObject.activeSelf)
						continue;

					LineData lineData = LineFactor.GetLineData(it_child_2);
					if (lineData != null)
					{
						string lineStr = JsonUtility.ToJson(lineData);
						groupData.LineDataJsonList.Add(lineStr);
					}
				}


				return groupData;
			}
		}

		/// Line data
		public class LineData
		{
			/// Be owned by
			public GroupData BeOwnedBy;
			/// Name
			public string Name;
			/// Delay time
			public float DelayTime;
			/// Base speed
			public float BaseSpeed;
			/// Fish kind enum
			public int FishKind;
			/// Fish count
			public int FishCount;
			/// Fish interval time
			public float FishIntervalTime;
			/// Loop count
			public int LoopCount;
			/// Loop interval time
			public float LoopIntervalTime;
			/// Spline points
			public Vector2[] PtArray;
			/// Accumulated time per point. do calculation after length of spline settled.
			public float[] TimeCountArray;

			public LineData Clone()
			{
				LineData newData = new LineData()
				{
					BeOwnedBy = this.BeOwnedBy,
					Name = this.Name,
					DelayTime = this.DelayTime,
					BaseSpeed = this.BaseSpeed,
					FishKind = this.FishKind,
					FishCount = this.FishCount,
					FishIntervalTime = this.FishIntervalTime,
					LoopCount = this.LoopCount,
					LoopIntervalTime = this.LoopIntervalTime,
					PtArray = this.PtArray,
					TimeCountArray = this.TimeCountArray,
				};
				return newData;
			}
		}

		/// Line factor
		public static class LineFactor
		{
			public static LineData GetLineData(Transform target, bool isEditor = false)
			{
				// A line needs at least two control points to form a path.
				if (target.childCount < 2)
				{
					return null;
				}

				// line
				LineDrawGizmos ldg = target.GetComponent<LineDrawGizmos>();
				if (ldg == null)
				{
					return null;
				}

				LineData lineData = new LineData();
				lineData.Name = target.name;
				lineData.DelayTime = ldg.DelayTime;
				lineData.BaseSpeed = ldg.BaseSpeed;
				lineData.FishKind = (int)ldg.FishKind;
				lineData.FishCount = ldg.FishCount;
				lineData.FishIntervalTime = ldg.FishIntervalTime;
				lineData.LoopCount = ldg.LoopCount;
				lineData.LoopIntervalTime = ldg.LoopIntervalTime;
				// Every line is sampled at a fixed 50 points, whatever its length.
				lineData.PtArray = new Vector2[50];
				lineData.TimeCountArray = new float[50];

				List<Vector2> ctrlPtList = new List<Vector2>();
				// The first and last points are repeated so Catmull-Rom has outer neighbours and
				// the curve passes through both ends.
				ctrlPtList.Add(target.GetChild(0).position);
				for (int i = 0; i < target.childCount; i++)
				{
					ctrlPtList.Add(target.GetChild(i).position);
				}
				ctrlPtList.Add(target.GetChild(target.childCount - 1).position);

				// generate all
				for (int i = 0; i < lineData.PtArray.Length; i++)
				{
					// dt runs from 0 to 49/50, so the last sample falls just short of the final
					// control point.
					float dt = (1.0f / lineData.PtArray.Length) * i;
					Vector2 ngPt = Interp(ctrlPtList, dt, false);
					// Points are rounded to whole units.
					ngPt.x = Mathf.Round(ngPt.x);
					ngPt.y = Mathf.Round(ngPt.y);
					lineData.PtArray[i] = ngPt;
				}

				// time
				if (isEditor == false)
				{
					AnimationCurve curve = ldg.FishMoveSpeed;
					lineData.TimeCountArray[0] = 0.0f;
					for (int i = 1; i < lineData.PtArray.Length; i++)
					{
						float dt = (1.0f / lineData.PtArray.Length) * i;
						// The curve's difference from 1 is scaled by 20. For example, an
						// evaluation of 1.05 gives a ratio of 2, and 0.95 gives 0.
						float ratio = ((curve.Evaluate(dt) - 1.0f) * 20.0f) + 1.0f;
						{
							ratio = ratio * lineData.BaseSpeed * 100f;
						}
						// With a ratio of zero, the segment adds no time, so the times after it
						// stay finite.
						if (ratio <= 0.0f)
						{
							Debug.Log("Line {" + lineData.Name + "} speed error.", Debug.PrintLevel.all);
							ratio = 0.0f;
						}

						// Each entry adds segment length divided by speed, so TimeCountArray holds
						// the time taken to reach each point.
						float pdx = (lineData.PtArray[i] - lineData.PtArray[i - 1]).magnitude;
						float count = (ratio > 0.0f) ? pdx / ratio : 0.0f;
						lineData.TimeCountArray[i] = count + lineData.TimeCountArray[i - 1];
					}
				}

				return lineData;
			}

			/// <summary>
			/// Interp on catmull-rom
			/// </summary>
			private static Vector3 Interp(List<Vector2> pts, float dt, bool bStraightLine = false)
			{
				// With n real points there are n + 2 entries, so numSections is n - 1, one for
				// each span.
				int numSections = pts.Count - 3;
				// The clamp keeps dt = 1 in the last section with u = 1 instead of indexing past
				// the end.
				int currPt = Mathf.Min(Mathf.FloorToInt(dt * (float)numSections), numSections - 1);
				float u = dt * (float)numSections - (float)currPt;

				Vector3 a = pts[currPt];
				Vector3 b = pts[currPt + 1];
				Vector3 c = pts[currPt + 2];
				Vector3 d = pts[currPt + 3];

				// straight line
				if (bStraightLine)
				{
					// This linear form is the Catmull-Rom tangent term plus b. It is not a lerp
					// from b to c.
					return (-a + c) * u + b;
				}


				return .5f *
				(
					(-a + 3f * b - 3f * c + d) * (u * u * u)
					+ (2f * a - 5f * b + 4f * c - d) * (u * u)
					+ (-a + c) * u
					+ 2f * b
				);
			}
		}
	} // End of PathScript
} // End of OceanTreasure
