/*
 * Plays the Freeze skill. UseSkill plays the freeze sound, and FrozenFish freezes each listed fish
 * for the limit time and scatters ice flowers over it. One ice flower is spawned first only to
 * measure its sprite area at half scale, then despawned. Each fish's area divided by that base
 * area decides how many flowers it gets.
 */
using UnityEngine;
using UnitySteer2D.Behaviors;


namespace OceanTreasure
{
    // [Freeze]技能表演行為
    public class SkillFreeze : SkillModel
    {
        public override void UseSkill()
        {
            base.UseSkill();
            if (AudioManager.Instance != null)
                AudioManager.Instance.PlayOneShot("skillfreeze", 1);
        }

        public override void UnuseSkill()
        {
            base.UnuseSkill();
        }

        public void FrozenFish(int[] _Fishes)
        {
            // The limit time is truncated to whole seconds, so 4.9 becomes 4.
            int _Time = (int)m_LimitTime;
            if (_Fishes == null)
            {
                Debug.LogError("OnReceiveFrozenFish _Fishes is null");
                return;
            }

            FishMaintainer _FishSys = FishMaintainer.Instance;
            if (_FishSys == null)
            {
                Debug.LogError("SkillFreeze On FrozenFish FishMaintainer is null!");
                return;
            }


            // The whole per-fish loop runs inside the spawn callback, so nothing is frozen until
            // the spawn has answered.
            SourceManager.Instance.SpawnEffect("IceFlowerEffect", (IceFX) =>
            {
                //FX基準大小
                bool IsFXExsits = false;
                float FXBaseSize = 1;

                if (IceFX != null)
                {
                    IsFXExsits = true;
                    SpriteRenderer FXSprite = IceFX.GetComponentInChildren<SpriteRenderer>();
                    IceFX.transform.localScale = new Vector3(0.5f, 0.5f, 1);
                    Bounds _Bounds = FXSprite.bounds;
                    // The base area is width times height at 0.5 scale. A zero or negative area
                    // falls back to 1 to avoid dividing by zero.
                    FXBaseSize = _Bounds.size.x * _Bounds.size.y;
                    if (FXBaseSize <= 0)
                        FXBaseSize = 1;
                }

                SourceManager.Instance.EffectDespawn(IceFX);

                // IDs with no object, or with an inactive object, are skipped.
                for (int i = 0; i < _Fishes.Length; i++)
                {
                    GameObject _FishObject = _FishSys.GetFishObjectBySID(_Fishes[i]);
                    if (_FishObject == null)
                        continue;

                    if (_FishObject.activeInHierarchy == false)
                    {
                        Debug.LogWarning("FrozenFish Fish ID :" + _Fishes[i] + " is not active in client");
                        continue;
                    }

                    Fish2D _FishScript = _FishObject.GetComponentInChildren<Fish2D>();
                    if (_FishScript != null)
                        _FishScript.SetFrozenState(_Time);

                    //冰花覆蓋魚表演
                    if (IsFXExsits)
                    {
                        SpriteLayerHandler _FishSprite = _FishObject.GetComponentInChildren<SpriteLayerHandler>();
                        if (_FishSprite == null)
                            continue;

                        Bounds _Bounds = _FishSprite.GetBounds();
                        float FishBounds = _Bounds.size.x * _Bounds.size.y;
                        float DisplayRatio = FishBounds / FXBaseSize;
                        // Ratio of fish area to base area, clamped to 1..6. A fish four times the
                        // base area gets 4 flowers.
                        DisplayRatio = Mathf.Clamp(DisplayRatio, 1f, 6f);

                        Vector3 Extents = _Bounds.extents;
                        // The loop runs while the index is below the ratio, so a fraction rounds
                        // up: 2.3 gives indices 0, 1 and 2, which is three flowers.
                        for (int DisplayIndex = 0; DisplayIndex < DisplayRatio; DisplayIndex++)
                        {
                            // 放實體
                            Vector3 Center = Vector3.zero;
                            // Picks a random point within the bounds' extents, treats it as local
                            // to the fish, and converts it to world space.
                            Center.x = Random.Range(-Extents.x, Extents.x);
                            Center.y = Random.Range(-Extents.y, Extents.y);
                            Center = _FishObject.transform.TransformPoint(Center);

                            // 放置冰花特效
                            float Scale = Random.Range(0.3f, 1f);
                            Vector3 Scale3d = new Vector3(Scale, Scale, 1f);
                            Quaternion Quaternion = Quaternion.Euler(0, 0, Random.Range(0, 360));
                            float DelayTime = Random.Range(0f, 0.3f);
                            // Each flower gets a random scale from 0.3 to 1, a whole-degree
                            // rotation and a delay of 0 to 0.3 s. The delayed spawn runs as a
                            // coroutine on the fish's Fish2D, so it stops if that fish is disabled
                            // first.
                            _FishScript.StartCoroutine(SourceManager.Instance.EffectDelaySpawn("IceFlowerEffect", Center, Quaternion, Scale3d, DelayTime));
                        }

                    }
                }
            });
        }

    }

}
