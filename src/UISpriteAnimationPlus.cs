/*
 * Keeps a sorted list of the sprite names that match namePrefix and rebuilds it only when the
 * prefix differs from the one it was last built with. Update turns elapsed time into whole frame
 * steps at framesPerSecond and carries the remainder over. Step moves one frame in mDirection; at
 * either end it loops, reverses, or counts a round and finishes, depending on style. The play,
 * pause and reset methods only set the index, direction, rounds and active flag that Update reads.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Plays the atlas sprites whose names start with namePrefix on the UISprite of its object: once
/// (then it may hide and tells eventReceiver.callWhenFinished), looping, or back and forth.
/// </summary>
public class UISpriteAnimationPlus : MonoBehaviour
{
    public int framesPerSecond = 30;
    public string namePrefix = "";
    public UITweener.Style style = UITweener.Style.Loop;
    /// <summary>
    /// Extra rounds of a once-style animation before it ends.
    /// </summary>
    public int loop = 0;
    public bool hideWhenEnd = false;
    public GameObject eventReceiver;
    public string callWhenFinished;
    /// <summary>
    /// Sizes the sprite to each frame.
    /// </summary>
    public bool autoMakePixelPerfect = false;

    private UISprite mSprite;
    private List<string> mSpriteNames = new List<string>();
    /// <summary>
    /// mBuiltPrefix starts out null, so the first rebuild runs even when namePrefix is empty.
    /// </summary>
    private string mBuiltPrefix;
    private int mIndex;
    private int mDirection = 1;
    private int mRounds;
    private float mDelta;
    private bool mActive = true;

    public int frames
    {
        // Reading frames can trigger a rebuild, so the count always reflects the current prefix.
        get { RebuildSpriteList(); return mSpriteNames.Count; }
    }

    public int GetNowFrame
    {
        get { return mIndex; }
    }

    public int SetFrameIndex
    {
        set
        {
            RebuildSpriteList();
            // The index is clamped to the list, and with no frames it becomes 0.
            mIndex = Mathf.Clamp(value, 0, Mathf.Max(0, mSpriteNames.Count - 1));
            ShowFrame();
        }
    }

    public bool isPlaying
    {
        get { return mActive; }
    }

    void Update()
    {
        // A zero or negative framesPerSecond freezes the animation on its current frame.
        if (!mActive || framesPerSecond <= 0)
        {
            return;
        }
        RebuildSpriteList();
        if (mSpriteNames.Count == 0)
        {
            return;
        }
        mDelta += Time.deltaTime;
        float rate = 1f / framesPerSecond;
        // At 30 fps the rate is about 0.033 s, so a 0.1 s frame takes three steps. Checking
        // mActive stops the loop once Finish runs partway through.
        while (mActive && mDelta >= rate)
        {
            mDelta -= rate;
            Step();
        }
    }

    private void Step()
    {
        int next = mIndex + mDirection;
        if (next >= 0 && next < mSpriteNames.Count)
        {
            mIndex = next;
            ShowFrame();
            return;
        }
        switch (style)
        {
            case UITweener.Style.Loop:
                mIndex = 0;
                ShowFrame();
                break;
            case UITweener.Style.PingPong:
                mDirection = -mDirection;
                // With 4 frames, reaching index 3 going forward turns back to index 2, so the end
                // frame is not shown twice; with one frame, the clamp keeps index 0.
                mIndex = Mathf.Clamp(mIndex + mDirection, 0, mSpriteNames.Count - 1);
                ShowFrame();
                break;
            default:
                // For example, loop = 2 plays the sequence three times before Finish.
                if (mRounds < loop)
                {
                    mRounds++;
                    mIndex = 0;
                    ShowFrame();
                    break;
                }
                Finish();
                break;
        }
    }

    private void Finish()
    {
        mActive = false;
        if (hideWhenEnd)
        {
            ShowSprite(false);
        }
        if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished))
        {
            eventReceiver.SendMessage(callWhenFinished, SendMessageOptions.DontRequireReceiver);
        }
    }

    private void RebuildSpriteList()
    {
        if (mSprite == null)
        {
            mSprite = GetComponent<UISprite>();
        }
        // A missing sprite or atlas leaves the list unbuilt, and the build is tried again on the
        // next call.
        if (mBuiltPrefix == namePrefix || mSprite == null || mSprite.atlas == null)
        {
            return;
        }
        mBuiltPrefix = namePrefix;
        mSpriteNames.Clear();
        // An empty prefix takes every sprite in the atlas.
        foreach (string name in mSprite.atlas.GetListOfSprites(null))
        {
            if (string.IsNullOrEmpty(namePrefix) || name.StartsWith(namePrefix))
            {
                mSpriteNames.Add(name);
            }
        }
        // The order is by string, so "frame10" sorts before "frame2".
        mSpriteNames.Sort();
    }

    private void ShowFrame()
    {
        // This check also covers an empty list.
        if (mSprite != null && mIndex < mSpriteNames.Count)
        {
            mSprite.spriteName = mSpriteNames[mIndex];
            if (autoMakePixelPerfect)
            {
                mSprite.MakePixelPerfect();
            }
        }
    }

    /// <summary>
    /// Plays on from the current frame, or from the first when bFromStart.
    /// </summary>
    public void PlaySpriteAnim(bool bFromStart = false)
    {
        if (bFromStart)
        {
            ResetSpriteAnim();
        }
        // Without bFromStart, a finished once-style animation ends again on its next step, because
        // its index and round count are still at the end.
        mActive = true;
        ShowSprite(true);
    }

    public void PauseSpriteAnim()
    {
        mActive = false;
    }

    /// <summary>
    /// Back to the first frame, stopped.
    /// </summary>
    public void ResetSpriteAnim()
    {
        RebuildSpriteList();
        mIndex = 0;
        mDirection = 1;
        mRounds = 0;
        mDelta = 0f;
        mActive = false;
        ShowFrame();
    }

    /// <summary>
    /// Back to the first frame, playing.
    /// </summary>
    public void Reset()
    {
        // Unlike PlaySpriteAnim, this does not re-enable a sprite that hideWhenEnd has hidden.
        ResetSpriteAnim();
        mActive = true;
    }

    public void ShowSprite(bool bShow)
    {
        if (mSprite == null)
        {
            mSprite = GetComponent<UISprite>();
        }
        if (mSprite != null)
        {
            mSprite.enabled = bShow;
        }
    }
}
