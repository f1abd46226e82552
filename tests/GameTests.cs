/*
 * Drives the game through the host's typed lines (taps on panel handlers, pointer downs, drags and
 * ups on named buttons, waits in seconds, keys, and show, which prints the open panels and the
 * labels) and checks the stored prefs, the live components and the printed text. The constructor
 * brings the static scene, the prefs, the ad flag and Random back to one starting state, so each
 * test starts alike. Tests that need a round start one from the first-run panel or, after storing
 * a profile, from the main panel.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using miritra.doll;
using UnityEngine;
using Xunit;

// The stand-in's scene is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each job through the scene that example/ lays out, driven by the host's typed lines.
/// </summary>
public class GameTests
{
	public GameTests()
	{
		Engine.reset();
		// Reset drops the loaded prefs, so this reloads PlayerPrefs.txt, which an earlier test's
		// quit may have saved, and empties it in memory; the file itself stays until the next
		// Save.
		PlayerPrefs.DeleteAll();
		MiritraAd.Instance.videoReady = false;
		// A fixed seed makes the random draws repeat from run to run.
		UnityEngine.Random.InitState(7);
	}

	private static string play(params string[] lines)
	{
		// Runs the lines in order and joins what each returns, so a trailing show reports the
		// state left by the lines before it.
		return string.Concat(lines.Select(Host.run));
	}

	private static List<T> all<T>()
	{
		// Only active objects count, so a panel that has been hidden drops out of these lists.
		return Engine.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.GetComponents<T>()).ToList();
	}

	private static List<Personer> dolls()
	{
		// The tests take the first doll of the first active manager as the player's, as the name
		// check in the first-run test shows.
		return all<PersonersManager>()[0].personers;
	}

	private static Personer startRound()
	{
		// With no profile stored, the build opens the first-run panel, whose play starts the
		// round.
		Host.build();
		play("tap FirstPanel.onPlay");
		return dolls()[0];
	}

	private static void profile(int gold)
	{
		// First set to 1 makes the build open the main panel; UnlockSkin "0" owns skin 0 alone.
		PlayerPrefs.SetInt("First", 1);
		PlayerPrefs.SetInt("Gold", gold);
		PlayerPrefs.SetString("UnlockSkin", "0");
	}

	[Fact]
	public void startOpensTheFirstRunPanelUntilFirstIsStored()
	{
		Host.build();
		// With no First stored the default is the first-run panel.
		Assert.StartsWith("panels: FirstPanel\n", play("show"));
		foreach (int first in new[] { 0, 1 })
		{
			Engine.reset();
			PlayerPrefs.DeleteAll();
			PlayerPrefs.SetInt("First", first);
			Host.build();
			Assert.StartsWith(first == 0 ? "panels: FirstPanel\n" : "panels: MainPanel\n", play("show"));
		}
	}

	[Fact]
	public void firstRunEchoesTheNameAndPlayStoresTheProfileAndStartsARound()
	{
		Host.build();
		// Typing only echoes into the field; the name is not stored until the end of input and
		// play.
		Assert.Contains("nameInputField: Bo\n", play("tap FirstPanel.onChangeInput Bo", "show"));
		Assert.Equal("none", PlayerPrefs.GetString("PlayerName", "none"));
		play("tap FirstPanel.onEndInput Bob", "tap FirstPanel.onPlay");
		// Play stores the name, First 1, 100 gold, skin 0 and skin 0 as the only one unlocked.
		Assert.Equal("Bob 1 100 0 0", string.Join(" ", PlayerPrefs.GetString("PlayerName", ""), PlayerPrefs.GetInt("First", 0), PlayerPrefs.GetInt("Gold", 0), PlayerPrefs.GetInt("Skin", -1), PlayerPrefs.GetString("UnlockSkin", "")));
		Assert.StartsWith("panels: GamePanel\n", play("show"));
		Assert.Equal(20, dolls().Count);
		Assert.Equal("Bob", dolls()[0].personerName);
		// The gem count varies within 400 to 432 from one layout to the next.
		Assert.InRange(all<PersonersManager>()[0].gemStones.Count, 400, 432);
	}

	[Fact]
	public void helpDemoPlaysItsStatesAndLoopsThenClosesByFirst()
	{
		Host.build();
		play("tap FirstPanel.onHelp");
		HelpPanel help = all<HelpPanel>()[0];
		// The help demo's step is private, so it is read by reflection.
		FieldInfo state = typeof(HelpPanel).GetField("_state", BindingFlags.NonPublic | BindingFlags.Instance);
		List<int> states = new List<int> { 0 };
		// At most 1000 waits of 0.02 s (20 s of play), stopping once nine changes of state, ending
		// back at 0, are recorded.
		for (int i = 0; i < 1000 && states.Count < 9; i++)
		{
			play("wait 0.02");
			if ((int)state.GetValue(help) != states.Last()) states.Add((int)state.GetValue(help));
		}
		Assert.Equal(new[] { 0, 1, 2, 3, 4, 5, 6, 7, 0 }, states);
		// A panel that reset() has not touched walks to blue gem 0 too.
		HelpPanel fresh = Object.Instantiate(PanelsReference.Instance.helpPanel, help.transform.parent).GetComponent<HelpPanel>();
		play("wait 1");
		Assert.NotEqual(0, (int)state.GetValue(fresh));
		Object.Destroy(fresh.gameObject);
		// With First still 0, closing help goes back to the first-run panel.
		Assert.StartsWith("panels: FirstPanel\n", play("tap HelpPanel.onCloseButton", "show"));
		PlayerPrefs.SetInt("First", 1);
		// Once First is stored, help opened from the main panel closes to the main panel.
		play("tap FirstPanel.onHelp", "tap HelpPanel.onCloseButton");
		Assert.StartsWith("panels: HelpPanel\n", play("tap MainPanel.onHelp", "show"));
		Assert.StartsWith("panels: MainPanel\n", play("tap HelpPanel.onCloseButton", "show"));
	}

	[Fact]
	public void roundScoresAGemWalkedToAndAKillOfThreeHits()
	{
		Personer player = startRound();
		GamePanel game = all<GamePanel>()[0];
		Vector3 gem = all<PersonersManager>()[0].gemStones[100].transform.position;
		// One unit left of gem 100, so half a second of dragging right walks onto it.
		player.transform.position = new Vector3(gem.x - 1, gem.y, Global.playerZ);
		int gems = player.gems;
		play("down joyStick 0 0", "drag joyStick 40 0", "wait 0.5", "up joyStick 40 0");
		Assert.Equal((gems + 1).ToString(), game.scoreLabel.text);

		// The dolls around shoot back; the player is to outlast them here.
		player.bloods = 100;
		Personer target = dolls()[1];
		target.bloods = 3;
		for (int shot = 1; shot <= 3; shot++)
		{
			// Two units right of the player each time, so the target is in reach for all three
			// shots.
			target.transform.position = player.transform.position + new Vector3(2, 0, 0);
			// A press while the clip is out sends 0 and does not shoot.
			play("down shootButton 0 0", "up shootButton 0 0", "down shootButton 0 0", "up shootButton 0 0");
			Assert.Equal(3 - shot, target.bloods);
			play("wait 0.6");
		}
		// The kill removes the target, yet the list is back at 20 dolls.
		Assert.Equal("1", game.killsLabel.text);
		Assert.DoesNotContain(target, dolls());
		Assert.Equal(20, dolls().Count);
	}

	[Fact]
	public void speedUpDrainsTheEnergyDisablesTheButtonAndRefills()
	{
		Personer player = startRound();
		GamePanel game = all<GamePanel>()[0];
		player.bloods = 100;
		player.transform.position = new Vector3(10, 27, Global.playerZ);
		play("down joyStick 0 0", "drag joyStick 40 0", "down speedupButton 0 0", "wait 1");
		// One frame at moveSpeed, then 51 at quickMoveSpeed.
		Assert.InRange(player.transform.position.x, 14.6f, 14.7f);
		// About a third of the energy goes in the first second of speed-up.
		Assert.InRange(game.progressBar.GetComponent<VProgressBar>().bar.fillAmount, 0.6f, 0.7f);
		VButton speedup = game.speedupButton.GetComponent<VButton>();
		// After 3.1 s of speed-up the energy is out and the button is disabled.
		play("wait 2.1");
		// Only SetDisabled(false) brings a disabled button back, not a shot's messages.
		speedup.onMessageRecive("shooting");
		speedup.onMessageRecive("shootIdle");
		Assert.Equal(VButton.ButtonState.Disabled, speedup.buttonState);
		play("up speedupButton 0 0", "up joyStick 0 0", "wait 9.5");
		// Released, the button stays disabled through 9.5 s of refill and is back to idle by 10.1
		// s.
		Assert.Equal(VButton.ButtonState.Disabled, speedup.buttonState);
		play("wait 0.6");
		Assert.Equal(VButton.ButtonState.Idel, speedup.buttonState);
	}

	[Fact]
	public void shotHitsOnlyTheNearestDollOnItsLineWithinReach()
	{
		startRound();
		// Dragging right and letting go leaves the player facing along the positive x axis.
		play("down joyStick 0 0", "drag joyStick 40 0", "up joyStick 40 0");
		List<Personer> d = dolls().ToList();
		// None dies between the shots; the two placed beside the player have three bloods.
		void place(float x1, float y1, float x2, float y2)
		{
			foreach (Personer p in d)
			{
				// All other dolls are parked far away at (70, 50) so they cannot be hit.
				p.transform.position = new Vector3(70, 50, Global.playerZ);
				p.bloods = 100;
			}
			d[0].transform.position = new Vector3(10, 10, Global.playerZ);
			d[1].transform.position = new Vector3(x1, y1, Global.playerZ);
			d[2].transform.position = new Vector3(x2, y2, Global.playerZ);
			d[1].bloods = d[2].bloods = 3;
		}
		// The button itself, so that no frame lets the computer dolls shoot too.
		VButton button = all<GamePanel>()[0].shootButton.GetComponent<VButton>();
		UnityEngine.EventSystems.PointerEventData finger = new UnityEngine.EventSystems.PointerEventData();
		// Doll 1 is 4.6 units ahead on the line, beyond reach, and doll 2 is 0.8 off the line, so
		// neither is hit.
		place(14.6f, 10, 12, 10.8f);
		button.OnPointerDown(finger);
		button.OnPointerUp(finger);
		Assert.Equal(new[] { 3, 3 }, d.Skip(1).Take(2).Select(p => p.bloods));
		play("wait 0.6");
		// Both are in reach and near the line, 0.3 off and on it; only doll 2, two units from the
		// player against three, loses a blood.
		place(13, 10.3f, 11, 10);
		// The shot lands on the press itself, with no release needed.
		button.OnPointerDown(finger);
		Assert.Equal(new[] { 3, 2 }, d.Skip(1).Take(2).Select(p => p.bloods));
	}

	/// <summary>Plays from the main panel until a doll beside the player, which has 50 gems and 2 kills, shoots it.</summary>
	private static string endRound()
	{
		Host.build();
		play("tap MainPanel.onPlay");
		Personer player = dolls()[0];
		player.gems = 50;
		player.kills = 2;
		player.bloods = 1;
		// 0.3 units away the doll is close enough to shoot the player within 1.1 s.
		dolls()[1].transform.position = player.transform.position + new Vector3(0.3f, 0, 0);
		string baffle = play("wait 1.1", "show");
		Assert.StartsWith("panels: GamePanel BafflePanel\n", baffle);
		Assert.Empty(dolls());
		// Three more seconds move on from the baffle panel to the reward.
		return play("wait 3", "show");
	}

	[Fact]
	public void playersDeathEndsOnTheRewardWhoseClaimCountsUpTheGold()
	{
		profile(100);
		string reward = endRound();
		Assert.StartsWith("panels: MainPanel CongratulationsPanel\n", reward);
		Assert.Contains("scoreInfo2: 50\n", reward);
		Assert.Contains("killsInfo2: 40\n", reward);
		Assert.Contains("bonusInfo0: Bonus :19\n", reward);
		// With 100 gold stored, the total of 280 is what a claim adds.
		Assert.Contains("totalInfo: 280\n", reward);
		Assert.Contains("bigGetButton: \n", reward);

		play("tap CongratulationsPanel.onGet1", "wait 0.2");
		// The gold is stored at once; the label on the main panel counts up through one
		// moving-gold animation.
		Assert.Equal(380, PlayerPrefs.GetInt("Gold", 0));
		Assert.Single(all<GoldMoving>());
		Assert.InRange(int.Parse(all<MainPanel>()[0].goldLabel.text), 101, 379);
		// After two more seconds the label reaches 380 and the animation has gone.
		Assert.StartsWith("panels: MainPanel\ngoldLabel: 380\n", play("wait 2", "show"));
		Assert.Empty(all<GoldMoving>());
	}

	[Fact]
	public void doubleClaimGoesThroughTheAd()
	{
		profile(100);
		MiritraAd.Instance.videoReady = true;
		string reward = endRound();
		Assert.Contains("doubleGetButton: \n", reward);
		Assert.DoesNotContain("bigGetButton", reward);
		play("tap CongratulationsPanel.onDoubleGet", "wait 2");
		// 100 stored plus twice the 280 total gives 660.
		Assert.Equal(660, PlayerPrefs.GetInt("Gold", 0));
		Assert.Equal("660", all<MainPanel>()[0].goldLabel.text);
	}

	[Fact]
	public void skinShopBuysOnlyWhatTheGoldCoversAndEquipsOneSkin()
	{
		profile(120);
		Host.build();
		play("tap MainPanel.onSkins");
		List<Cell> cells = all<Cell>();
		// Only the fifth skin is locked behind kills; skin 0 is the one equipped.
		Assert.Equal(new[] { false, false, false, false, true }, cells.Select(c => c.killUnlockText.activeSelf));
		Assert.True(cells[0].equipingButton.activeSelf);

		// With 120 gold, skin 3 is too dear, so no confirm button appears.
		play("tap Cell[3].onBuy");
		Assert.False(cells[3].yesButton.activeSelf);
		// Declining the confirm brings back the buy button.
		play("tap Cell[2].onBuy", "tap Cell[2].onNo");
		Assert.True(cells[2].buyButton.activeSelf);
		play("tap Cell[1].onBuy");
		Assert.True(cells[1].yesButton.activeSelf);
		play("tap Cell[1].onYes");
		// Skin 1 costs 50: 120 less 50 leaves 70, and it joins the unlocked list.
		Assert.Equal("70 0,1", PlayerPrefs.GetInt("Gold", 0) + " " + PlayerPrefs.GetString("UnlockSkin", ""));
		Assert.Equal("70", all<MainPanel>()[0].goldLabel.text);
		Assert.True(cells[1].equipButton.activeSelf);

		play("tap Cell[1].onEquip");
		Assert.Equal(1, PlayerPrefs.GetInt("Skin", 0));
		// Equipping skin 1 moves the equipped mark off skin 0, which can be equipped again.
		Assert.Equal(new[] { false, true }, cells.Take(2).Select(c => c.equipingButton.activeSelf));
		Assert.True(cells[0].equipButton.activeSelf);
	}

	[Fact]
	public void escapeShowsTheExitTipThatFadesAndEscapeAgainQuits()
	{
		Host.build();
		Assert.Contains("ExitPanel", play("key escape", "show"));
		Assert.True(PanelsReference.Instance.ClickEscape);
		// After 2.5 s the tip has faded and the escape flag is cleared, so a lone escape no longer
		// quits.
		Assert.DoesNotContain("ExitPanel", play("wait 2.5", "show"));
		Assert.False(PanelsReference.Instance.ClickEscape);
		play("key escape", "key escape");
		Assert.True(Application.isQuit);
	}

	[Fact]
	public void savedProfileIsThereAtTheNextStart()
	{
		Host.build();
		// The two escapes quit, which saves the prefs to the file that the next build reads back.
		play("tap FirstPanel.onEndInput Ann", "tap FirstPanel.onPlay", "key escape", "key escape");
		Engine.reset();
		Host.build();
		Assert.StartsWith("panels: MainPanel\ngoldLabel: 100\n", play("show"));
		Assert.Equal("Ann", PlayerPrefs.GetString("PlayerName", ""));
	}
}
