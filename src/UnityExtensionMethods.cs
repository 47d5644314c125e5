using UnityEngine;

/// <summary>Camera helpers the fish game's effects end with, a world-to-overlay conversion and the
/// small transform, sprite and child-lookup helpers the fish scripts call as extensions.</summary>
public static class UnityExtensionMethods
{
    /// <summary>Puts the main camera back at x = y = 0 after a shake (z is kept).</summary>
    public static void ResetMainCameraPositionXY()
    {
        Camera cam = Camera.main;
        Vector3 p = cam.transform.localPosition;
        cam.transform.localPosition = new Vector3(0f, 0f, p.z);
    }

    /// <summary>Puts the main camera back to no rotation after a shake.</summary>
    public static void ResetMainCameraRotation()
    {
        Camera cam = Camera.main;
        if (cam == null)
            return;
        cam.transform.localRotation = Quaternion.identity;
    }

    /// <summary>A world position as a position on the overlay canvas seen by overlayCamera.</summary>
    public static Vector3 WorldToOverlayPosition(this Vector3 worldPos, Camera overlayCamera)
    {
        Camera main = Camera.main;
        if (main == null || overlayCamera == null)
            return worldPos;
        return overlayCamera.ScreenToWorldPoint(main.WorldToScreenPoint(worldPos));
    }

    /// <summary>Zero local position and rotation, unit local scale (after parenting a spawned object).</summary>
    public static void ResetLocal(this Transform t)
    {
        t.localPosition = Vector3.zero;
        t.localRotation = Quaternion.identity;
        t.localScale = Vector3.one;
    }

    /// <summary>Sets only the alpha of the sprite's colour.</summary>
    public static void SetAlpha(this SpriteRenderer sr, float alpha)
    {
        Color c = sr.color;
        c.a = alpha;
        sr.color = c;
    }

    /// <summary>The child at the path under this object (as Transform.Find).</summary>
    public static GameObject FindChild(this GameObject go, string path)
    {
        return go.transform.Find(path).gameObject;
    }

    /// <summary>The child at the path under this component's object (as Transform.Find).</summary>
    public static GameObject FindChild(this Component c, string path)
    {
        return c.transform.Find(path).gameObject;
    }
}
