/*
 * Progress bar whose input sign picks its mode: the clamped absolute value sets the fill, and a
 * negative value swaps in the spark background.
 */
using UnityEngine;
using UnityEngine.UI;

namespace miritra.doll
{
	public class VProgressBar : MonoBehaviour
	{
		public enum ProgressState
		{
			Normal,
			Speedup
		}
		
		private ProgressState _progressState;
		
		[SerializeField]
		public Image bar;
		[SerializeField]
		public Sprite normalBackGround;
		[SerializeField]
		public Sprite sparkBackGround;
		private Image _barBackGround;
		
		
		void Awake()
		{
			_progressState = ProgressState.Normal;
			
			_barBackGround = gameObject.GetComponent<Image>();
		}
		// Use this for initialization
		void Start () 
		{
			
		}
		
		// Update is called once per frame
		void Update () 
		{
			
		}
		
		private void setState(ProgressState state)
		{
			// Only a real mode change swaps the sprite and resizes it natively.
			if (_progressState == state) return;
			
			_progressState = state;
			_barBackGround.sprite = _progressState == ProgressState.Normal ? normalBackGround : sparkBackGround;
			_barBackGround.SetNativeSize();
		}
		
		public void onMessageRecive(float percentage)
		{
			bar.fillAmount = Mathf.Clamp(Mathf.Abs(percentage), 0 , 1);
			// Example: -0.3 shows 30% on the spark background; 0.3 shows 30% on the normal one.
			setState(percentage < 0 ? ProgressState.Speedup : ProgressState.Normal);
		}
	}
}
