using System;
using UnityEngine;
using UnityEngine.EventSystems;

namespace OceanTreasure
{
    /// <summary>
    /// The sea's input: this object covers the play field, so a press on it (not on a button above
    /// it) is an aim; left presses shoot and right presses change the bet (the listeners decide).
    /// GetMousePos is the last aim point in world space. On keyboards, Space holds fire and the arrow
    /// keys turn the cannon (WeaponManager).
    /// </summary>
    public class InputController : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IDragHandler
    {
        public static InputController Instance;

        public event Action MouseLeftBtnDown;
        public event Action MouseLeftBtnUp;
        public event Action MouseRightBtnDown;
        public event Action MouseRightBtnUp;

        private bool m_bLeftPress;
        private Vector2 m_vMousePos;

        private void Awake()
        {
            Instance = this;
        }

        private void OnDestroy()
        {
            if (Instance == this)
                Instance = null;
        }

        public bool GetMouseLeftBtnPress()
        {
            return m_bLeftPress;
        }

        public Vector2 GetMousePos()
        {
            return m_vMousePos;
        }

        public void OnPointerDown(PointerEventData eventData)
        {
            SetMousePos(eventData.position);
            if ((int)eventData.button == 0)
            {
                m_bLeftPress = true;
                MouseLeftBtnDown();
            }
            else if ((int)eventData.button == 1 && MouseRightBtnDown != null)
            {
                MouseRightBtnDown();
            }
        }

        public void OnPointerUp(PointerEventData eventData)
        {
            SetMousePos(eventData.position);
            if ((int)eventData.button == 0)
            {
                m_bLeftPress = false;
                if (MouseLeftBtnUp != null)
                    MouseLeftBtnUp();
            }
            else if ((int)eventData.button == 1 && MouseRightBtnUp != null)
            {
                MouseRightBtnUp();
            }
        }

        public void OnDrag(PointerEventData eventData)
        {
            SetMousePos(eventData.position);
        }

        private void SetMousePos(Vector2 screenPos)
        {
            m_vMousePos = (Vector2)Camera.main.ScreenToWorldPoint(screenPos);
        }

        private void Update()
        {
            WeaponManager weapons = WeaponManager.Instance;
            if (Input.GetKeyDown(KeyCode.Space)) weapons.OnSpaceKeyDown();
            if (Input.GetKeyUp(KeyCode.Space)) weapons.OnSpaceKeyUp();
            if (Input.GetKeyDown(KeyCode.LeftArrow)) weapons.OnLeftKeyDown();
            if (Input.GetKeyUp(KeyCode.LeftArrow)) weapons.OnLeftKeyUp();
            if (Input.GetKeyDown(KeyCode.RightArrow)) weapons.OnRightKeyDown();
            if (Input.GetKeyUp(KeyCode.RightArrow)) weapons.OnRightKeyUp();
        }
    }
}
