/*
 * First-run screen: pulses the play button and saves the typed player name. Play writes the
 * starting save values, opens the game panel and calls generatePersoner.
 */
using UnityEngine;
using UnityEngine.UI;

namespace miritra.doll
{
	public class FirstPanel : MonoBehaviour
	{
		public GameObject nameInputField;
		public GameObject playButton;
		
		private bool _isScale;
		
		void Awake()
		{
			_isScale = false;
		}
		
		void Start()
		{
		}
	
		void Update ()
		{
			float scale = 1;
			if (_isScale)
			{
				// Scale bounces between 1 and 1.1 at 0.2 per second, like the reward panel's
				// button.
				scale = Mathf.Clamp(playButton.transform.localScale.x + 0.2f * Time.deltaTime, 1, 1.1f);
				_isScale = scale < 1.1f;
			}
			else
			{
				scale = Mathf.Clamp(playButton.transform.localScale.x - 0.2f * Time.deltaTime, 1, 1.1f);
				_isScale = scale <= 1;
			}
			playButton.transform.localScale = new Vector3(scale, scale, 1);
		}
		
		public void onPlay()
		{	
			// Starting state: 100 gold, skin 0 equipped and only skin 0 in UnlockSkin, which
			// Cell's unlock checks read.
			PlayerPreference.SetInt("First", 1);
			PlayerPreference.SetInt("Gold", 100);
			PlayerPreference.SetInt("Skin", 0);
			PlayerPreference.SetString("UnlockSkin", "0");
			PlayerPreference.Save();
			
			PanelsReference.Instance.openGamePanel();
			Util.FindMainCamera().GetComponent<PersonersManager>().generatePersoner(false);
		}
		
		public void onChangeInput(string text)
		{
			Debug.LogFormat("onChangeInput : {0}", text);
			nameInputField.GetComponent<InputField>().text = text;
		}
		
		public void onEndInput(string text)
		{
			nameInputField.GetComponent<InputField>().text = text;
			PlayerPreference.SetString("PlayerName", text);
			PlayerPreference.Save();
		}
		
		public void onHelp()
		{
			PanelsReference.Instance.openHelpPanel();
		}
	}
}
