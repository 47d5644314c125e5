/*
 * Loads the scenery prefab for the current lobby game level, parents it under this object and
 * keeps its IEnviromentHandler. It then forwards fish system events and game init notifications to
 * that handler. The level comes from GameLogic_Lobby when it exists and defaults to standard
 * otherwise. The prefab loads asynchronously, so events that arrive before the load callback find
 * no handler and are logged and dropped. Subscriptions made in Awake and Start are removed in
 * OnDestroy.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;
using ValriZo;

namespace OceanTreasure
{
    public class EnviromentManager : MonoBehaviour
    {
        private IEnviromentHandler m_EnviromentHandler;

        private Dictionary<string, string> LevelMap = new Dictionary<string, string>(){ 
            {GameLogic_Lobby.GameLevel.standard.ToString(),"StandardStageBackGround"}, 
            {GameLogic_Lobby.GameLevel.elite.ToString(),"EliteStageBackGround"},
            {GameLogic_Lobby.GameLevel.master.ToString(),"MasterStageBackGround"}, 
            {GameLogic_Lobby.GameLevel.epic.ToString(),"EpicStageBackGround"}, };

        private FishSystem m_FishSystem;


        private void Awake()
        {
            
            SpriteRenderer _BGRenderer = GetComponent<SpriteRenderer>();
            if (_BGRenderer != null)
            {
                // Any SpriteRenderer on this object is removed on wake; the visible scenery comes
                // from the child prefab loaded in Start.
                GameObject.Destroy(_BGRenderer);
            }


            GameClient.Instance.getGameSystem().OnGameInitAction += OnGameInit;
        }

        // Use this for initialization
        void Start()
        {

            m_FishSystem = Global.Instance.GameClient().getFishSystem();
            m_FishSystem.FishEvent += OnFishEvent;
            m_FishSystem.FishStringEvent += FishStringEvent;
            GameLogic_Lobby.GameLevel _GameLevel = GameLogic_Lobby.GameLevel.standard;
            if (GameLogic_Lobby.Instance != null)
            {
                _GameLevel = GameLogic_Lobby.Instance.gameLevel;
            }
            LoadLevelEnviroment(_GameLevel);
        }

        private void LoadLevelEnviroment(GameLogic_Lobby.GameLevel Level)
        {
            // The indexer throws if the level's name has no entry in LevelMap. The loaded prefab
            // must carry an IEnviromentHandler, since Init is called on the result with no null
            // check.
            SourceManager.Instance.Load("games", LevelMap[Level.ToString()], (_Prefab) =>
            {
                GameObject _EnviromentGO = Instantiate(_Prefab as GameObject) as GameObject;

                _EnviromentGO.transform.parent = transform;

                _EnviromentGO.transform.ResetLocal();

                m_EnviromentHandler = _EnviromentGO.GetComponent<IEnviromentHandler>();

                m_EnviromentHandler.Init();
            });
        }

        private void OnDestroy()
        {
            // Unsubscribes from the same FishSystem instance that Start captured.
            m_FishSystem.FishEvent -= OnFishEvent;
            m_FishSystem.FishStringEvent -= FishStringEvent;

            GameClient.Instance.getGameSystem().OnGameInitAction -= OnGameInit;
        }
        private void OnFishEvent(string FishEvent)
        {
            if (m_EnviromentHandler == null)
            {
                Debug.LogError(GetType().Name + ": OnFishEvent Enviroment Handler is null");
                return;
            }

            // The seven twist names share OnTwisterEnter and pass their name on, so the title can
            // show the matching fish. Both treasure names share OnTreasureBowlEnter, and unknown
            // names are only logged.
            switch (FishEvent)
            {
                case "BOMB_CRAB":
                    m_EnviromentHandler.OnBombCrabEnter();
                    break;
                case "LASER_CRAB":
                    m_EnviromentHandler.OnLaserCrabEnter();
                    break;
                case "DRILL_CRAB":
                    m_EnviromentHandler.OnDrillCrabEnter();
                    break;
                case "TWISTER_OCTOPUS":
                case "TWISTER_GURNARD":
                case "TWIST_NEMO":
                case "TWIST_PUFFER_FISH":
                case "TWIST_SNAIL_FISH":
                case "TWIST_LOBSTER":
                case "TWIST_ANGLER_FISH":
                    m_EnviromentHandler.OnTwisterEnter(FishEvent);
                    break;
                case "FLASH_SHARK":
                    m_EnviromentHandler.OnThunderEnter();
                    break;
                case "TREASUREBOWL":
                case "TREASURE_TURTLE":
                    m_EnviromentHandler.OnTreasureBowlEnter();
                    break;
                default:
                    Debug.LogError(GetType().Name + " OnFishEvent Unknown FishEventType: " + FishEvent);
                    break;
            }
        }

        private void FishStringEvent(int FishEvent)
        {
            if (m_EnviromentHandler == null)
            {
                Debug.LogError(GetType().Name + ": FishStringEvent Enviroment Handler is null");
                return;
            }
            // Only codes 2001 to 2004 reach OnChangeBG. Any other code is ignored silently, unlike
            // unknown string events.
            switch (FishEvent)
            {
                case 2001:
                case 2002:
                case 2003:
                case 2004:
                    m_EnviromentHandler.OnChangeBG(FishEvent);
                    break;
            }
        }

        private void OnGameInit()
        {
            // A game init that arrives before the prefab has loaded is skipped. The Init of both
            // shown handlers reads the scene ID itself when it runs.
            if(m_EnviromentHandler != null)
            {
                m_EnviromentHandler.OnJoinTable();
            }
        }
    }
}
