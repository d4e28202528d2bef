/*
 * Checks the two login scenes; Start's second argument sets the signed-in Facebook user, and null
 * leaves none. A successful login saves the player name and a numeric table id and passes through
 * Loading. A failed or offline login stays on the screen, skipping goes straight to Loading, and
 * the Flurry session survives scene changes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class LoginTests : PlayerTest
{
	[Fact]
	public void Login_saves_the_server_answer_and_goes_through_Loading_to_the_main_menu()
	{
		Start("Login", "Ada Lovelace");
		Run("click LOGIN");
		Assert.Equal("Loading", Application.loadedLevelName);
		Assert.Equal("Ada Lovelace", PlayerPrefs.GetString("playerName"));
		// The table id comes from the server answer and must be all digits.
		Assert.Matches("^[0-9]+$", PlayerPrefs.GetString("tableId"));
		Run("wait 1");
		Assert.Equal("MainMenu", Application.loadedLevelName);
	}

	[Fact]
	public void Login_without_a_signed_in_user_stays_on_the_login_screen()
	{
		Start("Login");
		Run("click LOGIN", "wait 1");
		Assert.Equal("Login", Application.loadedLevelName);
		Assert.Equal("", PlayerPrefs.GetString("tableId"));
		// With no user the login fails, logs why and saves no table id.
		Assert.Contains("Facebook login failed", output.ToString());
	}

	[Fact]
	public void Login_offline_shows_the_no_internet_popup_and_its_OK_closes_it()
	{
		Start("Login", "Ada Lovelace");
		Run("net off", "click LOGIN");
		Assert.Contains("\"NO INTERNET CONNECTION\"", Shown());
		Run("click NO INTERNET/OK");
		Assert.DoesNotContain("NO INTERNET", Shown());
		Assert.Equal("Login", Application.loadedLevelName);
		Assert.Equal("", PlayerPrefs.GetString("tableId"));
	}

	[Fact]
	public void Skip_goes_to_Loading_which_loads_the_main_menu_after_a_second()
	{
		Start("Login");
		// Loading still shows at 0.8 seconds and has moved on to MainMenu by 1.1.
		Run("click SKIP", "wait 0.8");
		Assert.Equal("Loading", Application.loadedLevelName);
		Run("wait 0.3");
		Assert.Equal("MainMenu", Application.loadedLevelName);
	}

	[Fact]
	public void FbLogin_LOGIN_saves_the_user_and_reads_the_uid_of_the_JSON_answer_and_offline_shows_the_popup()
	{
		Start("FbLogin", "Grace Hopper");
		Run("net off", "click LOGIN");
		Assert.Contains("\"NO INTERNET CONNECTION\"", Shown());
		Run("click NO INTERNET/OK");
		Assert.DoesNotContain("NO INTERNET", Shown());
		Assert.Equal("", PlayerPrefs.GetString("FBID"));
		Run("net on", "click LOGIN");
		FbLogin login = FbLogin.fbLogin;
		Assert.True(login.loggedIn);
		Assert.Equal("Grace Hopper", PlayerPrefs.GetString("name"));
		Assert.Equal("grace.hopper@example.com", PlayerPrefs.GetString("email"));
		Assert.Equal(PlayerPrefs.GetString("FBID"), FbLogin.FBID);
		Assert.Matches("^[0-9]+$", Field<string>(login, "uid"));
		// An answer without an email clears the saved email to an empty string after a short wait.
		login.customRequestHandler(new Hashtable { { "id", "42" }, { "name", "No Mail" } });
		Run("wait 0.1");
		Assert.Equal("42", PlayerPrefs.GetString("FBID"));
		Assert.Equal("", PlayerPrefs.GetString("email"));
	}

	[Fact]
	public void FbLogin_ShowDialog_opens_the_game_request_dialog()
	{
		Start("FbLogin");
		FbLogin.fbLogin.ShowDialog();
		Assert.Contains("Facebook dialog apprequests: message=", output.ToString());
	}

	[Fact]
	public void FlurryManager_starts_the_session_with_its_key_and_lives_across_scene_loads()
	{
		Start("Login");
		Assert.Contains("Flurry: session started with key flurry-android-key", output.ToString());
		Run("click SKIP", "wait 1.2");
		// The show listing still names a Flurry object after the move to MainMenu.
		Assert.Contains("  Flurry", Shown());
	}
}
