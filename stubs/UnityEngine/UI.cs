// Stand-in for Unity's UI (UnityEngine.UI, UnityEngine.EventSystems, RectTransform): the
// widgets keep the state the game's scripts set and read; no layout engine, nothing drawn.
using System;

namespace UnityEngine
{
    /// <summary>The rect is sizeDelta around the pivot at its centre.</summary>
    public class RectTransform : Transform
    {
        public Vector2 anchoredPosition;
        public Vector2 sizeDelta = new Vector2(100, 100);
        public Rect rect { get { return new Rect(-sizeDelta.x / 2, -sizeDelta.y / 2, sizeDelta.x, sizeDelta.y); } }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        public float fillAmount = 1f;
    }

    public class Button : MonoBehaviour { }

    public class Scrollbar : MonoBehaviour
    {
        public float size;
    }

    public class RectOffset
    {
        public int left, right, top, bottom;
    }

    public abstract class LayoutGroup : MonoBehaviour
    {
        public RectOffset padding = new RectOffset();
        public RectTransform rectTransform { get { return (RectTransform)transform; } }
        public virtual void CalculateLayoutInputHorizontal() { }
    }

    public class GridLayoutGroup : LayoutGroup
    {
        public Vector2 cellSize = new Vector2(100, 100);
        public Vector2 spacing;
    }
}

namespace UnityEngine.EventSystems
{
    /// <summary>The pointer is over the UI only when the host says so (EngineHost.pointerOverUI).</summary>
    public class EventSystem
    {
        public static EventSystem current { get; } = new EventSystem();
        public bool IsPointerOverGameObject() { return EngineHost.pointerOverUI; }
    }
}
