/*
 * Plays whole rounds of levels through the test Player. Each label under the GUI camera names an
 * object still to find, and clicking that name finds the object and removes its label. The tests
 * cover camera panning by screen size, background stretching, wrong taps, hints and both kinds of
 * pause. They also cover time outs, the saved score and achievement counters, the leaderboard
 * entry and where each game over button leads.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class LevelTests : PlayerTest
{
	/// <summary>
	/// World point of the level's middle; camera positions are checked as offsets from it.
	/// </summary>
	static readonly Vector3 center = new Vector3(10000, 0, 0);

	// The names that the labels ask for.
	static List<string> Labels()
	{
		List<string> names = new List<string>();
		// Each child of the GUI camera is one label, and its text is the name a click command
		// targets.
		foreach (Transform label in GUI3DSettings.GetInstance().GUICamera.transform) names.Add(label.GetComponent<TextMesh>().text);
		return names;
	}

	static void Tap(Vector3 screen)
	{
		// Press and release fall in separate frames, so the game sees a button go down and then
		// come up.
		Host.Press(screen);
		Host.Frame();
		Host.Release(screen);
		Host.Frame();
	}

	static string Top() { return LeaderboardServer.answer("/board/leaderboard.php", new Dictionary<string, string> { { "action", "top" } }); }

	[Fact]
	public void A_round_on_a_small_device_pans_through_the_quarters_and_a_win_saves_and_sends_the_score()
	{
		Start("level_3a", null, 800, 600);
		PlayerPrefs.SetString("tableId", "77");
		PlayerPrefs.SetString("playerName", "Round Winner");
		// On 800x600 the camera visits the quarters top left, top right, bottom right and bottom
		// left, each 512 across and 384 up or down from the center.
		Vector3[] quarters = { new Vector3(-512, 384), new Vector3(512, 384), new Vector3(512, -384), new Vector3(-512, -384) };
		int found = 0;
		foreach (Vector3 quarter in quarters)
		{
			Run("wait 3");
			Assert.Equal(0f, Vector3.Distance(center + quarter, Camera.main.transform.position), 0);
			List<string> labels = Labels();
			Assert.InRange(labels.Count, 1, 3);
			foreach (string name in labels) Run("click " + name);
			found += labels.Count;
			Assert.Empty(Labels());
		}
		GameManager game = GameManager.GetInstance();
		Assert.Equal(EVOLUTION.WIN, game._evolution);
		Assert.Equal(GAME_STATE.GAMEEND, game._state);
		// Each found object is worth 100 points and one coin, and counts once toward EXPLORER and
		// Journeyman.
		Assert.Equal(found * 100, PlayerPrefs.GetInt("SCORE"));
		Assert.Equal(found * 100, PlayerPrefs.GetInt("LEVEL_3_START"));
		Assert.Equal(found, PlayerPrefs.GetInt("COINS"));
		Assert.Equal(found, PlayerPrefs.GetInt("EXPLORER"));
		Assert.Equal(found, PlayerPrefs.GetInt("Journeyman"));
		Assert.Equal(0, PlayerPrefs.GetInt("APPRENTICE"));
		string shown = Shown();
		Assert.Contains("GameOver", shown);
		Assert.Contains("SCORE \"" + found * 100 + "\"", shown);
		// The server's top list joins each name and score with a tilde.
		Assert.Contains("Round Winner~" + found * 100, Top());
	}

	[Fact]
	public void A_round_on_a_big_device_labels_six_objects_at_once_without_panning()
	{
		Start("level_2");
		Run("wait 1");
		List<string> labels = Labels();
		Assert.Equal(6, labels.Count);
		foreach (string name in labels) Run("click " + name);
		Assert.Equal(0f, Vector3.Distance(center, Camera.main.transform.position), 0);
		Assert.Equal(EVOLUTION.WIN, GameManager.GetInstance()._evolution);
		Assert.Equal(600, PlayerPrefs.GetInt("LEVEL_2_START"));
	}

	[Fact]
	public void The_level_background_gets_its_texture_and_is_stretched_so_each_quarter_fills_a_quarter_of_a_wide_screen()
	{
		Start("level_5b", null, 1280, 720);
		Vector3 topRight = Camera.main.WorldToScreenPoint(Object("2").transform.position);
		// 960,540 is the center of the top right quarter of a 1280x720 screen, where object 2 must
		// land once the background is stretched.
		Assert.Equal(960f, topRight.x, 0);
		Assert.Equal(540f, topRight.y, 0);
		GameObject bg = Object("BG");
		Assert.Same(bg.GetComponent<BG>().BG_Texture, bg.renderer.material.mainTexture);
	}

	[Fact]
	public void A_wrong_tap_a_hint_and_the_pause_menu()
	{
		Start("level_4a", null, 800, 600);
		Run("wait 3");
		GameManager game = GameManager.GetInstance();
		// The center of the 800x600 screen has no object to find here, so the tap counts as a
		// wrong touch.
		Tap(new Vector3(400, 300, 0));
		Assert.True(game._object_wrong.isPlaying);
		Assert.False(game._object_correct.isPlaying);
		Assert.Equal(0, GameManager.SCORE);
		Assert.Equal(1, InputManager.touch_counter);

		Run("click HINT");
		// A hint costs 5 coins even when there are none, leaving the balance negative.
		Assert.Equal(-5, GameManager.COINS);
		Assert.True(game._hint_audiosource.isPlaying);
		Assert.Equal(1, InputManager.touch_counter);
		Assert.Contains(Object("HintParticles(Clone)").transform.parent.gameObject, game._selectable_objects);

		Run("click PAUSE");
		Assert.Equal(GAME_STATE.PAUSE, game._state);
		int timer = game.Timer;
		Run("wait 2", "click SFX", "click MUSIC");
		// The timer stays still for the two paused seconds and while the sound toggles are
		// clicked.
		Assert.Equal(timer, game.Timer);
		Assert.Equal(1, PlayerPrefs.GetInt("SFX"));
		Assert.Equal(1, PlayerPrefs.GetInt("MUSIC"));
		Assert.False(game._bgm.isPlaying);
		Run("click RESUME", "wait 1");
		Assert.Equal(GAME_STATE.RUNNING, game._state);
		Assert.Null(Object("PauseMenu"));
		Run("click PAUSE", "click MAINMENU");
		Assert.Equal("MainMenu", Application.loadedLevelName);
	}

	[Fact]
	public void App_pause_pauses_a_running_round_and_leaves_the_game_over_panel()
	{
		Start("level_2");
		Run("wait 1", "app pause");
		GameManager game = GameManager.GetInstance();
		Assert.Equal(GAME_STATE.PAUSE, game._state);
		int timer = game.Timer;
		Run("wait 2", "app resume");
		// Coming back from the app pause keeps the round paused until RESUME is clicked.
		Assert.Equal(timer, game.Timer);
		Run("click RESUME", "wait 1.5");
		Assert.Equal(GAME_STATE.RUNNING, game._state);
		Assert.True(game.Timer < timer);
		// With one second left, the 1.5-second wait ends the round, and an app pause then opens no
		// pause menu over the game over panel.
		game.Timer = 1;
		Run("wait 1.5", "app pause");
		Assert.Equal(GAME_STATE.GAMEEND, game._state);
		Assert.Null(Object("PauseMenu"));
	}

	[Fact]
	public void Time_running_out_loses_the_round_and_counts_APPRENTICE()
	{
		Start("level_5a");
		GameManager.GetInstance().Timer = 2;
		Run("wait 2.5");
		GameManager game = GameManager.GetInstance();
		Assert.Equal(EVOLUTION.LOSS, game._evolution);
		Assert.Same(GameOverManager.GetInstance()._timeout_texture, Object("GAMEOVER_HEADER").renderer.material.mainTexture);
		Assert.Equal(1, PlayerPrefs.GetInt("APPRENTICE"));
		Assert.Equal(0, PlayerPrefs.GetInt("LEVEL_5_START"));
		Assert.Contains("Heyzap: interstitial ad", output.ToString());
	}

	[Fact]
	public void Game_over_restarts_a_variant_continues_to_the_next_level_and_after_level_5_congratulates()
	{
		Start("level_4b");
		PlayerPrefs.SetString("REMOVEADS", "YES");
		GameManager.GetInstance().Timer = 1;
		Run("wait 1.5", "click RESTART");
		Assert.Contains(Application.loadedLevelName, new[] { "level_4a", "level_4b" });
		// The timer is shortened again after each load, so the next round also ends within the
		// wait.
		GameManager.GetInstance().Timer = 1;
		Run("wait 1.5", "click CONTINUE");
		Assert.Contains(Application.loadedLevelName, new[] { "level_5a", "level_5b" });
		Assert.DoesNotContain("Heyzap: interstitial ad", output.ToString());
		// With a value saved for all five levels, continuing from level 5 leads to the main menu
		// and its CONGRATULATIONS popup.
		for (int i = 1; i <= 5; i++) PlayerPrefs.SetInt("LEVEL_" + i + "_START", 100);
		GameManager.GetInstance().Timer = 1;
		Run("wait 1.5", "click CONTINUE");
		Assert.Equal("MainMenu", Application.loadedLevelName);
		Assert.NotNull(Object("CONGRATULATIONS"));

		Load("Level1_1v2");
		GameManager.GetInstance().Timer = 1;
		Run("wait 1.5", "click CONTINUE");
		Assert.Contains(Application.loadedLevelName, new[] { "level_2", "level_2b" });
		GameManager.GetInstance().Timer = 1;
		Run("wait 1.5", "click MAINMENU");
		Assert.Equal("MainMenu", Application.loadedLevelName);
	}
}
