// Stand-in for Unity's UGUI graphics (UnityEngine.UI): Graphic, Image, ScrollRect, LayoutRebuilder,
// and UnityEngine's Canvas and CanvasGroup. Values are stored; nothing is drawn or laid out.
using System;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public sealed class Canvas : Behaviour
    {
        [SerializeField] int m_SortingOrder;
        public int sortingOrder { get => m_SortingOrder; }
    }

    public sealed class CanvasGroup : Behaviour
    {
        [SerializeField] float m_Alpha = 1;
        [SerializeField] bool m_Interactable = true;
        [SerializeField] bool m_BlocksRaycasts = true;
        [SerializeField] bool m_IgnoreParentGroups;
        public float alpha { get => m_Alpha; set => m_Alpha = Math.Clamp(value, 0, 1); }
        public bool interactable { get => m_Interactable; }
        public bool blocksRaycasts { get => m_BlocksRaycasts; set => m_BlocksRaycasts = value; }
        public bool ignoreParentGroups { get => m_IgnoreParentGroups; }

        /// <summary>True when every enabled group on the object and its parents (up to one ignoring
        /// its parents) passes the test.</summary>
        internal static bool All(Component c, Func<CanvasGroup, bool> test)
        {
            for (var t = c.transform; t != null; t = t.parent)
            {
                var g = t.GetComponent<CanvasGroup>();
                if (g == null || !g.enabled) continue;
                if (!test(g)) return false;
                if (g.ignoreParentGroups) break;
            }
            return true;
        }
    }
}

namespace UnityEngine.UI
{
    public abstract class Graphic : UIBehaviour
    {
        [SerializeField] Color m_Color = Color.white;
        [SerializeField] bool m_RaycastTarget = true;
        public virtual Color color { get => m_Color; set => m_Color = value; }
        public bool raycastTarget { get => m_RaycastTarget; set => m_RaycastTarget = value; }
        public RectTransform rectTransform => transform as RectTransform;
        /// <summary>
        /// Does nothing here, and Image does not override it, so it never resizes the RectTransform
        /// to the sprite as UGUI's Image does.
        /// </summary>
        public virtual void SetNativeSize() { }
    }

    public abstract class MaskableGraphic : Graphic
    {
    }

    public class Image : MaskableGraphic
    {
        public enum Type { Filled = 3 }
        public enum FillMethod { Horizontal, Radial360 = 4 }

        [SerializeField] Sprite m_Sprite;
        /// <summary>
        /// Defaults to 0, which this enum does not name. In UGUI, that value is Image.Type.Simple.
        /// </summary>
        [SerializeField] Type m_Type;
        [SerializeField] FillMethod m_FillMethod = FillMethod.Radial360;
        [SerializeField] float m_FillAmount = 1;

        public Sprite sprite { get => m_Sprite; set => m_Sprite = value; }
        public Type type { get => m_Type; set => m_Type = value; }
        public FillMethod fillMethod { get => m_FillMethod; set => m_FillMethod = value; }
        public float fillAmount { get => m_FillAmount; set => m_FillAmount = Math.Clamp(value, 0, 1); }
    }

    public class ScrollRect : UIBehaviour
    {
    }

    public static class LayoutRebuilder
    {
        public static void ForceRebuildLayoutImmediate(RectTransform layoutRoot) { }
    }
}
