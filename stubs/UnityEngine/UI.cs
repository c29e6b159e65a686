// The engine's stand-in (not the engine): UI components, events and the EventSystem's interfaces.
// An overlay canvas: a UI object's position is its screen point. No layout or drawing.
using System;
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public static class RectTransformUtility
    {
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            // The camera, rotation, scale and pivot are all ignored and true is always returned;
            // Unity's version projects through cam and applies the rect's transform.
            localPoint = (Vector3)screenPoint - rect.position;
            return true;
        }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) => listeners.Add(call);
        public void Invoke() => listeners.ForEach(l => l());
    }
}

namespace UnityEngine.EventSystems
{
    public class UIBehaviour : MonoBehaviour
    {
        protected virtual void OnRectTransformDimensionsChange() { }
        internal void DimensionsChanged() => OnRectTransformDimensionsChange();
    }

    public class PointerEventData
    {
        public Vector2 position;
        public GameObject pointerDrag;
    }

    public interface IBeginDragHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler { void OnEndDrag(PointerEventData eventData); }
    public interface IDropHandler { void OnDrop(PointerEventData eventData); }
    public interface IPointerEnterHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler { void OnPointerExit(PointerEventData eventData); }
    public interface IPointerClickHandler { void OnPointerClick(PointerEventData eventData); }
}

namespace UnityEngine.UI
{
    public class Selectable : UIBehaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable, IPointerClickHandler
    {
        public Events.UnityEvent onClick = new Events.UnityEvent();

        public void OnPointerClick(PointerEventData eventData)
        {
            // Any pointer button clicks here; Unity's Button reacts only to the left one.
            if (gameObject.activeInHierarchy && enabled && interactable) onClick.Invoke();
        }
    }

    /// <summary>A change of value reaches the UI behaviours below as OnRectTransformDimensionsChange.</summary>
    public class Slider : Selectable
    {
        float minimum, maximum = 1, current;

        public float minValue { get => minimum; set { minimum = value; this.value = current; } }
        public float maxValue { get => maximum; set { maximum = value; this.value = current; } }

        public float value
        {
            get => current;
            set
            {
                var clamped = Math.Clamp(value, minimum, maximum);
                if (clamped == current) return;
                current = clamped;
                foreach (var ui in GetComponentsInChildren<UIBehaviour>()) ui.DimensionsChanged();
            }
        }
    }

    public class Graphic : UIBehaviour { }

    public class Text : Graphic
    {
        public string text;
    }

    public class Image : Graphic
    {
        float fill = 1;
        public Sprite sprite;
        public float fillAmount { get => fill; set => fill = Mathf.Clamp01(value); }
    }

    public class RawImage : Graphic
    {
        public Texture texture;
        public Rect uvRect = new Rect(0, 0, 1, 1);
    }

    public class LayoutElement : UIBehaviour
    {
        public float preferredWidth, preferredHeight, flexibleWidth, flexibleHeight;
    }
}
