/*
 * Widens the gaps in a UI text mesh by shifting each character after the first right by
 * _textSpacing times its index.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

[AddComponentMenu("UI/Effects/TextSpacing")]
public class TextSpacing : BaseMeshEffect
{
    public float _textSpacing = 1f;

    public override void ModifyMesh(VertexHelper vh)
    {
        if (IsActive() == false || vh.currentVertCount == 0)
        {
            return;
        }

        List<UIVertex> vertexList = new List<UIVertex>();
        vh.GetUIVertexStream(vertexList);
        int count = vh.currentIndexCount;
        // Each character takes six stream entries over four vertices. Entries 0 to 2 are written
        // to vertices 0 to 2, entry 4 to vertex 3, and entries 3 and 5 are not written. For
        // example, i = 10 is character 1, entry 4, so vertex 1*4+3 = 7 moves right by
        // _textSpacing.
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
