/*
 * Touch button with two modes. Single buttons only report a press through onDownValue: 1 when
 * idle, 0 otherwise. Long buttons switch to the pressed look on touch, fire onPressedValue(true)
 * every frame while held and send false on release. The pressing pointer's id is kept so only its
 * release counts, and Disabled blocks input until SetDisabled(false) or reset.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace miritra.doll
{
	public class VButton : MonoBehaviour , IPointerEnterHandler, IPointerDownHandler, IPointerUpHandler, IPointerExitHandler
	{
		public enum ButtonType
		{
			Single,
			Long
		}
		public enum ButtonState
		{
			Idel,
			Down,
			Pressed,
			Up,
			Disabled
		}
		
		#region For User
		[System.Serializable]
		public class OnDownHandler : UnityEvent { }
		[SerializeField]
		public OnDownHandler onDown;
		
		[System.Serializable]
		public class OnDownValueHandler : UnityEvent<int> { }
		[SerializeField]
		public OnDownValueHandler onDownValue;
		
		[System.Serializable]
		public class OnPressedHandler : UnityEvent { }
		[SerializeField]
		public OnPressedHandler onPressed;
		
		[System.Serializable]
		public class OnPressedValueandler : UnityEvent<bool> { }
		[SerializeField]
		public OnPressedValueandler onPressedValue;
		
		[System.Serializable]
		public class OnUPHandler : UnityEvent { }
		[SerializeField]
		public OnUPHandler onUp;
		#endregion
		
		
		
		/// <summary>
		/// isOnTouch stops a second pointer from starting a new press; isOnPress drives the
		/// per-frame held event.
		/// </summary>
		private bool isOnTouch;
		private bool isOnPress;
		private int pointId;
		
		[SerializeField]
		public Sprite normalSprite;
		[SerializeField]
		public Sprite pressedSprite;
		private Image buttonImage;
		[SerializeField]
		public Color normalColor = Color.white;
		[SerializeField]
		public Color pressedColor = Color.gray;
		
		private ButtonState _buttonState;
		/// <summary>
		/// The setter repaints only on a change; internal code sets the field and calls setState
		/// directly.
		/// </summary>
		public ButtonState buttonState
		{
			get
			{
				return _buttonState;
			}
			set
			{
				if (value != _buttonState)
				{
					_buttonState = value;
					setState();
				}
			}
		}
		
		
		[SerializeField]
		public ButtonType buttonType;
		
		void Awake()
		{
			_buttonState = ButtonState.Idel;
			
			isOnTouch = false;
			isOnPress = false;
			
			buttonImage = GetComponent<Image>();
		}
		// Use this for initialization
		void Start () 
		{
			
		}
		
		// Update is called once per frame
		void Update ()
		{
			// Single buttons never repeat, so only Long ones run the hold logic each frame.
			if (buttonType != ButtonType.Single)
			{
				updateButton();
			}
		}
		
		public void setState()
		{
			switch(_buttonState)
			{
			case ButtonState.Idel:
				buttonImage.sprite = normalSprite;
				buttonImage.color = normalColor;
				break;
				
			case ButtonState.Down:
				buttonImage.sprite = pressedSprite;
				buttonImage.color = pressedColor;
				break;
				
			case ButtonState.Pressed:
				buttonImage.sprite = pressedSprite;
				buttonImage.color = pressedColor;
				break;
				
			case ButtonState.Up:
				buttonImage.sprite = normalSprite;
				buttonImage.color = normalColor;
				break;
				
			case ButtonState.Disabled:
				buttonImage.sprite = normalSprite;
				buttonImage.color = Color.gray;
				break;
				
			default:
				break;
			}
			
			// Long buttons resize to the sprite's native size on each state change.
			if (buttonType == ButtonType.Long)
			{
				buttonImage.SetNativeSize();
			}
		}
		
		private void updateButton()
		{
			// Down lasts one step: it is promoted to Pressed, which looks the same, and the held
			// event starts.
			if (_buttonState == ButtonState.Down)
			{
				isOnPress = true;
				_buttonState = ButtonState.Pressed;
			}
			
			if(isOnPress)
			{
				onPressedValue.Invoke(true);
			}
		}
		
		#region MY PHONE STYPE
		public void OnPointerDown(PointerEventData eventData)
		{
			if (!isOnTouch)
			{
				if (_buttonState == ButtonState.Disabled) return;
				
				pointId = eventData.pointerId;
				isOnTouch = true;
				isOnPress = false;
				
				if (buttonType == ButtonType.Single)
				{
					// Single buttons report the state at press time and do not change their own
					// state here.
					onDownValue.Invoke(_buttonState == ButtonState.Idel ? 1 : 0);
				}
				else
				{
					_buttonState = ButtonState.Down;
					setState();
					
					// Calling updateButton at once fires the first held event in the same frame as
					// the press.
					updateButton();
				}
			}
		}
		
		public void OnPointerUp(PointerEventData eventData)
		{
			if (pointId == eventData.pointerId)
			{
				if (_buttonState == ButtonState.Disabled) 
					return;
				
				isOnPress = false;
				isOnTouch = false;
				// Single buttons only clear the touch flags and send no release event.
				if (buttonType == ButtonType.Single) 
				{
					return;
				}
				
				_buttonState = ButtonState.Up;
			
				onPressedValue.Invoke(false);
				
				setState();
			}
		}
		
		public void OnPointerEnter(PointerEventData eventData)
		{
		}
		
		public void OnPointerExit(PointerEventData eventData)
		{
		}
		#endregion
		
		
		public void SetDisabled(bool isDisabled)
		{
			if (isDisabled)
			{
				// Disabling first sends a release, so listeners stop treating the button as held.
				onPressedValue.Invoke(false);
				isOnTouch = false;
				isOnPress = false;
				_buttonState = ButtonState.Disabled;
			}
			else
			{
				_buttonState = ButtonState.Idel;
			}
			setState();
		}
		
		public void reset()
		{
			isOnPress = false;
			isOnTouch = false;
			_buttonState = ButtonState.Up;
			setState();
		}
		
		public void onMessageRecive(string obj)
		{
			// A disabled button ignores every message, so only SetDisabled(false) or reset brings
			// it back.
			if (_buttonState == ButtonState.Disabled) return;
			
			if(obj.Equals("speedupDisabled"))
			{
				if (_buttonState != ButtonState.Disabled)
				{
					SetDisabled(true);
				}
			}
			else if(obj.Equals("shooting"))
			{
				_buttonState = ButtonState.Down;
				setState();
			}
			else if(obj.Equals("shootIdle"))
			{
				_buttonState = ButtonState.Idel;
				setState();
			}
		}
	}
}
