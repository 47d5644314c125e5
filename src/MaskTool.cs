/*
 * Builds alpha mask textures that are opaque white except for transparent rectangular holes.
 */
using UnityEngine;

public class MaskTool
{
	public static Texture2D setMask( int _width , int _height , Vector2 _ld, Vector2 _rt )
	{
		Texture2D texture = new Texture2D(_width, _height);
		//Clear Pixel
		for (int y = 0; y < texture.height; ++y) {
			for (int x = 0; x < texture.width; ++x) {
				Color newColor = new Color(1, 1, 1, 1);
				texture.SetPixel(x, y, newColor);
			}
		}
		
		//put new hole
		for( int y =(int)_ld.y ; y < _rt.y ; ++y ){
			for( int x =(int)_ld.x ; x < _rt.x ; ++x ){
				//視為開洞
				Color newColor = new Color(1, 1, 1, 0);
				texture.SetPixel(x, y, newColor);
			}
		}
		
		texture.Apply();

		return texture;
	}

	/// <summary>
	/// Edits the given texture in place and returns that same instance.
	/// </summary>
	public static Texture2D addMask( Texture2D _tex , Vector2 _ld, Vector2 _rt )
	{
		//put new hole
		for( int y =(int)_ld.y ; y < _rt.y ; ++y ){
			for( int x =(int)_ld.x ; x < _rt.x ; ++x ){
				//視為開洞
				Color newColor = new Color(1, 1, 1, 0);
				_tex.SetPixel(x, y, newColor);
			}
		}
		
		_tex.Apply();
		
		return _tex;
	}
}
