// Stand-in for the Unity engine: the UI layout types and the graphic raycaster (no layout is computed; the raycaster hits the object the host points at).
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public abstract class LayoutGroup : MonoBehaviour
    {
        public RectOffset padding { get; set; } = new RectOffset();
    }

    public abstract class HorizontalOrVerticalLayoutGroup : LayoutGroup
    {
        public float spacing { get; set; }
    }

    public class HorizontalLayoutGroup : HorizontalOrVerticalLayoutGroup
    {
    }

    [RequireComponent(typeof(RectTransform))]
    public class AspectRatioFitter : MonoBehaviour
    {
        public float aspectRatio { get; set; } = 1f;
    }

    public static class LayoutRebuilder
    {
        public static void MarkLayoutForRebuild(RectTransform rect)
        {
        }
    }

    public class GraphicRaycaster : MonoBehaviour
    {
        /// <summary>Set by the host: the UI object the pointer rests on, or null.</summary>
        internal static GameObject pointed;

        /// <summary>Nothing is drawn: the hit is the host's pointed object while it is active.</summary>
        public void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList)
        {
            if (pointed != null && pointed.activeInHierarchy)
                resultAppendList.Add(new RaycastResult { gameObject = pointed });
        }
    }
}
