/*
 * Counts a label up from one number to another in steps roughly every 0.1 seconds; onLoad stops
 * any running count first.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

namespace miritra.doll
{
	public class MagicText : MonoBehaviour 
	{
		public Text label;
		
		public void onLoad(int ori, int ne)
		{
			StopAllCoroutines();
			StartCoroutine(magic(ori, ne));
		}
		
		private IEnumerator magic(int ori, int ne)
		{
			int start = ori;
			// Example: 0 to 50 steps by 5; a gap under 10 steps by 1.
			int step = (ne - ori) < 10 ? 1 : (ne - ori) / 10;
			
			while (start <= ne)
			{
				float elapsedTime = 0;
				
				while (elapsedTime <= 0.1f) {
					// Unscaled time keeps the count moving when timeScale is zero.
					elapsedTime += Time.unscaledDeltaTime;
					yield return null;
				}
				
				start = Mathf.Min(start + step, ne);	
				label.text = string.Empty + start;
				yield return null;
			}
		}
	}
}
