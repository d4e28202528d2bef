/*
 * Builds and runs the in-game pause panel as a singleton. init lays out a dimming layer,
 * background, header, coin counter and four buttons from a position XML and two atlases, one of
 * them taken from HUD. The SFX and music toggles edit OptionsMenuManager's static states and the
 * same PlayerPrefs keys, so settings changed here match the options panel. Update refreshes the
 * coin count every frame; Resume or Escape sets the game state back to RUNNING and shrinks the
 * panel until it deactivates, while Main menu reloads the "MainMenu" scene.
 */
using UnityEngine;
using GUI3DManager;

public class PauseMenuManager : MonoBehaviour {


    //singelton
    private static PauseMenuManager _pauseMenu;
    //textures
    public Texture Pause_bg;
    /// <summary>
    /// Not set in the Inspector: init copies this atlas and its XML from HUD, so HUD's instance
    /// must exist before init runs.
    /// </summary>
    private Texture atlas_pause;
    public Texture atlas_options;
    
    public Texture _alpha_layer;
    //positions
    public TextAsset pause_xml;
    private TextAsset atlas_pause_xml;
    public TextAsset atlas_options_xml;
    //readers
    private XmlPositionReader _pause_reader;
    private XmlPositionReader atlas_pause_reader;
    private XmlPositionReader atlas_options_reader;
    // textures manager
    private MaterialManager _material_manager;
    private GUI3DTexture _pause_bg;
    private GUI3DTexture _pause_header;
    private GUI3DTexture _coins_bg;
    private GUI3DTexture _coin;
    private GUI3DTexture _alpha;
    
    private TextureMapper _pause_bg_mapper;
    private TextureMapper _pause_header_mapper;
    private TextureMapper _coins_bg_mapper;
    private TextureMapper _coin_mapper;
    private TextureMapper _alpha_mapper;
    //buttons
    private GUI3DButton _mainmenu;
    private GUI3DButton _resume;

    private GUI3DStyle _mainmenu_style;
    private GUI3DStyle _resume_style;

    private GUI3DButton _sfx;
    private GUI3DStyle _sfx_style_off;
    private GUI3DStyle _sfx_style_on;


    private GUI3DButton _music;
    private GUI3DStyle _music_style_off;
    private GUI3DStyle _music_style_on;

    //COINS counter
    private GUI3DLabel _coins_label;


    //enabler
    public bool enable =true;

    //singelton constructor
    void Awake()
    {
        if (_pauseMenu == null) { _pauseMenu = this; }
    }
    //singelton getInstance()
    public static PauseMenuManager GetInstance()
    {
        return _pauseMenu;
    }

	// Use this for initialization
	public void init () {
        atlas_pause = HUD.GetInstance().hud_button_atlas;
        atlas_pause_xml = HUD.GetInstance().buttons_atlas_xml;
        // Sets the shared GUI3DSettings design size to 1024x768 before any element is built,
        // matching the full-size rectangle used for the dimming layer.
        GUI3DSettings.GetInstance().DESIGN_WIDTH = 1024;
        GUI3DSettings.GetInstance().DESIGN_HEIGHT = 768;
        
        _pause_reader = new XmlPositionReader(pause_xml);
        atlas_pause_reader = new XmlPositionReader(atlas_pause_xml);
        atlas_options_reader = new XmlPositionReader(atlas_options_xml);
        _alpha_mapper = new TextureMapper(_alpha_layer, new Rect(0, 0, 1, 1));
        _alpha = new GUI3DTexture("ALPHA", new Rect(0,0,1024, 768), _alpha_mapper, gameObject);

        _pause_bg_mapper = new TextureMapper(Pause_bg, new Rect(0, 0, 1, 1));
        _pause_bg = new GUI3DTexture("PAUSE_BG", _pause_reader.get_position("ObjectsList/Object1"), _pause_bg_mapper, gameObject);

        _pause_header_mapper = new TextureMapper(atlas_pause, atlas_pause_reader.get_position("ObjectsList/Pause_Heading"));
        _pause_header = new GUI3DTexture("PAUSE_HEADER", _pause_reader.get_position("ObjectsList/Object2"), _pause_header_mapper, gameObject);

        _coins_bg_mapper = new TextureMapper(atlas_pause, atlas_pause_reader.get_position("ObjectsList/Coins_bg"));
        _coins_bg = new GUI3DTexture("COINS_BG", _pause_reader.get_position("ObjectsList/Object7"), _coins_bg_mapper, gameObject);

        _coin_mapper = new TextureMapper(atlas_pause, atlas_pause_reader.get_position("ObjectsList/Coin"));
        _coin = new GUI3DTexture("COIN", _pause_reader.get_position("ObjectsList/Object9"), _coin_mapper, gameObject);

        // The label starts at "0" and Update overwrites it from GameManager.COINS.
        _coins_label = new GUI3DLabel("COINS", _pause_reader.get_position("ObjectsList/Object8"), "0", HUD.GetInstance().location_label_style, 2, gameObject);

        _sfx_style_off = new GUI3DStyle();
        _sfx_style_off.normal_UV = new TextureMapper(atlas_options, atlas_options_reader.get_position("ObjectsList/SFX_off_off"));
        _sfx_style_off.active_UV = new TextureMapper(atlas_options, atlas_options_reader.get_position("ObjectsList/SFX_off_on"));

        _sfx_style_on = new GUI3DStyle();
        _sfx_style_on.normal_UV = new TextureMapper(atlas_options, atlas_options_reader.get_position("ObjectsList/SFX_on_off"));
        _sfx_style_on.active_UV = new TextureMapper(atlas_options, atlas_options_reader.get_position("ObjectsList/SFX_on_on"));

        // Styles and initial values come from OptionsMenuManager's static states, so the buttons
        // reflect whatever those states hold when init runs.
        _sfx = new GUI3DButton("SFX", _pause_reader.get_position("ObjectsList/Object5"), (OptionsMenuManager._sfx_state == SFX.OFF) ? _sfx_style_off : _sfx_style_on, (int)OptionsMenuManager._sfx_state, gameObject);

        _music_style_off = new GUI3DStyle();
        _music_style_off.normal_UV = new TextureMapper(atlas_options, atlas_options_reader.get_position("ObjectsList/Music_off_off"));
        _music_style_off.active_UV = new TextureMapper(atlas_options, atlas_options_reader.get_position("ObjectsList/Music_off_on"));

        _music_style_on = new GUI3DStyle();
        _music_style_on.normal_UV = new TextureMapper(atlas_options, atlas_options_reader.get_position("ObjectsList/Music_on_off"));
        _music_style_on.active_UV = new TextureMapper(atlas_options, atlas_options_reader.get_position("ObjectsList/Music_on_on"));

        _music = new GUI3DButton("MUSIC", _pause_reader.get_position("ObjectsList/Object6"), (OptionsMenuManager._music_state == MUSIC.OFF) ? _music_style_off : _music_style_on, (int)OptionsMenuManager._music_state, gameObject);

        _mainmenu_style = new GUI3DStyle();
        _mainmenu_style.normal_UV = new TextureMapper(atlas_pause, atlas_pause_reader.get_position("ObjectsList/Main_menu_off"));
        _mainmenu_style.active_UV = new TextureMapper(atlas_pause, atlas_pause_reader.get_position("ObjectsList/Main_menu_on"));

        _mainmenu = new GUI3DButton("MAINMENU", _pause_reader.get_position("ObjectsList/Object3"), _mainmenu_style, gameObject);


        _resume_style = new GUI3DStyle();
        _resume_style.normal_UV = new TextureMapper(atlas_pause, atlas_pause_reader.get_position("ObjectsList/Resume_off"));
        _resume_style.active_UV = new TextureMapper(atlas_pause, atlas_pause_reader.get_position("ObjectsList/Resume_on"));

        _resume = new GUI3DButton("RESUME", _pause_reader.get_position("ObjectsList/Object4"), _resume_style, gameObject);

        
        // The panel starts at zero scale and inactive.
        gameObject.transform.localScale = Vector3.zero;
        gameObject.SetActiveRecursively(false);
      
	}

	// Update is called once per frame
	void Update () {
        if (_sfx.button_click(_sfx_style_off, _sfx_style_on))
        {
            switch (OptionsMenuManager._sfx_state)
            {
                case SFX.ON: PlayerPrefs.SetInt("SFX", 1); OptionsMenuManager._sfx_state = SFX.OFF; break;
                case SFX.OFF: PlayerPrefs.SetInt("SFX", 0); OptionsMenuManager._sfx_state = SFX.ON; break;
            }
            PlayerPrefs.Save();
        }
        else if (_music.button_click(_music_style_off, _music_style_on))
        {
            switch (OptionsMenuManager._music_state)
            {
                // Music here is controlled through GameManager's _bgm, not the options panel's
                // source.
                case MUSIC.ON: PlayerPrefs.SetInt("MUSIC", 1); GameManager.GetInstance()._bgm.Stop(); OptionsMenuManager._music_state = MUSIC.OFF;  break;
                case MUSIC.OFF: PlayerPrefs.SetInt("MUSIC", 0); GameManager.GetInstance()._bgm.Play(); OptionsMenuManager._music_state = MUSIC.ON; break;
            }
            PlayerPrefs.Save();
        }
        else if (_mainmenu.button_click())
        {
            // Loads the main menu scene directly; no close animation runs and the game state is
            // not changed first.
            Application.LoadLevel("MainMenu");
        }
            
        else if (_resume.button_click())
        {
            enable = false;
            // RUNNING is restored at once, while the panel is still shrinking.
            GameManager.GetInstance()._state = GAME_STATE.RUNNING;

        }
        // Concatenation with an empty string turns the integer coin count into the label text on
        // every frame the panel is active.
        _coins_label.Text_editor(string.Empty + GameManager.COINS);
        if (!enable)
        {
            // With t = deltaTime*10 at 0.016 s per frame, the scale falls 1, 0.84, 0.71 and drops
            // below 0.1 after 14 frames, when enable is reset and the panel deactivated.
            gameObject.transform.localScale = Vector3.Lerp(gameObject.transform.localScale, Vector3.zero, Time.deltaTime * 10f);
            alpha_layer_scale_zero();
            if (gameObject.transform.localScale.x < 0.1f)
            {
                enable = true;
                gameObject.SetActiveRecursively(false);

                
            }
                
        }
        // Escape behaves like Resume.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            enable = false;
            GameManager.GetInstance()._state = GAME_STATE.RUNNING;
        }
        
	}
    /// <summary>
    /// Twice the screen size in pixels with zero depth, for example 2048 by 1536 on a 1024x768
    /// screen.
    /// </summary>
    public void alpha_layer_scale_one()
    {
        _alpha._object.transform.localScale = new Vector3(Screen.width * 2, Screen.height * 2, 0);
    }
    public void alpha_layer_scale_zero()
    {
        _alpha._object.transform.localScale = new Vector3(0, 0, 0);
    }
}
