/*
 * Keeps a pay line as a list of segment nodes that are also doubly linked through prevSeg and
 * nextSeg, and pushes the line's color, width, depth and names onto each node. AddLineSegmenet
 * creates nodes from the prefab, while InsertSegment and RemoveSegment relink existing ones; each
 * then renumbers and refreshes the nodes through UpdateSegments or UpdateSegment. The tail node
 * has no next node, so it is given a fully transparent color. Update repaints all nodes when
 * lineColor changes, using lineColorCached to detect the change.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A sprite-based pay line for slot machine games.
/// </summary>
[AddComponentMenu("NGUI/Interaction/UI Sprite Line")]
public class UISpriteLine : MonoBehaviour
{
    public GameObject lineSegmentPrefab;
    public List<UISpriteLineSegment> lineSegments;
    public Color32 lineColor = new Color32(255,255,255,255);
    public int lineID = 0;
    public float lineWidth = 1.0f;
    public int depthStart = 0;

    private Color32 lineColorCached;

    void Start()
    {
        // Puts the line at its parent's origin with unit scale and no rotation before the segments
        // are set up.
        transform.localPosition = Vector3.zero;
        transform.localScale = Vector3.one;
        transform.localRotation = Quaternion.identity;

        InitLineSegments();
    }

    void Update()
    {
        // Runs only when lineColor differs from the value last applied, so an unchanged color
        // costs nothing per frame.
        if (!lineColorCached.Equals(lineColor))
        {
            foreach (UISpriteLineSegment seg in lineSegments)
            {
                if (!seg.color.Equals(lineColor))
                {
                    seg.color = lineColor;
                    seg.UpdateSegmenetColor();
                }

                // Keeps the tail transparent after the repaint, matching InitLineSegments.
                if (seg.nextSeg == null)
                {
                    seg.color = new Color32(0,0,0,0);
                    seg.UpdateSegmenetColor();
                }
            }

            lineColorCached = lineColor;
        }
    }

    /// <summary>
    /// Insert a segment after the specified segment.
    /// All segments are updated right after insertion.
    /// </summary>
    /// <param name="seg">The segment to insert.</param>
    /// <param name="after">After.</param>
    public void InsertSegment(UISpriteLineSegment seg, UISpriteLineSegment after)
    {
        // Null arguments, or an after node that is the tail, leave the line unchanged.
        if ((after == null) || (seg == null)) return;

        // if target segment is followed by another segment, perform insertion
        // otherwise do nothing.
        if (after.nextSeg != null)
        {
            // Links seg between after and its old next node, so A→B becomes A→seg→B, before the
            // list is updated to the same order.
            seg.nextSeg = after.nextSeg;
            seg.prevSeg = after;
            seg.parent  = after.parent;

            after.nextSeg.prevSeg = seg;
            after.nextSeg = seg;

            if (lineSegments != null)
            {
                // If after is not in the list, seg is appended, and list order then differs from
                // link order.
                int afterIndex = lineSegments.IndexOf(after);
                if (afterIndex >= 0) lineSegments.Insert(afterIndex + 1, seg);
                else lineSegments.Add(seg);
            }

            // The forced refresh renumbers and renames every node from its list position.
            UpdateSegments(false);
        }
    }

    /// <summary>
    /// Remove a specified segment from this pay line.
    /// </summary>
    /// <param name="seg">The segment to remove.</param>
    public void RemoveSegment(UISpriteLineSegment seg)
    {
        // Unlinks seg and drops it from the list; its GameObject is not destroyed here.
        if (seg == null) return;

        // For a middle node, the neighbors are bridged and seg's links cleared. For a tail node,
        // the previous node becomes the tail and seg keeps its prevSeg.
        if (seg.prevSeg != null)
        {
            if (seg.nextSeg != null)
            {
                seg.prevSeg.nextSeg = seg.nextSeg;
                seg.nextSeg.prevSeg = seg.prevSeg;
                seg.prevSeg = null;
                seg.nextSeg = null;
            }
            else
            {
                seg.prevSeg.nextSeg = null;
            }
        }

        // For a head node, the next node loses its back link and becomes the new head.
        if (seg.nextSeg != null)
        {
            seg.nextSeg.prevSeg = null;
        }

        if (lineSegments != null)
        {
            lineSegments.Remove( seg );
        }

        UpdateSegments(false);
    }

    /// <summary>
    /// Update the details of one segment.
    /// </summary>
    /// <param name="seg"></param>
    public void UpdateSegment(UISpriteLineSegment seg, int id, bool bAutoCheck = true)
    {
        // Pushes line-wide settings onto one node: the index (when id is 0 or more), depth, color,
        // name, and a y scale equal to lineWidth. With bAutoCheck, the geometry is rebuilt only if
        // CheckConnectivity or CheckMovement reports a change (CheckMovement is skipped when
        // CheckConnectivity already returns true); otherwise only a changed color is repainted.
        // Without bAutoCheck, the node is always rebuilt.
        bool bColorChanged = false;

        if (id >= 0)
        {
            seg.index = id;
        }

        if (seg.depth_bias != depthStart)
        {
            seg.depth_bias = depthStart;
            // 如果深度值有变化，则设置为强制更新模式，会忽略相连线段的connectivity和位置检测
            bAutoCheck = false;
        }

        if (!seg.color.Equals(lineColor))
        {
            seg.color = lineColor;
            bColorChanged = true;
        }

        // A line named Line3 with id 2 on an auto node gives Line3.Segment.2.AutoSeg; the name is
        // written only when it differs.
        string newName = name + ".Segment." + id;
        if (seg.typeNode == UISpriteLineSegment.NodeType.AutoSegNode )
        {
            newName += ".AutoSeg";
        }

        if (seg.gameObject.name != newName)
        {
            seg.gameObject.name = newName;
        }

        // Only y follows lineWidth; x and z keep the node's own scale.
        Vector3 newLocalScale = new Vector3();
        newLocalScale.x = seg.transform.localScale.x;
        newLocalScale.y = lineWidth;
        newLocalScale.z = seg.transform.localScale.z;

        if (seg.transform.localScale != newLocalScale)
            seg.transform.localScale = newLocalScale;

        if (bAutoCheck)
        {
            if (seg.CheckConnectivity() || seg.CheckMovement())
            {
                seg.UpdateSegment();
            }
            else if (bColorChanged)
            {
                seg.UpdateSegmenetColor();
            }
        }
        else
        {
            
            seg.UpdateSegment();
        }
    }

    /// <summary>
    /// Update segments on this pay line.
    /// </summary>
    public void UpdateSegments(bool bAutoCheck = true)
    {
        // id advances for null entries too, so each node's index matches its list position.
        int id = 0;

        if (lineSegments == null) return;
        
        foreach (UISpriteLineSegment seg in lineSegments)
        {
            if (seg == null)
            {
                Debug.LogError("seg should not be null");
            }
            else
            {
                UpdateSegment(seg, id, bAutoCheck);
            }

            id++;
        }
    }

    /// <summary>
    /// Inits the line segments.
    /// </summary>
    private void InitLineSegments()
    {
        // Unlike UpdateSegment, this adds no .AutoSeg suffix to names and rebuilds every node
        // unconditionally.
        if (lineSegments == null) return;

        int i = 0;
        foreach (UISpriteLineSegment seg in lineSegments)
        {
            seg.color = lineColor;
            seg.depth_bias = depthStart;

            seg.transform.localScale = new Vector3()
            {
                x = seg.transform.localScale.x,
                y = lineWidth,
                z = seg.transform.localScale.z
            };

            seg.gameObject.name = name + ".Segment." + i;
            seg.UpdateSegment();
            i++;

            // Hide the last segment of the pay line
            if (seg.nextSeg == null)
            {
                seg.color = new Color32(0,0,0,0);
                seg.UpdateSegmenetColor();
            }
        }

        // Caching the applied color stops the first Update from repainting straight away.
        lineColorCached = lineColor;
    }

    /// <summary>
    /// Adds a line segmenet to this pay line.
    /// </summary>
    /// <returns>The line segmenet.</returns>
    /// <param name="line">Line.</param>
    /// <param name="index">Index.</param>
    /// <param name="pos">Position.</param>
    /// <param name="manualNode">if set to <c>true</c> [manual node].</param>
    public static UISpriteLineSegment AddLineSegmenet(
        UISpriteLine line, 
        int index, 
        Vector3 pos, 
        bool manualNode = true)
    {
        // Creates a node from line.lineSegmentPrefab as a child of the line and links it in. An
        // index of -1 or past the end appends, 0 prepends, and anything else inserts between the
        // nodes at index-1 and index. On an empty list every index appends, since any index is
        // then at least Count. A manual node becomes a ControlNode placed from its neighbors;
        // otherwise it becomes an AutoSegNode placed at pos.
        UISpriteLineSegment lastSeg = null;
        UISpriteLineSegment frstSeg = null;

        if ((line.lineSegments == null) || (line.lineSegments.Count == 0))
        {
            line.lineSegments = new List<UISpriteLineSegment>(10);
        }
        else
        {
            lastSeg = line.lineSegments[line.lineSegments.Count-1];
            frstSeg = line.lineSegments[0];
        }

        int inserted_index = 0;
        GameObject go = NGUITools.AddChild(line.gameObject, line.lineSegmentPrefab);
        UISpriteLineSegment newSeg = go.GetComponent<UISpriteLineSegment>();
        newSeg.gameObject.layer = line.gameObject.layer;
        newSeg.parent = line;

        newSeg.depth_bias = line.depthStart;

        if (manualNode)
        {
            newSeg.typeNode = UISpriteLineSegment.NodeType.ControlNode;
        }
        else
        {
            newSeg.typeNode = UISpriteLineSegment.NodeType.AutoSegNode;
            newSeg.transform.localPosition = pos;
        }

        if ((index == -1) || (index >= line.lineSegments.Count))
        {
            // simply adds at the end of list
            line.lineSegments.Add(newSeg);
            inserted_index = line.lineSegments.Count - 1;
            newSeg.prevSeg = lastSeg;

            if (lastSeg != null)
            {
                if (manualNode)
                {
                    newSeg.transform.localPosition = lastSeg.transform.localPosition;
                }

                lastSeg.nextSeg = newSeg;
                // Only the old tail and the new node are refreshed here, not the whole line.
                line.UpdateSegment(lastSeg, inserted_index-1, false);
            }
            
            line.UpdateSegment(newSeg, inserted_index, false);
        }
        else if (index == 0)
        {
            // Insert one segment to the head of the pay line
            if (manualNode)
            {
                // frstSeg is always set here, because an empty list takes the append branch.
                newSeg.transform.localPosition = frstSeg.transform.localPosition;
            }

            inserted_index = 0;
            line.lineSegments.Insert(0, newSeg);
            frstSeg.prevSeg = newSeg;
            newSeg.nextSeg = frstSeg;
            line.UpdateSegments(false);
        }
        else
        {
            inserted_index = index;
            line.lineSegments.Insert(index, newSeg);

            // get fresh instances of preceding/succeeding segments
            frstSeg = line.lineSegments[index-1];
            lastSeg = line.lineSegments[index+1];

            if (manualNode)
            {
                // A manual node sits at its neighbors' midpoint: (0,0,0) and (100,40,0) give
                // (50,20,0).
                newSeg.transform.localPosition = (frstSeg.transform.localPosition + lastSeg.transform.localPosition) * 0.5f;
            }

            frstSeg.nextSeg = newSeg;
            lastSeg.prevSeg = newSeg;
            newSeg.prevSeg = frstSeg;
            newSeg.nextSeg = lastSeg;
            line.UpdateSegments(false);
        }
        return newSeg;
    }
}
