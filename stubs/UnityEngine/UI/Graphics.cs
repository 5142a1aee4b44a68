// Stand-in for UnityEngine.UI's graphics and layout: plain objects holding their values; nothing is drawn.
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public interface ICanvasRaycastFilter
    {
        bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera);
    }
}

namespace UnityEngine.UI
{
    public class Graphic : UIBehaviour
    {
        public Color color = Color.white;
        public bool raycastTarget = true;

        public RectTransform rectTransform
        {
            get { return (RectTransform)transform; }
        }
    }

    public class MaskableGraphic : Graphic
    {
    }

    public class Image : MaskableGraphic
    {
        public Sprite sprite;
        /// <summary>
        /// A plain field here, so values outside 0 to 1 stay as set; Unity's fillAmount setter
        /// clamps them.
        /// </summary>
        public float fillAmount = 1f;
    }

    public class RawImage : MaskableGraphic
    {
        public Texture texture;
    }

    public class Text : MaskableGraphic
    {
        public string text = string.Empty;
    }

    public class CanvasScaler : UIBehaviour
    {
        public float matchWidthOrHeight;
    }

    public class LayoutGroup : UIBehaviour
    {
    }

    public class GridLayoutGroup : LayoutGroup
    {
        public Vector2 cellSize = new Vector2(100, 100);
    }

    public class ContentSizeFitter : UIBehaviour
    {
        public enum FitMode
        {
            Unconstrained,
            MinSize,
            PreferredSize
        }

        public FitMode horizontalFit;
    }

    public struct UIVertex
    {
        public Vector3 position;
        public Color32 color;
    }

    public class VertexHelper
    {
        readonly List<UIVertex> stream = new List<UIVertex>();

        public void GetUIVertexStream(List<UIVertex> vertices)
        {
            vertices.Clear();
            vertices.AddRange(stream);
        }

        public void Clear()
        {
            stream.Clear();
        }

        public void AddUIVertexTriangleStream(List<UIVertex> vertices)
        {
            stream.AddRange(vertices);
        }
    }

    public abstract class BaseMeshEffect : UIBehaviour
    {
        public abstract void ModifyMesh(VertexHelper vh);
    }

    public class Shadow : BaseMeshEffect
    {
        public Color effectColor = new Color(0f, 0f, 0f, 0.5f);

        /// <summary>
        /// Empty in this stub, while Unity's Shadow adds an offset, tinted copy of the vertices.
        /// </summary>
        public override void ModifyMesh(VertexHelper vh)
        {
        }
    }

    public class Outline : Shadow
    {
    }
}
