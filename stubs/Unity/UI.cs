// Stand-in for the Unity engine: UnityEngine.UI. Components keep their state and fire their
// events; nothing is drawn and nothing is laid out (layout groups and the canvas scaler hold
// values). Text sizes are a plain estimate from the character count and font size.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public abstract class Graphic : UIBehaviour
	{
		public virtual Color color { get; set; } = Color.white;

		public virtual Material material { get; set; }

		public virtual Material materialForRendering
		{
			get { return material; }
		}

		public bool raycastTarget { get; set; } = true;

		public RectTransform rectTransform
		{
			get { return (RectTransform)transform; }
		}

		public virtual void SetNativeSize()
		{
		}
	}

	public abstract class MaskableGraphic : Graphic
	{
	}

	/// <summary>
	/// Image keeps Graphic's empty SetNativeSize, so the rect is never resized to the sprite,
	/// unlike Unity's Image.
	/// </summary>
	public class Image : MaskableGraphic
	{
		float m_fillAmount = 1f;

		public Sprite sprite { get; set; }

		public float fillAmount
		{
			get { return m_fillAmount; }
			set { m_fillAmount = Mathf.Clamp01(value); }
		}
	}

	// What Text and TextMeshPro's TMP_Text share: the string and its estimated width.
	public abstract class TextGraphic : MaskableGraphic
	{
		string m_text = string.Empty;

		public virtual string text
		{
			get { return m_text; }
			set { m_text = value ?? string.Empty; SharedText.Set(this, m_text); }
		}

		internal void SetShared(string value)
		{
			m_text = value;
		}

		internal abstract float Size { get; }

		public virtual float preferredWidth
		{
			get { return TextSize.Width(m_text, Size); }
		}
	}

	public class Text : TextGraphic
	{
		public int fontSize { get; set; } = 14;

		internal override float Size
		{
			get { return fontSize; }
		}

		public virtual float preferredHeight
		{
			get { return TextSize.Height(text, fontSize); }
		}
	}

	// A placeholder's node stands for one text, though the code's lookups may have conjured both a
	// Text and a TextMeshPro text on it: writing either shows the string in both.
	internal static class SharedText
	{
		public static void Set(Component written, string value)
		{
			if (!written.gameObject.m_placeholder)
			{
				return;
			}
			foreach (Component c in written.gameObject.m_components)
			{
				if (c != written)
				{
					(c as TextGraphic)?.SetShared(value);
				}
			}
		}
	}

	// The plain size estimate: half the font size a character, one font size a line.
	internal static class TextSize
	{
		public static float Width(string text, float fontSize)
		{
			string[] lines = (text ?? string.Empty).Split('\n');
			return lines.Max(l => l.Length) * fontSize * 0.5f;
		}

		public static float Height(string text, float fontSize)
		{
			return (text ?? string.Empty).Split('\n').Length * fontSize;
		}
	}

	public class Selectable : UIBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerEnterHandler, IPointerExitHandler
	{
		public enum Transition
		{
			None = 0,
			ColorTint = 1,
			SpriteSwap = 2,
			Animation = 3
		}

		Graphic m_targetGraphic;

		public bool interactable { get; set; } = true;

		public Transition transition { get; set; } = Transition.ColorTint;

		// A placeholder's target graphic is its own Image, as a prefab's button would have.
		public Graphic targetGraphic
		{
			get
			{
				if (m_targetGraphic == null && gameObject != null && gameObject.m_placeholder)
				{
					m_targetGraphic = GetComponent<Image>();
				}
				return m_targetGraphic;
			}
			set { m_targetGraphic = value; }
		}

		public Image image
		{
			get { return targetGraphic as Image; }
			set { targetGraphic = value; }
		}

		public virtual bool IsInteractable()
		{
			// Only the flag counts here, unlike Unity, where this is also false under a
			// CanvasGroup that blocks interaction.
			return interactable;
		}

		public virtual void OnPointerDown(PointerEventData eventData)
		{
		}

		public virtual void OnPointerUp(PointerEventData eventData)
		{
		}

		public virtual void OnPointerEnter(PointerEventData eventData)
		{
		}

		public virtual void OnPointerExit(PointerEventData eventData)
		{
		}
	}

	public class Button : Selectable, IPointerClickHandler
	{
		public class ButtonClickedEvent : UnityEvent
		{
		}

		public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();

		public virtual void OnPointerClick(PointerEventData eventData)
		{
			if (eventData.button == PointerEventData.InputButton.Left && IsActive() && IsInteractable())
			{
				onClick.Invoke();
			}
		}
	}

	public class Toggle : Selectable, IPointerClickHandler
	{
		public class ToggleEvent : UnityEvent<bool>
		{
		}

		bool m_isOn;
		ToggleGroup m_group;

		public ToggleEvent onValueChanged { get; set; } = new ToggleEvent();

		public ToggleGroup group
		{
			get { return m_group; }
			set
			{
				if (m_group != null)
				{
					m_group.m_toggles.Remove(this);
				}
				m_group = value;
				if (value != null)
				{
					value.m_toggles.Add(this);
					if (m_isOn)
					{
						value.TurnOthersOff(this);
					}
				}
			}
		}

		public bool isOn
		{
			get { return m_isOn; }
			set { Set(value); }
		}

		void Set(bool value)
		{
			if (m_isOn == value)
			{
				return;
			}
			m_isOn = value;
			if (value && m_group != null)
			{
				m_group.TurnOthersOff(this);
			}
			onValueChanged.Invoke(value);
			ShowTab(value);
		}

		// A blank tab toggle "tog_X" of a placeholder shows the nearest "node_X" (or "panel_X") of its
		// view while it is on and hides it while off, as the tab's listener set in a prefab does.
		void ShowTab(bool on)
		{
			if (!gameObject.m_placeholder || !name.StartsWith("tog_"))
			{
				return;
			}
			for (Transform t = transform.parent; t != null && t.gameObject.m_placeholder; t = t.parent)
			{
				Transform node = Descendant(t, "node_" + name.Substring(4)) ?? Descendant(t, "panel_" + name.Substring(4));
				if (node != null)
				{
					node.gameObject.SetActive(on);
					return;
				}
			}
		}

		static Transform Descendant(Transform t, string n)
		{
			foreach (Transform child in t.m_children)
			{
				Transform found = child.name == n ? child : Descendant(child, n);
				if (found != null)
				{
					return found;
				}
			}
			return null;
		}

		// A copied toggle rejoins its group; a blank toggle of a placeholder joins the ToggleGroup
		// of its parent, as the toggles of a tab bar do in a prefab.
		internal override void OnAttached()
		{
			base.OnAttached();
			Transform parent = transform.m_parent;
			if (m_group != null && !m_group.m_toggles.Contains(this))
			{
				m_group.m_toggles.Add(this);
			}
			else if (gameObject.m_placeholder && m_group == null && parent != null)
			{
				group = parent.gameObject.GetComponents<ToggleGroup>().FirstOrDefault();
			}
		}

		public virtual void OnPointerClick(PointerEventData eventData)
		{
			if (eventData.button != PointerEventData.InputButton.Left || !IsActive() || !IsInteractable())
			{
				return;
			}
			if (m_isOn && m_group != null && !m_group.allowSwitchOff)
			{
				return;
			}
			isOn = !m_isOn;
		}
	}

	public class ToggleGroup : UIBehaviour
	{
		internal readonly List<Toggle> m_toggles = new List<Toggle>();

		public bool allowSwitchOff { get; set; }

		internal void TurnOthersOff(Toggle on)
		{
			foreach (Toggle t in m_toggles.ToArray())
			{
				if (t != on)
				{
					t.isOn = false;
				}
			}
		}

		// A blank group of a placeholder takes the blank toggles already under it.
		internal override void OnAttached()
		{
			base.OnAttached();
			if (gameObject.m_placeholder)
			{
				foreach (Transform child in transform)
				{
					foreach (Toggle t in child.gameObject.GetComponents<Toggle>())
					{
						if (t.group == null)
						{
							t.group = this;
						}
					}
				}
			}
		}
	}

	public class InputField : Selectable
	{
		public class OnChangeEvent : UnityEvent<string>
		{
		}

		public class SubmitEvent : UnityEvent<string>
		{
		}

		string m_text = string.Empty;
		int m_characterLimit;

		public OnChangeEvent onValueChanged { get; set; } = new OnChangeEvent();

		public SubmitEvent onEndEdit { get; set; } = new SubmitEvent();

		public TouchScreenKeyboardType keyboardType { get; set; }

		public int characterLimit
		{
			get { return m_characterLimit; }
			set
			{
				m_characterLimit = Math.Max(0, value);
				text = m_text;
			}
		}

		public string text
		{
			get { return m_text; }
			set
			{
				string v = value ?? string.Empty;
				if (m_characterLimit > 0 && v.Length > m_characterLimit)
				{
					v = v.Substring(0, m_characterLimit);
				}
				if (v == m_text)
				{
					return;
				}
				m_text = v;
				onValueChanged.Invoke(v);
			}
		}
	}

	public class Slider : Selectable
	{
		public class SliderEvent : UnityEvent<float>
		{
		}

		float m_value;
		float m_minValue;
		float m_maxValue = 1f;
		bool m_wholeNumbers;

		public SliderEvent onValueChanged { get; set; } = new SliderEvent();

		public float minValue
		{
			get { return m_minValue; }
			set
			{
				m_minValue = value;
				Set(m_value);
			}
		}

		public float maxValue
		{
			get { return m_maxValue; }
			set
			{
				m_maxValue = value;
				Set(m_value);
			}
		}

		public bool wholeNumbers
		{
			get { return m_wholeNumbers; }
			set
			{
				m_wholeNumbers = value;
				Set(m_value);
			}
		}

		public float value
		{
			get { return m_value; }
			set { Set(value); }
		}

		void Set(float input)
		{
			float v = Mathf.Clamp(input, Math.Min(m_minValue, m_maxValue), Math.Max(m_minValue, m_maxValue));
			if (m_wholeNumbers)
			{
				v = Mathf.Round(v);
			}
			if (v == m_value)
			{
				return;
			}
			m_value = v;
			onValueChanged.Invoke(v);
		}
	}

	public class ScrollRect : UIBehaviour
	{
		public class ScrollRectEvent : UnityEvent<Vector2>
		{
		}

		Vector2 m_normalizedPosition = new Vector2(0f, 1f);

		public ScrollRectEvent onValueChanged { get; set; } = new ScrollRectEvent();

		/// <summary>
		/// The position is only stored and reported, unlike Unity's ScrollRect, which moves its
		/// content and reads the position back from the layout.
		/// </summary>
		public Vector2 normalizedPosition
		{
			get { return m_normalizedPosition; }
			set
			{
				if (value == m_normalizedPosition)
				{
					return;
				}
				m_normalizedPosition = value;
				onValueChanged.Invoke(value);
			}
		}

		public float horizontalNormalizedPosition
		{
			get { return m_normalizedPosition.x; }
			set { normalizedPosition = new Vector2(value, m_normalizedPosition.y); }
		}

		public float verticalNormalizedPosition
		{
			get { return m_normalizedPosition.y; }
			set { normalizedPosition = new Vector2(m_normalizedPosition.x, value); }
		}
	}

	public abstract class LayoutGroup : UIBehaviour
	{
		public TextAnchor childAlignment { get; set; }
	}

	public class GridLayoutGroup : LayoutGroup
	{
		public Vector2 cellSize { get; set; } = new Vector2(100f, 100f);

		public Vector2 spacing { get; set; }

		public int constraintCount { get; set; } = 2;
	}

	public class CanvasScaler : UIBehaviour
	{
		public enum ScaleMode
		{
			ConstantPixelSize = 0,
			ScaleWithScreenSize = 1,
			ConstantPhysicalSize = 2
		}

		public enum ScreenMatchMode
		{
			MatchWidthOrHeight = 0,
			Expand = 1,
			Shrink = 2
		}

		public ScaleMode uiScaleMode { get; set; }

		public Vector2 referenceResolution { get; set; } = new Vector2(800f, 600f);

		public ScreenMatchMode screenMatchMode { get; set; }
	}

	public class GraphicRaycaster : BaseRaycaster
	{
	}
}
