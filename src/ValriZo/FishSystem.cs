/*
 * Drives fish on the client from server messages. Creation messages, full script snapshots and
 * feature events become calls into FishMaintainer, while scene changes, fish events, script events
 * and script names are passed to listeners. Update measures the frame rate and asks the server for
 * the script time every five seconds. It holds that request back while the rate is under 20 and
 * more than 20 server fish are tracked. Coordinates arrive as percentages and are mapped into a
 * fixed 480–1440 by 270–810 area before FishActive is called. Treasure feature events credit the
 * main player and show an award.
 */
using System;
using UnityEngine;
using DragonBones;
using UnitySteer2D.Behaviors;
using OceanTreasure;


namespace ValriZo
{
	/// <summary>
	/// Maps each fish field to the short key used in the messages; the values are keys, not
	/// defaults.
	/// </summary>
	class FishData
	{
		public string id = "1";
		public string type = "2";
		public string x = "3";
		public string y = "4";
		public string o = "5";
		public string feature = "6";
		public string position = "7";
		public string size = "8";
		public string frame = "9";
		public string script_type = "10";
		public string fish_group = "11";
		public string fish = "12";
		public string current = "13";
		public string scene = "14";
	}
	/// <summary>
	/// Command names under which this system sends requests and registers handlers.
	/// </summary>
	class FishSystemCmd
	{
		public string fish_out = "f0";
		public string fish_create = "f1";
		public string fish_event = "f2";
		public string fish_scene = "f3";
		public string fish_script = "f4";
		public string fish_script_time = "f5";
		public string fish_script_event = "f6";
		public string fish_feature_event = "f7";

	}
	public class FishSystem : BaseSystem
	{
		public FishSystem(GameClient gameClient) : base(gameClient, "fish") { }
		private GameSystem m_GameSystem;
		public UnityEngine.TextAsset FishArrayConfig;


		FishData m_FishData = new FishData();
		FishSystemCmd m_FishSystemCmd = new FishSystemCmd();

		float update_time = 0;
		int Frames = 0;
		float FpsAccum = 0.0f;
		/// <summary>
		/// Seconds between script-time requests in Update.
		/// </summary>
		int fps_times = 5;
		/// <summary>
		/// Length, in seconds, of each frame-rate sampling window.
		/// </summary>
		int FpsFrequency = 1;
		float _Fps = 30f;

		public static int minVideoWidth = 480;
		public static int maxVideoWidth = 1440;
		public static int minVideoHeight = 270;
		public static int maxVideoHeight = 810;
		public event System.Action<string> FishEvent;
		public event System.Action<int> FishStringEvent;
		public event System.Action<int> SceneChangeEvent;
		public event System.Action<string> ScriptNameEvent;

		public override void Init()
		{
			m_GameSystem = m_GameClient.getGameSystem();
			Register(m_FishSystemCmd.fish_create, onCreateFish);
			Register(m_FishSystemCmd.fish_script, onFishScript);
			Register(m_FishSystemCmd.fish_script_time, onFishScriptTime);
			Register(m_FishSystemCmd.fish_event, OnReceiveFishEvent);
			Register(m_FishSystemCmd.fish_script_event, OnReceiveFishScriptEvent);
			Register(m_FishSystemCmd.fish_scene, OnReceiveSceneChange);
			Register(m_FishSystemCmd.fish_feature_event, OnFeatureFishEvent);

			Register("script_name", OnReceiveScriptName);
		}


		public override void Update()
		{
			update_time += Time.deltaTime;
			FpsAccum += Time.deltaTime;
			Frames++;


			// When the rate is low and more than 20 fish are tracked, update_time is not reset.
			// The request then goes out on the first later frame where either condition allows it.
			if (update_time >= fps_times && _Fps >= 20f)
			{
				update_time = 0.0f;
				FishScriptTimeRequest();
			}
			
			else if (update_time >= fps_times && _Fps < 20f && FishMaintainer.Instance.FishServerIDs.Count <= 20)
			{
				update_time = 0.0f;
				FishScriptTimeRequest();
			}


			if (FpsAccum > FpsFrequency)
			{
				// Averages over the window: 33 frames in 1.1 s gives 30 fps. Until the first
				// sample, _Fps keeps its initial 30.
				_Fps = Frames / FpsAccum;
				FpsAccum = 0;
				Frames = 0;
			}

		}



		public void FishScriptTimeRequest()
		{
			JSON jsonReq = new JSON();
			Send(m_FishSystemCmd.fish_script_time, jsonReq);
		}

		public void onFishScriptTime(JSON data)
		{
			Global.DebugLog("FishSystem:onFishScriptTime" + data.serialized);
			int _currentTime = data.ToInt(m_FishData.current);
		}

		public void FishScriptRequest()
		{
			JSON jsonReq = new JSON();
			Send(m_FishSystemCmd.fish_script, jsonReq);
		}
		

		public void onFishScript(JSON data)
		{
			Global.DebugLog("FishSystem:FishScript" + data.serialized);
			InitFishScript(data);
		}

		public void InitFishScript(JSON data)
		{
			// The snapshot's current value and each group's frame give how far behind each fish
			// is; current 120 and frame 100 give a sync time of 20.
			int _currentTime = data.ToInt(m_FishData.current);
			int _scene = data.ToInt(m_FishData.scene);
			int createFishCount = 0;
			foreach (JSON v in data.ToArray<JSON>(m_FishData.fish_group))
			{
				int _type = v.ToInt(m_FishData.type);
				int _frame = v.ToInt(m_FishData.frame);
				float _diffTime = (_currentTime - _frame) * 1.0f;
				createFish(v, _diffTime);
				// Counts only fish with a positive lag and a type other than 24, which are the
				// fish createFish activates with a sync time.
				if (_diffTime > 0)
					if (_type != 24)
					{
						createFishCount++;
					}
			}

			// With nothing to sync, the maintainer is told at once that sync is finished;
			// otherwise it gets the count to wait for.
			if (createFishCount > 0)
			{
				FishMaintainer.Instance.m_NeedSyncCount = createFishCount;
			}
			else
			{
				FishMaintainer.Instance.InitFishSyncFinish();
			}

		}

		public void createFishGroup(JSON data)
		{
			foreach (JSON v in data.ToArray<JSON>(m_FishData.fish_group))
			{
				createFish(v, 0);
			}
		}

		public void FishOutRequest(int fish_id)
		{
			JSON jsonReq = new JSON();
			jsonReq[m_FishData.id] = fish_id;
			Send(m_FishSystemCmd.fish_out, jsonReq);
		}


		public void createFish(JSON fish_data, float syncTime = 0)
		{
			int _id = fish_data.ToInt(m_FishData.id);
			int _type = fish_data.ToInt(m_FishData.type);
			int _feature = fish_data.ToInt(m_FishData.feature);
			int _position = fish_data.ToInt(m_FishData.position);
			// x and y are percentages of the range: x = 50 gives 480 + 50 * 960 / 100 = 960, and y
			// = 50 gives 270 + 50 * 540 / 100 = 540. Multiplying before dividing keeps integer
			// precision.
			int _x = minVideoWidth + fish_data.ToInt(m_FishData.x) * (maxVideoWidth - minVideoWidth) / 100;
			int _y = minVideoHeight + fish_data.ToInt(m_FishData.y) * (maxVideoHeight - minVideoHeight) / 100;
			int _o = fish_data.ToInt(m_FishData.o);
			int _size = fish_data.ToInt(m_FishData.size);

			// One slot per size entry, and only the slot at position gets the feature. A position
			// outside 0 to size - 1 leaves every slot at 0, and size 0 gives an empty array.
			int[] _feature_array = new int[_size];
			for (int i = 0; i < _size; i++)
			{
				if (i == _position)
				{
					_feature_array[i] = _feature;
				}
				else
				{
					_feature_array[i] = 0;
				}
			}
			// With a positive sync time, type 24 is not activated at all; with a zero or negative
			// time, every type is activated without sync.
			if (syncTime > 0)
			{
				if (_type != 24)
				{
					FishMaintainer.Instance.FishActive((Fish2D.enumFishType)_type, _x, _y, _o, _feature_array,
					0, _id, _size, false, syncTime);
				}
			}
			else
			{
				FishMaintainer.Instance.FishActive((Fish2D.enumFishType)_type, _x, _y, _o, _feature_array,
					0, _id, _size, false, 0);
			}
		}

		public void onCreateFish(JSON data)
		{
			string _script_type = data.ToString(m_FishData.script_type);
			// script_type is compared against the same short strings used as the fish and
			// fish_group keys; any other value creates nothing.
			if (_script_type == m_FishData.fish)
			{
				//independent fish
				JSON _fish_data = data.ToJSON(m_FishData.fish);
				createFish(_fish_data);
			}
			else if (_script_type == m_FishData.fish_group)
			{
				// group fish
				createFishGroup(data);
			}
		}

		public void OnReceiveSceneChange(JSON data)
		{
			Global.DebugLog("FishSystem:OnReceiveSceneChange:" + data.serialized);
			int _scene = data.ToInt(m_FishData.scene);
			if (SceneChangeEvent != null)
				SceneChangeEvent(_scene);
		}

		private void OnReceiveFishEvent(JSON Data)
		{
			Global.DebugLog("FishSystem:OnReceiveFishEvent" + Data.serialized);
			int _type = Data.ToInt(m_FishData.type);
			string _id = Data.ToString(m_FishData.id);
			if (FishEvent != null)
				FishEvent(_id);
		}

		private void OnReceiveFishScriptEvent(JSON Data)
		{
			Global.DebugLog("FishSystem:OnReceiveFishScriptEvent" + Data.serialized);
			int _Type = Data.ToInt(m_FishData.type);
			// 事件處理中心
			if (FishStringEvent != null)
				FishStringEvent(_Type);
		}

		private void OnReceiveScriptName(JSON Data)
		{
			string scriptName = Data.ToString("name");

			if (ScriptNameEvent != null)
				ScriptNameEvent(scriptName);
		}

		private void OnFeatureFishEvent(JSON Data)
		{
			Fish2D.enumFishSubType _enumFishSubType = (Fish2D.enumFishSubType)Data.ToInt("feature");
			// Only the treasure subtype is handled; the other listed subtypes and unknown values
			// do nothing here.
			switch (_enumFishSubType)
			{
				case Fish2D.enumFishSubType.SpecialFish_Wind:
				case Fish2D.enumFishSubType.SpecialFish_Bomb:
				case Fish2D.enumFishSubType.SpecialFish_Drill:
				case Fish2D.enumFishSubType.SpecialFish_Flash:
				case Fish2D.enumFishSubType.SpecialFish_Laser:
					break;
				case Fish2D.enumFishSubType.SpecialFish_Treature:
					SpecalFish_TreatureEvent(Data);
					break;

				default:
					break;
			}
		}

		void SpecalFish_TreatureEvent(JSON Data)
		{
			int _FishID = Data.ToInt("id");
			int _Win = Data.ToInt("win");
			int _PlaySeats = Data.ToInt("seats");
			int _odds = Data.ToInt("odds");

			FishDieEventArgs DieEventArgs = new FishDieEventArgs();
			DieFishData DieFish = new DieFishData();
			DieEventArgs.PlaySeat = _PlaySeats;
			DieEventArgs.DieFishDataList.Clear();
			DieFish.Wins = _Win;
			DieFish.Odds = _odds;
			// The fish with this server id must be tracked by FishMaintainer.
			DieFish.Pos = FishMaintainer.Instance.GetFishBySID(_FishID).transform.position;
			DieEventArgs.DieFishDataList.Add(DieFish);


			// LockPlayer is true when the win belongs to another seat. Only the main player's seat
			// gets the coins added and, at odds of 3 or more, the treasure sound. The award
			// display is shown for any seat.
			bool LockPlayer = _PlaySeats != m_GameSystem.getMainPlayerSeat();
			if (!LockPlayer)
			{
				m_GameSystem.AddMoneyToList(_Win, false, CreditType.None, 0, ItemType.Coin);
			}

			if (_odds >= 3 && !LockPlayer)
			{
				OceanTreasure.AudioManager.Instance.PlaySoundTreasureBowls(1f);
			}
			OceanTreasure.ShowAwardsManager.Instance.ShowMoneyAward(DieEventArgs, LockPlayer, false,true);


		}

	}


}
