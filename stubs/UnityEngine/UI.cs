// Stand-in for Unity's UI package (UnityEngine.UI) and its event system (UnityEngine.EventSystems):
// texts, images and buttons keep their state; TextGenerator measures text with a plain fixed-width
// font (half width below U+0100, full width above). Clicks come from the host's "click" command.
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine
{
	public struct UICharInfo
	{
		public Vector2 cursorPos;
		public float charWidth;
	}

	public struct TextGenerationSettings
	{
		public Vector2 generationExtents;
		public int fontSize;
	}

	public class TextGenerator
	{
		readonly List<UICharInfo> m_chars = new List<UICharInfo>();

		public void Populate(string str, TextGenerationSettings settings)
		{
			m_chars.Clear();
			float left = -settings.generationExtents.x / 2;
			float x = left;
			float y = 0;
			foreach (char c in str)
			{
				float w = c == '\n' ? 0 : (c < 0x100 ? settings.fontSize / 2.0f : settings.fontSize);
				m_chars.Add(new UICharInfo { cursorPos = new Vector2(x, y), charWidth = w });
				x += w;
				if (c == '\n')
				{
					x = left;
					y -= settings.fontSize;
				}
			}
		}

		public UICharInfo[] GetCharactersArray() { return m_chars.ToArray(); }
	}
}

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	public class UnityEvent
	{
		readonly List<UnityAction> m_calls = new List<UnityAction>();

		public void AddListener(UnityAction call) { m_calls.Add(call); }

		public void Invoke()
		{
			foreach (UnityAction call in m_calls.ToArray())
			{
				call();
			}
		}
	}
}

namespace UnityEngine.UI
{
	public class Graphic : MonoBehaviour
	{
		public Color color = new Color(1, 1, 1, 1);
		public bool raycastTarget = true;

		public RectTransform rectTransform { get { return (RectTransform)transform; } }
	}

	public class Text : Graphic
	{
		public string text = "";
		public int fontSize = 20;

		public TextGenerationSettings GetGenerationSettings(Vector2 extents)
		{
			return new TextGenerationSettings { generationExtents = extents, fontSize = fontSize };
		}
	}

	public class Image : Graphic
	{
		public Sprite sprite;
		public float fillAmount = 1.0f;
	}

	public class Button : MonoBehaviour
	{
		public UnityEvent onClick = new UnityEvent();
	}

	public class Scrollbar : MonoBehaviour
	{
		public virtual void OnPointerDown(PointerEventData eventData) { }
		public virtual void OnPointerUp(PointerEventData eventData) { }
	}

	public class ScrollRect : MonoBehaviour
	{
		/// <summary>
		/// These do nothing here; Unity's ScrollRect moves its content on drag and scroll events.
		/// </summary>
		public void OnBeginDrag(PointerEventData eventData) { }
		public void OnDrag(PointerEventData eventData) { }
		public void OnEndDrag(PointerEventData eventData) { }
		public void OnScroll(PointerEventData eventData) { }
		public void OnInitializePotentialDrag(PointerEventData eventData) { }
	}
}

namespace UnityEngine.EventSystems
{
	public class BaseEventData
	{
	}

	public class PointerEventData : BaseEventData
	{
		public int pointerId = -1;
		public Vector2 position;
		public bool eligibleForClick = true;
	}

	public class EventTrigger : MonoBehaviour
	{
		/// <summary>
		/// Empty in this stub; Unity's EventTrigger runs the callbacks registered for each event
		/// type.
		/// </summary>
		public virtual void OnPointerDown(PointerEventData eventData) { }
		public virtual void OnPointerUp(PointerEventData eventData) { }
		public virtual void OnPointerClick(PointerEventData eventData) { }
		public virtual void OnBeginDrag(PointerEventData eventData) { }
		public virtual void OnDrag(PointerEventData eventData) { }
		public virtual void OnEndDrag(PointerEventData eventData) { }
		public virtual void OnScroll(PointerEventData eventData) { }
		public virtual void OnInitializePotentialDrag(PointerEventData eventData) { }
	}
}
