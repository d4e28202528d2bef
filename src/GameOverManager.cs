/*
 * Drives the end-of-round panel. init builds its background, header, three buttons and two labels
 * from positions in gameover_xml and regions of the HUD button atlas, then hides the object until
 * GameManager shows it at game over. While the panel is active, Update polls the buttons each
 * frame and loads a scene: the main menu, a random variant of the same level on restart, or a
 * random variant of the next level on continue. It also refreshes the score and coin labels each
 * frame from GameManager. Time_out_texure and level_complete swap the header's material to show
 * how the round ended.
 */
using System;
using UnityEngine;

public class GameOverManager : MonoBehaviour
{

	/// <summary>
	/// Set by the first instance to wake and returned by GetInstance.
	/// </summary>
	private static GameOverManager _gameoverManager;
	
	public TextAsset gameover_xml;
	private GUI3DManager.XmlPositionReader _gameover_reader;
	
	private GUI3DManager.GUI3DTexture _gameover_bg;
	private GUI3DManager.GUI3DTexture _gameover_header;
	private GUI3DManager.GUI3DTexture _score_bg;
	private GUI3DManager.GUI3DTexture _alpha;
	
	/// <summary>
	/// Header textures; init wraps each one in its own material copied from the GUI3D settings
	/// material.
	/// </summary>
	public Texture _timeout_texture;
	public Texture _level_complete_texture;
	
	private GUI3DManager.TextureMapper _gameover_bg_mapper;
	
	private GUI3DManager.TextureMapper _gameover_header_mapper;
		
	
	private GUI3DManager.TextureMapper _score_bg_mapper;	
	private GUI3DManager.TextureMapper _alpha_mapper;
	
	//buttons
	private GUI3DManager.GUI3DButton _restart;
	private GUI3DManager.GUI3DButton _mainmenu;
	private GUI3DManager.GUI3DButton _continue;

	//button style
	private GUI3DManager.GUI3DStyle _restart_style;
	private GUI3DManager.GUI3DStyle _mainmenu_style;
	private GUI3DManager.GUI3DStyle _continue_style;

	private GUI3DManager.GUI3DLabel _Score_label;
	private GUI3DManager.GUI3DLabel _Coins_label;
	

	
	//gameover menu material
	private Material _timeout_mat;
	private Material level_complete_mat;

	void Awake()
	{
		if(_gameoverManager==null)
		{
			_gameoverManager=this;
		}
	}

	public static GameOverManager GetInstance()
	{
		return _gameoverManager;
	}
	
	
	/// <summary>
	/// Must run before Update, which reads the buttons and labels created here. Positions come from
	/// gameover_xml and texture regions from the HUD atlas reader, so HUD must already be set up.
	/// </summary>
	public void init() {
		
		Texture _button_atlas_texture = HUD.GetInstance().hud_button_atlas;
		GUI3DManager.XmlPositionReader _hud_btn_atlas_reader = HUD.GetInstance()._button_atlas_reader;
		
		_gameover_reader = new GUI3DManager.XmlPositionReader(gameover_xml);
		
		// The dimming layer uses the whole texture and a fixed 1024 by 768 rect rather than a
		// position from the XML.
		_alpha_mapper = new GUI3DManager.TextureMapper(PauseMenuManager.GetInstance()._alpha_layer,new Rect(0.0f, 0.0f, 1.0f, 1.0f));		
		_alpha = new GUI3DManager.GUI3DTexture("ALPHA", new Rect(0, 0, 1024, 768), _alpha_mapper, this.gameObject);				
	
		_gameover_bg_mapper = new GUI3DManager.TextureMapper(PauseMenuManager.GetInstance().Pause_bg,new Rect(0.0f, 0.0f, 1.0f, 1.0f));				
		_gameover_bg = new GUI3DManager.GUI3DTexture("GAMEOVER_BG", _gameover_reader.get_position("ObjectsList/Object1"), _gameover_bg_mapper, this.gameObject);		
		
		_gameover_header_mapper = new GUI3DManager.TextureMapper(_button_atlas_texture,_hud_btn_atlas_reader.get_position("ObjectsList/Gameover_Heading"));		
		_gameover_header = new GUI3DManager.GUI3DTexture("GAMEOVER_HEADER", _gameover_reader.get_position("ObjectsList/Object8"), _gameover_header_mapper, this.gameObject);
		
		_score_bg_mapper = new GUI3DManager.TextureMapper(_button_atlas_texture,_hud_btn_atlas_reader.get_position("ObjectsList/Score_coins_bg"));		
		_score_bg = new GUI3DManager.GUI3DTexture("SCORE_BG", _gameover_reader.get_position("ObjectsList/Object5"), _score_bg_mapper, this.gameObject);
		
		
		
		//buttons declaration
		//First Button
		_mainmenu_style = new GUI3DManager.GUI3DStyle();
		_mainmenu_style.normal_UV = new GUI3DManager.TextureMapper(_button_atlas_texture,_hud_btn_atlas_reader.get_position("ObjectsList/Main_menu_off"));
		_mainmenu_style.active_UV = new GUI3DManager.TextureMapper(_button_atlas_texture,_hud_btn_atlas_reader.get_position("ObjectsList/Main_menu_on"));
		_mainmenu = new GUI3DManager.GUI3DButton("MAINMENU", _gameover_reader.get_position("ObjectsList/Object3"), _mainmenu_style, this.gameObject);
		
		
		
		//Second Button		
		_restart_style = new GUI3DManager.GUI3DStyle();
		_restart_style.normal_UV = new GUI3DManager.TextureMapper(_button_atlas_texture,_hud_btn_atlas_reader.get_position("ObjectsList/Restart_off"));
		_restart_style.active_UV = new GUI3DManager.TextureMapper(_button_atlas_texture,_hud_btn_atlas_reader.get_position("ObjectsList/Restart_on"));
		_restart = new GUI3DManager.GUI3DButton("RESTART", _gameover_reader.get_position("ObjectsList/Object2"), _restart_style, this.gameObject);
		
		//Third Button
		_continue_style = new GUI3DManager.GUI3DStyle();
		_continue_style.normal_UV = new GUI3DManager.TextureMapper(_button_atlas_texture,_hud_btn_atlas_reader.get_position("ObjectsList/Continue_off"));
		_continue_style.active_UV = new GUI3DManager.TextureMapper(_button_atlas_texture,_hud_btn_atlas_reader.get_position("ObjectsList/Continue_on"));
		_continue = new GUI3DManager.GUI3DButton("CONTINUE", _gameover_reader.get_position("ObjectsList/Object4"), _continue_style, this.gameObject);
		
		//score label
		_Score_label = new GUI3DManager.GUI3DLabel("SCORE", _gameover_reader.get_position("ObjectsList/Object7"), "0", HUD.GetInstance().location_label_style, 2, this.gameObject);
		
		_Coins_label = new GUI3DManager.GUI3DLabel("COINS", _gameover_reader.get_position("ObjectsList/Object6"), "0", HUD.GetInstance().location_label_style, 2, this.gameObject);
		
		_timeout_mat = new Material(GUI3DSettings.GetInstance().material);
		level_complete_mat = new Material(GUI3DSettings.GetInstance().material);
		
		_timeout_mat.mainTexture = _timeout_texture;
		level_complete_mat.mainTexture = _level_complete_texture;
		
		// Hidden at the end, so its Update does not run until GameManager switches the object on
		// again.
		this.gameObject.SetActiveRecursively(false);
	}

	/// <summary>
	/// Resets the header's UVs and then swaps in the time-out material in place of the atlas region
	/// set in init.
	/// </summary>
	public void Time_out_texure()
	{
		_gameover_header.reset_uvs();
		_gameover_header._object.GetComponent<Renderer>().material = _timeout_mat;
	}
	
	/// <summary>
	/// Works like Time_out_texure, but swaps in the level-complete material instead.
	/// </summary>
	public void level_complete()
	{
		_gameover_header.reset_uvs();
		_gameover_header._object.GetComponent<Renderer>().material = level_complete_mat;
	}
	
	void Update ()
	{
		// Only one button is handled per frame, checked in the order main menu, restart, continue.
		if(_mainmenu.button_click())
			{
				Application.LoadLevel("MainMenu");	
			}
				
			else if(_restart.button_click())
			{
				// Scene names are matched by substring, so both variants of a level, such as
				// level_2 and level_2b, take the same branch; the first level's two scene names
				// are checked before any other.
				string name = Application.loadedLevelName;
				if(name.Contains("Level1_1v2") || name.Contains("Level2_1v2"))
				{
					// Range gives 1 to 999, so 1 to 499 loads the first variant and 500 to 999 the
					// second, close to an even split.
					int  rand= UnityEngine.Random.Range(1,1000);
					if(rand < 500)
					{
						Application.LoadLevel("Level1_1v2");
					}
					else
					{
						Application.LoadLevel("Level2_1v2");
					}
				}
				else if(name.Contains("level_2"))
				{
					int  rand= UnityEngine.Random.Range(1,1000);
					if(rand < 500)
					{
					Application.LoadLevel("level_2");
					}
					else
					{
						Application.LoadLevel("level_2b");
					}	
				}
				else if(name.Contains("level_3")){

					int  rand= UnityEngine.Random.Range(1,1000);
					if(rand < 500)
					{

						Application.LoadLevel("level_3a");	
					}
					else
					{
						Application.LoadLevel("level_3b");
					}
				
				}
				else if(name.Contains("level_4")){
					int  rand= UnityEngine.Random.Range(1,1000);
					if(rand < 500)
					{

						Application.LoadLevel("level_4a");	
					}
					else
					{
						Application.LoadLevel("level_4b");
					}
					
				}
				else if(name.Contains("level_5")){


					int  rand= UnityEngine.Random.Range(1,1000);
					if(rand < 500)
					{

						Application.LoadLevel("level_5a");	
					}
					else
					{
						Application.LoadLevel("level_5b");
					}
				}
			}
		
			else if(_continue.button_click())
			{
				// Continue moves to a random variant of the next level, with the same split as
				// restart; from level 5 it returns to the main menu instead.
				string name = Application.loadedLevelName;
	
				if(name.Contains("Level1_1v2") || name.Contains("Level2_1v2"))
				{
					int  rand= UnityEngine.Random.Range(1,1000);
					if(rand < 500)
					{
						Application.LoadLevel("level_2");
					}
					else
					{
						Application.LoadLevel("level_2b");
					}
					
				}
				else if(name.Contains("level_2"))
				{
					int  rand= UnityEngine.Random.Range(1,1000);
					if(rand < 500)
					{
					Application.LoadLevel("level_3a");
					}
					else
					{
						Application.LoadLevel("level_3b");
					}	
				}
				else if(name.Contains("level_3")){
					
					int  rand= UnityEngine.Random.Range(1,1000);
					if(rand < 500)
					{

						Application.LoadLevel("level_4a");	
					}
					else
					{
						Application.LoadLevel("level_4b");
					}
					
				}
				else if(name.Contains("level_4")){
					
					int  rand= UnityEngine.Random.Range(1,1000);
					if(rand < 500)
					{

						Application.LoadLevel("level_5a");	
					}
					else
					{
						Application.LoadLevel("level_5b");
					}
				}
				else if(name.Contains("level_5"))
				{

					// CONGRATES is set only when every level total is nonzero. It is written as
					// "ON"; the main menu shows the popup for "ON" and then stores "YES", so it
					// shows once.
					if(get_played_details() && PlayerPrefs.GetString("CONGRATES") != "YES" )
					{
						PlayerPrefs.SetString("CONGRATES","ON");
						PlayerPrefs.Save();
					}
					Application.LoadLevel("MainMenu");
				}
			}
		
		
		// Both labels are rewritten every frame, showing the level's running total from
		// level_score_save and the current coin count.
		_Score_label.Text_editor(""+GameManager.GetInstance().level_score);
		_Coins_label.Text_editor(""+GameManager.COINS);

	}
	/// <summary>
	/// Builds the keys LEVEL_1_START to LEVEL_5_START, the per-level totals that GameManager adds
	/// to on a win. It returns false at the first zero total, so it is true only when all five are
	/// nonzero.
	/// </summary>
	private bool get_played_details(){
		
		
		for(int i=1;i<=5;i++)
		{
			
			if(PlayerPrefs.GetInt("LEVEL_"+i+"_START")==0){
				
				return false;
			}
		}
	return true;
	}
}
