/*
 * At Start, looks up the first G42_FSNumWheelCtrl on this object or its children and keeps it.
 */
using UnityEngine;

public class G42_NumWheelParticleCtrl : MonoBehaviour
{
    [SerializeField]
    private GameObject m_JPRoot;
    [SerializeField]
    private GameObject m_NumParticle;

    private G42_FSNumWheelCtrl m_FSNumWheelCtrl;
    // Use this for initialization
    void Start()
    {
        m_FSNumWheelCtrl = gameObject.GetComponentInChildren<G42_FSNumWheelCtrl>();
    }
}
