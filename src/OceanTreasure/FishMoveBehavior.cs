/*
 * Moves one Fish2D along a LineData path by time. The owner checks CanMove, then calls DoUpdate
 * each frame with the game time. DoUpdate makes that time relative to the start, finds the
 * bracketing segment in TimeCountArray, interpolates between that segment's two points and passes
 * the old and new positions to the fish. Once the time reaches the last time entry, it fires the
 * callback instead.
 */
using UnityEngine;
using UnitySteer2D.Behaviors;
using static OceanTreasure.PathScript;

namespace OceanTreasure
{
	// fish2D 移动行为模块，主要是根据 time count list 更新鱼的坐标
	public class FishMoveBehavior
	{
		public delegate void Callback();

		Callback m_moveDoneCb;

		Fish2D m_fish2D;

		LineData m_lineData;

		float m_startTime = 0f;

		Vector3 m_currentPos;

		Vector3 m_nextPos;

		int m_ptsIdx = 0;

		public FishMoveBehavior(Fish2D fish2D, LineData lineData, float startTime, Callback callback)
		{
			m_fish2D = fish2D;
			m_lineData = lineData;
			m_startTime = startTime;
			m_moveDoneCb = callback;

			if(m_lineData == null)
			{
				Debug.Log("[Error] FishMoveBehavior initialize failed. {m_lineData == null}", Debug.PrintLevel.all);
				return;
			}

			m_currentPos = (Vector3) m_lineData.PtArray[0];
		}

		public void Release()
		{
			m_moveDoneCb = null;
			m_fish2D = null;
			m_lineData = null;
		}

		public bool CanMove(float gameTime)
		{
			return gameTime >= m_startTime;
		} 

		public void DoUpdate(float gameTime)
		{
			// time relative to m_lineData
			float diffTime = gameTime - m_startTime;

			// 對應時間軸相同的 seg list index
			// 若播放前，不更新坐標
			if(diffTime <= m_lineData.TimeCountArray[0])
			{
				return;
			}
			// 播放時間結束，呼叫 callback 刪除資訊
			else if(diffTime >= m_lineData.TimeCountArray[m_lineData.TimeCountArray.Length - 1])
			{
				m_moveDoneCb();
				return;
			}

			// 搜尋對映到的節點資料
			int searchIdx = SearchTimeCountList(diffTime);
		
			// 找不到，不更新坐標，但急需 log
			if(searchIdx == -1)
			{
				Debug.Log("[Error] FishMoveBehavior Can't find path.", Debug.PrintLevel.all);
				return;
			}

			// 兩個點的時間、座標
			float timeFromL = m_lineData.TimeCountArray[searchIdx];
			float timeFromR = m_lineData.TimeCountArray[searchIdx + 1];
			float timeDiff = diffTime - timeFromL;

			Vector3 ptFrom = (Vector3) m_lineData.PtArray[searchIdx];
			Vector3 ptTo = (Vector3) m_lineData.PtArray[searchIdx + 1];

			// 用時間差求得比率，再用移動比率求得移動距離
			float moveRadio = timeDiff / (timeFromR - timeFromL);
			// Scaling the segment length by the elapsed fraction makes MoveTowards a linear
			// interpolation: times 2 and 4, points (0,0) and (10,0), and diffTime 3 give ratio
			// 0.5, distance 5 and position (5,0).
			float moveDis = (ptTo - ptFrom).magnitude * moveRadio;

			m_nextPos = Vector3.MoveTowards(ptFrom, ptTo, moveDis);

			m_fish2D.SetPosition(m_currentPos, m_nextPos);

			m_currentPos = m_nextPos;
		}

		// 搜尋時間軸的節點
		int SearchTimeCountList(float find_time)
		{
			// Assumes ascending times. The scan stops before the last entry so the caller's
			// searchIdx + 1 stays in range, and -1 means find_time is below the first entry.
			int left_time_count_idx = -1;

			// find index which is find_time inside
			for(int i = 0;i < m_lineData.TimeCountArray.Length - 1; ++i)
			{
				if(find_time >= m_lineData.TimeCountArray[i])
				{
					left_time_count_idx = i;
				}
				else
				{
					break;
				}
			}

			return left_time_count_idx;
		}
	}
}
