/*
 * In-game HUD. onLoad resets the joystick, both buttons and the progress bar, and clears kills,
 * score, rank and a five-row leaderboard. The other methods let callers update those labels and
 * three fill bars.
 */
using UnityEngine;
using UnityEngine.UI;

namespace miritra.doll
{
	public class GamePanel : MonoBehaviour
	{
		public Text killsLabel;
		public Text scoreLabel;
		public Text rankLabel;
		
		public Text rank1NameLabel;
		public Text rank2NameLabel;
		public Text rank3NameLabel;
		public Text rank4NameLabel;
		public Text rank5NameLabel;
		
		public Text rank1Label;
		public Text rank2Label;
		public Text rank3Label;
		public Text rank4Label;
		public Text rank5Label;
		
	
		public GameObject joyStick;
		public GameObject shootButton;
		public GameObject speedupButton;
		public GameObject progressBar;
		
		public Image blood1;
		public Image blood2;
		public Image blood3;
		
		// Use this for initialization
		void Start () 
		{
		}
		
		// Update is called once per frame
		void Update () 
		{
		}
		
		public void onLoad()
		{
			joyStick.GetComponent<VJoyStick>().reset();
			shootButton.GetComponent<VButton>().reset();
			speedupButton.GetComponent<VButton>().reset();
			// 1.0 is a full bar in normal state; VProgressBar treats negative values as speedup.
			progressBar.GetComponent<VProgressBar>().onMessageRecive(1.0f);
			
			killsLabel.text = "0";
			scoreLabel.text = "0";
			// Rank starts at 20 before any scores arrive.
			rankLabel.text = "20";
			// Placeholder rows until real data arrives through onRankAll.
			onRankAll(1, "    ----", 0);
			onRankAll(2, "    ----", 0);
			onRankAll(3, "    ----", 0);
			onRankAll(4, "    ----", 0);
			onRankAll(5, "    ----", 0);
			// All three bars start full.
			onLoadBloods(1, 1, 1);
		}
		
		public void onLoadBloods(float percentage1, float percentage2, float percentage3)
		{
			// Abs then clamp: -0.4 fills 40% and 1.5 fills 100%.
			blood1.fillAmount = Mathf.Clamp(Mathf.Abs(percentage1), 0 , 1);
			blood2.fillAmount = Mathf.Clamp(Mathf.Abs(percentage2), 0 , 1);
			blood3.fillAmount = Mathf.Clamp(Mathf.Abs(percentage3), 0 , 1);
		}
		
		public void onKillsLabel(int kills)
		{
			killsLabel.text = string.Empty + kills.ToString();
		}
		
		public void onScoreLabel(int score)
		{
			scoreLabel.text = string.Empty + score.ToString();
		}
		
		public void onRankLabel(int rank)
		{
			rankLabel.text = string.Empty + rank.ToString();
		}
		
		/// <summary>
		/// Only ranks 1 to 5 have labels; the switch ignores any other rank.
		/// </summary>
		public void onRankAll(int rank, string name, int score)
		{
			switch (rank)
			{
				case 1: 
				// The number prefix is added here, so callers pass only the name.
				rank1NameLabel.text = "1. " + name;
				rank1Label.text = string.Empty + score;
				break;
				
				case 2: 
				rank2NameLabel.text = "2. " + name;
				rank2Label.text = string.Empty + score;
				break;
				
				case 3: 
				rank3NameLabel.text = "3. " + name;
				rank3Label.text = string.Empty + score;
				break;
				
				case 4: 
				rank4NameLabel.text = "4. " + name;
				rank4Label.text = string.Empty + score;
				break;
				
				case 5: 
				rank5NameLabel.text = "5. " + name;
				rank5Label.text = string.Empty + score;
				break;
			}
		}
	}
}
