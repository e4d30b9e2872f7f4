// Stand-in for the Unity engine's UI components (UnityEngine.UI): they keep their values, and the
// layout rebuild sizes vertical layouts. Nothing is drawn. Not the engine.
using System.Linq;

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;

        public RectTransform rectTransform => transform as RectTransform;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Selectable : MonoBehaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable
    {
    }

    public class Slider : Selectable
    {
        public float value;
    }

    public class VerticalLayoutGroup : MonoBehaviour
    {
    }

    public class ContentSizeFitter : MonoBehaviour
    {
    }

    public class ToggleGroup : MonoBehaviour
    {
    }

    public class ScrollRect : MonoBehaviour
    {
        public RectTransform content;
        public RectTransform viewport;

        /// <summary>
        /// 1 with the content's top at the viewport's top, 0 once its bottom is reached, from the
        /// content's y and the two heights.
        /// </summary>
        public float verticalNormalizedPosition
        {
            get
            {
                float hidden = content.sizeDelta.y - viewport.sizeDelta.y;
                float y = content.anchoredPosition.y;
                if (hidden <= 0)
                    return y < hidden ? 1 : 0;
                return 1 - y / hidden;
            }
        }

        public void StopMovement()
        {
        }
    }

    public static class LayoutRebuilder
    {
        /// <summary>
        /// Sizes each object at or below the given one that has a vertical layout or a size fitter
        /// to the sum of its active children's heights, deepest first.
        /// </summary>
        public static void ForceRebuildLayoutImmediate(RectTransform layoutRoot)
        {
            foreach (var child in layoutRoot.children.OfType<RectTransform>())
                ForceRebuildLayoutImmediate(child);
            if (layoutRoot.GetComponent<VerticalLayoutGroup>() == null && layoutRoot.GetComponent<ContentSizeFitter>() == null)
                return;
            float height = layoutRoot.children.OfType<RectTransform>().Where(c => c.gameObject.activeSelf).Sum(c => c.sizeDelta.y);
            layoutRoot.sizeDelta = new Vector2(layoutRoot.sizeDelta.x, height);
        }
    }
}
