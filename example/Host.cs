// The host: the Unity player's part for the game, and no more. It lays out in code what the scene
// and its prefabs hold, plays frames of 0.02 s and reads typed lines from standard input until
// Application.Quit or their end (see README.md).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using miritra.doll;

public static class Host
{
	public const float FrameTime = 0.02f;

	private static Vector2 _pressPosition;

	public static void Main()
	{
		build();
		string line;
		while (!Application.isQuit && (line = Console.ReadLine()) != null)
		{
			Console.Write(run(line));
		}
		// The end of input closes the game.
		if (!Application.isQuit)
		{
			Application.Quit();
		}
	}

	/// <summary>
	/// The scene: the canvas with PanelsReference and the panel prefabs, the main camera with
	/// PersonersManager and the round's prefabs. Prefabs sit under an inactive holder, so they never
	/// run. Ends with the first frame, which opens the first panel.
	/// </summary>
	public static void build()
	{
		GameObject prefabs = new GameObject("Prefabs");
		prefabs.SetActive(false);
		List<Sprite> dolls = Enumerable.Range(0, 5).Select(i => new Sprite("doll" + i, 100, 100)).ToList();

		PanelsReference panels = new GameObject("Canvas").AddComponent<PanelsReference>();

		FirstPanel first = make("FirstPanel", prefabs).AddComponent<FirstPanel>();
		first.nameInputField = make("nameInputField", first.gameObject);
		first.nameInputField.AddComponent<InputField>();
		fill(first);
		panels.firstPanel = first.gameObject;

		HelpPanel help = make("HelpPanel", prefabs).AddComponent<HelpPanel>();
		help.doll1 = label("doll1", help.gameObject, -300);
		help.doll2 = label("doll2", help.gameObject, 250);
		fill(help);
		help.clip1.transform.SetParent(help.doll1.transform);
		help.clip1.transform.localPosition = new Vector3(50, 0, 0);
		help.clip2.transform.SetParent(help.doll2.transform);
		help.clip2.transform.localPosition = new Vector3(-50, 0, 0);
		for (int i = 0; i < 4; i++)
		{
			help.blueGemStones.Add(label("blueGemStone", help.gameObject, -200 + 100 * i));
			help.partcles.Add(make("partcle", help.gameObject));
		}
		for (int i = 0; i < 3; i++)
		{
			help.redGemStones.Add(label("redGemStone", help.gameObject, 60 + 40 * i, 60));
		}
		panels.helpPanel = help.gameObject;

		GamePanel game = make("GamePanel", prefabs).AddComponent<GamePanel>();
		game.gameObject.tag = "GamePanel";
		game.joyStick = make("joyStick", game.gameObject, -300, -200);
		((RectTransform)game.joyStick.transform).sizeDelta = new Vector2(200, 200);
		make("thumb", game.joyStick).AddComponent<Image>();
		game.joyStick.AddComponent<VJoyStick>();
		game.shootButton = make("shootButton", game.gameObject, 300, -200);
		game.shootButton.AddComponent<Image>();
		game.shootButton.AddComponent<VButton>();
		game.speedupButton = make("speedupButton", game.gameObject, 200, -200);
		game.speedupButton.AddComponent<Image>();
		game.speedupButton.AddComponent<VButton>().buttonType = VButton.ButtonType.Long;
		game.progressBar = make("progressBar", game.gameObject);
		game.progressBar.AddComponent<Image>();
		fill(game.progressBar.AddComponent<VProgressBar>());
		fill(game);
		panels.gamePanel = game.gameObject;

		MainPanel main = make("MainPanel", prefabs).AddComponent<MainPanel>();
		main.gameObject.tag = "MainPanel";
		main.goldLabel = make("goldLabel", main.gameObject, -300, 250).AddComponent<Text>();
		main.goldLabel.gameObject.AddComponent<MagicText>().label = main.goldLabel;
		main.goldMoving = make("GoldMoving", prefabs);
		main.goldMoving.AddComponent<GoldMoving>();
		SkinsPanel skins = make("SkinsPanel", main.gameObject).AddComponent<SkinsPanel>();
		skins.gameObject.SetActive(false);
		skins.goldLabel = main.goldLabel;
		skins.dollSpriteList = dolls;
		Cell cell = make("Cell", prefabs).AddComponent<Cell>();
		cell.dollImage = make("dollImage", cell.gameObject);
		cell.dollImage.AddComponent<Image>();
		cell.dollSpriteList = dolls;
		fill(cell);
		cell.killUnlockText.GetComponent<Text>().text = "Unlocked by kills";
		skins.cell = cell.gameObject;
		fill(skins);
		main.skinsPanel = skins.gameObject;
		panels.mainPanel = main.gameObject;

		ExitPanel exit = make("ExitPanel", prefabs).AddComponent<ExitPanel>();
		fill(exit);
		exit.tip.text = "Press Escape again to quit";
		panels.exitPanel = exit.gameObject;

		GameObject camera = new GameObject("MainCamera") { tag = "MainCamera" };
		PersonersManager manager = camera.AddComponent<PersonersManager>();
		manager.personer = make("Personer", prefabs);
		manager.personer.AddComponent<Image>();
		manager.personer.AddComponent<Personer>();
		manager.gemStone = make("GemStone", prefabs);
		manager.gemStone.AddComponent<Image>();
		manager.bafflePanel = make("BafflePanel", prefabs);
		manager.bafflePanel.AddComponent<BafflePanel>();
		CongratulationsPanel congratulations = make("CongratulationsPanel", prefabs).AddComponent<CongratulationsPanel>();
		fill(congratulations);
		congratulations.doubleGetButton.transform.SetParent(congratulations.doubleChoose.transform);
		manager.congratulationsPanel = congratulations.gameObject;
		manager.dollSpriteList = dolls;

		Engine.frame(FrameTime);
	}

	private static GameObject make(string name, GameObject parent, float x = 0, float y = 0)
	{
		GameObject obj = new GameObject(name);
		obj.transform.SetParent(parent.transform);
		obj.transform.localPosition = new Vector3(x, y, 0);
		return obj;
	}

	/// <summary>An object with a Text, which show prints while it is active.</summary>
	private static GameObject label(string name, GameObject parent, float x = 0, float y = 0)
	{
		return make(name, parent, x, y).AddComponent<Text>().gameObject;
	}

	/// <summary>
	/// Gives each public Text, Image and GameObject field still empty a child named after it; a
	/// GameObject child gets a Text, as a button with its label.
	/// </summary>
	private static void fill(MonoBehaviour script)
	{
		foreach (FieldInfo f in script.GetType().GetFields().Where(f => f.GetValue(script) == null))
		{
			if (f.FieldType == typeof(Text) || f.FieldType == typeof(GameObject))
			{
				GameObject obj = label(f.Name, script.gameObject);
				f.SetValue(script, f.FieldType == typeof(Text) ? obj.GetComponent<Text>() : obj);
			}
			else if (f.FieldType == typeof(Image))
			{
				f.SetValue(script, make(f.Name, script.gameObject).AddComponent<Image>());
			}
		}
	}

	/// <summary>
	/// One typed line; all but wait and show then play one frame. Returns what it prints.
	/// </summary>
	public static string run(string line)
	{
		string[] words = line.Trim().Split(' ', 2);
		switch (words[0])
		{
			case "wait":
				for (int i = 0; i < Math.Round(float.Parse(words[1]) / FrameTime) && !Application.isQuit; i++)
				{
					Engine.frame(FrameTime);
				}
				return string.Empty;
			case "show":
				return show();
			case "key":
				Input.press(Enum.Parse<KeyCode>(words[1], true));
				break;
			case "tap":
				Match m = Regex.Match(words[1], @"^(\w+)(?:\[(\d+)\])?\.(\w+) ?(.*)$");
				MonoBehaviour target = behaviours().Where(b => b.GetType().Name == m.Groups[1].Value).ElementAt(m.Groups[2].Success ? int.Parse(m.Groups[2].Value) : 0);
				MethodInfo method = target.GetType().GetMethod(m.Groups[3].Value);
				method.Invoke(target, method.GetParameters().Length == 0 ? null : new object[] { m.Groups[4].Value });
				break;
			case "down":
			case "drag":
			case "up":
				pointer(words[0], words[1].Split(' '));
				break;
			default:
				return "unknown line: " + line + "\n";
		}
		Engine.frame(FrameTime);
		return string.Empty;
	}

	/// <summary>A finger on the object named args[0], at x args[1] and y args[2].</summary>
	private static void pointer(string kind, string[] args)
	{
		PointerEventData data = new PointerEventData { position = new Vector2(float.Parse(args[1]), float.Parse(args[2])) };
		if (kind == "down")
		{
			_pressPosition = data.position;
		}
		data.pressPosition = _pressPosition;
		foreach (Component c in Engine.objects.First(o => o.name == args[0] && o.activeInHierarchy).GetComponents<Component>())
		{
			if (kind == "down" && c is IPointerDownHandler down) down.OnPointerDown(data);
			if (kind == "drag" && c is IDragHandler drag) drag.OnDrag(data);
			if (kind == "up" && c is IPointerUpHandler up) up.OnPointerUp(data);
		}
	}

	/// <summary>The open panels, then each active Text and InputField as name: text.</summary>
	private static string show()
	{
		StringBuilder text = new StringBuilder("panels:");
		foreach (MonoBehaviour b in behaviours().Where(b => b.GetType().Name.EndsWith("Panel")))
		{
			text.Append(" " + b.GetType().Name);
		}
		text.AppendLine();
		foreach (MonoBehaviour b in behaviours())
		{
			if (b is Text t) text.AppendLine(t.gameObject.name + ": " + t.text);
			if (b is InputField f) text.AppendLine(f.gameObject.name + ": " + f.text);
		}
		return text.ToString();
	}

	private static IEnumerable<MonoBehaviour> behaviours()
	{
		return Engine.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.GetComponents<MonoBehaviour>());
	}
}
