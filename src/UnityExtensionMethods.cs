using UnityEngine;

/// <summary>Camera helpers the fish game's effects end with, and a world-to-overlay conversion.</summary>
public static class UnityExtensionMethods
{
    /// <summary>Puts the main camera back at x = y = 0 after a shake (z is kept).</summary>
    public static void ResetMainCameraPositionXY()
    {
        Camera cam = Camera.main;
        if (cam == null)
            return;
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
    public static Vector3 WorldToOverlayPosition(Vector3 worldPos, Camera overlayCamera)
    {
        Camera main = Camera.main;
        if (main == null || overlayCamera == null)
            return worldPos;
        Vector3 screen = main.WorldToScreenPoint(worldPos);
        return overlayCamera.ScreenToWorldPoint(screen);
    }
}
