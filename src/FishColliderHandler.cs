/*
 * Tests a fish's 2D colliders against the camera's world bounds taken from BoundCalculater. The
 * list comes from the inspector or, when empty, from the child colliders found at Awake. The
 * intersect test uses each collider's bounds, while the contain test uses only its transform
 * position. TargetableCollider reports the first collider whose position lies inside the view.
 */
using UnityEngine;
using System.Collections.Generic;
using OceanTreasure;

public class FishColliderHandler : MonoBehaviour
{
    [SerializeField]
    private List<Collider2D> m_ColliderList;

	void Awake()
    {
        if( m_ColliderList == null || m_ColliderList.Count <= 0 )
        {
            m_ColliderList = new List<Collider2D>( GetComponentsInChildren<Collider2D>() );
        }
    }

    /// <summary>
    /// 子物件與相機範圍是否相交
    /// </summary>
    public Collider2D IntersectsCollider()
    {
        Bounds CameraBounds = BoundCalculater.WorldBounds;
        // The first match in list order is returned, so earlier colliders take priority when
        // several overlap the view.
        for( int i = 0; i < m_ColliderList.Count; ++i )
        {
            if( CameraBounds.Intersects( m_ColliderList[i].bounds ) )
            {
                return m_ColliderList[i];
            }
        }

        return null;
    }

    /// <summary>
    /// 子物件位置是否在相機範圍內
    /// </summary>
    public Collider2D ContainsCollider()
    {
        Bounds CameraBounds = BoundCalculater.WorldBounds;
        for( int i = 0; i < m_ColliderList.Count; ++i )
        {
            if( CameraBounds.Contains( m_ColliderList[i].transform.position ) )
            {
                return m_ColliderList[i];
            }
        }

        return null;
    }

    public Collider2D MainCollider()
    {
        if( m_ColliderList != null && m_ColliderList.Count > 0 )
        {
            return m_ColliderList[0];
        }

        return null;
    }

    public bool TargetableCollider( out Collider2D Target )
    {
        Target = ContainsCollider();
        return Target != null ? true : false;
    }
}
