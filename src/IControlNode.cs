using UnityEngine;

/// <summary>
/// A control point of a drawn pay line (UISpriteLineSegment in the scene, UISpriteLineConfig as
/// data): where it sits.
/// </summary>
public interface IControlNode
{
    Vector3 GetPosition();
    void SetPosition(Vector3 position);
}
