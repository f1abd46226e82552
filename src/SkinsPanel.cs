using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace miritra.doll
{
	/// <summary>
	/// The skin shop: a Cell per skin id, a preview of the skin last viewed and the stored gold.
	/// </summary>
	public class SkinsPanel : MonoBehaviour
	{
		/// <summary>
		/// Price in gold per skin id. Skin 0 is free; a negative price is unlocked by kills, not gold.
		/// </summary>
		public static Dictionary<int, int> prices = new Dictionary<int, int>()
		{
			{ 0, 0 },
			{ 1, 50 },
			{ 2, 100 },
			{ 3, 200 },
			{ 4, -1 }
		};
		
		public GameObject cell;
		public GameObject content;
		public Image dollImage;
		public Text goldLabel;
		public List<Sprite> dollSpriteList;
		
		private Dictionary<int, Cell> _cells;
		
		public static int getPrice(int id)
		{
			return prices.ContainsKey(id) ? prices[id] : 0;
		}
		
		/// <summary>
		/// Owned skins are the ids in the stored comma-separated "UnlockSkin".
		/// </summary>
		public static bool isUnlock(int id)
		{
			return PlayerPreference.GetString("UnlockSkin", string.Empty).Split(',').Contains(id.ToString());
		}
		
		void Start()
		{
			_cells = new Dictionary<int, Cell>();
			foreach (int id in prices.Keys)
			{
				Cell c = Instantiate(cell, content.transform).GetComponent<Cell>();
				c.EventDelegateHandler = onCellEvent;
				c.onLoad(id);
				_cells[id] = c;
			}
		}
		
		/// <summary>
		/// "view" previews the skin and resets the other cells, so only the equipped one shows
		/// equipped; "gold" shows the stored gold.
		/// </summary>
		private void onCellEvent(string type, int id)
		{
			if (type == "view")
			{
				dollImage.sprite = dollSpriteList[id % dollSpriteList.Count];
				foreach (KeyValuePair<int, Cell> pair in _cells)
				{
					if (pair.Key != id)
					{
						pair.Value.onReset(getPrice(pair.Key));
					}
				}
			}
			else if (type == "gold")
			{
				goldLabel.text = string.Empty + PlayerPreference.GetInt("Gold", 0);
			}
		}
	}
}
