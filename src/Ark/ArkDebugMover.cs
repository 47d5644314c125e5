/*
 * Reads touches every frame and lets the user handle ArkDebug's on-screen text with gestures. Four
 * fingers reset its position and font size, five fingers toggle it on or off, one finger drags it,
 * and a two-finger pinch changes its font size. Three fingers, or more than five, do nothing. The
 * component keeps no reference of its own to the text: it reads ArkDebug.GuiText every frame and
 * checks it for null before each change. It is created through ArkSingletonBehavior, which adds it
 * to the shared ArkObject root.
 */
using UnityEngine;

namespace Ark
{
    public class ArkDebugMover : ArkSingletonBehavior<ArkDebugMover>
    {
        public float textMoveSpeed = 0.1f;
        public int textScaleSpeed = 3;
        /// <summary>
        /// These initializers read ArkDebug's values only once, when the component is built, so the
        /// reset target stays fixed afterwards.
        /// </summary>
        public Vector3 resetPosition = new Vector3(ArkDebug.PosX, ArkDebug.PosY, 0);
        public int resetFontSize = ArkDebug.FontSize;


        private float touchDelta = 0f;
        private float speedTouch0 = 0.0f;
        private float speedTouch1 = 0.0f;

        private float minPinchSpeed = 5.0f;
        private float varianceInDistances = 1.0f;
        private Vector2 prevDist = new Vector2(0, 0);
        private Vector2 curDist = new Vector2(0, 0);

        private float intervalSinceLastSwitch = 0f;
        private float minVisbilitySwitchInterval = 0.5f;
        /// <summary>
        /// Reads and writes GuiText.enabled without a null check of its own, so every caller checks
        /// ArkDebug.GuiText first.
        /// </summary>
        private bool logVisibility
        {
            set
            {
                ArkDebug.GuiText.enabled = value;
            }
            get
            {
                return ArkDebug.GuiText.enabled;
            }
        }

        void Update()
        {
            // The timer grows every frame whatever the touch count, and only a toggle resets it.
            // Holding five fingers down therefore flips visibility again each time more than half
            // a second has passed since the last flip.
            intervalSinceLastSwitch += Time.deltaTime;
            if (Input.touchCount == 4)
            {
                if (ArkDebug.GuiText != null)
                {
                    ArkDebug.GuiText.transform.localPosition = resetPosition;
                    ArkDebug.GuiText.GetComponent<GUIText>().fontSize = resetFontSize;
                }
            }
            else if (Input.touchCount == 5)
            {
                if (intervalSinceLastSwitch > minVisbilitySwitchInterval)
                {
                    intervalSinceLastSwitch = 0;
                    if (ArkDebug.GuiText != null)
                        logVisibility = !logVisibility;
                }
            }
            else if (Input.touchCount == 1)
            {
                // The drag step is the finger's per-frame pixel delta times the frame time times
                // textMoveSpeed. For example, 20 px over 0.02 s at 0.1 gives 0.04, which is added
                // to the text's transform position.
                Vector3 pos = Input.touches[0].deltaPosition * Time.deltaTime;
                if (ArkDebug.GuiText != null)
                    ArkDebug.GuiText.transform.position += (pos * textMoveSpeed);
            }
            else if (Input.touchCount == 2)
            {
                if (Input.GetTouch(0).phase == TouchPhase.Moved)
                {
                    if (Input.GetTouch(1).phase == TouchPhase.Moved)
                    {
                        curDist = Input.GetTouch(0).position - Input.GetTouch(1).position;
                        // prevDist rebuilds last frame's finger separation by subtracting each
                        // touch's deltaPosition from its current position. touchDelta is the
                        // change in separation and is positive when the fingers spread.
                        prevDist = ((Input.GetTouch(0).position - Input.GetTouch(0).deltaPosition) - (Input.GetTouch(1).position - Input.GetTouch(1).deltaPosition));
                        touchDelta = curDist.magnitude - prevDist.magnitude;

                        // Speed is pixels per second for each finger; the pinch is acted on only
                        // when at least one finger exceeds minPinchSpeed (5).
                        speedTouch0 = Input.GetTouch(0).deltaPosition.magnitude / Input.GetTouch(0).deltaTime;
                        speedTouch1 = Input.GetTouch(1).deltaPosition.magnitude / Input.GetTouch(1).deltaTime;

                        // With varianceInDistances at 1, the two tests reduce to touchDelta <= 0
                        // for shrinking and touchDelta > 0 for growing, so exactly one of them can
                        // fire in a frame. Example: a separation of 100 px now against 90 px
                        // before gives touchDelta 10, and the font grows by textScaleSpeed, 3.
                        if ((touchDelta + varianceInDistances <= 1.0f) && (speedTouch0 > minPinchSpeed || speedTouch1 > minPinchSpeed))
                        {
                            if (ArkDebug.GuiText != null)
                                ArkDebug.GuiText.fontSize -= textScaleSpeed;
                        }

                        if ((touchDelta + varianceInDistances > 1.0f) && (speedTouch0 > minPinchSpeed || speedTouch1 > minPinchSpeed))
                        {
                            if (ArkDebug.GuiText != null)
                                ArkDebug.GuiText.fontSize += textScaleSpeed;
                        }
                    }
                }
            }
        }
    }
}
