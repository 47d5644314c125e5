/*
 * Drives one fish each LateUpdate, either by stepping its own simulation or by passing accumulated
 * time to FishMaintainer's path update. In physics mode, wall-clock time from DateTime.Now is
 * clamped to 0.0333 s and fed to Fish2D.vProcess, in fixed steps for listed types and as one
 * variable step otherwise. A leaving state doubles the step until three simulated seconds pass.
 * The resulting craft position and orientation are then copied to the transform. FishDoFlockAI
 * adds a sideways steering force to a fish's craft from same-type, same-group neighbors, using a
 * native rotation helper whose instance lives from Awake until Dispose.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;

namespace UnitySteer2D.Behaviors
{
    /// <summary>
    /// SteerForOceanKing2D advances a fish either by its physics simulation or by the shared path update,
    /// and computes the flocking force applied to a fish.
    /// </summary>
    public class SteerForOceanKing2D : FishSteering2D
    {


		/// <summary>
		/// Handle to the native helper used by fishDLL_VRotate2D; it is created in Awake and reset
		/// to zero once released.
		/// </summary>
		private IntPtr _pNativeObject;
        /// <summary>
        /// Simulated time not yet consumed by fixed steps, carried over between frames.
        /// </summary>
        private float accumulator = 0;
        /// <summary>
        /// Fixed step length, about 1/60 s by default; the physics update reassigns it per fish
        /// type.
        /// </summary>
        private float dt = 16.6666666f * 0.001f;
        /// <summary>
        /// Total Unity frame time since Start, passed to the path update.
        /// </summary>
        private float gameTime;
        private int _prevTime;
        /// <summary>
        /// Wall-clock time of the previous physics update, used to measure the next frame's delta.
        /// </summary>
        private DateTime m_PrevTime;

        private readonly List<Fish2D> _neighbors = new List<Fish2D>(20);
        /// <summary>
        /// When false, the physics update returns before moving the fish or touching the transform.
        /// </summary>
        public bool isAction = true;
        /// <summary>
        /// While true, each step runs at double length until fishLeavingTime reaches 3, which
        /// clears this flag.
        /// </summary>
        public bool isFishLeaving = false;
        public float fishLeavingTime = 0;

        public static Vector3 vNewLobsterPos = Vector3.zero;

        /// <summary>
        /// Called by Unity when the the instance is initialized.
        /// </summary>
        protected override void Awake()
        {
            base.Awake();
            // The native instance is created once per component, after the base setup has run.
            _pNativeObject = FishRbDll_Wrapper.CreateInstance();
        }

        public void Dispose()
        {
            Dispose(true);
        }

        protected virtual void Dispose(bool bDisposing)
        {
            // Checking and zeroing the handle makes repeated Dispose calls release the native
            // instance only once.
            if (_pNativeObject != IntPtr.Zero)
            {
                FishRbDll_Wrapper.DisposeInstance(_pNativeObject);
                _pNativeObject = IntPtr.Zero;
            }
            if (bDisposing)
                GC.SuppressFinalize(this);

        }
        protected override void Start()
        {
            base.Start();
            Fish.FishRadar.OnDetected += HandleDetection;

            // Resetting both clocks here makes the first physics delta measure from Start rather
            // than from an earlier time.
            gameTime = 0;
            m_PrevTime = System.DateTime.Now;

        }

        private void HandleDetection(FishRadar2D fishRadar)
        {
        }

        private bool doOnce = true;
        /// <summary>
        /// Three-element buffer that receives the x, y and z of each native rotation result, reused
        /// across calls.
        /// </summary>
        float[] rotateV = { 0, 0, 0 };
        /// <summary>
        /// Replays steps one per frame until catchTime reaches syncTime. For example, syncTime 0.05
        /// with deltaTime 0.0333 runs two frames (catchTime 0.0333, then 0.0666) before stopping.
        /// </summary>
        IEnumerator syncProcess(Fish2D me, float deltaTime)
        {
            while (me.syncTime > me.catchTime)
            {
                me.catchTime += deltaTime;
                me.vProcess(deltaTime);
                yield return null;
            }

            // Only a pending sync (syncTime above zero) is cleared and reported to FishMaintainer;
            // with syncTime 0 nothing is reported.
            if (me.syncTime > 0)
            {
                me.syncTime = 0;
                FishMaintainer.Instance.InitFishSyncFinish();
            }
        }
        void OceanKingPhysicsUpdate()
        {
            if (!isAction)
            {
                return;
            }
            // Step multiplier: 1 normally, 2 while the fish is leaving.
            float fLeavingTime = 1;

			if (Fish.type == Fish2D.enumFishType.enumType_SingleNemo ||
                Fish.type == Fish2D.enumFishType.enumType_Nemo || 
                Fish.type == Fish2D.enumFishType.enumType_Octopus)
            {

                //1 / 90
                dt = 0.011111111f;

                // waitFor sync
                Fish2D sfi = Fish;
                StartCoroutine(syncProcess(sfi, dt));

                
                DateTime currentTime = System.DateTime.Now;
                var deltaTime = currentTime - m_PrevTime;
                float delta = (float)deltaTime.TotalMilliseconds / 1000.0f;

                m_PrevTime = currentTime;
                // Clamping caps a long stall at 0.0333 s, so one frame adds at most three 1/90
                // steps (0.0333 plus a leftover below 0.0111). A negative delta from a clock
                // moving backward counts as zero.
                if (delta > 0.0333f)
                    delta = 0.0333f;
                if (delta < 0)
                    delta = 0;

                accumulator += delta;
                // Consumes the accumulated time in whole steps. Any remainder below dt waits for
                // the next frame.
                while (accumulator >= dt)
                {
                    accumulator -= dt;

                    // While paused, steps are still drained from the accumulator but the fish does
                    // not advance.
                    if (!sfi.isPause)
                    {
                        if (isFishLeaving)
                        {
                            // Leaving time is counted in unscaled step lengths, so it ends after
                            // three simulated seconds of steps.
                            fishLeavingTime += dt;
                            fLeavingTime = 2;
                        }

                        // The step that reaches 3 resets the multiplier to 1, so that step runs at
                        // normal length.
                        if (fishLeavingTime >= 3)
                        {
                            fishLeavingTime = 0;
                            fLeavingTime = 1;
                            isFishLeaving = false;
                        }

                        sfi.vProcess(dt * fLeavingTime);
                    }
                }
            }
            else if (Fish.type == Fish2D.enumFishType.enumType_FlatFish ||
                Fish.type == Fish2D.enumFishType.enumType_SeaTurtle ||
                Fish.type == Fish2D.enumFishType.enumType_BombCrab ||
                Fish.type == Fish2D.enumFishType.enumType_LaserCrab ||
                Fish.type == Fish2D.enumFishType.enumType_DrillCrab ||
                Fish.type == Fish2D.enumFishType.enumType_LineBombCrab ||
                Fish.type == Fish2D.enumFishType.enumType_Butterfly ||
                Fish.type == Fish2D.enumFishType.enumType_AnglerFish)
            {
                // These types step at 1/60 s; a clamped frame plus leftover yields at most two
                // steps.
                dt = 16.6666666f * 0.001f;

                // waitFor sync
                Fish2D sfi = Fish;
                StartCoroutine(syncProcess(sfi, dt));


                DateTime currentTime = System.DateTime.Now;
                var deltaTime = currentTime - m_PrevTime;
                float delta = (float)deltaTime.TotalMilliseconds / 1000.0f;

                m_PrevTime = currentTime;
                if (delta > 0.0333f)
                    delta = 0.0333f;
                if (delta < 0)
                    delta = 0;

                accumulator += delta;
                while (accumulator >= dt)
                {
                    accumulator -= dt;
                    if (!sfi.isPause)
                    {
                        if (isFishLeaving)
                        {
                            fishLeavingTime += dt;
                            fLeavingTime = 2;
                        }

                        if (fishLeavingTime >= 3)
                        {
                            fishLeavingTime = 0;
                            fLeavingTime = 1;
                            isFishLeaving = false;
                        }

                        sfi.vProcess(dt * fLeavingTime);
                    }
                }
            }
            else
            {
                Fish2D sfi = Fish;
                // Remaining types skip the accumulator and advance by the clamped frame delta in a
                // single step.
                StartCoroutine(syncProcess(sfi, 0.0333f));
                
                DateTime currentTime = System.DateTime.Now;
                var deltaTime = currentTime - m_PrevTime;
                float delta = (float)deltaTime.TotalMilliseconds / 1000.0f;

                m_PrevTime = currentTime;

                // when real time frame delate too big
                if (delta > 0.0333f)
                    delta = 0.0333f;
                if (delta < 0)
                    delta = 0;

                if (!sfi.isPause)
                {
                    if (isFishLeaving)
                    {
                        // Here leaving time grows by the real clamped delta rather than by a fixed
                        // step.
                        fishLeavingTime += delta;
                        fLeavingTime = 2;
                    }

                    if (fishLeavingTime >= 3)
                    {
                        fishLeavingTime = 0;
                        fLeavingTime = 1;
                        isFishLeaving = false;
                    }

                    sfi.vProcess(delta * fLeavingTime);
                }

            }

            // Treasure bowls take their position from the craft, but their rotation is 180 degrees
            // when the main player's seat is 2 or higher and 0 otherwise.
            if (Fish.type == Fish2D.enumFishType.enumType_TreasureBowl)
            {
                float newOrientation = Fish.craft.fConvertOrientation;

                int mainPlayerSeatId = 0;

                if (ValriZo.GameClient.Instance == null)
                {
                    Debug.LogError("ValriZo.GameClient.Instance Null");
                }

                mainPlayerSeatId = ValriZo.GameClient.Instance.getGameSystem().getMainPlayerSeat();
                if(mainPlayerSeatId >= 2)
                {
                    newOrientation = 180;
                }
                else
                {
                    newOrientation = 0;
                }

                transform.position = new Vector3(Fish.craft.vShiftPosition.x, Fish.craft.vShiftPosition.y, 0);
                transform.rotation = Quaternion.Euler(0, 0, newOrientation);
            }
            else if((int)Fish.type >= 61 && (int)Fish.type <= 66)
            {
                // do nothing
            }
            else
            {
                // Copies the simulated position (with z forced to 0) and orientation about z onto
                // the transform.
                transform.position = new Vector3(Fish.craft.vShiftPosition.x, Fish.craft.vShiftPosition.y, 0);
                transform.rotation = Quaternion.Euler(0, 0, Fish.craft.fConvertOrientation );
            }
        }

        private void LateUpdate()
        {
            // Unknown update types fall through to the physics path via default.
            switch (Fish.m_enumFishUpdateType)
            {
                case Fish2D.enumFishUpdateType.enumPhysicsUpdate:
                default:
                    OceanKingPhysicsUpdate();
                    break;
                case Fish2D.enumFishUpdateType.enumPathUpdate:
                    FishPathUpdate();
                    break;
            }
        }

        void FishPathUpdate()
        {
            // In path mode, this component accumulates Unity's frame time and passes the running
            // total on each frame.
            gameTime += Time.deltaTime;

            FishMaintainer.Instance.DoAllFishPathUpdate(gameTime);
        }

        /// <summary>
        /// Returns true if any rule changed the force. Only the x component of the added force is
        /// ever nonzero, and it is added on top of the existing craft.Fa.
        /// </summary>
        public bool FishDoFlockAI(Fish2D me)
        {
            bool bAction = false;

            int count;
            int i;

            Vector3 Fa = Vector3.zero;
            Vector3 vRuleFlocking = Vector3.zero;
            Vector3 vRuleGroupForward = Vector3.zero;
            Vector3 vRuleSeparation = Vector3.zero;

            Vector3 vd;
            Vector3 norForwardVd;
            Vector3 norForwardVelocity;
            Vector3 rotateForwardVd = Vector3.zero;
            double dot;
            double angle;

            float fDist;

            vRuleSeparation = Vector3.zero;
            vRuleFlocking = Vector3.zero;
            vRuleGroupForward = Vector3.zero;
            count = 0;

            List<Fish2D> FishList = FishMaintainer.Instance.FishList;
            for (i = 0; i < FishList.Count; i++)
            {
                // do not compute any force 
                Fish2D f2 = FishList[i];
                // Caught fish are ignored by every rule.
                if (f2.state == Fish2D.enumFishState.enumFishCatched)
                    continue;

                if (f2 != me)
                { 
                    if (f2.type == me.type)
                    {
                        if (f2.group == me.group)
                        {
                            vd = f2.craft.vPosition - me.craft.vPosition;

                            // The neighbor offset is rotated by the fish's negative orientation.
                            // Only neighbors with positive rotated y count toward flocking and
                            // group forward.
                            FishRbDll_Wrapper.fishDLL_VRotate2D(_pNativeObject, -me.craft.fOrientation, vd, rotateV);
                            rotateForwardVd.x = rotateV[0];
                            rotateForwardVd.y = rotateV[1];
                            rotateForwardVd.z = rotateV[2];

                            fDist = vd.magnitude;
                            bool bConsider = rotateForwardVd.y > 0;

                            // The view range is body length times the type's ViewRadiusFactor; a
                            // length of 2 with a factor of 3 admits neighbors within 6.
                            if (bConsider && fDist <= me.craft.fLength * Fish2D.FishType[(int)me.type].ViewRadiusFactor) // in view range
                            {
                                //rule flocking
                                vRuleFlocking += f2.craft.vPosition;
                                //rule group forward
                                vRuleGroupForward += f2.craft.vVelocity;

                                count++;
                            }

                            norForwardVd = vd;

                            // Separation applies to any close neighbor regardless of the
                            // positive-y test. A zero distance is excluded to avoid dividing by
                            // zero.
                            if (norForwardVd.magnitude <= me.SeparationDis && norForwardVd.magnitude > 0)
                            {
                                // The push sign is opposite to the neighbor's rotated x. A
                                // neighbor at exactly x = 0 adds nothing but still sets bAction.
                                int sign = 0;
                                if (rotateForwardVd.x < 0)
                                {
                                    sign = 1;
                                }

                                if (rotateForwardVd.x>0)
                                {
                                    sign = -1;
                                }

                                // Push is force × SteerForce × SeparationDis / distance, with
                                // force doubled to 0.5 inside one body length. For example,
                                // SteerForce 10, SeparationDis 4, distance 2 and length 3 give 0.5
                                // × 10 × 4 / 2 = 10.
                                double force = 0.25f;
                                if (norForwardVd.magnitude <= me.craft.fLength)
                                {
                                    force = 2 * force;
                                    vRuleSeparation.x += (float)(sign * force * me.SteerForce * me.SeparationDis / norForwardVd.magnitude);
                                }
                                else
                                {
                                    vRuleSeparation.x += (float)(sign * force * me.SteerForce * me.SeparationDis / norForwardVd.magnitude);
                                }

                                bAction = true;

                            }
                        } 
                    }

                }
            }

            //rule flocking
            if (count > 0)
            {
                // Averages the neighbor positions to find the local group centre.
                vRuleFlocking /= (float)count;

                norForwardVelocity = me.craft.vVelocity;
                norForwardVelocity.Normalize();

                norForwardVd = vRuleFlocking - me.craft.vPosition;
                norForwardVd.Normalize();

                // The direction to the centre is rotated into the fish's frame; dot holds only the
                // turn sign (-1, 0 or 1), not a dot product.
                FishRbDll_Wrapper.fishDLL_VRotate2D(_pNativeObject, -me.craft.fOrientation, norForwardVd, rotateV);

                rotateForwardVd.x = rotateV[0];
                rotateForwardVd.y = rotateV[1];
                rotateForwardVd.z = rotateV[2];

                dot = 0;
                if (rotateForwardVd.x < 0)
                {
                    dot = -1; //need turn left;
                }
                if (rotateForwardVd.x > 0)
                {
                    dot = 1; //need turn right;
                }

                // Acos is taken only when the true dot product is strictly between -1 and 1, so
                // exactly aligned or opposite headings add nothing. Since angle/π lies in [0, 1],
                // a 90-degree gap adds 0.5 × SteerForce.
                if (Mathf.Abs(Vector3.Dot(norForwardVelocity, norForwardVd)) < 1 && Mathf.Abs(Vector3.Dot(norForwardVelocity, norForwardVd)) > -1)
                {
                    angle = Mathf.Acos(Vector3.Dot(norForwardVelocity, norForwardVd));
                    vRuleSeparation.x += (float)(dot * me.SteerForce * angle / Mathf.PI);
                    bAction = true;

                }

            }

            //rule group forward
            if (count > 0)
            {
                // Averages the neighbors' velocities to get the group's heading, which is then
                // turned toward in the same way as the centre.
                vRuleGroupForward /= (float)count;

                norForwardVd = vRuleGroupForward;
                norForwardVd.Normalize();

                norForwardVelocity = me.craft.vVelocity;
                norForwardVelocity.Normalize();

                FishRbDll_Wrapper.fishDLL_VRotate2D(_pNativeObject, -me.craft.fOrientation, norForwardVd, rotateV);

                rotateForwardVd.x = rotateV[0];
                rotateForwardVd.y = rotateV[1];
                rotateForwardVd.z = rotateV[2];

                dot = 0;
                if (rotateForwardVd.x < 0)
                {
                    dot = -1; //need turn left; 
                }
                if (rotateForwardVd.x > 0)
                {
                    dot = 1; //need turn right;
                }

                if (Mathf.Abs(Vector3.Dot(norForwardVelocity, norForwardVd)) < 1)
                {
                    angle = Mathf.Acos(Vector3.Dot(norForwardVelocity, norForwardVd));
                    vRuleSeparation.x += (float)(dot * me.SteerForce * angle / Mathf.PI);
                    bAction = true;

                }

            }

            // All three rules end up in vRuleSeparation, which is accumulated onto the existing
            // craft.Fa rather than replacing it.
            Fa = vRuleSeparation;

            me.craft.Fa = me.craft.Fa + Fa;

            return bAction;


        }


    }
}
