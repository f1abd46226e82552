/*
 * Fades a tip text and its background toward transparent, then clears PanelsReference's escape
 * flag and destroys itself once background alpha reaches 0.6.
 */
using UnityEngine;
using UnityEngine.UI;

namespace miritra.doll
{
	public class ExitPanel : MonoBehaviour 
	{
		public Image tipImage;
		public Text tip;
		
		private Color _imageColor;
		private Color _textColor;
		
		void Awake()
		{
			_imageColor = tipImage.color;
			_textColor = tip.color;
		}
		
		// Update is called once per frame
		void Update () 
		{
			// Lerping by a quarter of deltaTime slows as alpha drops, so the 0.6 threshold is what
			// ends the fade.
			tip.color = Color.Lerp(tip.color, new Color(_textColor.r, _textColor.g, _textColor.b, 0), Time.deltaTime * 0.25f);
			//文字渐渐褪去
			tipImage.color = Color.Lerp(tipImage.color, new Color(_imageColor.r, _imageColor.g, _imageColor.b, 0), Time.deltaTime * 0.25f);
			//背景渐渐褪去
			if (tipImage.color.a <= 0.6f)
			{
				if (PanelsReference.Instance)
				{
					PanelsReference.Instance.ClickEscape = false ;
				}
				
				Destroy(gameObject);
			}
		}
	}
}
