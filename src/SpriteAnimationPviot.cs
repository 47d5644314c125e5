/*
 * Each frame, moves the sprite down by half of its Y scale growth beyond the scale recorded in
 * Awake, clamped at y 0, and repeats this once for every full animation frame period in the frame
 * time.
 */
using UnityEngine;

[RequireComponent(typeof(UISpriteAnimationPlus))]
[RequireComponent(typeof(UISprite))]

public class SpriteAnimationPviot : IgnoreTimeScale {

    
    private UISprite  _sp;
    private float _rate;
    private float _oriScaleY;
	// Use this for initialization
	void Awake () {
        _sp = GetComponent<UISprite>();
	    _oriScaleY = transform.localScale.y;
        _rate = 1 / GetComponent<UISpriteAnimationPlus>().framesPerSecond;
	}
	
	// Update is called once per frame
    void Update()
    {
        float dt = Time.deltaTime;
        // Example: with _rate at 0.1 and a frame time of 0.25, dt goes 0.25, 0.15, 0.05, so the
        // position is updated twice. A rate of 0 sets dt to 0 and exits after one pass.
        while (_rate < dt)
        {
            dt = _rate>0? dt-_rate:0f;
            this.gameObject.transform.localPosition = calcuPos();
        }
        
    }
    Vector3 calcuPos()
    {
        float offsetY = (this.gameObject.transform.localScale.y - _oriScaleY) /2;
        float newPosY = transform.localPosition.y;
        if (offsetY > 0)
        {
            if (transform.localScale.y != _oriScaleY)
            {
                newPosY = transform.localPosition.y - offsetY;
            }
        }
        // Keeps the sprite from going below local y 0.
        if (newPosY < 0) newPosY = 0;
        Vector3 vPosition = 
            new Vector3(transform.localPosition.x, newPosY, transform.localPosition.z);
        if (newPosY != 0)
        {
            Debug.Log(" newPosY( " + newPosY + ")", Debug.PrintLevel.all);
        }
        return vPosition;
    }
}
