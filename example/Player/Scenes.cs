// The scenes, built in code as the engine's scene files would build them: objects, components and
// their inspector values, blank placeholder textures and the data files of src/Resources.
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public static class Scenes
{
	/// <summary>
	/// Index i of this array is the scene name that level(i) is registered under, so reordering the
	/// names changes which layout of hidden objects each name gets.
	/// </summary>
	public static readonly string[] levels = { "Level1_1v2", "Level2_1v2", "level_2", "level_2b", "level_3a", "level_3b", "level_4a", "level_4b", "level_5a", "level_5b" };

	/// <summary>
	/// Twenty-four names for hidden objects; within one level the twelve indices level() computes
	/// are consecutive modulo the length, so they never repeat.
	/// </summary>
	static readonly string[] things = { "Key", "Lamp", "Clock", "Vase", "Book", "Candle", "Mirror", "Ring", "Scroll", "Bell", "Coin", "Mask",
		"Feather", "Dagger", "Cup", "Lantern", "Map", "Shell", "Crown", "Drum", "Fan", "Flute", "Comb", "Pot" };

	/// <summary>
	/// Pairs each scene name with a builder delegate; Setup runs this before its first Host.Load by
	/// name.
	/// </summary>
	public static void Register()
	{
		Host.RegisterScene("Login", () => login(false));
		Host.RegisterScene("FbLogin", () => login(true));
		Host.RegisterScene("Loading", loading);
		Host.RegisterScene("MainMenu", mainmenu);
		for (int i = 0; i < levels.Length; i++)
		{
			// A fresh copy per iteration: the lambda captures n, while capturing i directly would
			// give every level builder the loop's final value, levels.Length.
			int n = i;
			Host.RegisterScene(levels[i], () => level(n));
		}
	}

	/// <summary>
	/// Each call returns a new 1024x1024 texture, so no two fields share one object.
	/// </summary>
	static Texture blank() { return new Texture { name = "placeholder", width = 1024, height = 1024 }; }

	static Font font() { return new Font(); }

	static TextAsset data(string file)
	{
		// Reads an embedded resource of this assembly by its exact manifest name; a name with no
		// resource gives a null stream, which StreamReader rejects with an exception.
		using (StreamReader reader = new StreamReader(typeof(Scenes).Assembly.GetManifestResourceStream(file)))
			return new TextAsset(reader.ReadToEnd());
	}

	/// <summary>
	/// Creates a GameObject called name and returns the new component of type T on it.
	/// </summary>
	static T add<T>(string name) where T : Component, new() { return new GameObject(name).AddComponent<T>(); }

	// The GUI camera, one world unit a pixel, at the origin; and the widgets' settings.
	static void gui()
	{
		// Every scene builder calls gui() first, because the GUI3D widgets read this camera
		// through GUI3DSettings.GetInstance(), and Program.click falls back to it for objects on a
		// non-zero layer.
		Camera camera = add<Camera>("GUICamera");
		camera.transform.position = new Vector3(0, 0, -10);
		camera.gameObject.AddComponent<OrthographicSize>();
		GUI3DSettings settings = add<GUI3DSettings>("GUI3DSettings");
		settings.GUICamera = camera;
		settings.GUI_layer_name = "menu";
		settings.DESIGN_WIDTH = 1024;
		settings.DESIGN_HEIGHT = 768;
		settings.material = new Material();
	}

	// LoginManager is the login screen; FbLogin, the other one, takes the same inspector values.
	static void login(bool fb)
	{
		gui();
		TextAsset atlas = data("atlas.xml");
		GameObject screen = new GameObject("Login");
		// dynamic lets the same assignments below go to either component; they bind by name at run
		// time, so a field missing on one type throws only when that scene loads. The object cast
		// gives the conditional a single type.
		dynamic login = fb ? (object)screen.AddComponent<FbLogin>() : screen.AddComponent<LoginManager>();
		login._bg_texture = blank();
		login._atlas = blank();
		login._login_reader = atlas;
		login._popup_atlas = blank();
		login._popup_atlas_xml = atlas;
		login._popup_xml = data("popup.xml");
		login._font = font();
		add<FlurryManager>("Flurry").ANDROID_key = "flurry-android-key";
	}

	static void loading()
	{
		gui();
		add<Loading>("Loading").bg_texture = blank();
	}

	static void mainmenu()
	{
		gui();
		TextAsset atlas = data("atlas.xml");
		// All eight screens live in this one scene; the GameObject links set below are what a
		// manager switches on and off to change screens, as LeaderboardManager does with mainmenu.
		MainMenuManager menu = add<MainMenuManager>("MainMenu");
		OptionsMenuManager options = add<OptionsMenuManager>("Options");
		AchievementsManager achievements = add<AchievementsManager>("Achievements");
		CreditsManager credits = add<CreditsManager>("Credits");
		LevelSelectionManager levels = add<LevelSelectionManager>("LevelSelection");
		LeaderboardManager leaderboard = add<LeaderboardManager>("Leaderboard");
		StoreManager store = add<StoreManager>("Store");
		PopupManager popups = add<PopupManager>("Popups");

		menu.BG_texture = blank();
		menu.Menu_atlas = blank();
		menu.menu_circle = blank();
		menu.position_xml = data("mainmenu.xml");
		menu.atlas_xml = atlas;
		menu.storymode = blank();
		menu._options = options.gameObject;
		menu._level_selection = levels.gameObject;
		menu._leaderboard = leaderboard.gameObject;

		options.options_texture = blank();
		options.options_atlas_texture = blank();
		options.positions_xml = data("options.xml");
		options.atlas_xml = atlas;
		options._alpha_layer = blank();
		options.Achievements = achievements.gameObject;
		options.Credits = credits.gameObject;
		options.mainmenu = menu.gameObject;
		options._bgm = options.gameObject.AddComponent<AudioSource>();

		achievements.bg_texture = blank();
		achievements.atlas_texture = blank();
		achievements.achievements_xml = data("achievements.xml");
		achievements.atlas_xml = atlas;
		achievements._font = font();
		achievements.options = options.gameObject;
		achievements.mainmenu = menu.gameObject;

		credits.credit_xml = data("credits.xml");
		credits.options = options.gameObject;
		credits.mainmenu = menu.gameObject;
		credits.creditslist = data("credits.txt");
		credits.Heading_font = font();
		credits.name_font = font();
		credits.speed = 60;

		levels._level_bg_2 = blank();
		levels._level_atlas = blank();
		levels._circle_bg = blank();
		levels._circle_bg1 = blank();
		levels._level_xml = data("levels.xml");
		levels._level_atlas_xml = atlas;
		levels._font = font();
		levels._mainmenu = menu.gameObject;
		levels._store = store.gameObject;
		levels.scroll_speed = 5;

		leaderboard.bg_texture = blank();
		leaderboard.atlas_texture = blank();
		leaderboard.leaderboard_xml = data("leaderboard.xml");
		leaderboard.atlas_xml = atlas;
		leaderboard._font = font();
		leaderboard.mainmenu = menu.gameObject;

		store.bg_texture = blank();
		store.atlas_texture = blank();
		store.store_xml = data("store.xml");
		store.atlas_xml = atlas;
		store._font = font();
		store.coins_pack = 100;

		popups.popup_atlas = blank();
		popups.popup_atlas_xml = atlas;
		popups.popup_xml = data("popup.xml");
		popups._font = font();
	}

	// A level of 2048x1536 world units far from the GUI camera; quarter 1 top left, 2 top right,
	// 3 bottom right, 4 bottom left, three hidden objects in each.
	static void level(int n)
	{
		gui();
		// x 10000 keeps the level out of the GUI camera's view, so InputManager's first raycast
		// through the GUI camera, which ignores any tap that hits something, does not hit a hidden
		// object.
		Vector3 origin = new Vector3(10000, 0, 0);
		GameObject root = new GameObject("Level");
		root.transform.position = origin;
		LevelScaling scaling = root.AddComponent<LevelScaling>();
		scaling.width = 2048;
		// The same 2048x1536 as the BG's scale, so LevelScaling maps this size onto the view.
		scaling.height = 1536;

		GameObject bg = new GameObject("BG");
		bg.transform.position = origin;
		bg.AddComponent<MeshRenderer>().material = new Material();
		bg.AddComponent<BG>().BG_Texture = blank();
		// Centres of the four quarters of a 2048x1536 area, half of 1024 and of 768 from the
		// middle: quarter 1 at (-512, 384) is up and left.
		Vector3[] quarters = { new Vector3(-512, 384), new Vector3(512, 384), new Vector3(512, -384), new Vector3(-512, -384) };
		bg.transform.localScale = new Vector3(2048, 1536, 1);
		// Empty children named 1 to 4 at the quarter centres and default at the middle, under the
		// BG that PanningCamera is given.
		for (int q = 0; q < 4; q++) child(bg, "" + (q + 1), origin + quarters[q]);
		child(bg, "default", origin);
		bg.transform.parent = root.transform;

		Camera camera = add<Camera>("LevelCamera");
		// The tag makes this camera Camera.main, which InputManager raycasts through to find
		// hidden objects and Program.click uses to place taps on layer-0 objects.
		camera.gameObject.tag = "MainCamera";
		camera.transform.position = origin + new Vector3(0, 0, -10);
		PanningCamera panning = camera.gameObject.AddComponent<PanningCamera>();
		panning.BG = bg;
		panning.speed = 3;
		panning.gester_distance = 60;

		GameManager game = add<GameManager>("GameManager");
		game._main_camera = camera;
		// Orthographic size is half the visible height: 384 shows 768 units, one quarter's height;
		// 768 shows all 1536.
		game.small_device_orthosize = 384;
		game.big_device_orthosize = 768;
		// HUD.update takes one from Timer per elapsed second, so a round lasts 120 seconds.
		game.Timer = 120;
		game.particle_prefab = Host.Prefab("Particles");
		game.hint_paritcles_prefab = Host.Prefab("HintParticles");
		game._bgm = game.gameObject.AddComponent<AudioSource>();
		game._hint_audiosource = game.gameObject.AddComponent<AudioSource>();
		game._object_wrong = game.gameObject.AddComponent<AudioSource>();
		game._object_correct = game.gameObject.AddComponent<AudioSource>();
		// Same order as quarters, so lists[q] gets the objects placed in quarter q+1.
		List<GameObject>[] lists = { game.Top_left, game.Top_right, game.bottom_right, game.bottom_left };
		Vector3[] offsets = { new Vector3(-300, 150), new Vector3(0, -200), new Vector3(300, 100) };
		for (int q = 0; q < 4; q++)
			for (int k = 0; k < 3; k++)
			{
				// Example: level n = 1, quarter q = 1, k = 2 gives 5 + 3 + 2 = 10, Coin; n = 9, q
				// = 3, k = 2 gives 56 mod 24 = 8, Scroll.
				GameObject hidden = new GameObject(things[(n * 5 + q * 3 + k) % things.Length]);
				// World position, e.g. q = 0, k = 0: (10000, 0) + (-512, 384) + (-300, 150) =
				// (9188, 534).
				hidden.transform.position = origin + quarters[q] + offsets[k];
				hidden.transform.localScale = new Vector3(80, 80, 1);
				hidden.transform.parent = root.transform;
				hidden.AddComponent<HiddenObject>();
				// The collider is what InputManager's raycast hits before it reads the
				// HiddenObject component.
				hidden.AddComponent<MeshCollider>();
				hidden.AddComponent<MeshRenderer>().material = new Material();
				lists[q].Add(hidden);
			}

		TextAsset atlas = data("atlas.xml");
		HUD hud = add<HUD>("HUD");
		hud.hud_button_atlas = blank();
		hud.buttons_atlas_xml = atlas;
		hud.hud_xml = data("hud.xml");
		hud.hud_font = font();
		add<InputManager>("InputManager");

		PauseMenuManager pause = add<PauseMenuManager>("PauseMenu");
		pause.Pause_bg = blank();
		pause.atlas_options = blank();
		pause._alpha_layer = blank();
		pause.pause_xml = data("pause.xml");
		pause.atlas_options_xml = atlas;

		GameOverManager gameover = add<GameOverManager>("GameOver");
		gameover.gameover_xml = data("gameover.xml");
		gameover._timeout_texture = blank();
		gameover._level_complete_texture = blank();
	}

	static void child(GameObject parent, string name, Vector3 position)
	{
		GameObject g = new GameObject(name);
		g.transform.position = position;
		g.transform.parent = parent.transform;
	}
}
