/*
 * Tests the level selection screen, which clicking Trailer opens from the main menu. They cover
 * star fills and the coin label drawn from saved preferences, page turning by arrow and swipe, and
 * loading a level variant through the Loading scene. They also cover the back and Escape paths,
 * and a store whose purchases depend on the answer GoogleIAB gives.
 */
using UnityEngine;
using Xunit;

public class LevelSelectionTests : PlayerTest
{
	[Fact]
	public void Stars_fill_by_level_total_and_the_coins_label_shows_the_saved_coins()
	{
		Start("MainMenu");
		// These values are set after Start and take effect when MainMenu is loaded again, so the
		// screen reads them on its next load.
		PlayerPrefs.SetInt("LEVEL_1_START", 5000);
		PlayerPrefs.SetInt("LEVEL_2_START", 20000);
		PlayerPrefs.SetInt("COINS", 42);
		Load("MainMenu");
		Run("click Trailer");
		Assert.Contains("COINS \"42\"", Shown());
		LevelSelectionManager levels = LevelSelectionManager.GetInstance();
		float[] fill = new float[3];
		for (int i = 0; i < 3; i++) fill[i] = Field<GUI3DManager.Empty_object[]>(levels, "_stars_fill_obj")[i]._object.transform.lossyScale.x;
		// 5000 must give half the fill that 20000 gives, and level 3, with nothing saved, gets no
		// fill at all.
		Assert.Equal(fill[1] / 2, fill[0], 2);
		Assert.Equal(0f, fill[2]);
	}

	[Fact]
	public void Arrows_and_swipes_turn_the_three_pages_and_a_level_loads_a_variant_through_Loading()
	{
		Start("MainMenu", null, 800, 600);
		Run("click Trailer", "click LEVEL_3");
		// On an 800x600 screen the third level lies off the first page, so clicking it only logs.
		Assert.Contains("LEVEL_3 is off screen", output.ToString());
		// One arrow click and two left swipes, each followed by a two-second wait, reach the page
		// that holds LEVEL_5.
		Run("click ARROW_RIGHT", "wait 2", "swipe -300 0", "wait 2", "swipe -300 0", "wait 2");
		Run("click LEVEL_5");
		Assert.Equal("Loading", Application.loadedLevelName);
		Assert.Contains(PlayerPrefs.GetString("CURRENTSCENE"), new[] { "Level_5a", "Level_5b" });
		Run("wait 1");
		// A second later Loading loads the chosen scene, whose name is the saved CURRENTSCENE in
		// lower case.
		Assert.Equal(PlayerPrefs.GetString("CURRENTSCENE").ToLower(), Application.loadedLevelName);

		Start("MainMenu");
		// A right swipe turns back from the second page to the first.
		Run("click Trailer", "click ARROW_RIGHT", "wait 2", "swipe 300 0", "wait 2", "click LEVEL_1");
		Assert.Contains(PlayerPrefs.GetString("CURRENTSCENE"), new[] { "Level1_1v2", "Level2_1v2" });
	}

	[Fact]
	public void A_tap_beside_the_levels_turns_no_page()
	{
		Start("MainMenu");
		Run("click Trailer", "click LEVEL_BG", "wait 2", "click LEVEL_2");
		Assert.Equal("Loading", Application.loadedLevelName);
	}

	[Fact]
	public void The_page_stays_after_the_store_closes()
	{
		Start("MainMenu");
		Run("click Trailer", "wait 0.5", "click PLUS", "click Store/CLOSE", "wait 1.5", "click LEVEL_2");
		Assert.Equal("Loading", Application.loadedLevelName);
	}

	[Fact]
	public void Back_and_Escape_return_to_the_main_menu_and_plus_opens_the_store_over_the_levels()
	{
		Start("MainMenu");
		Run("click Trailer", "click BACK");
		Assert.NotNull(Object("MainMenu"));
		Run("click Trailer", "key Escape");
		Assert.NotNull(Object("MainMenu"));
		Run("click Trailer", "click PLUS");
		Assert.NotNull(Object("Store"));
		Run("key Escape");
		Assert.NotNull(Object("LevelSelection"));
		Run("click Store/CLOSE");
		Assert.Null(Object("Store"));
	}

	[Fact]
	public void The_store_grants_nothing_unpaid_and_coins_and_no_ads_when_paid()
	{
		Start("MainMenu");
		PlayerPrefs.SetInt("COINS", 10);
		Run("click Trailer", "click PLUS", "click COINS_PACK", "click REMOVE_ADS");
		Assert.Equal(10, PlayerPrefs.GetInt("COINS"));
		Assert.Equal("", PlayerPrefs.GetString("REMOVEADS"));
		Assert.Contains("MESSAGE \"PURCHASE NOT COMPLETED\"", Shown());
		GoogleIAB.answer_paid(true);
		try { Run("click COINS_PACK", "click REMOVE_ADS"); }
		finally { GoogleIAB.answer_paid(false); }
		// The coin pack adds 100 to the 10 coins set at the start.
		Assert.Equal(110, PlayerPrefs.GetInt("COINS"));
		Assert.Equal("YES", PlayerPrefs.GetString("REMOVEADS"));
	}
}
