/*
 * Base class for result windows: the constructor calls the virtual InitData, and SetData takes the
 * result JSON, so derived windows override both. GetResultType returns m_type, which this class
 * leaves unassigned. Closing any window raises one static event shared by all of them.
 */
using UnityEngine;

namespace BattleTournament
{
    public class BattleTourResultWindow : MonoBehaviour
    {
        public BattleTourResultWindow()
        {
            InitData();
        }

        public delegate void ClickCloseBtnAction();

        public static event ClickCloseBtnAction OnClickCloseBtnEvent;


        protected string m_type;

        public string GetResultType()
        {
            return m_type;
        }

        public void SetObjActive(bool isActive)
        {
            this.gameObject.SetActive(isActive);
        }

        public void OnClickCloseWindow()
        {
            OnClickCloseBtnEvent.Invoke();
        }

        public virtual void InitData()
        {
        }

        public virtual void SetData(JSON _data)
        {
        }
    }
}
