/*
 * End-of-round reward panel. onLoad turns gems, kills and bonus into gold using the Global
 * conversion rates and shows each line and the total. Start shows the double-reward choice if an
 * ad video is ready, else the single collect button, and Update pulses whichever button is
 * visible. Collect adds the total through MainPanel, while the double option passes the amount to
 * the rewarded video instead. Each choice destroys the panel.
 */
using UnityEngine;
using UnityEngine.UI;

namespace miritra.doll
{
	public class CongratulationsPanel : MonoBehaviour
	{
		public Text scoreInfo0;
		public Text scoreInfo1;
		public Text scoreInfo2;
		public Text killsInfo0;
		public Text killsInfo1;
		public Text killsInfo2;
		public Text bonusInfo0;
		public Text bonusInfo1;
		public Text bonusInfo2;
		public Text totalInfo;
		
		public GameObject bigGetButton;
		
		public GameObject doubleChoose;
		public GameObject doubleGetButton;
		
		
		private GameObject scaleButton;
		
		private bool _isScale;
		
		private bool _isVideoReady;
		
		private int _gold;
		
		void Awake()
		{
			_gold = 0;
			_isScale = false;
		}
		
		// Use this for initialization
		void Start ()
		{
			_isVideoReady = MiritraAd.Instance.isVideoReady();
			
			doubleChoose.SetActive(_isVideoReady);
			bigGetButton.SetActive(!_isVideoReady);
			
			scaleButton = _isVideoReady ? doubleGetButton : bigGetButton;
		}
		
		// Update is called once per frame
		void Update ()
		{
			float scale = 1;
			if (_isScale)
			{
				// Grows 0.2 per second up to 1.1, then shrinks back to 1, so one full pulse takes
				// about a second; the clamp stops overshoot.
				scale = Mathf.Clamp(scaleButton.transform.localScale.x + 0.2f * Time.deltaTime, 1, 1.1f);
				_isScale = scale < 1.1f;
			}
			else
			{
				scale = Mathf.Clamp(scaleButton.transform.localScale.x - 0.2f * Time.deltaTime, 1, 1.1f);
				_isScale = scale <= 1;
			}
			scaleButton.transform.localScale = new Vector3(scale, scale, 1);
		}
		
		public void onLoad(int gem, int kills, int bonus)
		{
			int gemGold = gem * Global.gemConversionRate;
			scoreInfo0.text = "Gem   :" + gem;
			scoreInfo2.text = string.Empty + gemGold;

			// Example: 3 kills at rate 20 give 60 gold.
			int killsGold = kills * Global.personerConversionRate;
			killsInfo0.text = "Kills     :" + kills;
			killsInfo2.text = string.Empty + killsGold;
			
			int bonusGold = bonus * Global.bonusConversionRate;
			bonusInfo0.text = "Bonus :" + bonus;
			bonusInfo2.text = string.Empty + bonusGold;
			
			_gold = gemGold + killsGold + bonusGold;
			totalInfo.text = string.Empty + _gold;
		}
		
		public void onGet1()
		{
			GameObject mainPanel = Util.FindMainPanel();
			if (mainPanel)
			{
				mainPanel.GetComponent<MainPanel>().addGold(_gold, true);
			}
			Destroy(gameObject);
		}
		
		public void onGet2()
		{
			GameObject mainPanel = Util.FindMainPanel();
			if (mainPanel)
			{
				mainPanel.GetComponent<MainPanel>().addGold(_gold, true);
			}
			Destroy(gameObject);
		}
		
		public void onDoubleGet()
		{
			// Gold is not added here; the amount is passed to the ad call.
			MiritraAd.Instance.showRewardVideo(_gold);
			Destroy(gameObject);
		}
	}
}
