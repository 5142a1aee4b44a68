/*
 * A UI mesh effect that tints each vertex by its height, from bottomColor at the lowest vertex to
 * topColor at the highest. ModifyMesh takes the element's triangle vertex stream, ApplyGradient
 * recolours it in place, and the mesh is rebuilt from the changed list. Any vertex colours set
 * earlier are replaced.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

[AddComponentMenu("UI/Effects/Gradient")]
public class Gradient : BaseMeshEffect
{
    [SerializeField]
    private Color32 topColor = Color.white;

    [SerializeField]
    private Color32 bottomColor = Color.black;

    public override void ModifyMesh(VertexHelper vh)
    {
        if (!IsActive())
            return;

        List<UIVertex> vertexList = new List<UIVertex>();
        vh.GetUIVertexStream(vertexList);

        ApplyGradient(vertexList, 0, vertexList.Count);

        vh.Clear();
        vh.AddUIVertexTriangleStream(vertexList);
    }

    private void ApplyGradient(List<UIVertex> vertexList, int start, int end)
    {
        if (end <= start)
            return;

        float bottomY, topY;
        // Seeded from vertex 0, which is the first vertex of the range as ModifyMesh calls it with
        // start 0.
        topY = bottomY = vertexList[0].position.y;

        for (int i = start; i < end; i++)
        {
            float y = vertexList[i].position.y;
            if (y > topY)
            {
                topY = y;
            }
            else if (y < bottomY)
            {
                bottomY = y;
            }
        }

        float uiElementHeight = topY - bottomY;

        for (int i = start; i < end; i++)
        {
            UIVertex uiVertex = vertexList[i];
            // The blend is the height fraction: with bottomY -50 and topY 50, a vertex at 0 gets
            // 0.5, halfway between the colours; a flat mesh of height 0 gets bottomColor
            // everywhere.
            uiVertex.color = Color32.Lerp(bottomColor, topColor, uiElementHeight > 0f ? (uiVertex.position.y - bottomY) / uiElementHeight : 0f);
            vertexList[i] = uiVertex;
        }
    }
}
