using UnityEngine;

/// <summary>
/// An alpha tween that starts from the alpha the object has when it is enabled and fades to `to`
/// (G08 bonus event banners fade out this way).
/// </summary>
public class TweenAlphaTo : TweenAlpha
{
    void OnEnable()
    {
        from = value;
    }
}
