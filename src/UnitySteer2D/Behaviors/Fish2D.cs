/*
 * Runs one pooled fish in a 2D fishing game. Each fish reads its size, odds and death timing from
 * FishKind, and its thrust, steering and draw priority from FishType, then drives a
 * FishRigidBody2D "craft" whose vPosition is kept in a play-area frame rather than in Unity world
 * space. Init resets the fish and registers it with FishMaintainer, and vProcess then advances it
 * each step through a state machine. That machine switches on enumFishState first, then on fish
 * type, and most branches finish by integrating the craft. Leaving the area or finishing a death
 * sequence ends in End, which unhooks animation events, drops attached effects and returns the
 * object to its SpawnPool, or destroys it when there is none. Kill and the Catch methods move a
 * fish out of enumFishMoving into the capture states and start DOTween animations whose completion
 * usually calls End.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using OceanTreasure;
using static OceanTreasure.PathScript;
using ValriZo;

namespace UnitySteer2D.Behaviors
{
    /// <summary>
    /// Awake looks up FishRigidBody2D, FishRadar2D and SteerForOceanKing2D on this GameObject and
    /// the other helpers on its children, so the prefab root needs those three components for the
    /// movement code to work.
    /// </summary>
    public class Fish2D : MonoBehaviour
    {
        /// <summary>
        /// Kept out of Unity serialization and created on demand by AttachFlashFX as an empty child
        /// that carries a SkillFlashRange.
        /// </summary>
        [System.NonSerialized]
        public GameObject m_FlashRadar;

        /// <summary>
        /// Set together with state and type by the three-argument SetType; nothing else in this
        /// class reads it.
        /// </summary>
        public int id
        {
            get;
            set;
        }
        /// <summary>
        /// Identifier sent to FishSystem.FishOutRequest when the fish leaves, and the key for
        /// FishMaintainer.m_SpecialFishLeftPositionDict in ReadyToBlowUp.
        /// </summary>
        public int sid
        {
            get;
            set;
        }

        /// <summary>
        /// Rigid-body component cached in Awake. Every movement path in this class writes position,
        /// orientation and thrust through it, in play-area coordinates.
        /// </summary>
        public FishRigidBody2D craft
        {
            get;
            private set;
        }

        /// <summary>
        /// Cached from the same GameObject in Awake alongside craft.
        /// </summary>
        public FishRadar2D FishRadar
        {
            get;
            private set;
        }

        /// <summary>
        /// Filled in Init for enumType_FlashShark by reusing an existing SkillFlashRange or adding
        /// one, and also by AttachFlashFX. Hit calls SendFishes on it only for that type, so the
        /// component must exist before a FlashShark is hit.
        /// </summary>
        public OceanTreasure.SkillFlashRange m_skillFlashRange
        {
            get;
            private set;
        }

        /// <summary>
        /// Handle returned by FishRbDll_Wrapper.CreateInstance in Awake and passed to
        /// fishDLL_VRotate2D in the KingLacoste chase. Dispose sets it back to IntPtr.Zero after
        /// releasing it, so a second Dispose call does nothing.
        /// </summary>
        System.IntPtr _pNativeObject;

        /// <summary>
        /// Selects the vProcess branch. enumFishIdle marks a fish that is not in play, and
        /// vProcess, End, MoveToScreenOut and GetedPhysics all return at once while it holds.
        /// </summary>
        public enumFishState state
        {
            get;
            set;
        }
        /// <summary>
        /// Derived in Init from FishType[type].kind and then used as the index into FishKind.
        /// Several types share one kind (LinePufferFish uses the PufferFish kind, SingleGurnard
        /// uses Gurnard), so they share its size, odds and death timing.
        /// </summary>
        public enumFishKind kind
        {
            get;
            private set;
        }
        /// <summary>
        /// Index into FishType and the switch key for most movement patterns. InitFishByType also
        /// builds the model asset name from its enum text.
        /// </summary>
        public enumFishType type
        {
            get;
            private set;
        }
        /// <summary>
        /// Init resets this to 0, and it is not changed anywhere else in this class.
        /// </summary>
        public int group
        {
            get;
            private set;
        }
        /// <summary>
        /// Stored by Init. SpecialFish_Wind moves the sprites to the top of their space,
        /// SpecialFish_Flash chooses the death animation in CatchByFlash, and
        /// FishRules.IsTreasureFish on it enables the treasure scale-in and hit animation.
        /// </summary>
        public enumFishSubType SubType
        {
            get;
            private set;
        }
        /// <summary>
        /// Returns the world position of the collider the handler reports as targetable. Otherwise,
        /// including when there is no handler, it falls back to the fish root's position, so
        /// callers always get a usable point.
        /// </summary>
        public Vector3 GetLockPosition()
        {
            Collider2D collider;
            if (m_ColliderHandler != null && m_ColliderHandler.TargetableCollider(out collider))
            {
                return collider.transform.position;
            }

            return transform.position;
        }
        /// <summary>
        /// Read-only view of the handler found among the children in Awake. It is null when the
        /// prefab has no FishColliderHandler.
        /// </summary>
        public FishColliderHandler ColliderHandler
        {
            get { return m_ColliderHandler; }
        }

        /// <summary>
        /// Path-following behavior created by AddMoveBehavior. Release and DoPathUpdate dereference
        /// it directly, so AddMoveBehavior has to run before either of them.
        /// </summary>
        OceanTreasure.FishMoveBehavior m_behavior;

        /// <summary>
        /// Unlike GetLockPosition, a missing handler is logged as an error. The method returns null
        /// both then and when the handler reports no targetable collider, and IsTargetable treats
        /// null as "cannot be targeted".
        /// </summary>
        public Collider2D GetLockableCollider()
        {
            if (m_ColliderHandler == null)
            {
                Debug.LogError("Collider Handler is null FishType:"+ type.ToString());
                return null;
            }

            Collider2D collider;
            if (m_ColliderHandler.TargetableCollider(out collider))
            {
                return collider;
            }
            return null;
        }

        /// <summary>
        /// Copied from FishType[type].rate in Init. It multiplies the table length and width in
        /// InitCraft and the trailing offset in the JellyFish pattern. Every row in FishType gives
        /// 1.0, so sizes come out exactly as listed in FishKind.
        /// </summary>
        public float rate
        {
            get;
            private set;
        }
        /// <summary>
        /// Last thrust passed to SetForce, seeded in Init from FishType.fSpeedForce. KingSpiderCrab
        /// uses it as the angle added to th each step, so for that type its sign sets the orbit
        /// direction and its size sets the orbit speed.
        /// </summary>
        public float ThrustForce
        {
            get;
            private set;
        }
        /// <summary>
        /// Seeded from FishType.SteerForce in Init. The crab, flatfish and sine-wave patterns write
        /// it, signed or scaled by sin(tick), into craft.Fa.x.
        /// </summary>
        public float SteerForce
        {
            get;
            private set;
        }
        /// <summary>
        /// craft.fLength times FishType.SeparationFactor, set in InitCraft. For example, Nemo gives
        /// 56 × 0.5 = 28, and every type whose factor is 0 gets 0.
        /// </summary>
        public float SeparationDis
        {
            get;
            private set;
        }
        /// <summary>
        /// Seconds added from ti in vProcess. Many phase changes reset it, so it measures time
        /// spent in the current phase rather than time since spawn.
        /// </summary>
        public float tick
        {
            get;
            private set;
        }
        /// <summary>
        /// Duration of the enumFishLocked pull toward the killer's seat, set by
        /// CatchByVortexEffect. When tick reaches it, vProcess ends the fish.
        /// </summary>
        public float TotalTick
        {
            get;
            private set;
        }
        /// <summary>
        /// Second timer used only by the Octopus and turtle patterns. It is reduced by 2 or 4
        /// rather than zeroed, so any overshoot carries into the next interval and bursts stay
        /// evenly spaced.
        /// </summary>
        public float TickUint
        {
            get;
            private set;
        }
        /// <summary>
        /// Seconds since Init, never reset by phase changes. Crab, flatfish and similar patterns
        /// stop applying steering once it passes FishKind.lifeTime, which is 30 in every row.
        /// </summary>
        public float lifeTick
        {
            get;
            private set;
        }
        /// <summary>
        /// Wait before the Army and Butterfly/Lobster patterns move on to their next phase. Init
        /// sets it to 0, so any wait has to be assigned after Init.
        /// </summary>
        public float fPrepareTime
        {
            get;
            set;
        }
        /// <summary>
        /// Wait in Army MotionState 0 before the prepare phase starts. Init zeroes it, so it must
        /// be set after Init.
        /// </summary>
        public float fInitTime
        {
            get;
            set;
        }
        public float syncTime
        {
            get;
            set;
        }
        public float catchTime
        {
            get;
            set;
        }
        /// <summary>
        /// Current angle, in radians, of the KingSpiderCrab orbit. vProcess adds ThrustForce to it
        /// each step and feeds it to cos and sin.
        /// </summary>
        public float th
        {
            get;
            set;
        }
        /// <summary>
        /// Horizontal radius of the KingSpiderCrab ellipse. Init zeroes it, so it must be set after
        /// Init or the crab stays on the ellipse centre, and it grows by 0.5% per step in
        /// MotionState 4.
        /// </summary>
        public float rx
        {
            get;
            set;
        }
        /// <summary>
        /// Vertical radius of the same ellipse, with the same reset in Init and the same growth in
        /// MotionState 4.
        /// </summary>
        public float ry
        {
            get;
            set;
        }
        public Vector3 vNowPos
        {
            get;
            set;
        }
        /// <summary>
        /// Sub-phase inside the current state. Its meaning depends on the fish type and state, and
        /// Init, GetedPhysics, the Catch methods and the kill paths reset it to 0.
        /// </summary>
        public int MotionState
        {
            get;
            private set;
        }
        /// <summary>
        /// Count of vProcess steps, compared against multiples of TICK_10MS. The crabs wait 90
        /// steps, and JellyFish and InkFish wait 180, before their edge checks start.
        /// </summary>
        public int iTick
        {
            get;
            private set;
        }
        /// <summary>
        /// Set by every kill path, and Kill returns at once while it is true, so a fish is killed
        /// only once. Only Init clears it.
        /// </summary>
        public bool isKilled;
        /// <summary>
        /// MinOdds of the fish's kind, assigned in Init.
        /// </summary>
        public int odds
        {
            get;
            private set;
        }
        /// <summary>
        /// Per-step displacement that DragonTurtle adds straight to craft.vPosition. Init does not
        /// set it, so the spawner must supply it before MotionState 0 runs.
        /// </summary>
        public Vector3 vMove;
        /// <summary>
        /// Set by OnMoveForward from an animation event. A value of 1 lets DragonTurtle advance in
        /// MotionState 3.
        /// </summary>
        private int m_dragonTurtleWalkState;
        /// <summary>
        /// Cleared in both Init and End.
        /// </summary>
        public bool isDragonDead;
        private bool isLeftShake;
        /// <summary>
        /// Per-step offset for KingLacoste, scaled by ti × 60 × leavingAcceRatio. It is filled with
        /// the native rotation of a forward vector by the current orientation.
        /// </summary>
        public Vector3 ChasePosition
        {
            get;
            set;
        }
        public float enableEdgeCheckTime
        {
            get;
            set;
        }
        /// <summary>
        /// Set in Init from FishRules.IsWinningsFish for the kind, then forced to false for any
        /// non-zero groupType.
        /// </summary>
        public bool isLargeOddFish
        {
            get;
            set;
        }
        /// <summary>
        /// Seat recorded by GetedPhysics and CatchByVortexEffect. KingLacoste chases the position
        /// of this seat.
        /// </summary>
        public int PlayerSeatID
        {
            get;
            set;
        }
        /// <summary>
        /// Seat credited with the kill. The enumFishLocked branch pulls the fish toward a point
        /// near this seat.
        /// </summary>
        public int KillPlayerSeatID
        {
            get;
            set;
        }
        public int FishWin
        {
            get;
            set;
        }
        /// <summary>
        /// While true, IsAttackable returns false and SetFrozenState is ignored. Scale-in tweens
        /// set it and clear it in their OnComplete, and End clears it.
        /// </summary>
        public bool isImmortal;
        /// <summary>
        /// Set to false when DragonTurtle starts SPITFIRE and to true by OnSpitFireEnd. MotionState
        /// 3 walks only once it is true.
        /// </summary>
        private bool IsSpitFireEnd;

        /// <summary>
        /// Latched to true by InViewEdgeCheck the first time the craft is strictly inside the play
        /// area. Only Init resets it.
        /// </summary>
        public bool isInView
        {
            get;
            private set;
        }

        /// <summary>
        /// Stored by Init. When it is non-zero, GetedPhysics shortens the death stay to 0.1 s and
        /// Init clears isLargeOddFish.
        /// </summary>
        public int groupType
        {
            get;
            private set;
        }
        /// <summary>
        /// When set, each KingSpiderCrab step forces MotionState 4, the outward spiral.
        /// </summary>
        public bool isSpecialLeave
        {
            get;
            set;
        }
        /// <summary>
        /// True while a frozen state is applied. SetNewFrozenState sets it even for immortal fish,
        /// which SetFrozenState refuses to do.
        /// </summary>
        public bool isPause
        {
            get;
            private set;
        }

        /// <summary>
        /// Set by CreateBurnEffect. ActDead then snaps the fish's rotation and suspends steering,
        /// and clears the flag after the delay. End also clears it.
        /// </summary>
        public bool isBurn
        {
            get;
            private set;
        }

        /// <summary>
        /// True only while the fish is being pulled in (Locked) or is playing out its death
        /// (Geting).
        /// </summary>
        public bool IsInSpecialState
        {
            get { return (state == enumFishState.enumFishLocked) || (state == enumFishState.enumFishGeting); }
        }

        /// <summary>
        /// Steering component from the same GameObject. Awake logs an error if it is absent, but
        /// Init and the death paths set isAction on it directly.
        /// </summary>
        public SteerForOceanKing2D m_SteerForOceanKing2D;

        /// <summary>
        /// Value written into craft.Fa.x during Geting, Locked and Catched. ReadyToBlowUp also uses
        /// it as the number of degrees to spin.
        /// </summary>
        public float DieSteerForce
        {
            get;
            set;
        }

        /// <summary>
        /// Seconds the Geting branch keeps the fish before ending it. GetedPhysics, KillKingTaco,
        /// DoubleFish and ActDead each compute it differently.
        /// </summary>
        public float DieStayTime
        {
            get;
            set;
        }

        /// <summary>
        /// Model child spawned by InitFishByType. Because that method only spawns when this is
        /// null, a pooled fish keeps its first model.
        /// </summary>
        public GameObject FishGO;

        /// <summary>
        /// Init resets it to 1. It multiplies the KingLacoste per-step offset, so setting it above
        /// 1 speeds that fish up.
        /// </summary>
        public float leavingAcceRatio;

        /// <summary>
        /// Colliders under this object, first collected in Awake and collected again once the model
        /// is attached, because the model's colliders do not exist until then.
        /// </summary>
        public Collider2D[] FishColloders; 

        /// <summary>
        /// One row of per-kind constants: display name, odds range, body size, death steer and stay
        /// time, lifetime, array size and a credits flag.
        /// </summary>
        public struct _fishKind
        {
            public string name;
            public int MinOdds;
            public int MaxOdds;
            public float fWidth;
            public float fLength;
            public float DieSteer;
            public float DieStayTime;
            public float fArrayWidth;
            public float fArrayLength;
            public bool bUpdateCredits;
            public float lifeTime;

            /// <summary>
            /// The parameter order differs from the field order, because lifeTime comes before
            /// fArrayWidth and fArrayLength. Rows in FishKind follow this parameter order.
            /// </summary>
            public _fishKind(string name_,
                int minOdds_,
                int maxOdds_,
                float fWidth_,
                float fLength_,
                float DieSteer_,
                float DieStayTime_,
                float lifeTime,
                float fArrayWidth_,
                float fArrayLength_,
                bool bUpdateCredits_
                )
            {
                name = name_;
                MinOdds = minOdds_;
                MaxOdds = maxOdds_;
                fWidth = fWidth_;
                fLength = fLength_;
                DieSteer = DieSteer_;
                DieStayTime = DieStayTime_;
                this.lifeTime = lifeTime;
                fArrayWidth = fArrayWidth_;
                fArrayLength = fArrayLength_;
                bUpdateCredits = bUpdateCredits_;
            }
        };

        /// <summary>
        /// One row of per-type constants: which kind it uses, size rate, sprite priority, thrust,
        /// steer, projected area, and flocking factors.
        /// </summary>
        public struct _fishType
        {
            public string name;
            public enumFishKind kind;
            public float rate;
            public int priority;
            public float fSpeedForce;
            public float SteerForce;
            public float ProjectArea;
            public float SeparationFactor;
            public float ViewRadiusFactor;
            public float ViewAngleFactor;
            public int MaxCount;

            /// <summary>
            /// Parameters map straight to fields in declaration order. The rows in FishType use
            /// this order.
            /// </summary>
            public _fishType(string name_,
                enumFishKind kind_,
                float rate_,
                int priority_,
                float fSpeedForce_,
                float SteerForce_,
                float ProjectArea_,
                float SeparationFactor_,
                float ViewRadiusFactor_,
                float ViewAngleFactor_,
                int MaxCount_
                )
            {
                name = name_;
                kind = kind_;
                rate = rate_;
                priority = priority_;
                fSpeedForce = fSpeedForce_;
                SteerForce = SteerForce_;
                ProjectArea = ProjectArea_;
                SeparationFactor = SeparationFactor_;
                ViewRadiusFactor = ViewRadiusFactor_;
                ViewAngleFactor = ViewAngleFactor_;
                MaxCount = MaxCount_;
            }
        };

        /// <summary>
        /// Values 0 to 75 index FishKind directly, so the order of this enum and the order of the
        /// table have to match.
        /// </summary>
        public enum enumFishKind
        {
            enumFishGurnard = 0,
            enumFishNemo = 1,
            enumFishButterfly = 2,
            enumFishPufferFish = 3,
            enumFishSeaSnail = 4,
            enumFishFlatFish = 5,
            enumFishLobster = 6,
            enumFishSailFish = 7,
            enumFishOctopus = 8,
            enumFishAnglerFish = 9,
            enumFishSeaTurtle = 10,
            enumFishSawtoothShark = 11,
            enumFishMantaRay = 12,
            enumGiantNemo = 13,
            enumGiantButterfly = 14,
            enumGiantPufferFish = 15,
            enumFishShark = 16,
            enumFishKillerWhale = 17,
            enumFishHumpbackWhale = 18,
            enumFishDragon = 19,
            enumFishKingLacoste = 20,
            enumFishBombCrab = 21,
            enumFishLaserCrab = 22,
            enumFishDrillCrab = 23,
            enumFishKingSpiderCrab = 24,
            enumFishMerMaid = 25,
            enumGoldenGiantNemo = 26,
            enumFishGoldenShark = 27,
            enumFishLobsterKing = 28,
            enumFishTreasureTurtle = 29,
            enumFishJellyFish = 30,
            enumFishSmallJellyFish = 31,
            enumFishDragonTurtle = 32,
            enumFishInkFish = 33,
            enumFishMultiBombCrab = 34,
            enumFishKingAnglerFish = 35,
            enumFishKingTaco = 36,
            enumFishGoldenKillerWhale = 37,
            enumGoldenGiantPufferFish = 38,
            enumFishSturgeon = 39,
            enumFishLinePufferFish = 40,
            enumFishCombine01 = 41,
            enumFishCombine02 = 42,
            enumFishCombine03 = 43,
            enumFishCombine04 = 44,
            enumFishCombine05 = 45,
            enumFishCombine06 = 46,
            enumFishSingleGurnard = 47,
            enumFishSingleNemo = 48,
            enumGoldenGiantButterfly = 49,
            enumFishCombine07 = 50,
            enumFishCombine08 = 51,
            enumFishCombine09 = 52,
            enumFishCombine10 = 53,
            enumFishFlashShark = 54,
            enumFishTwistFish = 55,
            enumFishArmy01 = 56,
            enumFishArmy02 = 57,
            enumFishArmy03 = 58,
            enumFishArmy04 = 59,
            enumFishArmy05 = 60,
            enumFishKingTaco01 = 61,
            enumFishKingTaco02 = 62,
            enumFishKingTaco03 = 63,
            enumFishKingTaco04 = 64,
            enumFishKingTaco05 = 65,
            enumFishKingTaco06 = 66,
            enumFishLineBombCrab = 67,
            enumFishLineDrillCrab = 68,
            enumFishLineButterfly = 69,
            enumFishArmy06 = 70,
            enumFishArmy07 = 71,
            enumFishArmy08 = 72,
            enumFishArmy09 = 73,
            enumFishArmy10 = 74,
            enumFishTreasureBowl = 75,

            /// <summary>
            /// Equals 76, the number of kinds listed above.
            /// </summary>
            enumTotalFishKind,
        };

        /// <summary>
        /// Many names share one value (BombCrab, MultiBombCrab and DrillCrab are all 2), so turning
        /// a value back into a name is ambiguous. The KingTaco1 to KingTaco6 entries come to -2,
        /// -3, -4, -6, -7 and -12, for example 0 - 2 - 2 - 8 = -12. These equal the priorities that
        /// FishType gives KingTaco_01 to KingTaco_06, and Combine at 19 and TreasureBowl at 61 also
        /// match their FishType priorities.
        /// </summary>
        public enum enumFishLayer
        {
            KingTaco = 0,
            Lobster = 1,
            BombCrab = KingTaco + 2,
            MultiBombCrab = KingTaco + 2,
            WheelCrab = KingTaco + 2,
            DrillCrab = KingTaco + 2,
            ElecCrab = KingTaco + 2,
            FlatFish = KingTaco + 3,
            KingLobster = KingTaco + 8,
            KingSpiderCrab = KingTaco + 8,
            KingLacoste = KingTaco + 8,
            DragonTurtle = KingTaco + 9,
            Nemo = KingTaco + 10,
            Butterfly = KingTaco + 11,
            Gurnard = KingTaco + 12,
            PufferFish = KingTaco + 13,
            SeaSnail = KingTaco + 13,
            SailFish = KingTaco + 13,
            Octopus = KingTaco + 13,
            AnglerFish = KingTaco + 13,
            SmallJellyFish = KingTaco + 13,
            SeaTurtle = KingTaco + 20,
            SawtoothShark = KingTaco + 20,
            MantaRay = KingTaco + 20,
            TreasureTurtle = KingTaco + 21,
            Wukon = KingTaco + 22,
            GiantNemo = KingTaco + 30,
            GiantButterfly = KingTaco + 30,
            GiantPufferFish = KingTaco + 30,
            Shark = KingTaco + 30,
            Mermaind = KingTaco + 40,
            KillerWhale = KingTaco + 50,
            GoldenGiantNemo = KingTaco + 50,
            GoldenGiantButterfly = KingTaco + 50,
            GoldenGiantPufferFish = KingTaco + 50,
            GoldenShark = KingTaco + 50,
            GoldenKillerWhale = KingTaco + 50,
            GoldenHumpbackWhale = KingTaco + 50,
            Sturgeon = KingTaco + 50,
            HumpbackWhale = KingTaco + 55,

            InkFish = KingTaco + 60,
            KingAnglerFish = KingTaco + 60,
            FlashShark = KingTaco + 60,
            TwistFish = KingTaco + 60,

            JellyFish = KingTaco + 60,

            Army = KingTaco + 60,


            TreasureBowl = 61,
            GoldenDragon = KingTaco + 4 + 60,
            Combine01 = KingTaco + 19,
            Combine02 = KingTaco + 19,
            Combine03 = KingTaco + 19,
            Combine04 = KingTaco + 19,
            Combine05 = KingTaco + 19,
            Combine06 = KingTaco + 19,
            Combine07 = KingTaco + 19,
            Combine08 = KingTaco + 19,
            Combine09 = KingTaco + 19,
            Combine10 = KingTaco + 19,
            KingTaco1 = KingTaco - 2,
            KingTaco2 = KingTaco - 2 - 1,
            KingTaco3 = KingTaco - 2 - 2,
            KingTaco4 = KingTaco - 2 - 2 - 2,
            KingTaco5 = KingTaco - 2 - 2 - 3,
            KingTaco6 = KingTaco - 2 - 2 - 8,
            CombineFish = 19,
        };

        /// <summary>
        /// Idle is 0, Moving 1, Geting 2, Locked 3, Catched 4 and Catching 5. The three-argument
        /// SetType casts a raw int to one of these values.
        /// </summary>
        public enum enumFishState
        {
            enumFishIdle = 0,
            enumFishMoving,
            enumFishGeting,
            enumFishLocked,
            enumFishCatched,
            enumFishCatching,
            enumTotalFishState,
        };

        /// <summary>
        /// Special role of a fish. Init, CatchByFlash and the FishRules helpers read it.
        /// </summary>
        public enum enumFishSubType
        {
            SpecialFish_None = 0,
            SpecialFish_Wind,
            SpecialFish_Flash,
            SpecialFish_Laser,
            SpecialFish_Drill,
            SpecialFish_Bomb,
            SpecialFish_Treature,
            SpecialFish_Total,
        };

        /// <summary>
        /// Values 0 to 75 each have a row at the same index in FishType, which Init, InitCraft,
        /// GetRenderPiority and the movement code index directly by casting the type.
        /// </summary>
        public enum enumFishType
        {
            enumType_Gurnard = 0,
            enumType_Nemo = 1,
            enumType_Butterfly = 2,
            enumType_PufferFish = 3,
            enumType_SeaSnail = 4,
            enumType_FlatFish = 5,
            enumType_Lobster = 6,
            enumType_SailFish = 7,
            enumType_Octopus = 8,
            enumType_AnglerFish = 9,
            enumType_SeaTurtle = 10,
            enumType_SawtoothShark = 11,
            enumType_MantaRay = 12,
            enumType_GiantNemo = 13,
            enumType_GiantButterfly = 14,
            enumType_GiantPufferFish = 15,
            enumType_Shark = 16,
            enumType_KillerWhale = 17,
            enumType_HumpbackWhale = 18,
            enumType_FireDragon = 19,
            enumType_KingLacoste = 20,
            enumType_BombCrab = 21,
            enumType_LaserCrab = 22,
            enumType_DrillCrab = 23,
            enumType_KingSpiderCrab = 24,
            enumType_MerMaid = 25,
            enumType_GoldenGiantNemo = 26,
            enumType_GoldenShark = 27,
            enumType_LobsterKing = 28,
            enumType_TreasureTurtle = 29,
            enumType_JellyFish = 30,
            enumType_SmallJellyFish = 31,
            enumType_DragonTurtle = 32,
            enumType_InkFish = 33,
            enumType_MultiBombCrab = 34,
            enumType_KingAnglerFish = 35,
            enumType_KingTaco = 36,
            enumType_GoldenKillerWhale = 37,
            enumType_GoldenGiantPufferFish = 38,
            enumType_Sturgeon = 39,
            enumType_LinePufferFish = 40,
            enumType_Combine01 = 41,
            enumType_Combine02 = 42,
            enumType_Combine03 = 43,
            enumType_Combine04 = 44,
            enumType_Combine05 = 45,
            enumType_Combine06 = 46,
            enumType_SingleGurnard = 47,
            enumType_SingleNemo = 48,
            enumType_GoldenGiantButterfly = 49,
            enumType_Combine07 = 50,
            enumType_Combine08 = 51,
            enumType_Combine09 = 52,
            enumType_Combine10 = 53,
            enumType_FlashShark = 54,
            enumType_TwistFish = 55,
            enumType_Army01 = 56,
            enumType_Army02 = 57,
            enumType_Army03 = 58,
            enumType_Army04 = 59,
            enumType_Army05 = 60,
            enumType_KingTaco_01 = 61,
            enumType_KingTaco_02 = 62,
            enumType_KingTaco_03 = 63,
            enumType_KingTaco_04 = 64,
            enumType_KingTaco_05 = 65,
            enumType_KingTaco_06 = 66,
            enumType_LineBombCrab = 67,
            enumType_LineDrillCrab = 68,
            enumType_LineButterfly = 69,
            enumType_Army06 = 70,
            enumType_Army07 = 71,
            enumType_Army08 = 72,
            enumType_Army09 = 73,
            enumType_Army10 = 74,
            enumType_TreasureBowl = 75,
            enumLineOff_Leave = 76,

            enumTotalFishType,

            // Kinds only FishMaintainer names (line paths, the single nemo/gurnard variants, the
            // nemo school): after the count, so the tables indexed by kind stay as they are.
            enumType_Default_Line = 100,
            enumType_Nemo01Bomb3X,
            enumType_NemoLightning,
            enumType_Gurnard01Bomb3X,
            enumType_GurnardLightning,
            enumType_FishSchoolNemo,
        };

        /// <summary>
        /// Names three ways of updating a fish. The field m_enumFishUpdateType holds one of them.
        /// </summary>
        public enum enumFishUpdateType
        {
            enumPhysicsUpdate = 0,
            enumPathUpdate,
            enumUnitySteerUpdate,
        };
        
        /// <summary>
        /// FlashShark sound on-time: the loop plays for this many seconds on each on half of the
        /// cycle.
        /// </summary>
        const float m_FlashFishPlaySoundTime = 2.113f;
        /// <summary>
        /// FlashShark sound off-time: seconds of silence before the loop restarts.
        /// </summary>
        const float m_FlashFishSoundIntervalTime = 1f;
        public enumFishUpdateType m_enumFishUpdateType;

        /// <summary>
        /// Indexed by (int)enumFishKind. Columns follow the _fishKind constructor: name, MinOdds,
        /// MaxOdds, width, length, death steer, death stay, lifetime, array width, array length,
        /// credits flag. For example, the Nemo row gives odds 3, a 36 × 56 body and a death steer
        /// of 400.
        /// </summary>
        public static _fishKind[] FishKind = 
        {
	        new _fishKind ("迦魶魚", 2, 2, 118.0f, 100.0f, 200.0f, 2.0f, 30.00f, 115.0f, 72.0f, true)// enumFishGurnard
	        ,new _fishKind ("小丑魚", 3, 3, 36.0f, 56.0f, 400.0f, 2.0f, 30.00f, 63.0f, 109.0f, true)// enumFishNemo
	        ,new _fishKind ("鰈　魚", 4, 4, 96.0f, 170.0f, 200.0f, 2.0f, 30.00f, 44.0f, 88.0f, true)// enumFishButterfly
	        ,new _fishKind ("河　魨", 5, 5, 121.0f, 168.0f, 50.0f, 2.0f, 30.00f, 56.0f, 72.0f, true)// enumFishPufferFish
	        ,new _fishKind ("獅子魚", 6, 6, 30.0f, 158.0f, 154.0f, 2.0f, 30.00f, 45.0f, 96.0f, true)// enumFishSeaSnail
	        ,new _fishKind ("比目魚", 7, 7, 161.0f, 171.0f,	200.0f, 2.0f, 30.00f, 96.0f, 112.0f, true)// enumFishFlatFish
	        ,new _fishKind ("龍　蝦", 8, 8, 149.0f, 180.0f, 50.0f, 2.0f, 30.00f, 88.0f, 108.0f, true)// enumFishLobster
	        ,new _fishKind ("旗　魚", 9, 9, 139.0f, 290.0f, 200.0f, 2.0f, 30.00f, 64.0f, 180.0f, true)// enumFishSailFish
	        ,new _fishKind ("章　魚", 10, 10, 206.0f, 190.0f, 200.0f, 2.0f, 30.00f, 124.0f, 120.0f, true)// enumFishOctopus
	        ,new _fishKind ("燈籠魚", 12, 12, 172.0f, 268.0f, 100.0f, 2.0f, 30.00f, 92.0f, 164.0f, true)// enumFishAnglerFish
	        ,new _fishKind ("海  龜", 15, 15, 297.0f, 216.0f, 80.0f, 2.0f, 30.00f, 172.0f, 136.0f, true)// enumFishSeaTurtle
	        ,new _fishKind ("鋸齒鯊", 18, 18, 185.0f, 372.0f, 20.0f, 2.0f, 30.00f, 108.0f, 288.0f, true)// enumFishSawtoothShark
	        ,new _fishKind ("蝠　魟", 20, 20, 308.0f, 308.0f, 30.0f, 2.0f, 30.00f, 220.0f, 150.0f, true)// enumFishMantaRay
	        ,new _fishKind ("巨小丑", 25, 25, 301.0f, 396.0f, 200.0f, 2.0f, 30.00f, 180.0f, 300.0f, true)// enumGiantNemo
	        ,new _fishKind ("巨鰈魚", 30, 30, 213.0f, 431.0f, 200.0f, 2.0f, 30.00f, 130.0f, 325.0f, true)// enumGiantButterfly
	        ,new _fishKind ("巨河魨", 35, 35, 294.0f, 360.0f, 0.0f, 2.0f, 30.00f, 185.0f, 240.0f, true)// enumGiantPufferFish
	        ,new _fishKind ("鯊  魚", 40, 40, 252.0f, 481.0f, 300.0f, 2.0f, 30.00f, 246.0f, 467.0f, true)// enumFishShark
	        ,new _fishKind ("殺人鯨", 90, 90, 411.0f, 575.0f, 0.0f, 2.0f, 30.00f, 200.0f, 300.0f, true)// enumFishKillerWhale
	        ,new _fishKind ("座頭鯨", 250, 250, 775.0f, 1023.0f, 2.0f, 2.0f, 30.00f, 190.0f, 480.0f, true)// enumFishHumpbackWhale
	        ,new _fishKind ("火  龍", 250, 500, 160.0f, 190.0f, 0.0f, 2.0f, 30.00f, 160.0f, 190.0f, true)// enumFishDragon
	        ,new _fishKind ("鱷  魚", 500, 1000, 561.0f, 1654.0f, 0.0f, 2.0f, 30.00f, 190.0f, 400.0f, true)// enumFishKingLacoste
	        ,new _fishKind ("炸彈蟹", 100, 150, 313.0f, 326.0f, 200.0f, 3.0f, 30.00f, 124.0f, 144.0f, false)// enumFishBombCrab
	        ,new _fishKind ("電磁蟹", 100, 150, 124.0f, 144.0f, 200.0f, 3.0f, 30.00f, 124.0f, 144.0f, false)// enumFishLaserCrab
	        ,new _fishKind ("電鑽蟹", 100, 150, 247.0f, 360.0f, 200.0f, 3.0f, 30.00f, 124.0f, 144.0f, false)// enumFishDrillCrab
	        ,new _fishKind ("蜘蛛蟹", 300, 600, 760.0f, 823.0f, 0.0f, 2.0f, 30.00f, 190.0f, 400.0f, true)// enumFishKingSpiderCrab
	        ,new _fishKind ("美人魚", 200, 200, 270.0f, 510.0f, 0.0f, 3.0f, 30.00f, 130.0f, 300.0f, true)// enumFishMerMaid
	        ,new _fishKind ("巨金丑", 50, 50, 304.0f, 393.0f, 200.0f, 2.0f, 30.00f, 180.0f, 300.0f, true)// enumGoldenGiantNemo
	        ,new _fishKind ("黃金鯊", 80, 80, 251.0f, 477.0f, 300.0f, 2.0f, 30.00f, 260.0f, 475.0f, true)// enumFishGoldenShark
	        ,new _fishKind ("龍蝦王", 300, 300, 763.0f, 844.0f, 100.0f, 2.0f, 30.00f, 380.0f, 450.0f, true)// enumFishLobsterKing
	        ,new _fishKind ("寶箱龜", 100, 100, 394.0f, 308.0f, 0.0f, 3.0f, 30.00f, 150.0f, 200.0f, true)// enumFishTreasureTurtle
	        ,new _fishKind ("大水母", 350, 350, 774.0f, 1110.0f, 0.0f, 3.0f, 30.00f, 400.0f, 360.0f, true)// enumFishJellyFish
	        ,new _fishKind ("小水母", 10, 10, 161.0f, 251.0f, 400.0f, 2.0f, 30.00f, 100.0f, 140.0f, true)// enumFishSmallJellyFish
	        ,new _fishKind ("龍  龜", 350, 700, 807.0f, 1062.0f, 0.0f, 3.0f, 30.00f, 350.0f, 350.0f, true)// enumFishDragonTurtle
	        ,new _fishKind ("大烏賊", 400, 400, 800.0f, 1376.0f, 0.0f, 4.0f, 30.00f, 250.0f, 720.0f, true)// enumFishInkFish
	        ,new _fishKind ("連環蟹", 100, 150, 264.0f, 284.0f, 200.0f, 3.0f, 30.00f, 124.0f, 144.0f, false)// enumFishMultiBombCrab, 連環炸彈蟹
	        ,new _fishKind ("燈籠怪", 600, 1200, 1118.0f, 1422.0f, 100.0f, 3.0f, 30.00f, 250.0f, 250.0f, true)// enumFishKingAnglerFish
	        ,new _fishKind ("章魚王", 400, 800, 488.0f, 544.0f, 0.0f, 3.0f, 30.00f, 250.0f, 720.0f, true)// enumFishKingTaco
	        ,new _fishKind ("金殺鯨", 180, 180, 411.0f, 565.0f, 0.0f, 2.0f, 30.00f, 200.0f, 300.0f, true)// enumFishGoldenKillerWhale
	        ,new _fishKind ("巨金魨", 100, 150, 298.0f, 359.0f, 0.0f, 2.0f, 30.00f, 185.0f, 240.0f, true)// enumGoldenGiantPufferFish
            ,new _fishKind ("鱘龍魚", 70, 70, 850.0f, 1020.0f, 0.0f, 2.0f, 30.00f, 280.0f, 480.0f, true)// enumFishSturgeon
	        ,new _fishKind ("直河魨", 5, 5, 121.0f, 168.0f, 50.0f, 2.0f, 30.00f, 56.0f, 72.0f, true)// enumFishLinePufferFish, 直河魨
	        ,new _fishKind ("大盤01", 60, 60, 300.0f, 600.0f, 500.0f, 2.0f, 30.00f, 220.0f, 150.0f, true)// enumFishCombine01, 大盤01
	        ,new _fishKind ("大盤02", 60, 60, 500.0f, 570.0f, 500.0f, 2.0f, 30.00f, 220.0f, 150.0f, true)// enumFishCombine02, 大盤02
	        ,new _fishKind ("大盤03", 75, 75, 550.0f, 500.0f, 500.0f, 2.0f, 30.00f, 220.0f, 150.0f, true)// enumFishCombine03, 大盤03
	        ,new _fishKind ("大盤04", 76, 76, 450.0f, 560.0f, 500.0f, 2.0f, 30.00f, 220.0f, 150.0f, true)// enumFishCombine04, 大盤04
	        ,new _fishKind ("大盤05", 90, 90, 400.0f, 450.0f, 500.0f, 2.0f, 30.00f, 220.0f, 150.0f, true)// enumFishCombine05, 大盤05
	        ,new _fishKind ("大盤06", 100, 100, 650.0f, 600.0f, 500.0f, 2.0f, 30.00f, 220.0f, 150.0f, true)// enumFishCombine06, 大盤06
	        ,new _fishKind ("單迦魶", 2, 2, 118.0f, 100.0f, 200.0f, 2.0f, 30.00f, 115.0f, 72.0f, true)// enumFishSingleGurnard, 單迦魶
	        ,new _fishKind ("單小丑", 3, 3, 36.0f, 56.0f, 400.0f, 2.0f, 30.00f, 63.0f, 109.0f, true)// enumFishSingleNemo, 單小丑
	        ,new _fishKind ("巨金鰈", 60, 60, 221.0f, 434.0f, 200.0f, 2.0f, 30.00f, 130.0f, 325.0f, true)// enumGoldenGiantButterfly
	        ,new _fishKind ("大盤07", 120, 120, 600.0f, 550.0f, 500.0f, 2.0f, 30.00f, 220.0f, 150.0f, true)// enumFishCombine07, 大盤07
	        ,new _fishKind ("大盤08", 160, 160, 550.0f, 700.0f, 500.0f, 2.0f, 30.00f, 220.0f, 150.0f, true)// enumFishCombine08, 大盤08
	        ,new _fishKind ("大盤09", 170, 170, 600.0f, 600.0f, 500.0f, 2.0f, 30.00f, 220.0f, 150.0f, true)// enumFishCombine09, 大盤09
	        ,new _fishKind ("大盤10", 260, 260, 600.0f, 700.0f, 500.0f, 2.0f, 30.00f, 220.0f, 150.0f, true)// enumFishCombine10, 大盤10
	        ,new _fishKind ("閃電鯊", 80, 300, 406.0f, 539.0f, 300.0f, 2.0f, 30.00f, 166.0f, 308.0f, true)// enumFishFlashShark, 閃電鯊
	        ,new _fishKind ("炫風魚", 3, 3, 36.0f, 56.0f, 400.0f, 2.0f, 30.00f, 45.0f, 65.0f, true)// enumFishTwistFish, 炫風魚
	        ,new _fishKind ("魚潮01", 3, 3, 36.0f, 56.0f, 400.0f, 2.0f, 30.00f, 45.0f, 65.0f, true)// enumFishArmy01, 魚潮01
	        ,new _fishKind ("魚潮02", 3, 3, 36.0f, 56.0f, 400.0f, 2.0f, 30.00f, 45.0f, 65.0f, true)// enumFishArmy02, 魚潮02
	        ,new _fishKind ("魚潮03", 3, 3, 36.0f, 56.0f, 400.0f, 2.0f, 30.00f, 45.0f, 65.0f, true)// enumFishArmy03, 魚潮03
	        ,new _fishKind ("魚潮04", 3, 3, 36.0f, 56.0f, 400.0f, 2.0f, 30.00f, 45.0f, 65.0f, true)// enumFishArmy04, 魚潮04
	        ,new _fishKind ("魚潮05", 3, 3, 36.0f, 56.0f, 400.0f, 2.0f, 30.00f, 45.0f, 65.0f, true)// enumFishArmy05, 魚潮05
	        ,new _fishKind ("章魚01", 400, 800, 488.0f, 544.0f, 0.0f, 3.0f, 30.00f, 250.0f, 720.0f, true)// enumFishKingTaco01, 章魚王01
	        ,new _fishKind ("章魚02", 400, 800, 488.0f, 544.0f, 0.0f, 3.0f, 30.00f, 250.0f, 720.0f, true)// enumFishKingTaco02, 章魚王02
	        ,new _fishKind ("章魚03", 400, 800, 488.0f, 544.0f, 0.0f, 3.0f, 30.00f, 250.0f, 720.0f, true)// enumFishKingTaco03, 章魚王03
	        ,new _fishKind ("章魚04", 400, 800, 488.0f, 544.0f, 0.0f, 3.0f, 30.00f, 250.0f, 720.0f, true)// enumFishKingTaco04, 章魚王04
	        ,new _fishKind ("章魚05", 400, 800, 488.0f, 544.0f, 0.0f, 3.0f, 30.00f, 250.0f, 720.0f, true)// enumFishKingTaco05, 章魚王05
	        ,new _fishKind ("章魚06", 400, 800, 488.0f, 544.0f, 0.0f, 3.0f, 30.00f, 250.0f, 720.0f, true)// enumFishKingTaco06, 章魚王06
	        ,new _fishKind ("直彈蟹", 100, 150, 313.0f, 326.0f, 200.0f, 3.0f, 30.00f, 124.0f, 144.0f, false)// enumFishLineBombCrab, 直炸彈蟹
	        ,new _fishKind ("直鑽蟹", 100, 150, 124.0f, 144.0f, 200.0f, 3.0f, 30.00f, 124.0f, 144.0f, false)// enumFishLineDrillCrab, 直電鑽蟹
	        ,new _fishKind ("直鰈魚", 4, 4, 96.0f, 170.0f, 200.0f, 2.0f, 30.00f, 44.0f, 88.0f, true)// enumFishLineButterfly, 直鰈魚
	        ,new _fishKind ("魚潮06", 3, 3, 36.0f, 56.0f, 400.0f, 2.0f, 30.00f, 45.0f, 65.0f, true)// enumFishArmy06, 魚潮06
	        ,new _fishKind ("魚潮07", 3, 3, 36.0f, 56.0f, 400.0f, 2.0f, 30.00f, 45.0f, 65.0f, true)// enumFishArmy07, 魚潮07
	        ,new _fishKind ("魚潮08", 3, 3, 36.0f, 56.0f, 400.0f, 2.0f, 30.00f, 45.0f, 65.0f, true)// enumFishArmy08, 魚潮08
	        ,new _fishKind ("魚潮09", 3, 3, 36.0f, 56.0f, 400.0f, 2.0f, 30.00f, 45.0f, 65.0f, true)// enumFishArmy09, 魚潮09
	        ,new _fishKind ("魚潮10", 3, 3, 36.0f, 56.0f, 400.0f, 2.0f, 30.00f, 45.0f, 65.0f, true)// enumFishArmy10, 魚潮10
	        ,new _fishKind ("紅包魚", 40, 40, 298.0f, 400.0f, 396.0f, 2.0f, 30.00f, 246.0f, 467.0f, true)// enumFishTreasureBowl, 紅包魚
	        ,new _fishKind ("寶箱龜", 15, 15, 297.0f, 216.0f, 80.0f, 2.0f, 30.00f, 172.0f, 136.0f, true)
        };


        /// <summary>
        /// Indexed by (int)enumFishType. Columns follow the _fishType constructor: name, kind,
        /// rate, priority, thrust, steer, projected area, separation, view-radius and view-angle
        /// factors, max count. For example, Gurnard thrusts at 1400 and steers at 200, with
        /// separation factor 1.0 and priority 12.
        /// </summary>
        public static _fishType[] FishType = 
        {
	        new _fishType("迦魶魚", enumFishKind.enumFishGurnard, 1.0f, 12, 1400.0f, 200.0f, 3.0f, 1.0f, 5.0f, 1.0f, 30)// enumType_Gurnard
	        ,new _fishType("小丑魚", enumFishKind.enumFishNemo, 1.0f, 10, 1600.0f, 1600.0f, 3.0f, 0.5f, 20.0f, 1.0f, 30)// enumType_Nemo
	        ,new _fishType("鰈　魚", enumFishKind.enumFishButterfly, 1.0f, 11, 2500.0f, 400.0f, 6.0f, 0.0f, 0.0f, 0.0f, 20)// enumType_Butterfly
	        ,new _fishType("河　魨", enumFishKind.enumFishPufferFish, 1.0f, 13, 300.0f , 100.0f, 6.0f, 0.0f, 0.0f, 0.0f, 20)// enumType_PufferFish
	        ,new _fishType("獅子魚", enumFishKind.enumFishSeaSnail, 1.0f, 13, 250.0f , 50.0f, 6.0f, 1.0f, 3.0f, 1.0f, 10)// enumType_SeaSnail
	        ,new _fishType("比目魚", enumFishKind.enumFishFlatFish, 1.0f, 3, 3500.0f, 500.0f, 3.0f, 1.0f, 5.0f, 1.0f, 10)// enumType_FlatFish
	        ,new _fishType("龍　蝦", enumFishKind.enumFishLobster, 1.0f, 1, 350.0f , 100.0f, 6.0f, 0.0f, 0.0f, 0.0f, 20)// enumType_Lobster
	        ,new _fishType("旗　魚", enumFishKind.enumFishSailFish, 1.0f, 13, 1200.0f, 50.0f, 6.0f, 0.0f, 0.0f, 0.0f, 10)// enumType_SailFish
	        ,new _fishType("章　魚", enumFishKind.enumFishOctopus, 1.0f, 13, 300.0f , 50.0f, 6.0f, 0.0f, 0.0f, 0.0f, 30)// enumType_Octopus
	        ,new _fishType("燈籠魚", enumFishKind.enumFishAnglerFish, 1.0f, 13, 1500.0f, 100.0f, 6.0f, 0.0f, 0.0f, 0.0f, 20)// enumType_AnglerFish
	        ,new _fishType("海  龜", enumFishKind.enumFishSeaTurtle, 1.0f, 20, 150.0f , 50.0f, 6.0f, 0.0f, 0.0f, 0.0f, 10)// enumType_SeaTurtle
	        ,new _fishType("鋸齒鯊", enumFishKind.enumFishSawtoothShark, 1.0f, 20, 350.0f , 0.0f, 6.0f, 0.0f, 0.0f, 0.0f, 10)// enumType_SawtoothShark
	        ,new _fishType("蝠　魟", enumFishKind.enumFishMantaRay, 1.0f, 20, 150.0f , 20.0f, 6.0f, 0.0f, 0.0f, 0.0f, 10)// enumType_MantaRay
	        ,new _fishType("巨小丑", enumFishKind.enumGiantNemo, 1.0f, 30, 500.0f , 25.0f, 6.0f, 0.0f, 0.0f, 0.0f, 10)// enumType_GiantNemo
	        ,new _fishType("巨鰈魚", enumFishKind.enumGiantButterfly, 1.0f, 30, 500.0f , 25.0f, 6.0f, 0.0f, 0.0f, 0.0f, 10)// enumType_GiantButterfly
	        ,new _fishType("巨河魨", enumFishKind.enumGiantPufferFish, 1.0f, 30, 500.0f , 25.0f, 6.0f, 0.0f, 0.0f, 0.0f, 10)// enumType_GiantPufferFish
	        ,new _fishType("鯊  魚", enumFishKind.enumFishShark, 1.0f, 30, 400.0f , 25.0f, 6.0f, 0.0f, 0.0f, 0.0f, 10)// enumType_Shark
	        ,new _fishType("殺人鯨", enumFishKind.enumFishKillerWhale, 1.0f, 50, 300.0f , 20.0f, 6.0f, 1.5f, 2.0f, 1.0f, 6)// enumType_KillerWhale
	        ,new _fishType("座頭鯨", enumFishKind.enumFishHumpbackWhale, 1.0f, 55, 200.0f , 20.0f, 6.0f, 1.5f, 2.0f, 1.0f, 6)// enumType_HumpbackWhale
	        ,new _fishType("火  龍", enumFishKind.enumFishDragon, 1.0f, 64, 0.0f , 0.0f, 6.0f, 0.0f, 0.0f, 0.0f, 2)// enumType_FireDragon
	        ,new _fishType("鱷  魚", enumFishKind.enumFishKingLacoste, 1.0f, 8, 1000.0f , 0.0f, 6.0f, 0.0f, 0.0f, 0.0f, 2)// enumType_KingLacoste
	        ,new _fishType("炸彈蟹", enumFishKind.enumFishBombCrab, 1.0f, 2, 3500.0f , 100.0f, 6.0f, 0.0f, 0.0f, 0.0f, 3)// enumType_BombCrab
	        ,new _fishType("電磁蟹", enumFishKind.enumFishLaserCrab, 1.0f, 2, 3500.0f , 100.0f, 6.0f, 0.0f, 0.0f, 0.0f, 3)// enumType_LaserCrab
	        ,new _fishType("電鑽蟹", enumFishKind.enumFishDrillCrab, 1.0f, 2, 3500.0f , 100.0f, 6.0f, 0.0f, 0.0f, 0.0f, 3)// enumType_DrillCrab
	        ,new _fishType("蜘蛛蟹", enumFishKind.enumFishKingSpiderCrab, 1.0f, 8, 0.005f , 0.0f, 6.0f, 0.0f, 0.0f, 0.0f, 4)// enumType_KingSpiderCrab
	        ,new _fishType("美人魚", enumFishKind.enumFishMerMaid, 1.0f, 40, 750.0f , 50.0f, 6.0f, 0.0f, 0.0f, 0.0f, 5)// enumType_MerMaid
	        ,new _fishType("巨金丑", enumFishKind.enumGoldenGiantNemo, 1.0f, 50, 400.0f , 25.0f, 6.0f, 0.0f, 0.0f, 0.0f, 10)// enumType_GoldenGiantNemo
	        ,new _fishType("黃金鯊", enumFishKind.enumFishGoldenShark, 1.0f, 50, 300.0f , 25.0f, 6.0f, 0.0f, 0.0f, 0.0f, 5)// enumType_GoldenShark
	        ,new _fishType("龍蝦王", enumFishKind.enumFishLobsterKing, 1.0f, 8, 380.0f , 0.0f, 6.0f, 1.5f, 2.0f, 1.0f, 1)// enumType_LobsterKing
	        ,new _fishType("寶箱龜", enumFishKind.enumFishTreasureTurtle, 1.0f, 20, 100.0f , 25.0f, 6.0f, 0.0f, 0.0f, 0.0f, 10)// enumType_TreasureTurtle
	        ,new _fishType("大水母", enumFishKind.enumFishJellyFish, 1.0f, 60, 400.0f , 0.0f, 6.0f, 1.5f, 2.0f, 1.0f, 1)// enumType_JellyFish
	        ,new _fishType("小水母", enumFishKind.enumFishSmallJellyFish, 1.0f, 13, 150.0f , 50.0f, 6.0f, 0.0f, 0.0f, 0.0f, 30)// enumType_SmallJellyFish
	        ,new _fishType("龍  龜", enumFishKind.enumFishDragonTurtle, 1.0f, 9, 400.0f , 0.0f, 6.0f, 0.0f, 0.0f, 0.0f, 2)// enumType_DragonTurtle
	        ,new _fishType("大烏賊", enumFishKind.enumFishInkFish, 1.0f, 60, 400.0f , 0.0f, 6.0f, 1.5f, 2.0f, 1.0f, 2)// enumType_InkFish
	        ,new _fishType("連環蟹", enumFishKind.enumFishMultiBombCrab, 1.0f, 2, 1500.0f , 100.0f, 6.0f, 0.0f, 0.0f, 0.0f, 3)// enumType_MultiBombCrab
	        ,new _fishType("燈籠怪", enumFishKind.enumFishKingAnglerFish, 1.0f, 60, 500.0f , 20.0f, 6.0f, 1.5f, 2.0f, 1.0f, 2)// enumType_KingAnglerFish
	        ,new _fishType("章魚王", enumFishKind.enumFishKingTaco, 1.0f, 0, 0.0f , 0.0f, 6.0f, 0.0f, 0.0f, 0.0f, 3)// enumType_KingTaco
	        ,new _fishType("金殺鯨", enumFishKind.enumFishGoldenKillerWhale, 1.0f, 50, 200.0f , 20.0f, 6.0f, 1.5f, 2.0f, 1.0f, 5)// enumType_GoldenKillerWhale
	        ,new _fishType("巨金魨", enumFishKind.enumGoldenGiantPufferFish, 1.0f, 50, 400.0f , 50.0f, 6.0f, 0.0f, 0.0f, 0.0f, 5)// enumType_GoldenGiantPufferFish
	        ,new _fishType("鱘龍魚", enumFishKind.enumFishSturgeon, 1.0f, 50, 3000.0f , 0.0f, 6.0f, 1.5f, 2.0f, 1.0f, 5)// enumType_Sturgeon
	        ,new _fishType("直河魨", enumFishKind.enumFishPufferFish, 1.0f, 13, 300.0f , 100.0f, 6.0f, 0.0f, 0.0f, 0.0f, 20)// enumType_LinePufferFish, 直河魨
	        ,new _fishType("大盤01", enumFishKind.enumFishCombine01, 1.0f, 19, 150.0f , 20.0f, 6.0f, 0.0f, 0.0f, 0.0f, 10)// enumType_Combine01, 大盤01
	        ,new _fishType("大盤02", enumFishKind.enumFishCombine02, 1.0f, 19, 150.0f , 20.0f, 6.0f, 0.0f, 0.0f, 0.0f, 10)// enumType_Combine02, 大盤02
	        ,new _fishType("大盤03", enumFishKind.enumFishCombine03, 1.0f, 19, 150.0f , 20.0f, 6.0f, 0.0f, 0.0f, 0.0f, 10)// enumType_Combine03, 大盤03
	        ,new _fishType("大盤04", enumFishKind.enumFishCombine04, 1.0f, 19, 150.0f , 20.0f, 6.0f, 0.0f, 0.0f, 0.0f, 10)// enumType_Combine04, 大盤04
	        ,new _fishType("大盤05", enumFishKind.enumFishCombine05, 1.0f, 19, 150.0f , 20.0f, 6.0f, 0.0f, 0.0f, 0.0f, 10)// enumType_Combine05, 大盤05
	        ,new _fishType("大盤06", enumFishKind.enumFishCombine06, 1.0f, 19, 150.0f , 20.0f, 6.0f, 0.0f, 0.0f, 0.0f, 10)// enumType_Combine06, 大盤06
	        ,new _fishType("單迦魶", enumFishKind.enumFishGurnard, 1.0f, 12, 1400.0f, 200.0f, 6.0f, 1.0f, 5.0f, 1.0f, 30)// enumType_SingleGurnard, 單迦魶
	        ,new _fishType("單小丑", enumFishKind.enumFishNemo, 1.0f, 10, 1600.0f, 1600.0f, 3.0f, 0.5f, 20.0f, 1.0f, 30)// enumType_SingleNemo, 單小丑
	        ,new _fishType("巨金鰈", enumFishKind.enumGoldenGiantButterfly, 1.0f, 50, 500.0f, 25.0f, 6.0f, 0.0f, 0.0f, 0.0f, 10)// enumType_GoldenGiantButterfly
	        ,new _fishType("大盤07", enumFishKind.enumFishCombine07, 1.0f, 19, 150.0f , 20.0f, 6.0f, 0.0f, 0.0f, 0.0f, 10)// enumType_Combine07, 大盤07
	        ,new _fishType("大盤08", enumFishKind.enumFishCombine08, 1.0f, 19, 150.0f , 20.0f, 6.0f, 0.0f, 0.0f, 0.0f, 10)// enumType_Combine08, 大盤08
	        ,new _fishType("大盤09", enumFishKind.enumFishCombine09, 1.0f, 19, 150.0f , 20.0f, 6.0f, 0.0f, 0.0f, 0.0f, 10)// enumType_Combine09, 大盤09
	        ,new _fishType("大盤10", enumFishKind.enumFishCombine10, 1.0f, 19, 150.0f , 20.0f, 6.0f, 0.0f, 0.0f, 0.0f, 10)// enumType_Combine10, 大盤10
	        ,new _fishType("閃電鯊", enumFishKind.enumFishFlashShark, 1.0f, 50, 300.0f , 25.0f, 6.0f, 0.0f, 0.0f, 0.0f, 5)// enumType_FlashShark, 閃電鯊
	        ,new _fishType("炫風魚", enumFishKind.enumFishTwistFish, 1.0f, 60, 1600.0f, 1600.0f, 3.0f, 0.5f, 20.0f, 1.0f, 30)// enumType_TwistFish, 炫風魚
	        ,new _fishType("魚潮01", enumFishKind.enumFishArmy01, 1.0f, 60, 2000.0f, 1600.0f, 3.0f, 0.5f, 20.0f, 1.0f, 30)// enumType_Army01, 魚潮01
	        ,new _fishType("魚潮02", enumFishKind.enumFishArmy02, 1.0f, 60, 2000.0f, 1600.0f, 3.0f, 0.5f, 20.0f, 1.0f, 30)// enumType_Army02, 魚潮02
	        ,new _fishType("魚潮03", enumFishKind.enumFishArmy03, 1.0f, 60, 800.0f , 1600.0f, 3.0f, 0.5f, 20.0f, 1.0f, 30)// enumType_Army03, 魚潮03
	        ,new _fishType("魚潮04", enumFishKind.enumFishArmy04, 1.0f, 60, 2000.0f, 1600.0f, 3.0f, 0.5f, 20.0f, 1.0f, 30)// enumType_Army04, 魚潮04
	        ,new _fishType("魚潮05", enumFishKind.enumFishArmy05, 1.0f, 60, 500.0f , 1600.0f, 3.0f, 0.5f, 20.0f, 1.0f, 30)// enumType_Army05, 魚潮05
	        ,new _fishType("章魚01", enumFishKind.enumFishKingTaco01, 1.0f, -2, 0.0f , 0.0f, 6.0f, 0.0f, 0.0f, 0.0f, 3)// enumType_KingTaco_01, 章魚王01
	        ,new _fishType("章魚02", enumFishKind.enumFishKingTaco02, 1.0f, -3, 0.0f , 0.0f, 6.0f, 0.0f, 0.0f, 0.0f, 3)// enumType_KingTaco_02, 章魚王02
	        ,new _fishType("章魚03", enumFishKind.enumFishKingTaco03, 1.0f, -4, 0.0f , 0.0f, 6.0f, 0.0f, 0.0f, 0.0f, 3)// enumType_KingTaco_03, 章魚王03
	        ,new _fishType("章魚04", enumFishKind.enumFishKingTaco04, 1.0f, -6, 0.0f , 0.0f, 6.0f, 0.0f, 0.0f, 0.0f, 3)// enumType_KingTaco_04, 章魚王04
	        ,new _fishType("章魚05", enumFishKind.enumFishKingTaco05, 1.0f, -7, 0.0f , 0.0f, 6.0f, 0.0f, 0.0f, 0.0f, 3)// enumType_KingTaco_05, 章魚王05
	        ,new _fishType("章魚06", enumFishKind.enumFishKingTaco06, 1.0f, -12, 0.0f , 0.0f, 6.0f, 0.0f, 0.0f, 0.0f, 3)// enumType_KingTaco_06, 章魚王06
	        ,new _fishType("直彈蟹", enumFishKind.enumFishLineBombCrab, 1.0f, 2, 3500.0f, 100.0f, 6.0f, 0.0f, 0.0f, 0.0f, 3)// enumType_LineBombCrab, 直炸彈蟹
	        ,new _fishType("直鑽蟹", enumFishKind.enumFishLineDrillCrab, 1.0f, 2, 3500.0f, 100.0f, 6.0f, 0.0f, 0.0f, 0.0f, 3)// enumType_LineDrillCrab, 直電鑽蟹
	        ,new _fishType("直鰈魚", enumFishKind.enumFishLineButterfly, 1.0f, 11, 2500.0f, 400.0f, 6.0f, 0.0f, 0.0f, 0.0f, 20)// enumType_LineButterfly, 直鰈魚
	        ,new _fishType("魚潮06", enumFishKind.enumFishArmy06, 1.0f, 60, 800.0f, 1600.0f, 3.0f, 0.5f, 20.0f, 1.0f, 30)// enumType_Army06, 魚潮06
	        ,new _fishType("魚潮07", enumFishKind.enumFishArmy07, 1.0f, 60, 800.0f, 1600.0f, 3.0f, 0.5f, 20.0f, 1.0f, 30)// enumType_Army07, 魚潮07
	        ,new _fishType("魚潮08", enumFishKind.enumFishArmy08, 1.0f, 60, 800.0f, 1600.0f, 3.0f, 0.5f, 20.0f, 1.0f, 30)// enumType_Army08, 魚潮08
	        ,new _fishType("魚潮09", enumFishKind.enumFishArmy09, 1.0f, 60, 800.0f, 1600.0f, 3.0f, 0.5f, 20.0f, 1.0f, 30)// enumType_Army09, 魚潮09
	        ,new _fishType("魚潮10", enumFishKind.enumFishArmy10, 1.0f, 60, 800.0f, 1600.0f, 3.0f, 0.5f, 20.0f, 1.0f, 30)// enumType_Army10, 魚潮10
            ,new _fishType("紅包魚", enumFishKind.enumFishTreasureBowl, 1.0f, 61, 400.0f, 150.0f, 3.0f,    0.0f, 0.0f, 0.0f, 10)// enumType_TreasureBowl, 紅包魚
        };


        /// <summary>
        /// Set to 1, so the multiples used in vProcess count raw steps: 90 steps for the crabs and
        /// 180 for JellyFish and InkFish. Where it is compared with tick, which counts seconds, it
        /// means 1 second.
        /// </summary>
        const int TICK_10MS = 1;

        /// <summary>
        /// Amount added to craft.Fa.x on each back-swim step. CheckBackSwimAngle keeps the size at
        /// 100 and only sets the sign.
        /// </summary>
        private int rotateBack = 100;

        private float VORTEX_SIZE = 2f;
        /// <summary>
        /// Three-float output buffer filled by fishDLL_VRotate2D and read back as the new
        /// ChasePosition.
        /// </summary>
        private float[] rotateV = new float[3];
        /// <summary>
        /// Normalized direction of the last hit, or zero when there is none. When it is non-zero
        /// and physics is on, Kill zeroes the thrust and ActDead pushes the corpse along it.
        /// </summary>
        private Vector3 lastHitPostion = Vector3.zero;

        private string FeatureID;
        /// <summary>
        /// The one effect currently attached. AttachFX replaces it, and DettachFX hands it back to
        /// SourceManager and clears it.
        /// </summary>
        private GameObject m_Attachment;
        /// <summary>
        /// Recorded by OnSpawned and cleared by OnDespawned. Despawn uses it to choose between
        /// returning the object to the pool and destroying it.
        /// </summary>
        private PathologicalGames.SpawnPool m_SpawnPool;
        /// <summary>
        /// Optional child helper found in Awake. Every use in this class checks it for null first.
        /// </summary>
        FishColliderHandler m_ColliderHandler;
        /// <summary>
        /// Child sprite helpers used for fades, the red hit flash and the burn tint. The array is
        /// collected once in Awake.
        /// </summary>
        SpriteFlicker[] m_SpriteFlickers;
        FishAnimatorHandler m_AnimatorHandler;
        /// <summary>
        /// Sorting and visibility helper for the fish's sprites. Some paths check it for null and
        /// others call it directly.
        /// </summary>
        SpriteLayerHandler m_SpriteLayerHandler;
        /// <summary>
        /// Shadow followers found in Awake. Only their active state is switched.
        /// </summary>
        SpriteFollower[] m_Shadows;
        /// <summary>
        /// Applies and removes the frozen overlay. Every path that removes a frozen state calls
        /// into it.
        /// </summary>
        FishMaskStatusHandler m_MaskStatusHandler;
        OceanTreasure.FishDialogue m_FishDialogue;
        /// <summary>
        /// Non-null while TreasureHitCoro is running. Hit checks it so repeated hits do not restart
        /// the animation, and Kill stops it.
        /// </summary>
        private Coroutine m_TreasureHitCoroutine;

        /// <summary>
        /// Whether the FlashShark loop is in its playing half. It toggles every time the sound
        /// timer runs out.
        /// </summary>
        private bool m_FlashFishIsPlaySound;
        /// <summary>
        /// Seconds left in the current playing or silent half of the FlashShark sound cycle.
        /// </summary>
        private float m_FlashFishSoundTimer;

        /// <summary>
        /// Edge bounces left before the fish may leave. ScaleIn sets it (5 by default), Init resets
        /// it to 0, and each bounce in CheckBackSwimAngle uses one.
        /// </summary>
        private int m_BackSwimCount;
        private float BackSwimDelayTime;


        /// <summary>
        /// Runs once per pooled instance, before any Init. It sets state to Idle so that vProcess
        /// stays inert until Init changes it to Moving, and it allocates the native helper object
        /// that Dispose releases.
        /// </summary>
        protected virtual void Awake()
        {
            craft = GetComponent<FishRigidBody2D>();
            FishRadar = GetComponent<FishRadar2D>();
            m_SteerForOceanKing2D = this.GetComponent<SteerForOceanKing2D>();
            if ( m_SteerForOceanKing2D == null)
            {
                Debug.LogError("FishActive SpawnFish SteerForOceanKing2D is null! Type:" + type.ToString());
            }

            FishColloders = this.GetComponentsInChildren<Collider2D>();
            m_ColliderHandler = GetComponentInChildren<FishColliderHandler>();
            m_SpriteFlickers = GetComponentsInChildren<SpriteFlicker>();
            m_AnimatorHandler = GetComponentInChildren<FishAnimatorHandler>();
            m_SpriteLayerHandler = GetComponentInChildren<SpriteLayerHandler>();
            m_Shadows = GetComponentsInChildren<SpriteFollower>();
            m_MaskStatusHandler = GetComponentInChildren<FishMaskStatusHandler>();
            m_FishDialogue = GetComponentInChildren<OceanTreasure.FishDialogue>();

            FeatureID = string.Empty;
            state = enumFishState.enumFishIdle;

            _pNativeObject = FishRbDll_Wrapper.CreateInstance();
        }
        
        /// <summary>
        /// Public entry that releases the native instance and suppresses finalization.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
        }

        /// <summary>
        /// Releases the native instance only while the handle is non-zero, then zeroes it, so
        /// repeated calls are harmless. Finalization is suppressed only when called with true.
        /// </summary>
        protected virtual void Dispose(bool bDisposing)
        {
            if (_pNativeObject != System.IntPtr.Zero)
            {
                FishRbDll_Wrapper.DisposeInstance(_pNativeObject);
                _pNativeObject = System.IntPtr.Zero;
            }
            if (bDisposing)
            {
                System.GC.SuppressFinalize(this);
            }
        }

        /// <summary>
        /// Releases the path behavior and drops the reference. AddMoveBehavior must have run first,
        /// because m_behavior is used without a null check.
        /// </summary>
        public void Release()
        {
            m_behavior.Release();
            m_behavior = null;
        }

        /// <summary>
        /// Changes only the type. kind, rate and the table-derived values stay as they were until
        /// Init.
        /// </summary>
        public void SetType(enumFishType type)
        {
            this.type = type;
        }

        /// <summary>
        /// Casts the raw state value, so 1 becomes enumFishMoving and 0 becomes enumFishIdle.
        /// </summary>
        public void SetType(enumFishType type, int id, int state)
        {
            this.id = id;
            this.state = (enumFishState)state;
            this.type = type;
        }

        /// <summary>
        /// Requests the model asset named after the type with the "enumType_" prefix removed
        /// (enumType_Shark asks for "Shark"), and does so only when FishGO is still null. The
        /// callback may run later, so it is the callback that parents the model, centres it,
        /// collects its colliders again and starts the swim animation.
        /// </summary>
        public void InitFishByType()
        {
            int iType = (int)(this.type);
            if (FishGO == null)
            {
                string _AssetName = type.ToString().Replace("enumType_", string.Empty);
                SourceManager.Instance.SpawnFish(_AssetName, (GameObject _FishPrefab) =>
                {
                    if (_FishPrefab == null)
                    {
                        Debug.LogError("Fish2D InitFishByType Type: " + type + " with AssetName: " + _AssetName + " not exist");
                        return;
                    }
                    FishGO = _FishPrefab;

                    FishGO.transform.parent = this.transform;
                    FishGO.transform.localPosition = Vector3.zero;
                    FishColloders = this.GetComponentsInChildren<Collider2D>();

                    Debug.LogWarning("InitFishByType Type: "+ iType);

                    SetAnimationState(EFishAnimaitonState.SWIM, 1f);

                });
            }
        }

        /// <summary>
        /// Writes only to the craft. Unlike SetForce it leaves the ThrustForce property as it was,
        /// so the two can disagree afterwards.
        /// </summary>
        public void setThrustForce(float thrustForce)
        {
            this.craft.ThrustForce = thrustForce;
        }

        /// <summary>
        /// Forwards the value straight to craft.ProjectedArea. InitCraft overwrites it with the
        /// table value on the next Init.
        /// </summary>
        public void setProjectArea(float projectArea)
        {
            this.craft.ProjectedArea = projectArea;
        }

        /// <summary>
        /// Forwards the value straight to craft.dragForceFlag.
        /// </summary>
        public void setDisableDragForce(bool disableDragForce_)
        {
            this.craft.dragForceFlag = disableDragForce_;
        }

        /// <summary>
        /// Puts a pooled fish back into play. Order matters: kind, rate and type must be assigned
        /// before InitCraft because it reads all three, and FishMaintainer.OnFishSpawned is called
        /// last so the maintainer sees a fully reset fish. A missing KingTaco pop point stops
        /// initialisation halfway through and ends the fish.
        /// </summary>
        public void Init(enumFishType type, Vector3 vPosition, float fOrientation, enumFishSubType SubType = 0, int groupType = 0)
        {
            // Cleared so a recycled fish does not keep edge bounces left over from an earlier
            // ScaleIn.
            m_BackSwimCount = 0;
            state = enumFishState.enumFishMoving;
            // Puts child 0 back at the origin, because the death shake in ActDead moves that
            // child.
            this.transform.GetChild(0).localPosition = Vector3.zero;
            lastHitPostion = Vector3.zero;
            // Turns steering back on after the death paths switched it off.
            m_SteerForOceanKing2D.isAction = true;
            m_TreasureHitCoroutine = null;
            // KingSpiderCrab grows from 0.1 to full scale over 6 s with an InQuart ease and stays
            // immune to attack and freezing until the tween finishes. Its animation runs at half
            // speed.
            if (type == Fish2D.enumFishType.enumType_KingSpiderCrab)
            {
                isImmortal = true;
                for(int i = 0; i < m_SpriteFlickers.Length; i++)
                {
                    m_SpriteFlickers[i].FadeIn();
                }
                this.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
                this.transform.DOScale(1f, 6f).SetEase(Ease.InQuart).OnComplete(() => { isImmortal = false; });
                SetAnimationSpeed(0.5f);
            }
            else
            {
                this.transform.localScale = Vector3.one;
            }

            // Looked up with the incoming type parameter before this.type is updated, so the new
            // type's kind and rate are used.
            kind = FishType[(int)type].kind;
            rate = FishType[(int)type].rate;
            this.type = type;
            group = 0;
            this.groupType = groupType;
            this.SubType = SubType;

            isKilled = false;
            isInView = false;
            this.isSpecialLeave = false;

            // Group fish never count as large-odds fish, whatever their kind.
            this.isLargeOddFish = this.IsWinningsFish();
            if (this.groupType != 0)
            {
                this.isLargeOddFish = false;
            }

            // King Tacos are parented to a fixed pop point from FishMaintainer. If it is missing,
            // state is already Moving, so End runs its full shutdown path and the rest of Init is
            // skipped.
            if (IsKingTaco())
            {
                Transform PopPoint = FishMaintainer.Instance.GetTacoPoint(type);
                if (PopPoint == null)
                {
                    Debug.LogError("Init KingTaco Pop Point is null ! Type:" + type.ToString());
                    End();
                    return;    
                }
                transform.parent = PopPoint;
                transform.localPosition = Vector3.zero;
                transform.localRotation = Quaternion.identity;

            }
            // Clears leaving flags the steering component may still hold from this object's
            // previous life.
            if (m_SteerForOceanKing2D != null)
            {
                m_SteerForOceanKing2D.isFishLeaving = false;
                m_SteerForOceanKing2D.fishLeavingTime = 0f;
            }
            // Each listener is removed before it is added, so a reused fish ends up with exactly
            // one subscription per animation event.
            FishAnimationEventListener listener = GetComponentInChildren<FishAnimationEventListener>();
            if(listener != null)
            {
                listener.SpitFireEnd.RemoveListener(this.OnSpitFireEnd);
                listener.SpitFireEnd.AddListener(this.OnSpitFireEnd);
                listener.CowerEnd.RemoveListener(this.OnCowerEnd);
                listener.CowerEnd.AddListener(this.OnCowerEnd);
                listener.MoveFoward.RemoveListener(this.OnMoveForward);
                listener.MoveFoward.AddListener(this.OnMoveForward);
            }
            isDragonDead = false;

            // Uses the kind's MinOdds. MaxOdds is not read here.
            odds = FishKind[(int)kind].MinOdds;
            
            ThrustForce = FishType[(int)type].fSpeedForce;
            SteerForce = FishType[(int)type].SteerForce;
            // FireDragon always spawns at the centre of the play area (half width, half height),
            // whatever position was passed in.
            if (type == enumFishType.enumType_FireDragon)
            {
                vPosition = new Vector3(OceanKingGameData.conOceanWidth / 2, OceanKingGameData.conOceanHeight / 2, 0);
            }

            // Resets and rebuilds the craft from the tables using the kind, rate and type set
            // above.
            InitCraft(vPosition, fOrientation, ThrustForce);

            // All timers and phase counters start from zero, so every movement pattern begins at
            // its first phase.
            tick = 0;
            TickUint = 0;
            iTick = 0;

            lifeTick = 0.0f;
            fPrepareTime = 0.0f;
            fInitTime = 0.0f;
            th = 0.0f;
            rx = 0.0f;
            ry = 0.0f;
            MotionState = 0;
            leavingAcceRatio = 1.0f;

            // Activation comes after the craft is set up, so the first frame shows the fish at its
            // new position.
            this.gameObject.SetActive(true);
            if (type == Fish2D.enumFishType.enumType_DragonTurtle)
            {
                SetAnimationState(EFishAnimaitonState.SPIN, 1f);
            }else{
                SetAnimationState(EFishAnimaitonState.SWIM, 1f);
            }

            // The sprite sort order comes from the type's priority, so values such as -12 for
            // KingTaco_06 place it behind priority-0 fish.
            if (m_SpriteLayerHandler != null)
            {
                m_SpriteLayerHandler.SetSpriteSort("Fish", FishType[(int)type].priority);
            }

            // KingSpiderCrab gets a second fade-in and starts on the Feature_back layer.
            // MotionState 1 of its pattern later moves it back to the Fish layer.
            if (type == Fish2D.enumFishType.enumType_KingSpiderCrab)
            {
                for (int i = 0; i < m_SpriteFlickers.Length; i++)
                {
                    m_SpriteFlickers[i].FadeIn();
                }
                m_SpriteLayerHandler.SetSpriteSortLayerName("Feature_back");
            }

            // Combine fish are drawn without shadows.
            if (IsCombineFish())
            {
                EnableShadow(false);
            }

            // Wind fish are lifted to the top of their sprite space.
            if (this.SubType == Fish2D.enumFishSubType.SpecialFish_Wind && m_SpriteLayerHandler != null)
            {
                 m_SpriteLayerHandler.MoveToSpaceTop();
            }

            // Each FlashShark adds one to the shared count on AudioManager, and leaving the area
            // removes one. The sound timer starts at the play length with the flag off, so the
            // first toggle, about 2.113 s of counted time later, switches the loop on.
            if (type == Fish2D.enumFishType.enumType_FlashShark)
            {
                m_skillFlashRange = this.GetComponent<OceanTreasure.SkillFlashRange>() ?? this.gameObject.AddComponent<OceanTreasure.SkillFlashRange>();
                if(OceanTreasure.AudioManager.Instance != null)
                {
                    OceanTreasure.AudioManager.Instance.m_FlashFishCount++;
                    m_FlashFishIsPlaySound = false;
                    m_FlashFishSoundTimer = m_FlashFishPlaySoundTime;
                }
            }

            // Treasure fish grow from 0.1 to full scale over 1 s. ScaleIn also makes them immortal
            // meanwhile and gives them 5 edge bounces.
            if (FishRules.IsTreasureFish(SubType))
            {
               ScaleIn(0.1f, 1f);
            }

            // Colliders are enabled again because the kill paths switch them off.
            EnableCollider(true);
            FishMaintainer.Instance.OnFishSpawned(this);
        }

        /// <summary>
        /// Records the pool that produced this object, so Despawn can return it there.
        /// </summary>
        public void OnSpawned(PathologicalGames.SpawnPool Pool)
        {
            m_SpawnPool = Pool;
        }

        /// <summary>
        /// Removes the server id mapping first, then returns the object to its pool, or destroys it
        /// when no pool was recorded.
        /// </summary>
        public void Despawn()
        {
            FishMaintainer.Instance.RemoveFishServerID(this);
            if(m_SpawnPool != null)
            {
                m_SpawnPool.Despawn(transform, m_SpawnPool.transform);
            }
            else
            {
                GameObject.Destroy(gameObject);
            }
        }

        /// <summary>
        /// Forgets the pool once the object has been returned, so a fish that is neither spawned
        /// nor pooled is destroyed instead.
        /// </summary>
        private void OnDespawned(PathologicalGames.SpawnPool Pool)
        {
            m_SpawnPool = null;
        }

        /// <summary>
        /// Shuts a fish down. The Idle check at the top makes repeat calls do nothing, which
        /// matters because several tweens and vProcess branches may each call End for the same
        /// fish.
        /// </summary>
        private void End()
        {
            if (state == enumFishState.enumFishIdle)
            {
                return;
            }

            // FishMaintainer is told before state becomes Idle, so during that call the fish still
            // reports its last active state.
            FishMaintainer.Instance.OnFishDesSpawned(this);
            state = enumFishState.enumFishIdle;
            // Parks the craft at twice the play area's width and height, outside the area.
            this.craft.vPosition = new Vector3(OceanKingGameData.conOceanWidth * 2, OceanKingGameData.conOceanHeight * 2, 0);

            // Removes the three listeners added in Init, so a pooled fish gets no animation
            // callbacks while it is inactive.
            FishAnimationEventListener listener = GetComponentInChildren<FishAnimationEventListener>();
            if (listener != null)
            {
                listener.SpitFireEnd.RemoveListener(this.OnSpitFireEnd);
                listener.CowerEnd.RemoveListener(this.OnCowerEnd);
                listener.MoveFoward.RemoveListener(this.OnMoveForward);
            }
            if (m_FishDialogue != null)
            {
                m_FishDialogue.End();
            }
            DettachFX();
            isDragonDead = false;
            isImmortal = false;
            RemoveFrozenState();
            isBurn = false;
            // Despawn runs before the tweens are paused and before scale is reset, so the pooled
            // object comes back at scale 1 with its tweens on this transform paused.
            Despawn();
            DG.Tweening.DOTween.Pause(this.transform);
            this.transform.localScale = Vector3.one;
        }

        /// <summary>
        /// Clears the craft with memset0 and then derives its shape from the tables. For a Shark
        /// (kind length 481, width 252, rate 1, separation factor 0) this gives fLength 481, fWidth
        /// 252, SeparationDis 0 and Pa (0, 240.5, 0). The fixed values are fMass 2 and fInertia 1,
        /// so fInertiaInverse is 1.
        /// </summary>
        public void InitCraft(Vector3 vPosition, float fOrientation, float ThrustForce)
        {
            this.craft.memset0();
            this.craft.fLength = (FishKind[(int)kind].fLength * rate);
            this.craft.fWidth = (FishKind[(int)kind].fWidth * rate);
            SeparationDis = this.craft.fLength * FishType[(int)type].SeparationFactor;
            this.craft.fMass = 2.0f;
            this.craft.fInertia = 1.0f;
            this.craft.fInertiaInverse = 1 / this.craft.fInertia;

            this.craft.ProjectedArea = FishType[(int)type].ProjectArea;

            // With a factor of 8, the lines below give CD (0, -0.96, 0), CT (0, -4, 0), CPT (-2,
            // 4, 0) and CST (2, 4, 0).
            float fFishDrag = 8;
            Vector3 CD = new Vector3(0, -0.12f * fFishDrag, 0);
            this.craft.CD = CD;

            Vector3 CT = new Vector3(0, -0.5f * fFishDrag, 0);
            this.craft.CT = CT;
            Vector3 CPT = new Vector3(-0.5f * (fFishDrag / 2), 0.5f * fFishDrag, 0);
            this.craft.CPT = CPT;
            Vector3 CST = new Vector3(0.5f * (fFishDrag / 2), 0.5f * fFishDrag, 0);
            this.craft.CST = CST;

            this.craft.ThrustForce = ThrustForce;
            this.craft.fOrientation = fOrientation;
            this.craft.vPosition = vPosition;

            Vector3 Pa = new Vector3(0f, (this.craft.fLength / 2f), 0);
            this.craft.Pa = Pa;
        }

        /// <summary>
        /// Moves the craft back along its reversed velocity until it is just outside the play area.
        /// It walks a multiplier x upward from 0.5 and stops at the first sample past the border.
        /// If no sample qualifies before x reaches 256, the last sample is used.
        /// </summary>
        public void MoveToScreenOut()
        {
            if (state == enumFishState.enumFishIdle)
            {
                return;
            }

            float x;
            float StepDis = 1f;

            // Bodies 150 or longer use steps of 0.01, up to about 25,550 samples, because each
            // sample moves them by x times their own length. Bodies over 50 use 0.5, and smaller
            // ones use 1.
            if (this.craft.fLength >= 150f)
            {
                StepDis = 0.01f;
            }
            else if (this.craft.fLength > 50f)
            {
                StepDis = 0.5f;
            }

            // Integrates the craft once first, so the velocity read next is current. A zero
            // velocity normalizes to zero, and the craft then stays where it is.
            this.craft.UpdateBodyEuler(0.016f);
            Vector3 v = this.craft.vPosition;
            Vector3 v2 = -this.craft.vVelocity;
            v2.Normalize();

            for (x = 0.5f; x < 256; x += StepDis)
            {
                // Sturgeon samples at a fixed 10 units per unit of x instead of its length, and
                // tests against a margin of half its length.
                if (type == Fish2D.enumFishType.enumType_Sturgeon)
                {
                    v = this.craft.vPosition + (v2 * x * 10.0f);

                    if (v.x < -this.craft.fLength * 0.5f || v.x > OceanKingGameData.conOceanWidth + this.craft.fLength * 0.5f ||
                        v.y < -this.craft.fLength * 0.5f || v.y > OceanKingGameData.conOceanHeight + this.craft.fLength * 0.5f)
                    {
                        break;
                    }
                }
                else
                {
                    v = this.craft.vPosition + (v2 * x * this.craft.fLength);

                    // Folds the orientation into 0 to 90 degrees, so that, for example, 120
                    // becomes 60 and 300 becomes 60. The sin and cos below then give the body's
                    // half-extents on the rotated axes.
                    float MaxWidth = this.craft.fOrientation;
                    if (MaxWidth > 90 && MaxWidth < 180)
                    {
                        MaxWidth = 180 - MaxWidth;
                    }
                    else if (MaxWidth >= 180 && MaxWidth < 270)
                    {
                        MaxWidth = MaxWidth - 180;
                    }
                    else if (MaxWidth >= 270 && MaxWidth < 360)
                    {
                        MaxWidth = 360 - MaxWidth;
                    }

                    float LengthFactor = 0.5f;
                    float WidthFactor = 0.5f;
                    // HumpbackWhale drops the width term, so only its length sets the margin.
                    if (type == enumFishType.enumType_HumpbackWhale)
                    {
                        WidthFactor = 0;
                    }
                    // For orientation 60, length 100 and width 40: NewWidth = 50 × sin60 + 20 ×
                    // cos60 ≈ 53.3 and NewLength = 50 × cos60 + 20 × sin60 ≈ 42.3.
                    float NewWidth = (this.craft.fLength * LengthFactor * Mathf.Sin(MaxWidth * Mathf.Deg2Rad) +
                        this.craft.fWidth * WidthFactor * Mathf.Cos(MaxWidth * Mathf.Deg2Rad));

                    float NewLength = (this.craft.fLength * LengthFactor * Mathf.Cos(MaxWidth * Mathf.Deg2Rad) +
                        this.craft.fWidth * WidthFactor * Mathf.Sin(MaxWidth * Mathf.Deg2Rad));
                    if (v.x < -NewWidth || v.x > OceanKingGameData.conOceanWidth + NewWidth ||
                        v.y < -NewLength || v.y > OceanKingGameData.conOceanHeight + NewLength)
                    {
                        break;
                    }
                }
            }

            this.craft.vPosition = v;
        }

        /// <summary>
        /// Tests whether the craft has crossed a margin of fLength × SizeFactor beyond any side of
        /// the play area. For a fish that may leave, the crossing either starts a bounce while
        /// m_BackSwimCount is above 0, or ends the fish, tells the server, and returns true. In
        /// other cases it wraps the fish to the opposite side. vProcess returns as soon as it gets
        /// true.
        /// </summary>
        public bool EdgeCheck(float SizeFactor, bool bEnd)
        {
            if(m_BackSwimCount > 0)
            {
                // With bounces left, the margin becomes -0.8 × fLength, which lies inside the
                // area. A 100-long fish therefore turns once x drops below 80 instead of leaving.
                SizeFactor = -0.8f;
            }
            Vector3 BrodaPos = new Vector3(OceanKingGameData.conOceanWidth / 2, OceanKingGameData.conOceanHeight / 2, 0) - this.craft.vPosition;

            // A fish whose velocity points toward the centre is never ended or wrapped, even if it
            // is outside the margin.
            if(Vector3.Dot(craft.vVelocity.normalized, BrodaPos.normalized) > 0)
            {
                return false;
            }

            // FishSystem is fetched before the side tests because each side's exit path sends
            // FishOutRequest with this fish's sid.
            FishSystem fishsys = (FishSystem)Global.Instance.GameClient().getSystem("fish");

            // Left side. For fLength 100 and SizeFactor 0.5 this triggers when x < -50, and the
            // wrap below places the fish at width + 50.
            if (this.craft.vPosition.x < -this.craft.fLength * SizeFactor)
            {

                if (bEnd && state == enumFishState.enumFishMoving)
                {
                    if (m_BackSwimCount > 0)
                    {

                        // Passes 180 for the left edge. The right, bottom and top edges pass 0, 90
                        // and 270.
                        CheckBackSwimAngle(180);
                        return false;
                    }
                    else
                    {
                        // A BombCrab's exit position is stored first, so ReadyToBlowUp can later
                        // restore it for this sid.
                        if(type == enumFishType.enumType_BombCrab)
                        {
                            FishMaintainer.Instance.AddTempPositionData(this);
                        }

                        End();

                        fishsys.FishOutRequest(sid);
                        return true;
                    }
                }
                // Wrap branch, reached when bEnd is false or the fish is not in enumFishMoving. It
                // moves the fish just past the opposite margin and resets the craft.
                float x = OceanKingGameData.conOceanWidth + (this.craft.fLength * SizeFactor);
                float y = this.craft.vPosition.y;
                float z = this.craft.vPosition.z;
                this.craft.vPosition = new Vector3(x, y, z);
                this.craft.reset();

                return false;
            }
            else if (this.craft.vPosition.x > OceanKingGameData.conOceanWidth + (this.craft.fLength * SizeFactor))
            {

                if (bEnd && state == enumFishState.enumFishMoving)
                {
                    if (m_BackSwimCount > 0) {

                        CheckBackSwimAngle(0);
                        return false;
                    }
                    else
                    {
                        if (type == enumFishType.enumType_BombCrab)
                        {
                            FishMaintainer.Instance.AddTempPositionData(this);
                        }

                        End();
                        fishsys.FishOutRequest(sid);
                        return true;
                    }
                }
                float x = -this.craft.fLength  * SizeFactor;
                float y = this.craft.vPosition.y;
                float z = this.craft.vPosition.z;
                this.craft.vPosition = new Vector3(x, y, z);
                this.craft.reset();
                return false;
            }
            else if (this.craft.vPosition.y < -this.craft.fLength * SizeFactor)
            {
                if (bEnd && state == enumFishState.enumFishMoving)
                {
                    if (m_BackSwimCount > 0)
                    {
                        CheckBackSwimAngle(90);
                        return false;
                    }
                    else{
                        if (type == enumFishType.enumType_BombCrab)
                        {
                            FishMaintainer.Instance.AddTempPositionData(this);
                        }

                        End();
                        fishsys.FishOutRequest(sid);
                        return true;
                    }
                }
                float x = this.craft.vPosition.x;
                float y = OceanKingGameData.conOceanHeight + this.craft.fLength * SizeFactor;
                float z = this.craft.vPosition.z;
                this.craft.vPosition = new Vector3(x, y, z);
                this.craft.reset();

                return false;
            }
            else if (this.craft.vPosition.y > OceanKingGameData.conOceanHeight + (this.craft.fLength * SizeFactor))
            {
                if (bEnd && state == enumFishState.enumFishMoving)
                {
                    if (m_BackSwimCount > 0)
                    {

                        CheckBackSwimAngle(270);
                        return false;
                    }
                    else
                    {
                        if (type == enumFishType.enumType_BombCrab)
                        {
                            FishMaintainer.Instance.AddTempPositionData(this);
                        }

                        End();
                        fishsys.FishOutRequest(sid);
                        return true;
                    }
                }

                float x = this.craft.vPosition.x;
                float y = -this.craft.fLength  * SizeFactor ;
                float z = this.craft.vPosition.z;
                this.craft.vPosition = new Vector3(x, y, z);
                this.craft.reset();
                return false;
            }
            return false;
        }

        /// <summary>
        /// True while a bounce started by CheckBackSwimAngle is still turning the fish.
        /// </summary>
        private bool m_isBackSwim = false;
        /// <summary>
        /// Rotation at the start of the bounce, used to detect a turn of more than 100 degrees.
        /// </summary>
        private Quaternion Pre_rotation;
        /// <summary>
        /// Becomes true once the fish has turned more than 100 degrees away from Pre_rotation,
        /// which allows the stricter exit test.
        /// </summary>
        private bool isRotationOverCircle = false;
        /// <summary>
        /// Random integer from 0 to 9, set at each bounce, that narrows the 80-to-100-degree exit
        /// window for the bounce.
        /// </summary>
        private float randAngle = 0;

        /// <summary>
        /// Steers a bouncing fish back toward the centre and returns true while the bounce is in
        /// progress, so vProcess skips the type's own pattern. A bounce ends when the heading is
        /// within about 26 degrees of the centre (dot &gt; 0.9). Once the turn has passed 100
        /// degrees it also ends when the heading is within 60 degrees (dot &gt; 0.5) and the
        /// rotation from the border angle is inside 80 + randAngle to 100 - randAngle. Ending
        /// restores the table thrust and zeroes tick.
        /// </summary>
        private bool BackSwinCheck()
        {
            if (m_isBackSwim == true)
            {
                Vector3 check = new Vector3(OceanKingGameData.conOceanWidth / 2, OceanKingGameData.conOceanHeight / 2, 0) - this.craft.vPosition;
                if (isRotationOverCircle == true)
                {
                    if (Vector3.Dot(this.craft.vVelocity.normalized, check.normalized) > 0.5f 
                        && Quaternion.Angle(Border_rotation, this.transform.rotation) > 80f + randAngle
                         && Quaternion.Angle(Border_rotation, this.transform.rotation) < 100f - randAngle)
                    {
                        m_isBackSwim = false;
                        tick = 0f;
                        isRotationOverCircle = false;
                        SetForce(FishType[(int)type].fSpeedForce);
                        BackSwimDelayTime = Time.time;
                    }
                    else if (Vector3.Dot(this.craft.vVelocity.normalized, check.normalized) > 0.9f)
                    {
                        m_isBackSwim = false;
                        tick = 0f;
                        isRotationOverCircle = false;
                        SetForce(FishType[(int)type].fSpeedForce);
                        BackSwimDelayTime = Time.time;
                    }
                    else
                    {
                        // vProcess zeroes craft.Fa before this runs, so the x component ends up
                        // equal to rotateBack for this step.
                        this.craft.Fa = new Vector3(this.craft.Fa.x + rotateBack, this.craft.Fa.y, this.craft.Fa.z);

                    }
                    return true;
                }
                else
                {
                    if(Quaternion.Angle(Pre_rotation, this.transform.rotation) > 100f)
                    {
                        isRotationOverCircle = true;
                    }
                    if (Vector3.Dot(this.craft.vVelocity.normalized, check.normalized) > 0.9f)
                    {
                        m_isBackSwim = false;
                        tick = 0f;
                        isRotationOverCircle = false;
                        SetForce(FishType[(int)type].fSpeedForce);
                        BackSwimDelayTime = Time.time;
                    }
                    else
                    {
                        this.craft.Fa = new Vector3(this.craft.Fa.x + rotateBack, this.craft.Fa.y, this.craft.Fa.z);

                    }
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Rotation matching the edge that triggered the bounce, compared with the current rotation
        /// in BackSwinCheck.
        /// </summary>
        private Quaternion Border_rotation;
        /// <summary>
        /// Starts a bounce: it uses one bounce, cuts thrust to 50, and picks the turn direction.
        /// Arb is the edge direction for the angle (0 gives +y, 90 gives +x, 180 gives -y, 270
        /// gives -x). When velocity is more than 90 degrees from it, rotateBack becomes negative.
        /// For example, on the right edge with velocity (0, -1) the angle is 180, so -100 is
        /// applied.
        /// </summary>
        private void CheckBackSwimAngle(int _Angle)
        {
            // The integer overload excludes the upper bound, so randAngle is 0 to 9.
            randAngle = UnityEngine.Random.Range(0, 10);
            m_BackSwimCount--;

            m_isBackSwim = true;
            Pre_rotation = this.transform.rotation;
            SetForce(50f);
            Border_rotation =  Quaternion.Euler(0, 0, _Angle);
            Vector3 Arb = new Vector3(0,0,0);
            switch (_Angle)
            {
                case 0:
                    Arb = new Vector3(0f, 1f, 0f);
                    break;
                case 90:
                    Arb = new Vector3(1f, 0f, 0f);
                    break;
                case 180:
                    Arb = new Vector3(0f, -1f, 0f);
                    break;
                case 270:
                    Arb = new Vector3(-1f, 0f, 0f);
                    break;
                
            }
            if (Vector3.Angle(Arb, craft.vVelocity.normalized) > 90)
            {
                rotateBack = -System.Math.Abs(rotateBack);
            }
            else
            {
                rotateBack = System.Math.Abs(rotateBack);
            }
            this.craft.Fa = new Vector3(this.craft.Fa.x + rotateBack, this.craft.Fa.y, this.craft.Fa.z);
        }

        /// <summary>
        /// Sets isInView only when the craft is strictly inside all four borders and never clears
        /// it here, so the result stays true after the first entry.
        /// </summary>
        public bool InViewEdgeCheck()
        {
            if (this.craft.vPosition.x > 0.0f)
            {
                if (this.craft.vPosition.x < OceanKingGameData.conOceanWidth )
                {
                    if (this.craft.vPosition.y > 0.0f)
                    {
                        if (this.craft.vPosition.y < OceanKingGameData.conOceanHeight )
                        {
                            isInView = true;
                        }
                    }
                }
            }
            return isInView;
        }

        /// <summary>
        /// True when the craft is strictly within fLength × SizeFactor of the play area on every
        /// side. With the default factor of 1, a 100-long fish counts from x = -99.99 to width +
        /// 99.99.
        /// </summary>
        public bool FishInEdge(float SizeFactor = 1.0F)
        {
                if (this.craft.vPosition.x > -this.craft.fLength * SizeFactor)
                {
                    if (this.craft.vPosition.x < OceanKingGameData.conOceanWidth + this.craft.fLength * SizeFactor)
                    {
                        if (this.craft.vPosition.y > -this.craft.fLength * SizeFactor)
                        {
                            if (this.craft.vPosition.y < OceanKingGameData.conOceanHeight + this.craft.fLength * SizeFactor)
                            {
                                return true;
                            }
                        }
                    }
                }
            return false;

        }

        /// <summary>
        /// Begins a physics death: it stops thrust and extra force and switches to enumFishGeting.
        /// vProcess then waits two steps and applies DieSteerForce until DieStayTime passes, then
        /// calls End.
        /// </summary>
        public void GetedPhysics(int PlayerID)
        {
            if (state == enumFishState.enumFishIdle)
            {
                return;
            }

            PlayerSeatID = PlayerID;

            // Non-combine fish pick a random sign for their kind's DieSteer, so for Nemo the
            // result is +400 or -400 with equal odds. Combine fish keep whatever DieSteerForce
            // held before.
            if (!IsCombineFish())
            {
                if (UnityEngine.Random.Range(0, 100) < 50)
                {
                    DieSteerForce = FishKind[(int)kind].DieSteer;
                }
                else
                {
                    DieSteerForce = -FishKind[(int)kind].DieSteer;
                }
            }

            this.craft.SetAddForce(0);
            SetForce(0);
            state = enumFishState.enumFishGeting;
            
            // Group fish end almost at once (0.1 s). Others use their kind's DieStayTime, which is
            // 2 to 4 s in the table.
            if (groupType != 0)
            {
                DieStayTime = 0.1f;
            }
            else
            {
                DieStayTime = FishKind[(int)kind].DieStayTime;
            }

            iTick = 0;
            tick = 0f;
            MotionState = 0;
        }

        /// <summary>
        /// Brings a special crab back for its blow-up. An inactive fish is first placed at the
        /// position EdgeCheck stored for its sid, or at the far corner of the play area if none was
        /// stored, and then reactivated. The fish then moves to world origin over 1.5 s while its
        /// scale goes up to 2 and back to 1 within the same 1.5 s.
        /// </summary>
        public void ReadyToBlowUp()
        {
            if (!this.gameObject.activeSelf)
            {
                if(FishMaintainer.Instance.m_SpecialFishLeftPositionDict.ContainsKey(sid) )
                {
                    craft.vPosition = FishMaintainer.Instance.m_SpecialFishLeftPositionDict[sid];
                    FishMaintainer.Instance.RemoveTempPositionData(sid);
                }
                else
                {
                    craft.vPosition = new Vector3(OceanKingGameData.conOceanWidth, OceanKingGameData.conOceanHeight, 0);
                }
                this.gameObject.SetActive(true);
            }

            RemoveFrozenState();
            // Steering and thrust are switched off so only the tweens move the fish. The state set
            // below is enumFishCatching, whose vProcess branch adds no force of its own.
            m_SteerForOceanKing2D.isAction = false;
            this.craft.SetAddForce(0);
            SetForce(0);
            DieSteerForce = FishKind[(int)kind].DieSteer;
            // After the move finishes, a second spin of DieSteerForce degrees runs over 2.5 s.
            // With BombCrab's 200 that is 400 degrees during the move and then another 200.
            this.gameObject.transform.DOMove(Vector3.zero, 1.5f, false).SetEase(Ease.OutCubic).OnComplete( ()=>{
                this.transform.DORotate(new Vector3(0, 0, DieSteerForce), 2.5f, RotateMode.LocalAxisAdd);
            });
            
            this.gameObject.transform.DOScale(2f, 0.45f).SetEase(Ease.OutCubic).OnComplete(()=>
            {
                this.gameObject.transform.DOScale(1, 1.05f).SetEase(Ease.OutQuad);
            });

            this.transform.DORotate(new Vector3(0, 0, DieSteerForce*2), 1.5f, RotateMode.LocalAxisAdd);

            state = enumFishState.enumFishCatching;
            SetAnimationState(EFishAnimaitonState.CATCH);
            m_SpriteLayerHandler.SetSpriteSortLayerName("Feature_top");
            EnableCollider(false);
        }

        /// <summary>
        /// Locks the fish for a vortex catch. For duration seconds the enumFishLocked branch pulls
        /// it toward a point near the killer's seat, then ends it. Colliders go off and the sprites
        /// move to the fish_killed layer.
        /// </summary>
        public void CatchByVortexEffect(int m_iPlayerSit, float duration)
        {
            RemoveFrozenState();
            state = enumFishState.enumFishLocked;
            SetForce(0);
            TotalTick = duration;
            tick = 0;
            iTick = 0;
            MotionState = 0;
            PlayerSeatID = m_iPlayerSit;
            KillPlayerSeatID = m_iPlayerSit;
            DieSteerForce = FishKind[(int)kind].DieSteer;
            lastHitPostion = Vector3.zero;

            m_SpriteLayerHandler.SetSpriteSortLayerName("fish_killed");
            EnableCollider(false);
        }

        /// <summary>
        /// Stops and freezes the fish where it is. Flash-type fish play their death animation, and
        /// others simply have their animation speed set to 0. The Catched branch then keeps
        /// applying DieSteerForce each step.
        /// </summary>
        public void CatchByFlash()
        {
            RemoveFrozenState();
            state = enumFishState.enumFishCatched;
            SetForce(0);
            EnableCollider(false);

            if(SubType == enumFishSubType.SpecialFish_Flash)
            {
                DeadAnimation();
            }
            else
            {
                SetAnimationSpeed(0f);
            }
        }

        /// <summary>
        /// Stops the fish and moves it to enumFishCatching without touching colliders or animation.
        /// IsAttackable already returns false in that state.
        /// </summary>
        public void CatchByLightningStopMove()
        {
            DieSteerForce = FishKind[(int)kind].DieSteer;
            SetForce(0);
            state = enumFishState.enumFishCatching;
        }

        /// <summary>
        /// Advances one fish by ti seconds: it updates the timers, clears craft.Fa, runs the branch
        /// for the current state and type, and integrates the craft. Branches that return instead
        /// of breaking skip the final integration. DragonTurtle, KingSpiderCrab, KingLacoste and
        /// any ended fish return, so the first three move only through direct vPosition edits.
        /// </summary>
        public void vProcess(float ti)
        {
            if (state == enumFishState.enumFishIdle)
            {
                return;
            }


            tick += ti;
            TickUint += ti;
            ++iTick;
            lifeTick += ti;
            // Force is cleared every step, so a value a pattern writes into craft.Fa lasts only
            // for that step.
            craft.Fa = Vector3.zero;

            switch (state)
            {
                case enumFishState.enumFishMoving:
                    {
                        // A bounce in progress takes the place of the type's pattern for this
                        // step.
                        if (BackSwinCheck() == true)
                        {
                            break;
                        }
                        switch (type)
                        {
                            case enumFishType.enumType_Gurnard:
                            case enumFishType.enumType_SailFish:
                            case enumFishType.enumType_AnglerFish:
                            case enumFishType.enumType_SawtoothShark:
                            case enumFishType.enumType_GiantNemo:
                            case enumFishType.enumType_GiantButterfly:
                            case enumFishType.enumType_GiantPufferFish:
                            case enumFishType.enumType_Shark:
                            case enumFishType.enumType_KillerWhale:
                            case enumFishType.enumType_HumpbackWhale:
                            case enumFishType.enumType_GoldenGiantNemo:
                            case enumFishType.enumType_GoldenShark:
                            case enumFishType.enumType_KingAnglerFish:
                            case enumFishType.enumType_GoldenKillerWhale:
                            case enumFishType.enumType_GoldenGiantPufferFish:
                            case enumFishType.enumType_LinePufferFish:
                            case enumFishType.enumType_GoldenGiantButterfly:
                            case enumFishType.enumType_FlashShark:
                            case enumFishType.enumType_LineBombCrab:
                            case enumFishType.enumType_LineDrillCrab:
                            case enumFishType.enumType_LineButterfly:
                                // This group only starts edge checks 2 s into the phase, which
                                // gives fish spawned outside the area time to swim in.
                                if (tick < 2.0f)
                                {
                                    break;
                                }
                                if (EdgeCheck(0.5f, true))
                                {
                                    // When a FlashShark leaves, it gives up its share of the
                                    // AudioManager count, and the last one to go stops the loop
                                    // sound.
                                    if (type == Fish2D.enumFishType.enumType_FlashShark)
                                    {
                                        m_FlashFishSoundTimer = 0f;
                                        OceanTreasure.AudioManager.Instance.m_FlashFishCount--;
                                        if(OceanTreasure.AudioManager.Instance.m_FlashFishCount <= 0)
                                        {
                                            OceanTreasure.AudioManager.Instance.StopSound("22_flashline_main");
                                        }
                                    }
                                    return;
                                }
                                // Alternates between 2.113 s of loop and 1 s of silence. The timer
                                // is driven by Time.deltaTime rather than ti. The sound changes
                                // only while at least one FlashShark is counted.
                                if (type == Fish2D.enumFishType.enumType_FlashShark)
                                {
                                    if(m_FlashFishSoundTimer > 0)
                                    {
                                        m_FlashFishSoundTimer -= Time.deltaTime;
                                    }
                                    if(m_FlashFishSoundTimer < 0)
                                    {
                                        m_FlashFishIsPlaySound = !m_FlashFishIsPlaySound;
                                        m_FlashFishSoundTimer = 
                                            m_FlashFishIsPlaySound ? 
                                            m_FlashFishPlaySoundTime : 
                                            m_FlashFishSoundIntervalTime;
                                        if(OceanTreasure.AudioManager.Instance.m_FlashFishCount > 0)
                                        {
                                            if(m_FlashFishIsPlaySound)
                                            {
                                                OceanTreasure.AudioManager.Instance.PlaySoundNoOverlapping("22_flashline_main", true, 1f);
                                            }
                                            else
                                            {
                                                OceanTreasure.AudioManager.Instance.StopSound("22_flashline_main");
                                            }
                                        }
                                    }
                                }

                                // From 15 s into the phase, KingAnglerFish thrust rises from its
                                // table value of 500 to 1500.
                                if (type == enumFishType.enumType_KingAnglerFish && tick > 15)
                                {
                                    SetForce(1500);
                                }
                                break;
                            case enumFishType.enumType_Combine01:
                            case enumFishType.enumType_Combine02:
                            case enumFishType.enumType_Combine03:
                            case enumFishType.enumType_Combine04:
                            case enumFishType.enumType_Combine05:
                            case enumFishType.enumType_Combine06:
                            case enumFishType.enumType_Combine07:
                            case enumFishType.enumType_Combine08:
                            case enumFishType.enumType_Combine09:
                            case enumFishType.enumType_Combine10:
                                if (tick < 2.0f)
                                {
                                    break;
                                }
                                // Combine fish use a slightly wider exit margin, 0.6 of their
                                // length.
                                if (EdgeCheck(0.6f, true))
                                {
                                    return;
                                }
                                if (type == enumFishType.enumType_KingAnglerFish && tick > 15)
                                {
                                    SetForce(1500);
                                }
                                break;
                            case enumFishType.enumType_BombCrab:
                            case enumFishType.enumType_LaserCrab:
                            case enumFishType.enumType_DrillCrab:
                            case enumFishType.enumType_MultiBombCrab:
                                // Crabs wait 90 steps before their cycle and edge checks start.
                                if (iTick < TICK_10MS * 90)
                                {
                                    break;
                                }
                                switch (MotionState)
                                {
                                    // Cycle: after 3 s thrust jumps to 100. Over the next 3 s it
                                    // falls linearly to 0 (50 at 1.5 s) while animation speed
                                    // falls from 0.75 to 0.35. Then comes one second of steering
                                    // left or right, picked at random, with animation going from 1
                                    // to 0.5. Finally the table thrust returns and the cycle
                                    // restarts.
                                    case 0:
                                        if (tick > 3f)
                                        {
                                            SetForce(100);
                                            tick = 0;
                                            MotionState = 1;
                                            SetAnimationSpeed(0.75f);
                                        }
                                        break;
                                    case 1:
                                        if (tick > 3f)
                                        {
                                            tick = 0;
                                            MotionState = UnityEngine.Random.Range(0f, 1f) > 0.5f ? 2 : 3;
                                        }
                                        SetForce(100 - tick / 3f * 100);
                                        SetAnimationSpeed(0.75f - tick / 3f * 0.4f);
                                        break;
                                    case 2:
                                    case 3:
                                        // Steering is applied only within the kind's lifetime (30
                                        // s), so older crabs drift straight during this phase.
                                        if (MotionState == 2)
                                        {
                                            if (lifeTick < FishKind[(int)kind].lifeTime)
                                            {
                                                this.craft.Fa = new Vector3(SteerForce, this.craft.Fa.y, this.craft.Fa.z);
                                            }
                                        }
                                        else if (lifeTick < FishKind[(int)kind].lifeTime)
                                        {
                                            this.craft.Fa = new Vector3(-SteerForce, this.craft.Fa.y, this.craft.Fa.z);
                                        }
                                        if (tick > 1f)
                                        {
                                            tick = 0;
                                            SetForce(FishType[(int)type].fSpeedForce);
                                            MotionState = 0;
                                            SetAnimationSpeed(1f);
                                        }
                                        else
                                        {
                                            SetAnimationSpeed(1f - tick * 0.5f);
                                        }
                                        break;
                                }
                                if (EdgeCheck(0.5f, true))
                                {
                                    return;
                                }
                                break;
                            // DragonTurtle runs a scripted sequence. It spins in while immortal
                            // until strictly inside the area, then bounces off the walls for 4 s
                            // with a camera shake on each bounce. For 0.8 s it slows and turns to
                            // face the centre, then breathes fire and walks toward the centre at
                            // 10 units per step whenever the walk animation allows.
                            case enumFishType.enumType_DragonTurtle:
                                switch(MotionState)
                                {
                                    case 0:
                                        isImmortal = true;
                                        SetAnimationState(EFishAnimaitonState.SPIN);
                                        craft.vPosition += vMove;
                                        if( craft.vPosition.x > 0 && craft.vPosition.x < OceanKingGameData.conOceanWidth - 1 && craft.vPosition.y > 0 && craft.vPosition.y < OceanKingGameData.conOceanHeight - 1 )
                                        {
                                            tick = 0;
                                            MotionState = 1;
                                        }
                                        break;
                                    case 1:
                                        {
                                            craft.vPosition += vMove;
                                            bool bChange = false; 
                                            // A wall hit reverses the matching velocity component
                                            // and applies the move once more, which pushes the
                                            // turtle back inside before the shake starts.
                                            if (craft.vPosition.x <= 0 || craft.vPosition.x > OceanKingGameData.conOceanWidth){
                                                vMove = new Vector3(-vMove.x, vMove.y, vMove.z);
                                                bChange = true;
                                            }

                                            if (craft.vPosition.y <= 0 || craft.vPosition.y > OceanKingGameData.conOceanHeight){
                                                vMove = new Vector3(vMove.x, -vMove.y, vMove.z);
                                                bChange = true;
                                            }

                                            if (bChange)
                                            {
                                                craft.vPosition += vMove;
                                                Camera.main.DOShakePosition(0.4f, new Vector3(15, 15, 0), 10, 90f, false).SetEase(Ease.OutExpo).OnComplete(UnityExtensionMethods.ResetMainCameraPositionXY);
                                            }

                                            if (tick > 4f)
                                            {
                                                tick = 0;
                                                MotionState = 2;
                                            }
                                            break;
                                        }
                                    case 2:

                                        // Each step here scales vMove by 0.98, so 10 steps leave
                                        // about 82% of the speed. Animation speed falls from 1 to
                                        // 0.
                                        if (tick < 0.8f)
                                        {
                                            float t = 1f - tick / 0.8f;
                                            SetAnimationSpeed(t);
                                            vMove *= 0.98f;

                                            craft.vPosition += vMove;
                                            Vector3 turtleDiff = new Vector3(OceanKingGameData.conOceanWidth / 2 - craft.vPosition.x, OceanKingGameData.conOceanHeight / 2 - craft.vPosition.y, 0);
                                            // Orientation is the angle toward the centre,
                                            // converted to degrees, minus 90.
                                            craft.fOrientation = FishRigidBody2D.RadiansToDegrees(Mathf.Atan2(turtleDiff.y, turtleDiff.x)) - 90;


                                            bool bChange = false;
                                            if (craft.vPosition.x <= 0 || craft.vPosition.x > OceanKingGameData.conOceanWidth)
                                            {
                                                vMove = new Vector3(-vMove.x, vMove.y, vMove.z);
                                                bChange = true;
                                            }
                                            if (craft.vPosition.y <= 0 || craft.vPosition.y > OceanKingGameData.conOceanHeight)
                                            {
                                                vMove = new Vector3(vMove.x, -vMove.y, vMove.z);
                                                bChange = true;
                                            }

                                            if (bChange)
                                            {
                                                craft.vPosition += vMove;
                                                Camera.main.DOShakePosition(0.4f, new Vector3(15, 15, 0), 10, 90f, false).SetEase(Ease.OutExpo).OnComplete(UnityExtensionMethods.ResetMainCameraPositionXY);
                                            }
                                        }
                                        else
                                        {
                                            SetAnimationState(EFishAnimaitonState.SPITFIRE, 1f);
                                            IsSpitFireEnd = false;
                                            isImmortal = false;

                                            Vector3 fireDiff = new Vector3(OceanKingGameData.conOceanWidth / 2 - craft.vPosition.x, OceanKingGameData.conOceanHeight / 2 - craft.vPosition.y, 0);
                                            vMove = fireDiff;
                                            vMove.Normalize();
                                            vMove *= 10;
                                            tick = 0;
                                            MotionState = 3;
                                        }
                                        break;

                                    case 3:

                                        if (IsSpitFireEnd && m_dragonTurtleWalkState == 1)
                                        {
                                            craft.vPosition += vMove;
                                        }

                                        if (EdgeCheck(0.5f, true))
                                        {
                                            return;
                                        }
                                        break;
                                }
                                // Returns so the craft's own integration does not also move the
                                // turtle.
                                return;
                            case enumFishType.enumType_FlatFish:
                                // Runs a 3 s cycle by subtracting 3 rather than zeroing, so
                                // overshoot carries over. Up to 1.5 s the fish uses table thrust
                                // (3500), then 50 until 2.1 s, 20 until 2.5 s and 0 until 2.87 s.
                                // After that it steers at -SteerForce (-500) until the cycle
                                // wraps, as long as it is still within its lifetime.
                                if (tick > 3)
                                {
                                    tick -= 3;
                                }

                                if (tick < 1.5f)
                                {
                                    SetForce(FishType[(int)type].fSpeedForce);
                                }
                                else if (tick < 2.1f)
                                {
                                    SetForce(50);
                                }
                                else if (tick < 2.5f)
                                {
                                    SetForce(20);
                                }
                                else if (tick < 2.87f)
                                {
                                    SetForce(0);
                                }
                                else
                                {
                                    if (lifeTick < FishKind[(int)kind].lifeTime)
                                    {
                                        this.craft.Fa = new Vector3(-SteerForce, this.craft.Fa.y, this.craft.Fa.z);
                                    }
                                }
                                if (EdgeCheck(0.5f, true))
                                {
                                    return;
                                }
                                break;
                            case enumFishType.enumType_Army01:
                            case enumFishType.enumType_Army02:
                            case enumFishType.enumType_Army03:
                            case enumFishType.enumType_Army04:
                            case enumFishType.enumType_Army05:
                            case enumFishType.enumType_Army06:
                            case enumFishType.enumType_Army07:
                            case enumFishType.enumType_Army08:
                            case enumFishType.enumType_Army09:
                            case enumFishType.enumType_Army10:
                                // Army fish wait fInitTime, then fPrepareTime. Then they scale in
                                // from 0.3 over 0.4 s with no bounces, so they leave at the first
                                // edge. Thrust goes to the table value, and only then do edge
                                // checks run, with a full body-length margin.
                                switch (MotionState)
                                {
                                    case 0:
                                        if (tick >= fInitTime)
                                        {
                                            tick = 0;
                                            MotionState = 1;
                                        }
                                        break;
                                    case 1:
                                        if (tick < fPrepareTime)
                                        {
                                            break;
                                        }
                                        ScaleIn(0.3f, 0.4f, 0);
                                        SetForce(FishType[(int)type].fSpeedForce);
                                        MotionState = 2;
                                        break;
                                    case 2:
                                        if (EdgeCheck(1.0f, true))
                                        {
                                            return;
                                        }
                                        break;
                                }
                                break;
                            case enumFishType.enumType_Butterfly:
                            case enumFishType.enumType_Lobster:
                            case enumFishType.enumType_LobsterKing:
                                // These types wait fPrepareTime and then set thrust. tick becomes
                                // fPrepareTime minus tick, which is zero or slightly negative, so
                                // the 2 s wait after it counts from the moment thrust was applied.
                                switch (MotionState)
                                {
                                    case 0:
                                        if (tick < fPrepareTime)
                                        {
                                            break;
                                        }
                                        SetForce(FishType[(int)type].fSpeedForce);
                                        tick = fPrepareTime - tick;
                                        MotionState = 1;
                                        break;
                                    case 1:
                                        if (tick < 2.0f)
                                        {
                                            break;
                                        }
                                        // Sine steering: with Butterfly's 400 the force swings
                                        // between +400 and -400 over a 2π ≈ 6.28 s period of tick.
                                        this.craft.Fa = new Vector3(Mathf.Sin(tick) * SteerForce, this.craft.Fa.y, this.craft.Fa.z);
                                        if (EdgeCheck(0.5f, true))
                                        {
                                            return;
                                        }
                                        break;
                                    default:
                                        break;
                                }
                                break;

                            case enumFishType.enumType_PufferFish:
                            case enumFishType.enumType_MantaRay:
                            case enumFishType.enumType_TreasureBowl:
                                // Same sine steering as above, after a 2 s wait and without a
                                // prepare phase.
                                if (tick < 2.0f)
                                {
                                    break;
                                }
                                this.craft.Fa = new Vector3(Mathf.Sin(tick) * SteerForce, this.craft.Fa.y, this.craft.Fa.z);
                                if (EdgeCheck(0.5f, true))
                                {
                                    return;
                                }
                                break;
                            case enumFishType.enumType_Octopus:
                                // Every 2 s of TickUint an extra burst of ten times the current
                                // thrust is added, which is 3000 for an Octopus still at its table
                                // thrust of 300. Sine steering starts after 1 s.
                                if (TickUint > 2)
                                {
                                    craft.SetAddForce(ThrustForce * 10);
                                    TickUint -= 2;
                                }
                                if (tick < 1.0f)
                                {
                                    break;
                                }
                                this.craft.Fa = new Vector3(Mathf.Sin(tick) * SteerForce, this.craft.Fa.y, this.craft.Fa.z);

                                if (EdgeCheck(0.5f, true))
                                {
                                    return;
                                }
                                break;
                            case enumFishType.enumType_SeaTurtle:
                            case enumFishType.enumType_TreasureTurtle:
                                // Turtles get an extra burst of 2000 every 4 s and sine-steer from
                                // the first step. Only their edge checks wait for 1 s.
                                if (TickUint > 4)
                                {
                                    craft.SetAddForce(2000);
                                    TickUint -= 4;
                                }
                                this.craft.Fa = new Vector3(Mathf.Sin(tick) * SteerForce, this.craft.Fa.y, this.craft.Fa.z);
                                if (tick < 1.0f)
                                {
                                    break;
                                }
                                if (EdgeCheck(0.5f, true))
                                {
                                    return;
                                }
                                break;

                            // After 2 s SmallJellyFish sine-steers. Its EdgeCheck result is
                            // followed by break in both cases, so the step still finishes with
                            // craft integration.
                            case enumFishType.enumType_SmallJellyFish:
                                if (tick < 2.0f)
                                {
                                    break;
                                }
                                this.craft.Fa = new Vector3(Mathf.Sin(tick) * SteerForce, this.craft.Fa.y, this.craft.Fa.z);
                                if (EdgeCheck(0.5f, true))
                                {
                                    break;
                                }
                                break;
                            case enumFishType.enumType_FireDragon:
                                // FireDragon ends itself after 8 s in Moving, which is why it
                                // needs no edge check.
                                if (tick > 8)
                                {
                                    tick = 0;
                                    End();
                                }
                                break;

                            // The six numbered King Tacos start leaving after 9 s. KingTacoLeave
                            // zeroes tick, so the 9 s count starts again from that call. The base
                            // enumType_KingTaco is not listed here and takes the default branch.
                            case enumFishType.enumType_KingTaco_01:
                            case enumFishType.enumType_KingTaco_02:
                            case enumFishType.enumType_KingTaco_03:
                            case enumFishType.enumType_KingTaco_04:
                            case enumFishType.enumType_KingTaco_05:
                            case enumFishType.enumType_KingTaco_06:
                                if (tick > 9f)
                                {
                                    KingTacoLeave();
                                }
                                break;
                            // KingSpiderCrab orbits an ellipse centred at (960, 540) with radii rx
                            // and ry. th advances by ThrustForce per step, not per second, and
                            // orientation is th in degrees minus 90. With the table thrust of
                            // 0.005 that is 0.005 rad per step, and 0.02 during the fast phases.
                            case enumFishType.enumType_KingSpiderCrab:
                                th += ThrustForce;
                                craft.vPosition = new Vector3(rx * Mathf.Cos(th) + 960, ry * Mathf.Sin(th) + 540, 0);
                                craft.fOrientation = (th * 180.0f) / 3.1415927f - 90.0f;

                                // A leave request forces MotionState 4 on every step. Only a crab
                                // still in phase 0 gets the fourfold speed-up on the way out.
                                if (isSpecialLeave)
                                {
                                    if (MotionState == 0)
                                    {
                                        ThrustForce *= 4;
                                        SetAnimationSpeed(2f);
                                    }
                                    MotionState = 4;
                                    tick = 0;
                                    iTick = 0;
                                }

                                switch (MotionState)
                                {
                                    // Phase 0 lasts 3 s and then speeds up fourfold. Phase 1 lasts
                                    // 3 s and then drops back to normal speed and moves the
                                    // sprites to the Fish layer. Phases 2 and 3 switch between
                                    // normal and fast speed after at least 2 s, with a 5-in-1000
                                    // chance on each step.
                                    case 0:
                                        if (tick > 3f)
                                        {
                                            if (UnityEngine.Random.Range(0, 1) == 0)
                                            {
                                                ThrustForce = -ThrustForce;
                                            }
                                            ThrustForce *= 4;
                                            MotionState = 1;
                                            tick = 0;
                                            iTick = 0;
                                            SetAnimationSpeed(2f);
                                        }
                                        break;
                                    case 1:
                                        if (tick > 3f)
                                        {
                                            ThrustForce *= 0.25f;
                                            MotionState = 2;
                                            tick = 0;
                                            iTick = 0;
                                            SetAnimationSpeed(1f);
                                            m_SpriteLayerHandler.SetSpriteSortLayerName("Fish");
                                        }
                                        break;
                                    case 2:
                                        if (tick > 2f && UnityEngine.Random.Range(0, 1000) < 5)
                                        {
                                            if (UnityEngine.Random.Range(0, 1) == 0)
                                            {
                                                ThrustForce = -ThrustForce;
                                            }
                                            ThrustForce *= 4;
                                            MotionState = 3;
                                            tick = 0;
                                            iTick = 0;
                                            SetAnimationSpeed(2f);
                                        }
                                        break;
                                    case 3:
                                        if (tick > 2f && UnityEngine.Random.Range(0, 1000) < 5)
                                        {
                                            ThrustForce *= 0.25f;
                                            MotionState = 2;
                                            tick = 0;
                                            iTick = 0;
                                            SetAnimationSpeed(1f);
                                        }
                                        break;
                                    case 4:
                                        // In the leave spiral the radii grow by 0.5% per step,
                                        // about ×1.65 after 100 steps, until EdgeCheck ends the
                                        // fish.
                                        rx *= 1.005f;
                                        ry *= 1.005f;
                                        tick = 0;
                                        iTick = 0;
                                        break;
                                }
                                if (EdgeCheck(1.0f, true))
                                {
                                    return;
                                }
                                return;
                            case enumFishType.enumType_JellyFish:
                                // On every 180th step this writes the shared static
                                // SteerForOceanKing2D.vNewLobsterPos to a point 10 × rate units
                                // behind the jellyfish, with z set to 2. The step counter is
                                // incremented before this test, so the first write happens on step
                                // 180.
                                if (iTick % (TICK_10MS * 18 * 10) == 0)
                                {
                                    Vector3 LenghForce = -craft.vVelocity;
                                    LenghForce.Normalize();

                                    SteerForOceanKing2D.vNewLobsterPos = craft.vPosition + (LenghForce * (10 * rate));
                                    SteerForOceanKing2D.vNewLobsterPos.z = 2f;

                                }
                                if (iTick < TICK_10MS * 18 * 10)
                                {
                                    break;
                                }
                                if (EdgeCheck(0.5f, true))
                                {
                                    return;
                                }
                                break;
                            case enumFishType.enumType_InkFish:
                                if (tick == 3f)
                                {
                                    craft.SetAddForce(3000);
                                }
                                // As with JellyFish, edge checks wait for 180 steps.
                                if (iTick < TICK_10MS * 18 * 10)
                                {
                                    break;
                                }
                                if (EdgeCheck(0.5f, true))
                                {
                                    return;
                                }
                                break;
                            // KingLacoste edge-checks first, then moves by ChasePosition × ti × 60
                            // × leavingAcceRatio. With ti 0.016 and a chase vector of length 16
                            // that is 15.36 units per step. Phase 0 waits until the target seat is
                            // within 1000 units and then bites at forward speed 16. Phase 1, after
                            // 1.2 s, slows to 6 and moves to Feature_top. Phase 2 restores the
                            // Fish layer at 1.3 s and the swim animation at 2 s.
                            case enumFishType.enumType_KingLacoste:
                                if (EdgeCheck(0.5f, true))
                                {
                                    return;
                                }
                                craft.vPosition = craft.vPosition + ChasePosition * ti * 60 * leavingAcceRatio;

                                switch (MotionState)
                                {
                                    case 0:
                                        {

                                            // GetPlayerPos is converted with unity2Cocos so the
                                            // distance is measured in the same frame as
                                            // craft.vPosition.
                                            Vector3 fishChasePos = unity2Cocos(MainGameHandler.Instance.GetPlayerPos(PlayerSeatID)) - craft.vPosition;
                                            if (fishChasePos.magnitude < 1000)
                                            {
                                                if (ValriZo.GameClient.Instance.getPlayerSystem().getPlayer(PlayerSeatID) != null)
                                                {
                                                    SetAnimationState(EFishAnimaitonState.Bite);

                                                    fishChasePos.x = 0;
                                                    fishChasePos.y = 16;
                                                    fishChasePos.z = 0;
                                                    // Rotates the forward vector (0, 16, 0) by the
                                                    // current orientation through the native helper,
                                                    // which writes the result into rotateV.
                                                    FishRbDll_Wrapper.fishDLL_VRotate2D(_pNativeObject, craft.fOrientation, fishChasePos, rotateV);

                                                    ChasePosition = new Vector3(rotateV[0], rotateV[1], rotateV[2]);


                                                }
                                                tick = 0;
                                                MotionState = 1;
                                            }
                                        }
                                        break;
                                    case 1:
                                        if (tick > 1.2f)
                                        {
                                            MotionState = 2;
                                            if (ValriZo.GameClient.Instance.getPlayerSystem().getPlayer(PlayerSeatID) != null)
                                            {
                                                Vector3 fishChasePos;
                                                fishChasePos.x = 0;
                                                fishChasePos.y = 6;
                                                fishChasePos.z = 0;
                                                FishRbDll_Wrapper.fishDLL_VRotate2D(_pNativeObject, craft.fOrientation, fishChasePos, rotateV);

                                                ChasePosition = new Vector3(rotateV[0], rotateV[1], rotateV[2]);


                                                m_SpriteLayerHandler.SetSpriteSortLayerName("Feature_top");
                                            }
                                        }
                                        break;
                                    case 2:
                                        if (tick > 1.3f)
                                        {
                                            m_SpriteLayerHandler.SetSpriteSortLayerName("Fish");
                                        }
                                        if (tick > 2)
                                        {
                                            SetAnimationState(EFishAnimaitonState.SWIM);
                                        }

                                        break;
                                    default:
                                        break;
                                }
                                return;

                         default:
                                // tick counts seconds, so flocking fish wait 1 s before the
                                // steering component takes over and edge checks begin with a full
                                // body-length margin.
                                if (tick < TICK_10MS)
                                {
                                    break;
                                }
                                m_SteerForOceanKing2D.FishDoFlockAI(this);
                                if (EdgeCheck(1.0f, true))
                                {
                                    return;
                                }
                                break;
                        }
                        break;
                    }
                // Default death: MotionState 0 and 1 each take one step. Then DieSteerForce is
                // applied until tick reaches DieStayTime, and the fish ends.
                case enumFishState.enumFishGeting:
                    {
                        switch (type)
                        {
                            default:
                                switch (MotionState)
                                {
                                    case 0:
                                        MotionState = 1;
                                        break;
                                    case 1:
                                        MotionState = 2;
                                        break;
                                    case 2:
                                        if (tick < DieStayTime)
                                        {
                                            this.craft.Fa = new Vector3(DieSteerForce, this.craft.Fa.y, this.craft.Fa.z);
                                        }
                                        else
                                        {
                                            End();
                                            return;
                                        }
                                        break;
                                    default:
                                        break;
                                }
                                break;
                            case enumFishType.enumType_KingTaco_01:
                            case enumFishType.enumType_KingTaco_02:
                            case enumFishType.enumType_KingTaco_03:
                            case enumFishType.enumType_KingTaco_04:
                            case enumFishType.enumType_KingTaco_05:
                            case enumFishType.enumType_KingTaco_06:
                                // King Taco death: after DieStayTime the LEAVE animation plays,
                                // and after 15 s the fish ends. The FireDragon case does nothing
                                // here.
                                if (MotionState == 0 && tick > DieStayTime)
                                {
                                    SetAnimationState(EFishAnimaitonState.LEAVE);
                                    MotionState = 1;
                                }
                                else if (tick > 15f)
                                {
                                    End();
                                }
                                break;
                            case enumFishType.enumType_FireDragon:
                                break;
                        }
                        break;
                    }
                case enumFishState.enumFishLocked:
                    {
                        // During the lock the fish steers by DieSteerForce and is pulled toward a
                        // point 300 units above the killer's seat for seats 0 and 1, or 290 below
                        // for other seats. That point is moved into the play-area frame by
                        // offsetting by half the area and flipping y.
                        if (tick < TotalTick)
                        {
                            this.craft.Fa = new Vector3(DieSteerForce, this.craft.Fa.y, this.craft.Fa.z);
                            Vector3 IventoPolt = MainGameHandler.Instance.GetPlayerPos(KillPlayerSeatID);
                            IventoPolt = IventoPolt + new Vector3(0, KillPlayerSeatID <= 1 ? 300 : -290, 0);

                            IventoPolt.x = IventoPolt.x + OceanKingGameData.conOceanWidth / 2;
                            IventoPolt.y = -IventoPolt.y + OceanKingGameData.conOceanHeight / 2;

                            Vector3 fishPolt = IventoPolt - craft.vPosition;
                            // Inside 50 units the pull stops. Outside it, each step covers
                            // distance × ti / 0.3, which is about 5.3% of the remaining gap when
                            // ti is 0.016.
                            if (fishPolt.magnitude > 50)
                            {
                                float fToMoveLenth = fishPolt.magnitude / 0.3f;
                                fishPolt.Normalize();
                                fishPolt *= (fToMoveLenth * ti);
                                craft.vPosition += fishPolt;
                            }
                        }
                        else
                        {
                             string dir = "enumFishLocked.MotionState:";
                             switch(MotionState)
                             {
                                case 0:
                                    dir += "0";
                                    break;
                                case 1:
                                    dir += "1";
                                    break;
                                case 2:
                                    dir += "2";
                                    break;
                                default:
                                    dir += MotionState.ToString();
                                    break;
                             }
                             dir += ", tick" + tick.ToString();

                             Debug.LogWarning(dir);
                            // Once the lock time is over, the branch logs its phase and time, sets
                            // Moving, and ends the fish.
                            state = enumFishState.enumFishMoving;
                            End();
                        }
                        break;
                    }

                case enumFishState.enumFishCatched:
                    {
                        // A flash-caught fish keeps steering by DieSteerForce every step until
                        // something else ends it.
                        this.craft.Fa = new Vector3(DieSteerForce, this.craft.Fa.y, this.craft.Fa.z);
                        break;
                    }
                case enumFishState.enumFishCatching:
                    {
                        break;
                    }
                default:
                    break;
            }

            // Only paths that reach this point are integrated. Returns in the branches above skip
            // it.
            this.craft.UpdateBodyEuler(ti);
        }


        /// <summary>
        /// Keeps the ThrustForce property and the craft's thrust equal. setThrustForce updates only
        /// the craft.
        /// </summary>
        public void SetForce(float force)
        {
            ThrustForce = force;
            craft.ThrustForce = force;
        }



        /// <summary>
        /// Kills at most once. The death voice plays only when the killer is the main player. King
        /// Tacos take their own path. Double, winnings, treasure and boss fish get the timed
        /// coroutine. All others stop their thrust when a hit direction is known and physics is
        /// requested, then run ActDead.
        /// </summary>
        public void Kill(int KillerSeat, bool _isGetPhysics = true, float StayTime = 0.0f, float AdditionalStayTime = 0.0f)
        {
            if (this.isKilled)
            {
                return;
            }

            if(KillerSeat == GameClient.Instance.getGameSystem().getMainPlayerSeat())
            {
                if(OceanTreasure.AudioManager.Instance != null)
                {
                    this.DeadVoice();
                }
            }

            if (m_FishDialogue != null)
            {
                m_FishDialogue.End();
            }
            if (IsKingTaco())
            {
                KillKingTaco(KillerSeat);
            }
            else
            {
                // A treasure hit animation in progress is stopped so it cannot switch the fish
                // back to swimming during its death.
                if (FishRules.IsTreasureFish(SubType))
                {
                    if(m_TreasureHitCoroutine != null)
                    {
                        StopCoroutine(m_TreasureHitCoroutine);
                    }
                }
                if (FishRules.IsDoubleFish(kind) || FishRules.IsWinningsFish(kind) || FishRules.IsTreasureFish(SubType) || FishRules.IsBossFish(kind))
                {
                    StartCoroutine(DoubleFish(KillerSeat, StayTime, AdditionalStayTime));

                }
                else
                {
                    if (this.lastHitPostion != Vector3.zero && _isGetPhysics)
                    {
                        this.craft.SetAddForce(0);
                        SetForce(0);
                    }
                    ActDead(KillerSeat, _isGetPhysics, AdditionalStayTime);
                }

            }
        }

        /// <summary>
        /// Skips every death animation and shuts the fish down at once.
        /// </summary>
        public void KillImmediately()
        {
            this.End();
        }

        /// <summary>
        /// Puts the King Taco into enumFishGeting with its kind's stay time. vProcess then plays
        /// LEAVE after that time and ends the fish at 15 s.
        /// </summary>
        public void KillKingTaco(int KillerSeat)
        {
            this.isKilled = true;
            KillPlayerSeatID = KillerSeat;
            this.RemoveFrozenState();
            this.DeadAnimation();
            this.EnableCollider(false);

            this.state = enumFishState.enumFishGeting;
            DieStayTime = FishKind[(int)kind].DieStayTime;
            iTick = 0;
            tick = 0f;
            MotionState = 0;
        }
        
        /// <summary>
        /// Holds the fish in its death pose before shrinking it. The hold is StayTime +
        /// AdditionalStayTime when StayTime is non-zero, otherwise 6.9 + AdditionalStayTime, plus
        /// 0.5 more whenever the additional time is positive. For example, StayTime 0 and an
        /// additional 1 give 8.4 s. After the hold it shrinks to zero over the kind's stay time,
        /// fades, spins 500 degrees either way and ends.
        /// </summary>
        private IEnumerator DoubleFish(int KillerSeat, float StayTime = 0.0f, float AdditionalStayTime = 0.0f)
        {
            this.isKilled = true;
            KillPlayerSeatID = KillerSeat;


            state = enumFishState.enumFishGeting;
            this.RemoveFrozenState();
            m_SteerForOceanKing2D.isAction = false;
            this.DeadAnimation();
            this.EnableCollider(false);
            m_SpriteLayerHandler.SetSpriteSortLayerName("fish_killed");

            iTick = 0;
            tick = 0f;
            MotionState = 0;

            float _DieStay = FishKind[(int)kind].DieStayTime;
            DieStayTime = StayTime != 0 ? StayTime + AdditionalStayTime : 6.9f + AdditionalStayTime;
            if (AdditionalStayTime > 0f)
            {
                DieStayTime += 0.5f;
            }

            yield return new WaitForSeconds(DieStayTime);
            this.transform.DOScale(0f, _DieStay).SetEase(Ease.InQuart).OnComplete(End);
            this.FadeOut();
            float RotationAngle = UnityEngine.Random.Range(0, 100) < 50? 500:-500;
            this.transform.DORotate(new Vector3(0, 0, RotationAngle), _DieStay, RotateMode.LocalAxisAdd);
        }

        /// <summary>
        /// Makes the King Taco unhittable and plays LEAVE. It zeroes tick, so the Moving branch's 9
        /// s count restarts from this call.
        /// </summary>
        public void KingTacoLeave()
        {
            tick = 0;
            isImmortal = true;
            EnableCollider(false);
            SetAnimationState(EFishAnimaitonState.LEAVE);
        }

        public void FadeOut()
        {
            for (int i = 0; i < m_SpriteFlickers.Length; i++)
            {
                m_SpriteFlickers[i].FadeOut();
            }
        }

        public void FadeIn()
        {
            for (int i = 0; i < m_SpriteFlickers.Length; i++)
            {
                m_SpriteFlickers[i].FadeIn();
            }
        }
        /// <summary>
        /// Setter for the knock-back tween in ActDead. The tween runs in Unity coordinates, and
        /// this converts each value back into the play-area frame.
        /// </summary>
        private void speedPos(Vector3 x)
        {
            this.craft.vPosition = (unity2Cocos(x));
        }
        /// <summary>
        /// Plays a normal death. A burning fish has its steering suspended and its rotation snapped
        /// to -270 degrees if the main player's seat is above 1, or +270 otherwise. With physics
        /// on, GetedPhysics starts the Geting branch. After AdditionalStayTime, measured with
        /// DOTween ignoring time scale, the fish either shakes or shrinks, then ends.
        /// </summary>
        private void ActDead(int _KillPlayerSeatID, bool _isGetPhysics = true, float AdditionalStayTime = 0.0f)
        {
            this.isKilled = true;
            KillPlayerSeatID = _KillPlayerSeatID;
            this.RemoveFrozenState();
            this.DeadAnimation();
            this.EnableCollider(false);
            m_SpriteLayerHandler.SetSpriteSortLayerName("fish_killed");
            if (isBurn == true)
            {
                m_SteerForOceanKing2D.isAction = false;
                int _angleSpeed = GameClient.Instance.getGameSystem().getMainPlayerSeat() > 1 ? -1 : 1;
                this.transform.DORotate(new Vector3(0, 0, _angleSpeed * 270), 0);
            }
            if (_isGetPhysics)
            {
                GetedPhysics(KillPlayerSeatID);
            }

            float _DieStay = FishKind[(int)kind].DieStayTime;
            DieStayTime =  AdditionalStayTime + _DieStay;
            DOVirtual.DelayedCall(AdditionalStayTime, () =>
            {
                // LobsterKing, DragonTurtle and FireDragon freeze their animation and shake child
                // 0 vertically by 20 units with 50 vibrato for the kind's stay time, then end.
                if (type == enumFishType.enumType_LobsterKing || type == Fish2D.enumFishType.enumType_DragonTurtle || type == Fish2D.enumFishType.enumType_FireDragon)
                {
                    SetAnimationSpeed(0.0f);
                    Vector3 _Vibrato = new Vector3(0, 20, 0);
                    int _iVibrato = 50;
                    this.transform.GetChild(0).DOShakePosition(_DieStay, _Vibrato, _iVibrato, 30.0f).OnComplete(End);
                }
                else
                {
                    if (isBurn == true)
                    {
                        isBurn = false;
                        m_SteerForOceanKing2D.isAction = true;
                    }
                    this.transform.DOScale(0, _DieStay).SetEase(Ease.InQuart).OnComplete(End);
                    if (this.lastHitPostion != Vector3.zero && _isGetPhysics)
                    {
                        // Knock-back of 200 units for kinds at least 350 wide and 150 otherwise,
                        // along the last hit direction over 0.5 s. A Shark (width 252) travels
                        // 150.
                        int _RunDistance = FishKind[(int)kind].fWidth >= 350 ? 200 : 150;
                        DOTween.To(() => cocos2Unity(this.craft.vPosition),
                                    (Vector3 x) => speedPos(x),
                                    cocos2Unity(this.craft.vPosition) + this.lastHitPostion * _RunDistance, 0.5f).SetEase(Ease.OutQuart).OnComplete(
                        this.FadeOut);
                    }
                }
                // With no hit direction, the fade starts straight away instead of after the
                // knock-back.
                if (lastHitPostion == Vector3.zero)
                    FadeOut();
            }, true);
        }

        private void DeadAnimation()
        {
            SetAnimationState(EFishAnimaitonState.CATCH, 1f);
        }
        private void DeadVoice()
        {
            OceanTreasure.AudioManager.Instance.PlayDeadVoice(type.ToString(), 1f);
        }

        /// <summary>
        /// Does nothing when the fish has no FishAnimatorHandler. The speed is left unchanged.
        /// </summary>
        public void SetAnimationState(EFishAnimaitonState State)
        {
            if (m_AnimatorHandler == null)
            {
                return;
            }
            m_AnimatorHandler.SetState(State);
        }

       public void SetAnimationState(EFishAnimaitonState State, float Speed)
        {
            if (m_AnimatorHandler != null)
            {
                m_AnimatorHandler.SetState(State);
                m_AnimatorHandler.SetSpeed(Speed);
            }
        }

        public void SetAnimationSpeed(float Speed)
        {
            if (m_AnimatorHandler != null)
            {
                m_AnimatorHandler.SetSpeed(Speed);
            }
        }

        /// <summary>
        /// Stores a unit direction. A zero vector is kept as zero, which Kill and ActDead read as
        /// "no hit direction".
        /// </summary>
        public void HitPostion(Vector3 pos)
        {
            this.lastHitPostion = pos;
            if (pos != Vector3.zero)
            {
                this.lastHitPostion.Normalize();
            }
        }

        /// <summary>
        /// Reacts only to hits from the main player's seat: it starts the treasure hit animation
        /// once, flashes the sprites red (0.12 s, 4 times), lets a FlashShark send fish through its
        /// flash range, and notifies the dialogue.
        /// </summary>
        public void Hit(int _iSeatID)
        {
            if (GameClient.Instance.getGameSystem().getMainPlayerSeat() != _iSeatID)
                return;

            if (FishRules.IsTreasureFish(SubType) && m_TreasureHitCoroutine == null)
            {
                m_TreasureHitCoroutine = StartCoroutine(TreasureHitCoro());
            }
            for (int i = 0; i < m_SpriteFlickers.Length; i++)
            {
                m_SpriteFlickers[i].FlickColor(Color.red, 0.12f, 4);
            }
            if (type == enumFishType.enumType_FlashShark)
            {
                m_skillFlashRange.SendFishes();
            }
            if (m_FishDialogue != null)
            {
                m_FishDialogue.Hit();
            }
        }

        /// <summary>
        /// Plays the treasure hit animation for 1 s and then clears the handle, so a later hit can
        /// start it again.
        /// </summary>
        private IEnumerator TreasureHitCoro()
        {
            SetAnimationState(EFishAnimaitonState.TREASURE_HIT, 1f);
            yield return new WaitForSeconds(1f);
            SetAnimationState(EFishAnimaitonState.SWIM, 1f);
            m_TreasureHitCoroutine = null;
        }

        /// <summary>
        /// Queries the children on every call, so colliders on a model attached after Awake are
        /// included.
        /// </summary>
        public void EnableCollider(bool bEnable)
        {
            Collider2D[] ColliderHandlers = GetComponentsInChildren<Collider2D>();
            for (int i = 0; i < ColliderHandlers.Length; i++)
            {
                ColliderHandlers[i].enabled = bEnable;
            }
        }

        /// <summary>
        /// Shows or hides every SpriteFollower collected in Awake.
        /// </summary>
        public void EnableShadow(bool bEnable)
        {
            for (int i = 0; i < m_Shadows.Length; i++)
            {
                m_Shadows[i].gameObject.SetActive(bEnable);
            }
        }

        /// <summary>
        /// Does nothing when no effect is attached.
        /// </summary>
        public void EnableAttachment(bool bEnable)
        {
            if (m_Attachment != null)
            {
                m_Attachment.SetActive(bEnable);
            }
        }

        private bool IsLargeOdds(enumFishKind Kind)
        {
            switch (Kind)
            {
                case enumFishKind.enumGiantNemo:
                case enumFishKind.enumGiantButterfly:
                case enumFishKind.enumGiantPufferFish:
                case enumFishKind.enumFishShark:
                case enumFishKind.enumFishKillerWhale:
                case enumFishKind.enumFishHumpbackWhale:
                case enumFishKind.enumFishDragon:
                    return true;
            }
            return false;
        }

        private bool IsWinningsFish()
        {
            return FishRules.IsWinningsFish(kind);
        }

        private bool IsOceanKing()
        {
            return FishRules.IsOceanKing(kind);
        }

        private void AttachVortexFX()
        {
            SourceManager.Instance.SpawnEffect("SwirlFishEffectPrefab", (GameObject _Attachment) =>
            {
                if (_Attachment == null)
                {
                    Debug.LogError("AttachVortexFX Prefab is null");
                    return;
                }

                int RelativeOrder = m_SpriteLayerHandler.GetTopSortingOrder();
                AttachFX(_Attachment, "Fish", RelativeOrder);
            });
        }

        private void AttachFlashFX()
        {
            if (m_FlashRadar == null)
            {
                m_FlashRadar = new GameObject();
                m_FlashRadar.transform.parent = this.transform;
                m_skillFlashRange = m_FlashRadar.GetComponent<OceanTreasure.SkillFlashRange>() ?? m_FlashRadar.AddComponent<OceanTreasure.SkillFlashRange>();
            }
        }

        /// <summary>
        /// Chooses the main combine effect for winnings fish and the plain one otherwise. Both are
        /// attached below the fish's lowest sorting order.
        /// </summary>
        private void AttachCombineFX()
        {
            if (IsWinningsFish())
            {
                SourceManager.Instance.SpawnEffect("FishCombineMainPrefab", (GameObject _Attachment) =>
                {
                    AttachCombineFX_BundleFinish(_Attachment);
                });
            }
            else
            {
                SourceManager.Instance.SpawnEffect("FishCombinePrefab", (GameObject _Attachment) =>
                {
                    AttachCombineFX_BundleFinish(_Attachment);
                });
            }
        }

        private void AttachCombineFX_BundleFinish(GameObject _Attachment)
        {
            if (_Attachment == null)
            {
                Debug.LogError("AttachCombineFX Prefab is null");
                return;
            }
            int RelativeOrder = m_SpriteLayerHandler.GetLowerSortingOrder();
            AttachFX(_Attachment, "Fish", RelativeOrder);
        }

        /// <summary>
        /// Parents the effect to the fish and resets its local transform. Its sprites are sorted by
        /// their own order and then given Order, Order - 1 and so on, which keeps their relative
        /// stacking under the given slot. Scale is the fish's largest bound divided by the smallest
        /// sprite dimension, times the fish's x scale, clamped to 0.6 to 2. For example, a 300-wide
        /// fish and a 200 sprite give 1.5.
        /// </summary>
        private void AttachFX(GameObject AttachObj, string Layer, int Order)
        {
            Transform parent = this.transform;
            m_Attachment = AttachObj;
            m_Attachment.transform.parent = parent;
            m_Attachment.transform.ResetLocal();

            Bounds bounds = m_SpriteLayerHandler.GetBounds();
            float max = Mathf.Max(bounds.size.x, bounds.size.y);

            List<SpriteRenderer> SpriteRendererList = new List<SpriteRenderer>(m_Attachment.GetComponentsInChildren<SpriteRenderer>());
            SpriteRendererList.Sort((SpriteRenderer x, SpriteRenderer y) => { return x.sortingOrder - y.sortingOrder; });

            // Starts at int.MaxValue, so an effect with no sprites gives a tiny ratio that the
            // clamp raises to 0.6.
            float min = int.MaxValue;
            for (int i = 0; i < SpriteRendererList.Count; i++)
            {
                Vector3 Size = SpriteRendererList[i].bounds.size;
                float temp = Mathf.Min(Size.x, Size.y);
                if (min > temp)
                {
                    min = temp;
                }
                SpriteRendererList[i].sortingLayerName = Layer;
                SpriteRendererList[i].sortingOrder = Order - i;
            }
            float scale = (max / min) * this.transform.localScale.x;
            scale = Mathf.Clamp(scale, 0.6f, 2.0f);
            m_Attachment.transform.localScale = new Vector3(scale, scale, 1f);
        }

        /// <summary>
        /// Returns the attached effect to SourceManager and clears the reference, so End never
        /// leaves an effect on a pooled fish.
        /// </summary>
        private void DettachFX()
        {
            if (m_Attachment != null)
            {
                SourceManager.Instance.EffectDespawn(m_Attachment, true);
                m_Attachment = null;
            }
        }

        /// <summary>
        /// Immortal fish ignore this call. Otherwise the overlay is applied for Time seconds, 5 by
        /// default.
        /// </summary>
        public void SetFrozenState(float Time = 5)
        {
            if (isImmortal)
            {
                return;
            }

            isPause = true;

            m_MaskStatusHandler.AddFrozen(Time);
        }

        /// <summary>
        /// Unlike SetFrozenState, this applies even while the fish is immortal.
        /// </summary>
        public void SetNewFrozenState(float Time = 5)
        {
            isPause = true;

            m_MaskStatusHandler.AddNewFrozen(Time);
        }

        /// <summary>
        /// Tints every sprite orange (1, 180/255, 0) for 1.9 s, twice, and marks the fish as
        /// burning for ActDead.
        /// </summary>
        public void CreateBurnEffect()
        {
            SpriteFlicker[] Flickers = this.gameObject.GetComponentsInChildren<SpriteFlicker>();
            for (int i = 0; i < Flickers.Length; i++)
            {
                Flickers[i].FlickColor(new Color(1f, 180F/255F, 0f), 1.9F, 2, true);
            }
            isBurn = true;
        }

        /// <summary>
        /// Called by every capture and kill path and by End, so a fish never stays frozen through
        /// its death or back into the pool.
        /// </summary>
        public void RemoveFrozenState()
        {
            isPause = false;

            m_MaskStatusHandler.RemoveFrozen();
        }

        /// <summary>
        /// Animation event: returns the turtle to swimming and allows the walk in MotionState 3.
        /// </summary>
        public void OnSpitFireEnd()
        {
            SetAnimationState(EFishAnimaitonState.SWIM, 1f);
            IsSpitFireEnd = true;
        }

        /// <summary>
        /// Animation event: a fish still swimming reports that it has left before ending. A fish
        /// that is already dying just ends.
        /// </summary>
        public void OnCowerEnd()
        {
            if (state == enumFishState.enumFishMoving)
            {
                FishSystem sys = (FishSystem)Global.Instance.GameClient().getSystem("fish");
                sys.FishOutRequest(sid);
            }
            End();
        }

        /// <summary>
        /// Only DragonTurtle uses this. The float is truncated, so 1.0 enables walking and 0.9 does
        /// not.
        /// </summary>
        public void OnMoveForward(float Foward)
        {
            if (type == enumFishType.enumType_DragonTurtle)
            {
                m_dragonTurtleWalkState = (int)Foward;
            }
        }

        /// <summary>
        /// The type's priority from FishType, the same value Init gives the sprite sorter.
        /// </summary>
        public int GetRenderPiority()
        {
            return FishType[(int)type].priority;
        }

        /// <summary>
        /// Without a SpriteLayerHandler, the base is computed from the type's priority instead.
        /// </summary>
        public int GetBaseSortingOrder()
        {
            if (m_SpriteLayerHandler != null)
            {
                return m_SpriteLayerHandler.GetBaseSortingOrder();
            }
            return SpriteLayerHandler.GetSpaceBase(GetRenderPiority());
        }

        /// <summary>
        /// Converts Unity coordinates to the play-area frame. A 180-degree turn about X negates y,
        /// and z is then restored. The result is (x + width/2, -y + height/2), so Unity (100, 50)
        /// becomes (width/2 + 100, height/2 - 50).
        /// </summary>
        public static Vector3 unity2Cocos(Vector3 unityPos)
        {
            Vector3 cocoPos;
            float xPos = -180;
            float yPos = 0;
            float zPos = 0;
            Quaternion q1 = Quaternion.AngleAxis(xPos, Vector3.right);
            Quaternion q2 = Quaternion.AngleAxis(yPos, Vector3.up);
            Quaternion q3 = Quaternion.AngleAxis(zPos, Vector3.forward);
            Quaternion rotation = q1 * q2 * q3;
            cocoPos = rotation * unityPos;
            cocoPos.x = cocoPos.x + OceanKingGameData.conOceanWidth / 2;
            cocoPos.y = cocoPos.y + OceanKingGameData.conOceanHeight / 2;
            cocoPos.z = unityPos.z;
            return cocoPos;
        }


        /// <summary>
        /// Inverse of unity2Cocos: (x - width/2, -y + height/2). For example (width/2 + 100,
        /// height/2 - 50) maps back to (100, 50).
        /// </summary>
        public static Vector3 cocos2Unity(Vector3 cocos2Pos)
        {
            Vector3 unityPos;
            float xPos = 180;
            float yPos = 0;
            float zPos = 0;
            Quaternion q1 = Quaternion.AngleAxis(xPos, Vector3.right);
            Quaternion q2 = Quaternion.AngleAxis(yPos, Vector3.up);
            Quaternion q3 = Quaternion.AngleAxis(zPos, Vector3.forward);
            Quaternion rotation = q1 * q2 * q3;
            unityPos = rotation * cocos2Pos;
            unityPos.x = unityPos.x - OceanKingGameData.conOceanWidth / 2;
            unityPos.y = unityPos.y + OceanKingGameData.conOceanHeight / 2;
            unityPos.z = cocos2Pos.z;
            return unityPos;
        }

        /// <summary>
        /// Targetable means attackable and also having a lockable collider. GetLockableCollider
        /// logs an error when the collider handler is missing.
        /// </summary>
        public bool IsTargetable()
        {
            if (!IsAttackable())
            {
                return false;
            }
            if (GetLockableCollider() == null)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Only a live, non-immortal fish in enumFishMoving can be attacked. Every other state
        /// returns false.
        /// </summary>
        public bool IsAttackable()
        {
            if (isKilled)
            {
                return false;
            }
            if (state == enumFishState.enumFishLocked)
            {
                return false;
            }
            if (state == enumFishState.enumFishGeting)
            {
                return false;
            }
            if (state == enumFishState.enumFishCatched)
            {
                return false;
            }
            if (state == enumFishState.enumFishCatching)
            {
                return false;
            }
            if (state == enumFishState.enumFishIdle)
            {
                return false;
            }
            if (isImmortal)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Returns false when there is no SpriteLayerHandler.
        /// </summary>
        public bool IsVisible()
        {
            if (m_SpriteLayerHandler != null)
            {
                return m_SpriteLayerHandler.IsVisible();
            }
            return false;
        }

        public bool IsCombineFish()
        {
            switch (type)
            {
                case enumFishType.enumType_Combine01:
                case enumFishType.enumType_Combine02:
                case enumFishType.enumType_Combine03:
                case enumFishType.enumType_Combine04:
                case enumFishType.enumType_Combine05:
                case enumFishType.enumType_Combine06:
                case enumFishType.enumType_Combine07:
                case enumFishType.enumType_Combine08:
                case enumFishType.enumType_Combine09:
                case enumFishType.enumType_Combine10:
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Includes the base enumType_KingTaco as well as the six numbered variants.
        /// </summary>
        public bool IsKingTaco()
        {
            switch (type)
            {
                case enumFishType.enumType_KingTaco_01:
                case enumFishType.enumType_KingTaco_02:
                case enumFishType.enumType_KingTaco_03:
                case enumFishType.enumType_KingTaco_04:
                case enumFishType.enumType_KingTaco_05:
                case enumFishType.enumType_KingTaco_06:
                case enumFishType.enumType_KingTaco:
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Grows the fish from Start to full scale over Duration. It stays immortal until the tween
        /// ends and gets BackSwim edge bounces. DragonTurtle is exempt from all of this, but every
        /// fish still gets one 0.016 s craft update.
        /// </summary>
        public void ScaleIn(float Start, float Duration, int BackSwim = 5)
        {
            if (type != enumFishType.enumType_DragonTurtle)
            {
                isImmortal = true;
                this.transform.localScale = new Vector3(Start, Start, 1f);
                this.transform.DOScale(1, Duration).SetEase(Ease.OutQuad).OnComplete(()=>{isImmortal = false ;});
                this.m_BackSwimCount = BackSwim;
            }
            craft.UpdateBodyEuler(0.016f);
        }

        /// <summary>
        /// Replaces any previous behavior with a new one for the given line data and start time.
        /// </summary>
        public void AddMoveBehavior(LineData lineData, float startTime)
        {
            if (m_behavior != null)
                m_behavior = null;

            m_behavior = new FishMoveBehavior(this, lineData, startTime, MoveDone);
        }

        /// <summary>
        /// Faces the fish from v3Pos toward v3Next with angle = 270 - atan2(dy, -dx) in degrees. A
        /// next point directly to the right gives 270 - 180 = 90, and one directly above gives 180.
        /// </summary>
        public void SetPosition(Vector3 v3Pos, Vector3 v3Next)
        {
            if (this.transform == null)
            {
                Debug.Log("[Error] m_transform == null.", Debug.PrintLevel.all);
                return;
            }

            float nX = v3Next.x - v3Pos.x;
            float nY = v3Next.y - v3Pos.y;

            float angle = 270 - Mathf.Atan2(nY, -nX) * 180 / Mathf.PI;

            this.transform.localRotation = Quaternion.Euler(0, 0, angle);
            this.transform.localPosition = v3Pos;
        }

        private void MoveDone()
        {
        }

        private void ToState(enumFishState state)
        {
        }

        /// <summary>
        /// Forwards the game time to the path behavior. AddMoveBehavior must have run first.
        /// </summary>
        public void DoPathUpdate(float gameTime)
        {
            m_behavior.DoUpdate(gameTime);
        }
    }
}
