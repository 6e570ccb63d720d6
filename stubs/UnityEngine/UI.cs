// Part of the Unity engine stand-in: UI components holding their state without drawing.
using System.Linq;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine
{
	public sealed class Canvas : Behaviour { }
	public sealed class CanvasRenderer : Component
	{
		float alpha = 1, from, to, duration, elapsed = -1;
		public void SetAlpha(float alpha) { this.alpha = alpha; elapsed = -1; }
		public float GetAlpha() => alpha;

		internal void CrossFade(float target, float time) { from = alpha; to = target; duration = time; elapsed = 0; Tick(0); }

		internal override bool Ticking => elapsed >= 0;
		internal override void Tick(float dt)
		{
			if (elapsed < 0) return;
			elapsed += dt;
			alpha = elapsed >= duration ? to : from + (to - from) * elapsed / duration;
			if (elapsed >= duration) elapsed = -1;
		}
	}

	public sealed class CanvasGroup : Component
	{
		public float alpha { get; set; } = 1;
	}
}

namespace UnityEngine.UI
{
	public abstract class UIBehaviour : MonoBehaviour { }

	public class VertexHelper
	{
		/// <summary>
		/// The body is empty, so nothing is cleared, unlike Unity, where Clear empties the vertex
		/// and index lists.
		/// </summary>
		public void Clear() { }
	}

	public abstract class Graphic : UIBehaviour
	{
		public Color color { get; set; } = Color.white;
		public RectTransform rectTransform => (RectTransform)transform;
		public CanvasRenderer canvasRenderer => GetComponent<CanvasRenderer>();
		/// <summary>
		/// ignoreTimeScale is ignored in this stub, unlike Unity, where true makes the fade run on
		/// unscaled time.
		/// </summary>
		public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale) => canvasRenderer.CrossFade(alpha, duration);
		protected virtual void OnPopulateMesh(VertexHelper vh) { }
	}

	public abstract class MaskableGraphic : Graphic { }

	public class Image : MaskableGraphic
	{
		public Sprite sprite { get; set; }
	}

	public class RawImage : MaskableGraphic { }

	public class Text : MaskableGraphic
	{
		public string text { get; set; } = "";
		public Font font { get; set; }
		public int fontSize { get; set; } = 14;
		public void FontTextureChanged() { }
	}

	public class Selectable : UIBehaviour
	{
		public bool interactable { get; set; } = true;
	}

	public class Button : Selectable, IPointerClickHandler
	{
		public class ButtonClickedEvent : UnityEvent { }
		public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();
		public void OnPointerClick(PointerEventData eventData) { if (isActiveAndEnabled && interactable) onClick.Invoke(); }
	}

	public class ToggleGroup : UIBehaviour { }

	public class Toggle : Selectable, IPointerClickHandler
	{
		public class ToggleEvent : UnityEvent<bool> { }
		bool on;
		public ToggleGroup group { get; set; }
		public ToggleEvent onValueChanged { get; set; } = new ToggleEvent();

		public bool isOn
		{
			get => on;
			set
			{
				if (on == value) return;
				on = value;
				if (on && group != null)
					foreach (var t in Engine.objects.SelectMany(o => o.components.OfType<Toggle>()).ToList()) if (t != this && t.group == group) t.isOn = false;
				onValueChanged.Invoke(on);
			}
		}

		public void OnPointerClick(PointerEventData eventData)
		{
			if (!isActiveAndEnabled || !interactable || on && group != null) return;
			isOn = !on;
		}
	}

	public class Slider : Selectable
	{
		public class SliderEvent : UnityEvent<float> { }
		float v;
		public SliderEvent onValueChanged { get; set; } = new SliderEvent();

		// 0..1, as a slider of Unity's default range; a change calls onValueChanged
		public float value
		{
			get => v;
			set
			{
				value = Mathf.Clamp01(value);
				if (v == value) return;
				v = value;
				onValueChanged.Invoke(v);
			}
		}
	}

	public class ScrollRect : UIBehaviour
	{
		public RectTransform content { get; set; }
		public bool horizontal { get; set; } = true;
		public bool vertical { get; set; } = true;
		public Vector2 velocity { get; set; }
		Vector2 pointerStart, contentStart;

		public virtual void OnBeginDrag(PointerEventData eventData)
		{
			pointerStart = eventData.position;
			if (content != null) contentStart = content.anchoredPosition;
		}

		// the content follows the pointer along the axes the view scrolls
		public virtual void OnDrag(PointerEventData eventData)
		{
			if (content == null) return;
			var d = eventData.position - pointerStart;
			content.anchoredPosition = contentStart + new Vector2(horizontal ? d.x : 0, vertical ? d.y : 0);
		}

		public virtual void OnEndDrag(PointerEventData eventData) { }
		/// <summary>
		/// This is a plain stored value in this stub, so setting it does not move the content and
		/// dragging does not update it, unlike Unity, where it tracks the content's position.
		/// </summary>
		public float verticalNormalizedPosition { get; set; }
		public float horizontalNormalizedPosition { get; set; }
	}

	public class GridLayoutGroup : UIBehaviour
	{
		public Vector2 cellSize { get; set; } = new Vector2(100, 100);
	}
}
