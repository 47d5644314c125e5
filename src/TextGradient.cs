/*
 * Paints a UI mesh with a vertical color gradient, then spreads its characters apart. ModifyMesh
 * finds the lowest and highest vertex y and blends each vertex from bottomColor to topColor by its
 * height. It then shifts each character after the first right by _textSpacing times its index.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[AddComponentMenu("UI/Effects/Gradient")]
public class TextGradient : BaseMeshEffect
{
    public Color32 topColor = Color.white;
    public Color32 bottomColor = Color.black;
    public float _textSpacing = 1f;

    public override void ModifyMesh(VertexHelper vh)
    {
        if (IsActive() == false)
            return;
        // -1 marks a bound as not yet set, so the first vertex seeds both bounds.
        float minY = -1;
        float maxY = -1;
        for (int i = 0; i < vh.currentVertCount; i++)
        {
            UIVertex vertex = new UIVertex();

            vh.PopulateUIVertex(ref vertex, i);
            if (minY == -1)
                minY = vertex.position.y;
            if (maxY == -1)
                maxY = vertex.position.y;
            if (vertex.position.y > maxY)
                maxY = vertex.position.y;
            else if (vertex.position.y < minY)
                minY = vertex.position.y;
        }
        float changey = maxY - minY;
        for (int i = 0; i < vh.currentVertCount; i++)
        {
            UIVertex vertex = new UIVertex();

            vh.PopulateUIVertex(ref vertex, i);
            // For example, with minY 0 and maxY 20, a vertex at y 5 gets t = 0.25, a quarter of
            // the way from bottomColor to topColor.
            vertex.color = Color32.Lerp(bottomColor, topColor, (vertex.position.y - minY) / changey);
            vh.SetUIVertex(vertex, i);
        }
        if (IsActive() == false || vh.currentVertCount == 0)
        {
            return;
        }



        // The stream is read after the color pass, so the vertices written back keep their
        // gradient colors.
        List<UIVertex> vertexList = new List<UIVertex>();
        vh.GetUIVertexStream(vertexList);
        int count = vh.currentIndexCount;
        for (int i = 6; i < count; i++)//從第二個字串開始Mesh[6]
        {
            UIVertex vertex = vertexList[i];
            vertex.position += new Vector3(_textSpacing * (i / 6), 0, 0);
            vertexList[i] = vertex;
            if (i % 6 <= 2)
                vh.SetUIVertex(vertex, (i / 6) * 4 + i % 6);
            if (i % 6 == 4)
                vh.SetUIVertex(vertex, (i / 6) * 4 + i % 6 - 1);
        }
    }
}
