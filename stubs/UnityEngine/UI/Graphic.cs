// Stand-in for UnityEngine.UI Graphic, MaskableGraphic, Text, Image (Unity engine is not available here): values kept, nothing drawn.
using System;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract class Graphic : UIBehaviour
    {
        public virtual Color color { get; set; } = Color.white;
        public virtual bool raycastTarget { get; set; } = true;
        public RectTransform rectTransform => transform as RectTransform;
    }

    public abstract class MaskableGraphic : Graphic
    {
    }

    public class Text : MaskableGraphic
    {
        public virtual string text { get; set; } = "";
    }

    public class Image : MaskableGraphic
    {
        float fillAmountValue = 1f;

        public Sprite sprite { get; set; }
        public float fillAmount { get => fillAmountValue; set => fillAmountValue = Math.Clamp(value, 0f, 1f); }
    }
}
