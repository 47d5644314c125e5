/*
 * Static helpers for name-based hierarchy searches, gizmo box drawing, filling a render texture
 * with one color, and sending a named message. A 1x1 texture is created on the first clear and
 * then reused by every later clear.
 */
using UnityEngine;
using DG.Tweening;

public class GameUtils
{
	private static Texture2D _clearTexture = null;

	public static void EnableObjectTree( GameObject root, bool enable )
	{
		root.SetActiveRecursively( enable );
		return;
	}

	public static GameObject FindGameObjectByName( GameObject root, string name )
	{
		// Pre-order depth-first search: each child is compared before its own subtree, so the
		// first match in that order wins, and root itself is never compared.
		foreach( Transform child in root.transform )
		{
			if( child.name == name )
				return child.gameObject;
			GameObject ret = FindGameObjectByName( child.gameObject, name );
			if( ret != null )
				return ret;
		}
		return null;
	}

	//Search parent if null will return null
	public static GameObject FindGameObjectInParent( GameObject fromNode, string name )
	{
		Transform p = fromNode.transform;
		// fromNode itself is checked before its ancestors, and the result is null once the walk
		// passes the topmost object.
		do
		{
			if( p.gameObject.name == name )
				break;
			p = p.parent;
		} while( p != null );
		if( p != null )
			return p.gameObject;
		return null;
	}

	public static void GizmoDrawLineBox( Vector3 center, Vector3 size )
	{
		// Example: center 0 and size (2,4,6) give l=-1, r=1, t=-2, d=2, f=-3, b=3; the lines draw
		// the front face, then four depth edges, then the back face.
		float l = center.x - size.x / 2, r = center.x + size.x / 2;
		float t = center.y - size.y / 2, d = center.y + size.y / 2;
		float f = center.z - size.z / 2, b = center.z + size.z / 2;
		Gizmos.DrawLine( new Vector3( l, t, f ), new Vector3( r, t, f ) );
		Gizmos.DrawLine( new Vector3( r, t, f ), new Vector3( r, d, f ) );
		Gizmos.DrawLine( new Vector3( r, d, f ), new Vector3( l, d, f ) );
		Gizmos.DrawLine( new Vector3( l, d, f ), new Vector3( l, t, f ) );

		Gizmos.DrawLine( new Vector3( l, t, f ), new Vector3( l, t, b ) );
		Gizmos.DrawLine( new Vector3( r, t, f ), new Vector3( r, t, b ) );
		Gizmos.DrawLine( new Vector3( r, d, f ), new Vector3( r, d, b ) );
		Gizmos.DrawLine( new Vector3( l, d, f ), new Vector3( l, d, b ) );

		Gizmos.DrawLine( new Vector3( l, t, b ), new Vector3( r, t, b ) );
		Gizmos.DrawLine( new Vector3( r, t, b ), new Vector3( r, d, b ) );
		Gizmos.DrawLine( new Vector3( r, d, b ), new Vector3( l, d, b ) );
		Gizmos.DrawLine( new Vector3( l, d, b ), new Vector3( l, t, b ) );
	}

	public static void ClearRenderTexture( Color withColor, RenderTexture target )
	{
		if( GameUtils._clearTexture == null )
			GameUtils._clearTexture = new Texture2D( 1, 1 );
		_clearTexture.SetPixel( 0, 0, withColor );
		_clearTexture.Apply();
		// Apply uploads the pixel before Blit stretches that single texel over the whole target.
		Graphics.Blit( GameUtils._clearTexture, target );
	}

	public static void CallMethodOnGameObject( GameObject target, string function )
	{
		if( target != null )
		{
			target.SendMessage( function );
		}
	}
}
