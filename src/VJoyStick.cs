/*
 * Virtual joystick that moves its first child, the thumb, by the drag offset from the press point,
 * capped at 30% of the rect's diagonal. It reports a direction and angle to EventDelegateHandler.
 * Release recenters the thumb and reports a zero direction with the last angle.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace miritra.doll
{
	public class VJoyStick : MonoBehaviour , IDragHandler, IPointerUpHandler, IPointerDownHandler
	{
		public UnityAction<Vector3,float> EventDelegateHandler;
		
		private RectTransform recttransform;
		private RectTransform thumb;
		
		public Vector3 InputDirection;
		public float InputRotation;
		
		void Awake()
		{
			recttransform = transform as RectTransform;
			thumb = transform.GetChild(0).GetComponent<Image>().rectTransform;
			
			InputDirection = Vector3.zero;
			InputRotation = 0;
		}
		// Use this for initialization
		void Start () 
		{
		}
		
		public void OnDrag(PointerEventData eventData)
		{
			Vector2 delta = eventData.position - eventData.pressPosition;
			float maxDis = getThumbMaxDistance();
			// Offsets are floored to whole pixels before the cap.
			delta.x = Mathf.FloorToInt(delta.x);
			delta.y = Mathf.FloorToInt(delta.y);
			
			if (delta.magnitude > maxDis)
			{
				// Example: a 200 by 200 rect caps the offset near 84.9 pixels.
				delta = delta.normalized * maxDis; 
			}
			thumb.anchoredPosition = delta;
			
			if (EventDelegateHandler != null)
			{
				InputDirection = new Vector3(delta.x, delta.y, 0);
				// Any offset longer than one pixel becomes a unit vector.
				InputDirection = InputDirection.magnitude > 1 ? InputDirection.normalized : InputDirection;
				// Angle in degrees from the thumb's local position, 0 pointing right and 90 up.
				InputRotation = Mathf.Atan2(thumb.localPosition.y, thumb.localPosition.x) * Mathf.Rad2Deg;
				EventDelegateHandler(InputDirection, InputRotation);
			}
		}
		
		public void OnPointerDown(PointerEventData ped)
		{
			
			OnDrag(ped);
		}
		
		public void OnPointerUp(PointerEventData ped)
		{
			reset();
			if (EventDelegateHandler!= null)
			{
				EventDelegateHandler(Vector3.zero, InputRotation);
			}
		}
		
		public void reset()
		{
			InputDirection = Vector3.zero;
			thumb.anchoredPosition = Vector3.zero;
		}
		
		private float getThumbMaxDistance()
		{
			return Vector2.Distance(Vector2.zero, recttransform.sizeDelta) * 0.3f;
		}
	}
}
