using UnityEngine;

namespace miritra.doll
{
	/// <summary>
	/// Sits on the canvas and opens one panel at a time from its prefabs, and handles Escape.
	/// </summary>
	public class PanelsReference : MonoBehaviour
	{
		public static PanelsReference Instance;
		
		public bool ClickEscape;
		
		public GameObject firstPanel;
		public GameObject helpPanel;
		public GameObject gamePanel;
		public GameObject mainPanel;
		public GameObject exitPanel;
		
		private GameObject _panel;
		
		void Awake()
		{
			Instance = this;
			ClickEscape = false;
		}
		
		/// <summary>
		/// The rule of HelpPanel.onCloseButton: a stored "First" of 0, or none, opens the first-run
		/// panel.
		/// </summary>
		void Start()
		{
			if (PlayerPreference.GetInt("First", 0) == 0)
			{
				openFirstPanel();
			}
			else
			{
				openMainPanel();
			}
		}
		
		/// <summary>
		/// The first Escape shows the exit tip, which clears ClickEscape when it fades; Escape while
		/// the tip shows quits.
		/// </summary>
		void Update()
		{
			if (Input.GetKeyDown(KeyCode.Escape))
			{
				if (ClickEscape)
				{
					Application.Quit();
				}
				else
				{
					ClickEscape = true;
					Instantiate(exitPanel, transform);
				}
			}
		}
		
		private GameObject open(GameObject prefab)
		{
			if (_panel)
			{
				Destroy(_panel);
			}
			_panel = Instantiate(prefab, transform);
			return _panel;
		}
		
		public void openFirstPanel()
		{
			open(firstPanel);
		}
		
		/// <summary>
		/// reset() sets the demo's gems, grabbers and sparkles to their start.
		/// </summary>
		public void openHelpPanel()
		{
			open(helpPanel).GetComponent<HelpPanel>().reset();
		}
		
		public void openGamePanel()
		{
			open(gamePanel).GetComponent<GamePanel>().onLoad();
		}
		
		public void openMainPanel()
		{
			open(mainPanel);
		}
	}
}
