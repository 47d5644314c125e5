/*
 * Drives the machine selection menu. At Awake it registers the main and bonus scene names for each
 * machine ID. At Start it numbers the buttons by array position. When a button is pressed, it
 * raises DecideMachineEvent with that button's ID, unless the press followed a page drag.
 */
using UnityEngine;

/// <summary>
/// 功能說明: 做為機檯選擇選單的控制器
/// </summary>
public class MachineMenu : MonoBehaviour 
{	
	public UIButtonEventSender[] MachineButtons;
	
	public UIDragPageManager m_DragPageManager;

	public class DecideMachineArgs : System.EventArgs
	{
		public int ID;
		public DecideMachineArgs( int id )
		{
			ID = id;
		}
	}
	
	public event System.EventHandler DecideMachineEvent;

	void HandleOnTriggerEvent (object sender, System.EventArgs e )
	{
		UIButtonEventSender.OnTriggerArgs Event = e as UIButtonEventSender.OnTriggerArgs;
		Debug.Log("MachineMenu start machine", Debug.PrintLevel.all);
		
		// The drag flag is consumed: the first trigger after a drag is swallowed and the flag is
		// reset, so the next press goes through.
		if(m_DragPageManager != null && m_DragPageManager.hasDragged)
		{
			Debug.Log ("DragPageManager dragged", Debug.PrintLevel.all);
			m_DragPageManager.hasDragged = false;
			return;
		}
		
		if(DecideMachineEvent != null)
		{
			DecideMachineArgs args = new DecideMachineArgs( Event.ID );
			DecideMachineEvent( this, args );
		}
	}
	
	void SetupGameConfig()
	{
		GameConfig.Instance.LobbySceneName = "Lobby";
		
		// Machine ID 0 maps to both a main-game scene and a bonus-game scene, and ID 1 does the
		// same.
		GameConfig.Instance.AddMainGameMapping( 0, "Game01_MagicBrush_MG" );
		GameConfig.Instance.AddBonusGameMapping( 0, "Game01_MagicBrush_BG" );
		
		GameConfig.Instance.AddMainGameMapping( 1, "Game02_TheOcean_MG" );
		GameConfig.Instance.AddBonusGameMapping( 1, "Game02_TheOcean_BG" );
	
	}
	
	void Awake()
	{
		SetupGameConfig();
	}

	// Use this for initialization
	void Start () 
	{
		for(int i = 0; i < MachineButtons.Length; i++)
		{
			// ID is the button's position, so button 1 selects the scenes registered for ID 1.
			MachineButtons[i].ID = i;
			MachineButtons[i].OnTriggerEvent += HandleOnTriggerEvent;
		}
	}

	
	// Update is called once per frame
	void Update () 
	{
	}
}
