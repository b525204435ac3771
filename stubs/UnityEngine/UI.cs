// Stand-in for Unity's engine: UnityEngine.UI (graphics, buttons, toggles, canvas scaler).
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract class Graphic : UIBehaviour { }

    public abstract class MaskableGraphic : Graphic { }

    public class Text : MaskableGraphic
    {
        /// <summary>
        /// Null is stored as given; Unity's Text turns a null text into an empty string.
        /// </summary>
        public string text { get; set; } = "";
    }

    public class Image : MaskableGraphic
    {
        public Sprite sprite { get; set; }
        /// <summary>
        /// A plain field with no clamp, where Unity's fillAmount property clamps the value to 0..1.
        /// </summary>
        public float fillAmount = 1f;
    }

    public class Selectable : UIBehaviour
    {
        public bool interactable = true;

        public bool IsInteractable() => interactable;
    }

    public class Button : Selectable, IPointerClickHandler
    {
        public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();

        public void OnPointerClick(PointerEventData eventData)
        {
            if (IsActive() && IsInteractable()) onClick.Invoke();
        }
    }

    public class Toggle : Selectable, IPointerClickHandler
    {
        public class ToggleEvent : UnityEvent<bool> { }
        public ToggleEvent onValueChanged { get; set; } = new ToggleEvent();
        bool on;

        public bool isOn
        {
            get => on;
            set
            {
                if (on == value) return;
                on = value;
                if (value)
                    foreach (Toggle other in Mates())
                        other.isOn = false;
                onValueChanged.Invoke(value);
            }
        }

        /// <summary>Objects made from a placeholder do not say which ToggleGroup a toggle is in: there the toggles
        /// on sibling objects act as one group (one on at a time, as the game's tab bars do).</summary>
        List<Toggle> Mates()
        {
            List<Toggle> list = new List<Toggle>();
            if (gameObject.Lenient && transform.parent != null)
                foreach (Transform sibling in transform.parent.children)
                    list.AddRange(sibling.GetComponents<Toggle>());
            list.Remove(this);
            return list;
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            if (!IsActive() || !IsInteractable() || on && Mates().Count > 0) return;
            isOn = !on;
        }
    }

    public class CanvasScaler : UIBehaviour
    {
        public enum ScaleMode { ConstantPixelSize, ScaleWithScreenSize, ConstantPhysicalSize }
        public ScaleMode uiScaleMode;
        public Vector2 referenceResolution = new Vector2(800, 600);
    }
}
