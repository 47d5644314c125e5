/*
 * Scene component that, when the scene's machine differs from the one last loaded, runs InitData,
 * installs its serialized GameSceneData into GameData and resets the auto-play count; re-entering
 * the same machine keeps the existing data.
 */
using UnityEngine;

[AddComponentMenu("Game/Helper/Scene Data Loader")]
public class GameSceneDataLoader : MonoBehaviour
{
    public GameSceneData sceneInitalData = new GameSceneData();

    void Awake()
    {
        if (sceneInitalData != null && GameData.Instance.m_nGameMachineNo != sceneInitalData.MachineNO)
        {
            sceneInitalData.InitData();
            InitGameData();
            GameData.Instance.m_nGameMachineNo = sceneInitalData.MachineNO;
            GameData.Instance.m_iAutoPlayTImes = 0;
        }
    }
	// Use this for initialization
	void Start () 
	{
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}

    void InitGameData()
    {
        GameData.Instance.sceneData = sceneInitalData;
    }
}
