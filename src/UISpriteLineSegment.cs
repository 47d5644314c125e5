/*
 * Lays out one sliced sprite as a straight piece of line from this node's local position to the
 * next node in a doubly linked chain. It also picks the sprite's end shape from whether the joins
 * at either end bend. Nodes are linked through prevSeg and nextSeg, and CheckConnectivity repairs
 * the matching back links. UpdateSegment reads the neighbours' positions, so the links should
 * agree before it runs. The position, length, rotation and mirror flag it computes are cached in
 * config, which CheckMovement compares with the transform to detect a moved node. A node without a
 * next node is collapsed to zero width.
 */
using UnityEngine;
using System;

// AutoSegNode: Control Node에 의해 자동으로 구성되는 원소로 Control Node 간의 이음매에 자동삽입된다.

[RequireComponent (typeof(UISlicedSprite))]
[AddComponentMenu("NGUI/Interaction/UISprite Line Segment")]
[ExecuteInEditMode]
public class UISpriteLineSegment : MonoBehaviour, IControlNode
{
    // NGUI Sprite is not designed for these usages, this class emulates that kind of properties
    public enum LineType { First, Middle, Last, Full, HeadFirst, HeadLast, HeadFull }

    /// <summary>
    /// Smallest value of 1 - cos(turn angle) that counts as a bend, about 26 degrees. A 90 degree
    /// turn gives 1 - 0 = 1, which counts, and a straight continuation gives 0, which does not.
    /// </summary>
    private const float angleCheckThreshold = 0.1f;
    public UISlicedSprite sprite;
    [HideInInspector]
    public UISpriteLineSegment prevSeg = null;
    [HideInInspector]
    public UISpriteLineSegment nextSeg = null;
    protected UISpriteLineSegment prevControlSeg = null;    // for node only
    protected UISpriteLineSegment nextControlSeg = null;    // for node only
    public int index = 0;
    public int depth_bias = 0;
    public UISpriteLine parent = null;
    private bool bConnected = false;
    /// <summary>
    /// Recomputed by UpdateSegment from the node's neighbours and from whether its joins bend.
    /// </summary>
    public LineType typeSpriteLine = LineType.First;

    // IControlNode

    public enum NodeType { ControlNode, AutoSegNode }
    /// <summary>
    /// Only ControlNode entries end the searches in FindPrevControlSegment and
    /// FindNextControlSegment; AutoSegNode entries are walked past.
    /// </summary>
    public NodeType typeNode = NodeType.ControlNode;
    public UISpriteLineConfig config = new UISpriteLineConfig();
    public Color32 color = Color.white;

    // UI Line Sprite Collection, order is important. make sure that LineType is matched with the order
	public static string[] LineTypeNames = {    "Line30L",
                                                "Line30M",
                                                "Line30R",
                                                "Line30",
                                                "Line30HL",
                                                "Line30HR",
                                                "Line30H",
                                            };

    // Position Interface

    public Vector3 GetPosition()
    {
        return transform.localPosition;
    }

    public void SetPosition( Vector3 position )
    {
        transform.localPosition = position;
    }

    // Segment Interface

    public bool CheckMovement()
    {
        bool bMoved = false;
        
        // Anchor and no config -> ignore
        if ( config != null )
        {
            // Vector3.Equals compares components exactly, so any drift from the cached layout
            // position counts as movement. With a null config the method always returns false.
            bMoved = !config.Position.Equals(transform.localPosition);
        }

        return bMoved;
    }

    public bool CheckConnectivity()
    {
        bool bUpdated = false;
        
        // If the previous node doesn't point back here, it is made to. First, if its old next node
        // still points back at it, that stale back link is cleared so no node is left claiming a
        // predecessor that has moved on.
        if ( prevSeg != null && prevSeg.nextSeg != this )
        {
            if ( prevSeg.nextSeg != null && prevSeg.nextSeg.prevSeg == prevSeg )
            {
                prevSeg.nextSeg.prevSeg = null;
            }
            
            prevSeg.nextSeg = this;
            bUpdated = true;            
        }

        // Mirror of the previous block for the link to the next node.
        if ( nextSeg != null && nextSeg.prevSeg != this )
        {
            if ( nextSeg.prevSeg != null && nextSeg.prevSeg.nextSeg == nextSeg )
            {
                nextSeg.prevSeg.nextSeg = null;
            }
            
            nextSeg.prevSeg = this;
            bUpdated = true;
        }

        // True when either link was rewritten, which tells the caller the chain changed.
        return bUpdated;
    }
    
    public void MinimizeSegment()
    {
        if ( config != null )
        {
            config.Position = GetPosition();
            config.Length = 0F;
            config.Rotation = Quaternion.identity;
        }
        // Zero x scale removes the visible length while keeping y, which the layout code uses as
        // the line thickness.
        transform.localScale = new Vector3(0F, transform.localScale.y, transform.localScale.z);        
        transform.localRotation = Quaternion.identity;
    }
    
    public void UpdateSegmenetColor()
    {
        // Fetched again on each call rather than trusting the serialized field.
        sprite = gameObject.GetComponent<UISlicedSprite>();
        if ( sprite != null )
        {
            sprite.color = color;
        }
    }

    protected void FindPrevControlSegment()
    {
        prevControlSeg = null;
        // Walks backward past auto-inserted nodes to the nearest control node. The result stays
        // null if the chain start is reached first.
        for ( UISpriteLineSegment tempSeg = prevSeg; tempSeg != null; tempSeg = tempSeg.prevSeg )
        {
            if ( tempSeg.typeNode == UISpriteLineSegment.NodeType.ControlNode )
            {
                prevControlSeg = tempSeg;
                break;
            }
        }
    }

    protected void FindNextControlSegment()
    {
        nextControlSeg = null;
        for ( UISpriteLineSegment tempSeg = nextSeg; tempSeg != null; tempSeg = tempSeg.nextSeg )
        {
            if ( tempSeg.typeNode == UISpriteLineSegment.NodeType.ControlNode )
            {
                nextControlSeg = tempSeg;
                break;
            }
        }
    }

    public void UpdateSegment()
    {
        sprite = gameObject.GetComponent<UISlicedSprite>();

        if ( nextSeg != null )
        {
            bool bLRInvert = false;
            bool bBeforeAngleEffect = false;
            bool bAfterAngleEffect = false;
            float thresholdAngle = angleCheckThreshold;

            Vector3 v1curr = GetPosition();
            Vector3 v2next = nextSeg.GetPosition();
            Vector3 segmentCurr = (v2next - v1curr);
            // Z is dropped so the angle and length are measured in the 2D UI plane.
            segmentCurr.z = 0F;

            // Check At End Angle
            if ( nextSeg.nextSeg != null )
            {
                Vector3 v3adj = nextSeg.nextSeg.GetPosition();
                Vector3 segAdj = v3adj - v2next;
                segAdj.z = 0F;
                segAdj.Normalize();
                
                // 1 - cos == 0
                float errRatio = 1F - Vector3.Dot(segAdj, segmentCurr.normalized);
                if ( Mathf.Abs(errRatio) >= angleCheckThreshold )
                {
                    bAfterAngleEffect = true;
                }

                if ( bAfterAngleEffect )
                {
                    // thresholdAngle later scales the extra sprite length. It becomes 0.3 when the
                    // following segment is steeper than 45 degrees and 0.2 otherwise, and stays at
                    // 0.1 when there is no bend.
                    if ( Mathf.Abs(segAdj.x) < Mathf.Abs(segAdj.y) ) // steep slope
                    {
                        thresholdAngle = 0.3f;
                    }
                    else // gentle slope : 0.20f
                    {
                        thresholdAngle = 0.2f;
                    }

                    // The far end is pushed along the following segment's direction by 0.27 or 0.2
                    // of the thickness so the piece reaches into the bend. For example, thickness
                    // 20 with a steep next segment adds 5.4 units. This is skipped when the
                    // segment is nearly horizontal.
                    if ( Mathf.Abs(segmentCurr.y) > 0.01F ) // ignore horizontal ( fault by angle calc precision )
                    {
                        if ( Mathf.Abs(segAdj.x) < Mathf.Abs(segAdj.y) ) // steep slope
                        {
                            segAdj = segAdj * transform.localScale.y * 0.27F;
                        }
                        else // gentle slope
                        {
                            segAdj *= transform.localScale.y * 0.2F;
                        }
                        v2next = v2next + segAdj;
                        segmentCurr = (v2next - v1curr);
                    }
                }
            }
            
            // update mesh drawer
            sprite.pivot = UIWidget.Pivot.Left;

            // Check At Start Angle
            if ( prevSeg != null )
            {
                Vector3 v0adj = prevSeg.GetPosition();
                Vector3 segAdj = v1curr - v0adj;
                segAdj.z = 0F;

                // 1 - cos == 0
                float errRatio = 1F - Vector3.Dot(segAdj.normalized, segmentCurr.normalized);
                if ( Mathf.Abs(errRatio) >= angleCheckThreshold )
                {
                    bBeforeAngleEffect = true;
                }
            }

            // Invert LR position ( According to the NGUI Sprite Properties )
            if ( segmentCurr.x < 0 )
            {
                sprite.pivot = UIWidget.Pivot.Right;
                segmentCurr = (-segmentCurr);
                bLRInvert = true;
            }

            // Configuring Transform
            Transform transf = transform;

            // Recreated if missing so the layout can still be cached for CheckMovement.
            if ( config == null ) config = new UISpriteLineConfig();
            config.Position = v1curr;
            config.isLRInvert = bLRInvert;
            config.Length = segmentCurr.magnitude;
            config.Rotation = Quaternion.FromToRotation(Vector3.right, segmentCurr);
            
            transf.localPosition = config.Position;
			// Length plus thickness times thresholdAngle, so pieces overlap at joints. For
			// example, length 100, y scale 20 and a steep bend give 100 + 20 × 0.3 = 106.
			transf.localScale = new Vector3(config.Length + transf.localScale.y * thresholdAngle, transf.localScale.y, transf.localScale.z);
            transf.localRotation = config.Rotation;

            bConnected = true;

            // A chain start gets First, or HeadFull if its far end bends; a lone segment always
            // gets First. Inner segments get Middle, HeadFirst, HeadLast or HeadFull depending on
            // which ends bend, and the final segment gets Last or HeadFull.
            if ( prevSeg == null )
            {
                if ( nextSeg.nextSeg == null )
                {
                    typeSpriteLine = LineType.First; // because it's alone, it may need anchor
                }
                else if ( bAfterAngleEffect )
                {
                    typeSpriteLine = LineType.HeadFull; // may have adj effect handling in 45 degrees, but irrelevant to minimum spec; but don't want to make it complicate
                }
                else
                {
                    typeSpriteLine = LineType.First;
                }
            }
            else
            {
                if ( nextSeg.nextSeg != null )
                {
                    if ( bBeforeAngleEffect )
                    {
                        if ( bAfterAngleEffect )
                        {
                            typeSpriteLine = LineType.HeadFull; // may have adj effect handling in 45 degrees, but irrelevant to minimum spec; but don't want to make it complicate
                        }
                        else
                        {
                            typeSpriteLine = LineType.HeadFirst;
                        }
                    }
                    else
                    {
                        if ( bAfterAngleEffect )
                        {
                            typeSpriteLine = LineType.HeadLast;
                        }
                        else
                        {
                            typeSpriteLine = LineType.Middle;
                        }
                    }
                }
                else
                {
                    if ( bBeforeAngleEffect )
                    {
                        typeSpriteLine = LineType.HeadFull; // may have adj effect handling in 45 degrees, but irrelevant to minimum spec; but don't want to make it complicate
                    }
                    else
                    {
                        typeSpriteLine = LineType.Last;
                    }
                }
            }
            
            sprite.color = color;
            // Draw order follows index, offset by depth_bias.
            sprite.depth = index + depth_bias;

            // 유니버셜 버전 
            if ( LineTypeNames != null && LineTypeNames.Length >= 4 )
            {
                // The enum's integer value selects the sprite name, and the z scale is reset to 1.
                sprite.spriteName = LineTypeNames[(int)typeSpriteLine];
                
                transf.localScale = new Vector3(transf.localScale.x, transf.localScale.y, 1F);
            }
        }
        else
        {
            // With no next node there is nothing to span, so the piece is collapsed and marked
            // unconnected.
            MinimizeSegment();
            bConnected = false;
        }
    }

    // Use this for initialization
    void Start ()
    {
        // Guarantees a config exists before the first layout or movement check.
        if ( config == null ) config = new UISpriteLineConfig();
    }

    // Update is called once per frame
    void Update ()
    {
    }

    void OnDestroy()
    {
        // Only in the editor, and only when a parent line is set, does a destroyed segment ask
        // that parent to remove it.
        if ( Application.isEditor && parent != null )
        {
            parent.RemoveSegment(this);
        }
    }
}
