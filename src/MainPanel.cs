using UnityEngine;
using UnityEngine.UI;

namespace miritra.doll
{
	/// <summary>
	/// The panel between rounds: the stored gold, play, help and the skin shop.
	/// </summary>
	public class MainPanel : MonoBehaviour
	{
		public Text goldLabel;
		public GameObject goldMoving;
		public GameObject skinsPanel;
		
		void Awake()
		{
			goldLabel.text = string.Empty + PlayerPreference.GetInt("Gold", 0);
		}
		
		/// <summary>
		/// Adds to the stored gold and saves it. Animated, the label counts up from the old sum and
		/// a coin flies to the label.
		/// </summary>
		public void addGold(int gold, bool animate)
		{
			int ori = PlayerPreference.GetInt("Gold", 0);
			PlayerPreference.SetInt("Gold", ori + gold);
			PlayerPreference.Save();
			
			if (animate)
			{
				goldLabel.GetComponent<MagicText>().onLoad(ori, ori + gold);
				Instantiate(goldMoving, transform).GetComponent<GoldMoving>().onLoad(goldLabel.transform.position);
			}
			else
			{
				goldLabel.text = string.Empty + (ori + gold);
			}
		}
		
		/// <summary>
		/// Starts a round as FirstPanel.onPlay does, leaving the profile as it is.
		/// </summary>
		public void onPlay()
		{
			PanelsReference.Instance.openGamePanel();
			Util.FindMainCamera().GetComponent<PersonersManager>().generatePersoner(false);
		}
		
		public void onHelp()
		{
			PanelsReference.Instance.openHelpPanel();
		}
		
		public void onSkins()
		{
			skinsPanel.SetActive(!skinsPanel.activeSelf);
		}
	}
}
