using UnityEngine;

/// <summary>
/// A sprite-based frame for slot machine games.
/// It serves as a frame which contains a matching pair of symbols in
/// paylines of almost all kinds of slot machine games.
/// </summary>
[AddComponentMenu("NGUI/Interaction/UI Sprite Line Frame")]
[RequireComponent(typeof(UISlicedSprite))]        
public class UISpriteLineFrame : MonoBehaviour
{
    public FrameData frameData = new FrameData();
    
    // frame width for calculating the interior region
    public float frameWidth = 1.0f;

    public EdgeData[] edgeData;

    public Symbol awardSymbol;  // the Symbol class associates to this frame

    public int indexFrame;

    public Wheel m_WheelForHideSymbol;

    public GameObject BackgroundAnim;

    void Awake()
    {
        InitFrameData();

        if (BackgroundAnim != null)
        {
            BackgroundAnim.SetActive(false);
        }
    }

    void Start()
    {
 
    }

    void Update()
    {
 
    }

    /// <summary>
    /// Determines if the specified position is inside this frame,
    /// hence the region is defined.
    /// </summary>
    /// <returns><c>true</c> if this instance is in frame region2 d the specified pos; otherwise, <c>false</c>.</returns>
    /// <param name="pos">Position.</param>
    public bool IsInFrameRegion2D(Vector2 pos)
    {
        // Bounds are inclusive, so a point exactly on the inner edge counts as inside.
        if ((frameData.min.x <= pos.x) && (pos.x <= frameData.max.x) && 
            (frameData.min.y <= pos.y) && (pos.y <= frameData.max.y) )
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Determines if the segment, which has the specified start and end point,
    /// is outside this frame (the region defined by frameData).
    /// This method treats the specified segment as a block.
    /// </summary>
    /// <returns><c>true</c> if the specified segment is outside the frame; otherwise, <c>false</c>.</returns>
    /// <param name="start">Start.</param>
    /// <param name="end">End.</param>
    public bool IsOutsideFrame2D(Vector2 start, Vector2 end)
    {
        // calculates the block region of the specified segment
        Vector2 segmin = new Vector2();
        segmin.x = Mathf.Min(start.x, end.x);
        segmin.y = Mathf.Min(start.y, end.y);
        Vector2 segmax = new Vector2();
        segmax.x = Mathf.Max(start.x, end.x);
        segmax.y = Mathf.Max(start.y, end.y);

        // Compares bounding boxes, so a diagonal segment whose box overlaps the frame counts as
        // not outside even if the segment itself misses it.
        if (segmax.x < frameData.min.x || segmin.x > frameData.max.x)
        {
            return true;
        }

        if (segmax.y < frameData.min.y || segmin.y > frameData.max.y)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Gets the width of this frame.
    /// </summary>
    /// <returns>The width.</returns>
    public float GetWidth()
    {
        return transform.localScale.x;
    }

    /// <summary>
    /// Inits the data of this frame.
    /// </summary>
    public void InitFrameData()
    {
        // Uses local position and local scale, so the region is valid only in the parent's space
        // and must be rebuilt after the frame moves or is resized.
        frameData.center = transform.localPosition;

        // Shrinks by half the border width on each side: a frame of scale 100 with frameWidth 10
        // at x=0 spans -45 to 45.
        float halfFW = frameWidth / 2.0f;
        Vector3 halfFrameSz = transform.localScale * 0.5f;

        frameData.min = new Vector3()
        {
            x = frameData.center.x - halfFrameSz.x + halfFW,
            y = frameData.center.y - halfFrameSz.y + halfFW,
            z = frameData.center.z,
        };

        frameData.max = new Vector3()
        {
            x = frameData.center.x + halfFrameSz.x - halfFW,
            y = frameData.center.y + halfFrameSz.y - halfFW,
            z = frameData.center.z,
        };

        edgeData = new EdgeData[]
        {
            new EdgeData()  // left edge (west)
            {
                start = new Vector2(frameData.min.x, frameData.min.y),
                end = new Vector2(frameData.min.x, frameData.max.y)
            },
            new EdgeData()  // right edge (east)
            {
                start = new Vector2(frameData.max.x, frameData.min.y),
                end = new Vector2(frameData.max.x, frameData.max.y)
            },
            new EdgeData()  // lower edge (south)
            {
                start = new Vector2(frameData.min.x, frameData.min.y),
                end = new Vector2(frameData.max.x, frameData.min.y)
            },
            new EdgeData()  // upper edge (north)
            {
                start = new Vector2(frameData.min.x, frameData.max.y),
                end = new Vector2(frameData.max.x, frameData.max.y)
            },
        };
    }

    public class FrameData
    {
        public Vector3 center;    // position in space
        public Vector3 min;       // coordinates of minimum bounding corner
        public Vector3 max;       // coordinates of maximum bounding corner
    }

    public class EdgeData
    {
        public Vector2 start;
        public Vector2 end;
    }

    public virtual void HideWheelSymbol()
    {
        if (m_WheelForHideSymbol != null)
        {
            m_WheelForHideSymbol.HideSymbolFromFrameID(indexFrame);
        }
    }

    public virtual void ShowWheelSymbol()
    {
        if (m_WheelForHideSymbol != null)
        {
            m_WheelForHideSymbol.ShowSymbolFromFrameID(indexFrame);
        }
    }
     
}
