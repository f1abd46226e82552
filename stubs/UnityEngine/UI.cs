// A plain stand-in for the Unity engine, which is not here: its UI components, events and pointer
// handlers, with only what the game's scripts and its host call. Nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine.UI
{
	public class Graphic : MonoBehaviour
	{
		public Color color = Color.white;
	}

	public class Text : Graphic
	{
		public string text = string.Empty;
	}

	public class Image : Graphic
	{
		public Sprite sprite;
		public float fillAmount = 1;

		public RectTransform rectTransform { get { return transform as RectTransform; } }

		public void SetNativeSize()
		{
			if (sprite) rectTransform.sizeDelta = sprite.size;
		}
	}

	public class InputField : MonoBehaviour
	{
		public string text = string.Empty;
	}
}

namespace UnityEngine.Events
{
	public delegate void UnityAction<T0>(T0 arg0);
	public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

	public abstract class UnityEventBase { }

	/// <summary>No listener is added to or called on the plain form in this game.</summary>
	public class UnityEvent : UnityEventBase { }

	public class UnityEvent<T0> : UnityEventBase
	{
		private List<UnityAction<T0>> _calls = new List<UnityAction<T0>>();

		public void AddListener(UnityAction<T0> call) { _calls.Add(call); }

		public void Invoke(T0 arg0)
		{
			foreach (UnityAction<T0> call in _calls.ToArray()) call(arg0);
		}
	}
}

namespace UnityEngine.EventSystems
{
	public class PointerEventData
	{
		public Vector2 position;
		public Vector2 pressPosition;
		public int pointerId;
	}

	public interface IPointerDownHandler { void OnPointerDown(PointerEventData eventData); }
	public interface IPointerUpHandler { void OnPointerUp(PointerEventData eventData); }
	public interface IPointerEnterHandler { void OnPointerEnter(PointerEventData eventData); }
	public interface IPointerExitHandler { void OnPointerExit(PointerEventData eventData); }
	public interface IDragHandler { void OnDrag(PointerEventData eventData); }
}
