// Stand-in for the UnityEngine.UI package: Graphic, Image, Text, Selectable, Button (onClick),
// InputField, ScrollRect, RectMask2D. No renderer or layout: widgets keep what the game sets, and
// a Button runs its onClick when pressed (by the VR input module or a host through onClick).
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        static Material defaultMaterial;
        Material materialValue;

        /// <summary>The engine's shared UI material, used while none is set.</summary>
        public static Material defaultGraphicMaterial => defaultMaterial ??= new Material { name = "Default UI Material" };

        public Color color { get; set; } = Color.white;

        public bool raycastTarget { get; set; } = true;

        /// <summary>Setting null goes back to the default UI material.</summary>
        public virtual Material material
        {
            get => materialValue != null ? materialValue : defaultGraphicMaterial;
            set => materialValue = value;
        }

        public RectTransform rectTransform => transform as RectTransform;
    }

    public class Image : Graphic
    {
        float fill = 1f;

        public Sprite sprite { get; set; }

        /// <summary>Kept within 0..1, as in the engine.</summary>
        public float fillAmount
        {
            get => fill;
            set => fill = Mathf.Clamp01(value);
        }

        /// <summary>Sizes the rect to the sprite's pixel size; without a sprite nothing changes.</summary>
        public void SetNativeSize()
        {
            if (sprite == null || rectTransform == null) return;
            rectTransform.sizeDelta = sprite.rect.size;
        }
    }

    public class Text : Graphic
    {
        public virtual string text { get; set; } = "";
    }

    public class Selectable : MonoBehaviour
    {
        public bool interactable { get; set; } = true;

        public bool IsInteractable() => interactable && isActiveAndEnabled;
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent { }

        public ButtonClickedEvent onClick { get; } = new ButtonClickedEvent();

        /// <summary>A click or submit: runs onClick when the button can be used.</summary>
        internal void Press()
        {
            if (IsInteractable()) onClick.Invoke();
        }
    }

    public class InputField : Selectable
    {
        public string text { get; set; } = "";
    }

    public class ScrollRect : MonoBehaviour
    {
        public bool vertical { get; set; } = true;

        /// <summary>0 is the left end, 1 the right end.</summary>
        public float horizontalNormalizedPosition { get; set; }

        /// <summary>0 is the bottom, 1 the top.</summary>
        public float verticalNormalizedPosition { get; set; }
    }

    public class RectMask2D : MonoBehaviour { }
}
