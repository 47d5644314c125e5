/*
 * Base class for stage scenery handlers, which EnviromentManager calls through virtual event
 * hooks. It supplies title, effect, alarm and audio helpers plus background switching. Spawned
 * titles and effects are parented under the object tagged SceneCavasRoot, which Start finds; a
 * subclass that overrides Start must call the base to keep m_CanvasRoot set. The default hooks
 * show a coming-up title with a sound, and several hooks are left empty for subclasses. Spawns go
 * through SourceManager callbacks, so visuals appear asynchronously.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using ValriZo;
using UnitySteer2D.Behaviors;

namespace OceanTreasure
{

    public abstract class IEnviromentHandler : MonoBehaviour
    {
        protected Transform m_CanvasRoot;

        // Use this for initialization
        public abstract void Init();

        public virtual void Start()
        {
            GameObject _TargetRoot = GameObject.FindGameObjectWithTag("SceneCavasRoot");
            if (_TargetRoot == null)
            {
                // Without the tagged root, m_CanvasRoot stays null and spawned titles and effects
                // are parented to the scene root.
                Debug.LogError(" Tag SceneCavasRoot is null !!");
                return;
            }
            m_CanvasRoot = _TargetRoot.transform;
        }


        /// <summary>
        /// This is a coroutine and must be run through StartCoroutine on an active object, as the
        /// handlers do.
        /// </summary>
        public  IEnumerator TriggerTitleDelay(string AssetName, float Time,string Audio = "")
        {
            yield return new WaitForSeconds(Time);
            TriggerTitle(AssetName,string.Empty, string.Empty);
        }

        public void TriggerTitle(string AssetName, string Audio = "",string Audio2 = "")
        {
            string _prefabName = string.Empty;

            // Special fish names share the SpecalFishComingUp prefab, and the treasure bowl uses
            // ComingUp_TREASURE. Any other name is used directly as the prefab name, for example
            // BossComming with a bet appended.
            switch (AssetName)
            {
                case "Specal_Swril":
                case "TWISTER_OCTOPUS":
                case "TWISTER_GURNARD":
                case "TWIST_NEMO":
                case "TWIST_PUFFER_FISH":
                case "TWIST_SNAIL_FISH":
                case "TWIST_LOBSTER":
                case "TWIST_ANGLER_FISH":
                case "Specal_Lighting":
                case "Specal_Drill":
                case "Specal_Bomb":
                case "Specal_Laser":
                    _prefabName = "SpecalFishComingUp";
                    break;

                case "Specal_TreasureBowl":
                    _prefabName = "ComingUp_TREASURE";
                    break;

                default:
                    _prefabName = AssetName;
                    break;
            }
            
            SourceManager.Instance.SpawnTriggerTitle(_prefabName,_TitlePrefab =>
            {
                if (_TitlePrefab != null)
                {
                    // The title is parented to the canvas root and placed first among its
                    // siblings, so it draws behind the root's other children.
                    _TitlePrefab.transform.SetParent(m_CanvasRoot);

                    _TitlePrefab.transform.ResetLocal();

                    _TitlePrefab.transform.SetAsFirstSibling();

                    _TitlePrefab.name = _prefabName;


                    // For the shared prefabs, only the child whose name equals the original
                    // AssetName is shown and the rest are hidden. For example, TWIST_LOBSTER
                    // activates the TWIST_LOBSTER child; if no name matches, every child is
                    // hidden.
                    if (_prefabName.Equals("SpecalFishComingUp")
                        || _prefabName.Equals("ComingUp_TREASURE"))
                    {
                        SpecalFishManager _SpecalFishManager = _TitlePrefab.GetComponent<SpecalFishManager>();
                        GameObject[] _SpecalFishObj = _SpecalFishManager.SpecalFishObj;
                        _SpecalFishManager.init();
                        foreach (GameObject _FishObj in _SpecalFishObj)
                        {
                            if (_FishObj.name.Equals(AssetName))
                            {
                                _FishObj.SetActive(true);
                            }
                            else
                            {
                                _FishObj.SetActive(false);
                            }
                        }

                    }

                    if (!string.IsNullOrEmpty(Audio))
                    {
                        TriggerAudio(Audio);
                    }

                    if (!string.IsNullOrEmpty(Audio2))
                    {
                        TriggerAudio(Audio2);
                    }

                    // A title without AnimateFXPoolObj gets one added with a 5 second despawn
                    // timer, so it does not stay on screen.
                    if (_TitlePrefab.GetComponent<AnimateFXPoolObj>() == null)
                    {

                        Debug.LogError(GetType().Name + " TriggerTitle AssetName:" + AssetName + " AnimateFXPoolObj is null!");
                        AnimateFXPoolObj _Carrier = _TitlePrefab.GetComponent<AnimateFXPoolObj>() ?? _TitlePrefab.AddComponent<AnimateFXPoolObj>();
                        _Carrier.DespawnTimer(5f);
                    }

                }
            });
        }

        public IEnumerator TriggerEffectDelay(string AssetName, float Time, string Audio = "")
        {
            yield return new WaitForSeconds(Time);
            TriggerEffect(AssetName, Audio);
        }

        public void TriggerEffect(string AssetName, string Audio = "")
        {
             SourceManager.Instance.SpawnEffect(AssetName, _FX =>
            {
                if (_FX != null)
                {
                    _FX.transform.SetParent(m_CanvasRoot);

                    _FX.transform.ResetLocal();
                    // Effects are despawned after a fixed 5 seconds, whatever their own length.
                    float _DefaultDuration = 5;

                    SourceManager.Instance.EffectDespawn(_FX, _DefaultDuration);

                    if (!string.IsNullOrEmpty(Audio))
                    {
                        TriggerAudio(Audio);
                    }

                }
            });
        }

        public void TriggerAlarm(float Duration)
        {

            SourceManager.Instance.SpawnEffect("RedScreen", _RedScreen =>
            {
                if (_RedScreen != null)
                {
                    // The warning sound loops for the same Duration as the red screen, for example
                    // 9 seconds for king entries and 3.5 for bosses.
                    TriggerAudio("announce_warn", Duration);
                    _RedScreen.transform.SetParent(m_CanvasRoot);

                    _RedScreen.transform.ResetLocal();


                    SourceManager.Instance.EffectDespawn(_RedScreen, Duration);

                }
            });

        }

        public IEnumerator TriggerAudioDelay(string AudioName,float Time)
        {
            yield return new WaitForSeconds(Time);
            TriggerAudio(AudioName);
        }

        public void TriggerAudio(string AudioName)
        {
            AudioManager.Instance.PlayOneShot(AudioName);
        }

        public void SwitchBGM(string BgmName)
        {
            AudioManager.Instance.SwitchBGM(BgmName);
        }

        public void TriggerAudio(string AudioName,float Duration)
        {

            // Starts the sound with the looping flag set, then stops it by name after Duration
            // seconds through a DOTween delayed call.
            AudioManager.Instance.PlaySound(AudioName,true);
            DOVirtual.DelayedCall(Duration, () =>
            {
                AudioManager.Instance.StopSound(AudioName);

            });
        }

        public virtual void OnOceanKingEnter()
        {

        }

        public virtual void OnOceanKingLeave()
        {

        }

        public virtual void OnBossEnter(string bet)
        {
            TriggerAlarm(3.5f);
            // The title asset name is BossComming with the bet appended, and it passes through the
            // default case of TriggerTitle unchanged.
            TriggerTitle("BossComming"+ bet, "announce_boss");
            
        }

        public virtual void OnBossLeave()
        {

        }

        public virtual void OnFishWaveEnter()
        {
            TriggerTitle("FishesComming");
            // The bubble effect follows the title after 1.5 seconds, with the bg_switch sound.
            StartCoroutine(TriggerEffectDelay("BubbleTurnEffect", 1.5f,"bg_switch"));
        }

        public virtual void OnTwisterEnter(string FishEvent)
        {
            // Twist events pass their own event name, which selects the matching child in the
            // shared special fish title.
            TriggerTitle(FishEvent, "announce_special_fish");

        }

        public virtual void OnThunderEnter()
        {
			TriggerTitle("Specal_Lighting", "announce_special_fish");
        }

        public virtual void OnDrillCrabEnter()
        {
			TriggerTitle("Specal_Drill", "announce_special_fish");
        }


        public virtual void OnBombCrabEnter()
        {
			TriggerTitle("Specal_Bomb", "announce_special_fish");
        }

        public virtual void OnLaserCrabEnter()
        {
			TriggerTitle("Specal_Laser", "announce_special_fish");
            
        }

        public virtual void OnTreasureBowlEnter()
        {
            TriggerTitle("Specal_TreasureBowl", "announce_special_fish");
            
        }

        public virtual void OnMultiBombCrabEnter()
        {

        }

        public virtual void OnWheelCrabEnter()
        {
            
        }

        public virtual void OnWukonEnter()
        {

        }

        public virtual void OnChangeBG(int bgname)
        {

        }

        public virtual void OnFishLeave()
        {
            FishMaintainer.Instance.FishesLeave();
        }

        public virtual void SwitchBackGround(GameObject Enter,float EnterTime, GameObject Leave,float LeaveTime,string BGM = ""){

            // Fades every SpriteRenderer under Enter to 1 and under Leave to 0. Each fade-out
            // completion deactivates Leave, so Leave turns off as soon as the first one finishes.
            // If Leave has no renderers, it stays active.
            Enter.SetActive(true);
            var fadeInRenders = Enter.GetComponentsInChildren<SpriteRenderer>();
            for (int i = 0; i < fadeInRenders.Length; i++)
            {
                fadeInRenders[i].DOFade(1, EnterTime);
            }

            var fadeOutRenders = Leave.GetComponentsInChildren<SpriteRenderer>();
            for (int i = 0; i < fadeOutRenders.Length; i++)
            {
                fadeOutRenders[i].DOFade(0, LeaveTime).OnComplete(()=> {
                    Leave.SetActive(false);
                });
            }

            if (!string.IsNullOrEmpty(BGM))
            {
                SwitchBGM(BGM);
            }
        }

        public virtual void SwitchBackGroundImmediately(GameObject Enter, GameObject Leave, string BGM = "")
        {

            // Does the same swap without tweens: alphas are set to 1 and 0 at once, and Leave is
            // deactivated even when it has no renderers. This leaves the Leave renderers at alpha
            // 0, ready for a later SwitchBackGround fade-in.
            Enter.SetActive(true);
            var fadeInRenders = Enter.GetComponentsInChildren<SpriteRenderer>();
            for (int i = 0; i < fadeInRenders.Length; i++)
            {
                fadeInRenders[i].SetAlpha(1);
            }

            var fadeOutRenders = Leave.GetComponentsInChildren<SpriteRenderer>();
            for (int i = 0; i < fadeOutRenders.Length; i++)
            {
                fadeOutRenders[i].SetAlpha(0);
            }
            Leave.SetActive(false);


            if (!string.IsNullOrEmpty(BGM))
            {
                SwitchBGM(BGM);
            }

        }



        public virtual void OnJoinTable()
        {

        }

    }
}
