/*
 * Runs the fish game loop: Start caches the fish and path managers and initializes path data, the
 * Start button loads the main group file and creates one fish per line, and FixedUpdate then
 * advances GameTime and updates every fish's path.
 */
using OceanTreasure;
using System.Collections.Generic;
using System.Diagnostics;
using UnityEngine;

namespace OceanTreasure
{
	public class GameController : MonoBehaviour
	{
		/// Game time
		public float GameTime;

		public string MainGroupName = "MainGroup";
		public bool GameStart;
		private static GameController m_instance = null;
		public static GameController Instance
		{
			get
			{
				return m_instance;
			}
		}
		private PathScript.PathManager m_pathMgr;
		private UnitySteer2D.Behaviors.FishMaintainer m_fishMgr;
		void Awake()
		{
		}

		void Start()
		{
			// Set in Start rather than Awake, so Instance stays null until this Start has run.
			m_instance = this;
			m_fishMgr = UnitySteer2D.Behaviors.FishMaintainer.Instance;
			m_pathMgr = PathScript.PathManager.Instance;
			// Init creates the lists and dictionaries that LoadMainGroup adds into.
			m_pathMgr.Init();
		}

		void Update()
		{
		}

		void OnGUI()
		{
			if (GUI.Button(new Rect(600.0f, 400.0f, 40.0f, 40.0f), "Start"))
			{
				GameTime = 0.0f;
				GameStart = true;

				// load group file by path manager
				Stopwatch sw = Stopwatch.StartNew();
				m_pathMgr.LoadMainGroup(MainGroupName + ".txt");
				// LineList is sorted by DelayTime, so fish are created in delay order.
				foreach (PathScript.LineData lData in m_pathMgr.LineList)
				{
					UnitySteer2D.Behaviors.FishMaintainer.Instance.CreateFish(lData);
				}
				sw.Stop();
				long time = sw.ElapsedMilliseconds;
				Debug.Log("Load group and create fish time: " + time + "ms", Debug.PrintLevel.all);
			}
			if (GUI.Button(new Rect(640.0f, 400.0f, 40.0f, 40.0f), "Clear"))
			{
				m_pathMgr.Clear();
			}
		}

		void FixedUpdate()
		{
			// All fish move
			if (GameStart == false)
			{
				return;
			}
			// Inside FixedUpdate, Time.deltaTime returns the fixed step.
			GameTime += Time.deltaTime;
			m_fishMgr.DoAllFishPathUpdate(GameTime);
		}

		private System.Collections.IEnumerator WaitToGameStart(float waitTime)
		{
			yield return new WaitForSeconds(waitTime);
			GameStart = true;
		}
	}
}
