/*
 * Finds the UIButton among this object's children on Awake and reports the size of its box
 * collider, or zero when the button or a box collider is missing.
 */
using UnityEngine;

public class ChatRoomPrevMsgButton : MonoBehaviour
{	
    private UIButton _btnCtrl;

    public UIButton ButtonCtrl
    {
        get { return _btnCtrl; }
    }

    public Vector3 GetColliderSize()
    {
        if (_btnCtrl == null)
        {
            return Vector3.zero;
        }
        // A collider that is not a BoxCollider casts to null and also gives zero.
        BoxCollider collider = _btnCtrl.GetComponent<Collider>() as BoxCollider;
        if (collider == null)
        {
            return Vector3.zero;
        }
        return collider.size;
    }

    void Awake()
    {
        _btnCtrl = GetComponentInChildren<UIButton>();
        if (_btnCtrl == null)
        {
            Debug.LogError("[ChatRoomPrevMsgButton] [Awake] _btnCtrl is null)");
        }
    }

	// Use this for initialization
	void Start ()
    {
	}
}
