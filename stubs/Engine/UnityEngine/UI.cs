// Stand-in for UnityEngine.UI: graphics (Image, Text) as plain state, Button.onClick,
// Slider.value/onValueChanged, InputField.text, ScrollRect (content position as normalized
// position, onValueChanged when the content moves or resizes) and the grid layout's settings.
// Nothing lays out or draws.
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class Graphic : UIBehaviour
	{
		private Material mMaterial;

		// Like Unity, an unset material reads as a default one, never null.
		public virtual Material material { get => mMaterial ?? (mMaterial = new Material()); set => mMaterial = value; }
		public virtual Material materialForRendering => material;
	}

	public class MaskableGraphic : Graphic { }

	public class Image : MaskableGraphic
	{
		public Sprite sprite;
		public float fillAmount = 1f;
	}

	public class Text : MaskableGraphic
	{
		private string mText = "";

		public virtual string text { get => mText; set => mText = value; }
	}

	public class Selectable : UIBehaviour { }

	public class Button : Selectable
	{
		public class ButtonClickedEvent : UnityEvent { }

		public ButtonClickedEvent onClick { get; } = new ButtonClickedEvent();
	}

	public class Slider : Selectable
	{
		public class SliderEvent : UnityEvent<float> { }

		private float mValue;

		public SliderEvent onValueChanged { get; } = new SliderEvent();

		public float value
		{
			get => mValue;
			set
			{
				if (mValue == value) return;
				mValue = value;
				onValueChanged.Invoke(value);
			}
		}
	}

	public class InputField : Selectable
	{
		public string text { get; set; } = "";
	}

	public class ScrollRect : UIBehaviour
	{
		public class ScrollRectEvent : UnityEvent<Vector2> { }

		public RectTransform content;
		public bool horizontal = true;
		public bool vertical = true;
		private Vector3 mPrevPosition;
		private Vector2 mPrevSize;

		public ScrollRectEvent onValueChanged { get; } = new ScrollRectEvent();

		// The content's parent is the viewport. 0 = content's bottom/left edge at the viewport's, 1 = top/right.
		public float horizontalNormalizedPosition => GetNormalized(0);
		public float verticalNormalizedPosition => GetNormalized(1);
		public Vector2 normalizedPosition => new Vector2(horizontalNormalizedPosition, verticalNormalizedPosition);

		private Rect ViewRect => content.parent is RectTransform v ? v.rect : ((RectTransform)transform).rect;

		private float GetNormalized(int axis)
		{
			Rect view = ViewRect, c = content.rect;
			float hidden = axis == 0 ? c.width - view.width : c.height - view.height;
			float contentMin = axis == 0 ? content.localPosition.x + c.xMin : content.localPosition.y + c.yMin;
			float viewMin = axis == 0 ? view.xMin : view.yMin;
			if (hidden <= 0f) return contentMin < viewMin ? 1f : 0f;
			return (viewMin - contentMin) / hidden;
		}

		// As in Unity, a moved or resized content raises onValueChanged once a frame.
		private void LateUpdate()
		{
			if (content == null) return;
			Vector3 p = content.localPosition;
			Vector2 s = content.rect.size;
			if (p == mPrevPosition && s == mPrevSize) return;
			mPrevPosition = p;
			mPrevSize = s;
			onValueChanged.Invoke(normalizedPosition);
		}
	}

	public class LayoutGroup : UIBehaviour
	{
		public RectOffset padding { get; } = new RectOffset();
	}

	public class GridLayoutGroup : LayoutGroup
	{
		public Vector2 cellSize { get; set; } = new Vector2(100, 100);
		public Vector2 spacing { get; set; } = Vector2.zero;
		public int constraintCount { get; } = 2;
	}
}
