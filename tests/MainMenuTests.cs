/*
 * Tests the main menu and its panels: the story mode popup, the quit popup, and the
 * congratulations popup with interstitial ads. They also test the options panel with sound toggles
 * and sharing, achievements read from saved counters, scrolling credits and the leaderboard. Most
 * saved preferences are set after Start and take effect when MainMenu is loaded again.
 */
using System.Collections.Generic;
using GUI3DManager;
using UnityEngine;
using Xunit;

public class MainMenuTests : PlayerTest
{
	[Fact]
	public void Play_opens_level_selection_and_Interested_logs_and_opens_its_popup()
	{
		Start("MainMenu");
		Run("click Interested_in");
		Assert.Contains("Flurry: event Interested in Story Mode", output.ToString());
		Assert.Contains("\"STORY MODE IS COMING SOON\"", Shown());
		Run("click Trailer");
		// While the story mode popup is open, clicking Trailer opens nothing.
		Assert.Null(Object("LevelSelection"));
		Run("click INTEREST/OK", "click Trailer");
		Assert.NotNull(Object("LevelSelection"));
		Assert.Null(Object("MainMenu"));
	}

	[Fact]
	public void Escape_opens_the_quit_popup_whose_no_closes_it_and_yes_quits()
	{
		Start("MainMenu");
		Run("key Escape");
		Assert.NotNull(Object("QUIT"));
		Run("click NO");
		Assert.Null(Object("QUIT"));
		Run("key Escape", "click YES");
		Assert.True(Host.quit);
	}

	[Fact]
	public void The_congratulations_popup_shows_once_and_no_ad_shows_once_ads_are_removed()
	{
		Start("MainMenu");
		// A plain first load shows an interstitial ad.
		Assert.Contains("Heyzap: interstitial ad", output.ToString());
		PlayerPrefs.SetString("CONGRATES", "ON");
		PlayerPrefs.SetString("REMOVEADS", "YES");
		// Clearing the output first means the next check sees only what the reload logs.
		output.GetStringBuilder().Clear();
		Load("MainMenu");
		Assert.DoesNotContain("Heyzap: interstitial ad", output.ToString());
		Assert.NotNull(Object("CONGRATULATIONS"));
		Run("click CONGRATULATIONS/OK");
		Assert.Null(Object("CONGRATULATIONS"));
		Load("MainMenu");
		// The popup shows only once, so the next load has none.
		Assert.Null(Object("CONGRATULATIONS"));
	}

	[Fact]
	public void Options_grows_toggles_and_saves_sound_shares_and_shrinks_away()
	{
		Start("MainMenu");
		GameObject options = OptionsMenuManager.GetInstance().gameObject;
		AudioSource music = OptionsMenuManager.GetInstance()._bgm;
		Assert.True(music.isPlaying);
		Run("click Options", "wait 1");
		// The panel grows to nearly full scale within a second.
		Assert.True(options.transform.localScale.x > 0.95f);
		Run("click SFX", "click MUSIC");
		Assert.Equal(1, PlayerPrefs.GetInt("SFX"));
		Assert.Equal(1, PlayerPrefs.GetInt("MUSIC"));
		// A value of 1 switches a sound off: the music stops, and clicking MUSIC again saves 0 and
		// plays it.
		Assert.False(music.isPlaying);
		Run("click MUSIC");
		Assert.Equal(0, PlayerPrefs.GetInt("MUSIC"));
		Assert.True(music.isPlaying);
		Run("click FACEBOOK", "click TWEETER");
		Assert.Contains("Facebook dialog feed:", output.ToString());
		// Sharing opens a Facebook feed dialog and a Twitter intent URL, and the test sees both
		// only as log lines.
		Assert.Contains("Application.OpenURL http://twitter.com/intent/tweet?text=", output.ToString());
		Run("click CLOSE", "wait 1");
		// Closing shrinks the panel and then deactivates it; Escape does the same.
		Assert.False(options.active);
		Run("click Options", "wait 1", "key Escape", "wait 1");
		Assert.False(options.active);
		Assert.NotNull(Object("MainMenu"));
	}

	[Fact]
	public void Achievements_show_active_from_the_saved_counters_and_back_and_Escape_return()
	{
		Start("MainMenu");
		PlayerPrefs.SetInt("EXPLORER", 300);
		PlayerPrefs.SetInt("APPRENTICE", 9);
		Load("MainMenu");
		Run("click Options", "wait 1", "click ACHEIVEMENTS");
		AchievementsManager achievements = AchievementsManager.GetInstance();
		GUI3DTexture[] boxes = Field<GUI3DTexture[]>(achievements, "_achievements_box");
		Rect active = achievements._atlas_reader.get_position("ObjectsList/Achievements_active");
		// A box is active when its uv x equals the x of the active image in the atlas divided by
		// 1024; EXPLORER 300 makes box 0 active, while APPRENTICE 9 leaves box 3 inactive.
		Assert.Equal(active.x / 1024, boxes[0].uv.x);
		Assert.NotEqual(active.x / 1024, boxes[3].uv.x);
		Assert.Contains("\"Explorer\"", Shown());
		Run("click back");
		Assert.Null(Object("Achievements"));
		Assert.True(OptionsMenuManager.GetInstance().gameObject.active);
		Run("click ACHEIVEMENTS", "key Escape");
		Assert.Null(Object("Achievements"));
		Assert.NotNull(Object("MainMenu"));
	}

	[Fact]
	public void Priest_counts_the_levels_at_full_stars_however_often_the_menu_loads()
	{
		Start("MainMenu");
		PlayerPrefs.SetInt("LEVEL_1_START", 12000);
		// Six reloads with one full level must still leave PRIEST at 1, not add one for each load.
		for (int i = 0; i < 6; i++) Load("MainMenu");
		Assert.Equal(1, PlayerPrefs.GetInt("PRIEST"));
		// Raising the other four levels to 10000 makes box 4 show as active.
		for (int i = 2; i <= 5; i++) PlayerPrefs.SetInt("LEVEL_" + i + "_START", 10000);
		Load("MainMenu");
		Run("click Options", "wait 1", "click ACHEIVEMENTS");
		AchievementsManager achievements = AchievementsManager.GetInstance();
		Rect active = achievements._atlas_reader.get_position("ObjectsList/Achievements_active");
		Assert.Equal(active.x / 1024, Field<GUI3DTexture[]>(achievements, "_achievements_box")[4].uv.x);
	}

	[Fact]
	public void Credits_list_headings_and_names_scroll_up_and_wrap()
	{
		Start("MainMenu");
		Run("click Options", "wait 1", "click CREDITS");
		string shown = Shown();
		Assert.Contains("\"Programming\"", shown);
		Assert.Contains("\"Art\"", shown);
		Assert.Contains("\"Ana Lima\"", shown);
		Assert.DoesNotContain("#", shown);
		Transform list = Object("CREDITS").transform;
		float y = list.position.y;
		Run("wait 1");
		// The list rises 60 units per second.
		Assert.Equal(y + 60, list.position.y, 1);
		Run("wait 40");
		// After 40 more seconds it sits lower than steady rising would put it, so it has wrapped
		// around.
		Assert.True(list.position.y < y + 60 * 40);
		Run("click back");
		Assert.Null(Object("Credits"));
	}

	[Fact]
	public void The_leaderboard_lists_the_server_top_scores_and_nothing_is_sent_when_signed_out()
	{
		Start("MainMenu");
		PlayerPrefs.SetString("tableId", "901");
		PlayerPrefs.SetString("playerName", "Top Player");
		PlayerPrefs.SetInt("SCORE", 900000);
		LeaderboardManager.update_score();
		PlayerPrefs.SetString("tableId", "902");
		PlayerPrefs.SetString("playerName", "Second Player");
		PlayerPrefs.SetInt("SCORE", 800000);
		LeaderboardManager.update_score();
		PlayerPrefs.SetString("tableId", "");
		PlayerPrefs.SetString("playerName", "Nobody");
		PlayerPrefs.SetInt("SCORE", 999999);
		// An empty tableId sends no score, so Nobody's higher 999999 never appears.
		LeaderboardManager.update_score();
		Run("click Leaderboard");
		string shown = Shown();
		// The higher score fills row 1 and the lower one row 2.
		Assert.Contains("NAME1 \"Top Player\"", shown);
		Assert.Contains("SCORE1 \"900000\"", shown);
		Assert.Contains("NAME2 \"Second Player\"", shown);
		Assert.DoesNotContain("Nobody", shown);
		Run("click back");
		Assert.NotNull(Object("MainMenu"));
		Run("click Leaderboard", "key Escape");
		// Escape deactivates the leaderboard panel and brings back MainMenu.
		Assert.False(LeaderboardManager.GetInstance().gameObject.active);
		Assert.NotNull(Object("MainMenu"));
	}
}
