/*
 * Runs the options panel as a singleton. Init builds a dimming layer, background, header and seven
 * buttons from two XML files, starts the background music if it is enabled, then shrinks and hides
 * the panel until the main menu opens it. SFX and music states live in static fields loaded from
 * PlayerPrefs, where 0 means on, and PauseMenuManager shares them. Update toggles these settings,
 * switches to the achievements or credits screens, posts to social services, and closes the panel
 * by shrinking it with a lerp until it is small enough to deactivate. The enable flag is the
 * handshake with MainMenuManager, which grows the panel while the flag is true.
 */
using UnityEngine;
using GUI3DManager;

public class OptionsMenuManager : MonoBehaviour {

    //singelton
    private static OptionsMenuManager _options;

    //textures
    public Texture options_texture;
    public Texture options_atlas_texture;

    public TextAsset positions_xml;
    public TextAsset atlas_xml;

    public Texture _alpha_layer;

    //from Main_mainager
    public GameObject Achievements;
    public GameObject Credits;
    public GameObject mainmenu;


    //AudioSource
    public AudioSource _bgm;
        
    //readers
    private XmlPositionReader _position_reader;
    private XmlPositionReader _atlas_reader;
	// textures
	private MaterialManager _material_manager;
	private GUI3DTexture _bg;
    private TextureMapper _bg_mapper;

    private GUI3DTexture _options_header;
    private GUI3DTexture _alpha;
    private TextureMapper _options_header_mapper;
    private TextureMapper _alpha_mapper;

    //buttons
    private GUI3DButton _sfx;
    private GUI3DStyle _sfx_style_off;
    private GUI3DStyle _sfx_style_on;


    private GUI3DButton _music;
    private GUI3DStyle _music_style_off;
    private GUI3DStyle _music_style_on;

    private GUI3DButton _achievements;
    private GUI3DStyle _achievements_style;

    private GUI3DButton _credits;
    private GUI3DStyle _credits_style;

    private GUI3DButton _facebook;
    private GUI3DButton _twitter;
    private GUI3DStyle _facebook_style;
    private GUI3DStyle _twitter_style;

    public GUI3DButton _close;
    public GUI3DStyle _close_style;

    //player_prefs
    public static SFX _sfx_state;
    public static MUSIC _music_state;

    /// <summary>
    /// True while the panel is open or opening; setting it false starts the close animation, which
    /// sets it back to true once the panel is hidden.
    /// </summary>
    public bool enable = true;

   //singelton constructor
    void Awake()
    {
        // A later instance leaves the stored one in place.
        if (_options == null) { _options = this; }
    }
   //singelton getInstance()
    public static OptionsMenuManager GetInstance()
    {
        return _options;
    }

	// Use this for initialization
	public void Init () {
        // PlayerPrefs.GetInt returns 0 for a missing key, so SFX and music start ON until the
        // player turns them off; the value 1 means off.
        _sfx_state = (PlayerPrefs.GetInt("SFX") == 0) ? SFX.ON : SFX.OFF;
        _music_state = (PlayerPrefs.GetInt("MUSIC") == 0) ? MUSIC.ON : MUSIC.OFF;
        //init
        _position_reader = new XmlPositionReader(positions_xml);
        _atlas_reader = new XmlPositionReader(atlas_xml);
        //textures
        _alpha_mapper = new TextureMapper(_alpha_layer, new Rect(0, 0, 1, 1));
        // Full design-size rectangle (1024x768) for the dimming layer; its visible size is set
        // afterwards by alpha_layer_scale_one and alpha_layer_scale_zero.
        _alpha = new GUI3DTexture("ALPHA", new Rect(0, 0, 1024, 768), _alpha_mapper, gameObject);

        _bg_mapper = new TextureMapper(options_texture, new Rect(0,0, 1, 1));
        _bg = new GUI3DTexture("BG", _position_reader.get_position("ObjectsList/Object1"), _bg_mapper, gameObject);

        _options_header_mapper = new TextureMapper(options_atlas_texture, _atlas_reader.get_position("ObjectsList/Options_Heading"));
        _options_header = new GUI3DTexture("options_header", _position_reader.get_position("ObjectsList/Object2"), _options_header_mapper, gameObject);

        ///buttons

        _sfx_style_off = new GUI3DStyle();
        _sfx_style_off.normal_UV = new TextureMapper(options_atlas_texture, _atlas_reader.get_position("ObjectsList/SFX_off_off"));
        _sfx_style_off.active_UV = new TextureMapper(options_atlas_texture, _atlas_reader.get_position("ObjectsList/SFX_off_on"));

        _sfx_style_on = new GUI3DStyle();
        _sfx_style_on.normal_UV = new TextureMapper(options_atlas_texture, _atlas_reader.get_position("ObjectsList/SFX_on_off"));
        _sfx_style_on.active_UV = new TextureMapper(options_atlas_texture, _atlas_reader.get_position("ObjectsList/SFX_on_on"));

        // The starting style and the integer value of the state both come from _sfx_state, so the
        // button shows the saved setting.
        _sfx = new GUI3DButton("SFX", _position_reader.get_position("ObjectsList/Object3"), (_sfx_state == SFX.OFF) ? _sfx_style_off: _sfx_style_on, (int)_sfx_state, gameObject);

        _music_style_off = new GUI3DStyle();
        _music_style_off.normal_UV = new TextureMapper(options_atlas_texture, _atlas_reader.get_position("ObjectsList/Music_off_off"));
        _music_style_off.active_UV = new TextureMapper(options_atlas_texture, _atlas_reader.get_position("ObjectsList/Music_off_on"));

        _music_style_on = new GUI3DStyle();
        _music_style_on.normal_UV = new TextureMapper(options_atlas_texture, _atlas_reader.get_position("ObjectsList/Music_on_off"));
        _music_style_on.active_UV = new TextureMapper(options_atlas_texture, _atlas_reader.get_position("ObjectsList/Music_on_on"));        

        _music = new GUI3DButton("MUSIC", _position_reader.get_position("ObjectsList/Object4"), (_music_state == MUSIC.OFF) ? _music_style_off: _music_style_on, (int)_music_state, gameObject);
        
        _achievements_style = new GUI3DStyle();
        _achievements_style.normal_UV = new TextureMapper(options_atlas_texture, _atlas_reader.get_position("ObjectsList/Achievements_off"));
        _achievements_style.active_UV = new TextureMapper(options_atlas_texture, _atlas_reader.get_position("ObjectsList/Achievements_on"));

        _achievements = new GUI3DButton("ACHEIVEMENTS", _position_reader.get_position("ObjectsList/Object5"), _achievements_style, gameObject);
        
        _credits_style = new GUI3DStyle();
        _credits_style.normal_UV = new TextureMapper(options_atlas_texture, _atlas_reader.get_position("ObjectsList/Credits_off"));
        _credits_style.active_UV = new TextureMapper(options_atlas_texture, _atlas_reader.get_position("ObjectsList/Credits_on"));

        _credits = new GUI3DButton("CREDITS", _position_reader.get_position("ObjectsList/Object6"), _credits_style, gameObject);
        
        _facebook_style = new GUI3DStyle();
        _facebook_style.normal_UV = new TextureMapper(options_atlas_texture, _atlas_reader.get_position("ObjectsList/facebook"));
        _facebook_style.active_UV = new TextureMapper(options_atlas_texture, _atlas_reader.get_position("ObjectsList/facebook_on"));

        _facebook = new GUI3DButton("FACEBOOK", _position_reader.get_position("ObjectsList/Object7"), _facebook_style, gameObject);


             _twitter_style = new GUI3DStyle();
        _twitter_style.normal_UV = new TextureMapper(options_atlas_texture, _atlas_reader.get_position("ObjectsList/twiiter"));
        _twitter_style.active_UV = new TextureMapper(options_atlas_texture, _atlas_reader.get_position("ObjectsList/twiiter_on"));

        _twitter = new GUI3DButton("TWEETER", _position_reader.get_position("ObjectsList/Object8"), _twitter_style, gameObject);
       
        _close_style = new GUI3DStyle();
        _close_style.normal_UV = new TextureMapper(options_atlas_texture, _atlas_reader.get_position("ObjectsList/Close_off"));
        _close_style.active_UV = new TextureMapper(options_atlas_texture, _atlas_reader.get_position("ObjectsList/Close_on"));

        _close = new GUI3DButton("CLOSE", _position_reader.get_position("ObjectsList/Object9"), _close_style, gameObject);




       // Starting at zero scale lets MainMenuManager's lerp grow the panel from nothing.
       gameObject.transform.localScale = Vector3.zero;

       AchievementsManager.GetInstance().Init();
       CreditsManager.GetInstance().Init();

        // Reads the PlayerPrefs key directly; _music_state was loaded from the same key above, so
        // the two agree here.
        if (PlayerPrefs.GetInt("MUSIC") == 0)   _bgm.Play();


        // Deactivated last, after the achievements and credits managers have been initialised.
        gameObject.SetActiveRecursively(false);
	}

	// Update is called once per frame
	void Update () {
       
        ////styles///
        if (_sfx.button_click(_sfx_style_off, _sfx_style_on))
        {
            switch (_sfx_state)
            {
                case SFX.ON: PlayerPrefs.SetInt("SFX", 1); _sfx_state = SFX.OFF; break;
                case SFX.OFF: PlayerPrefs.SetInt("SFX", 0); _sfx_state = SFX.ON; break;
            }
            PlayerPrefs.Save();
        }
        else if (_music.button_click(_music_style_off, _music_style_on))
            {
                switch (_music_state)
                {
                    // Music also stops or starts right away through _bgm, not only on the next
                    // Init.
                    case MUSIC.ON: PlayerPrefs.SetInt("MUSIC", 1); _music_state = MUSIC.OFF; _bgm.Stop(); break;
                    case MUSIC.OFF: PlayerPrefs.SetInt("MUSIC", 0); _music_state = MUSIC.ON; _bgm.Play(); break;
                }
                PlayerPrefs.Save();
            } 
        else if (_achievements.button_click())
        {
            // Opening achievements or credits hides both the main menu and this panel without
            // running the close animation.
            Achievements.SetActiveRecursively(true);
            mainmenu.SetActiveRecursively(false);
            gameObject.SetActiveRecursively(false);
        }
        else if (_credits.button_click())
        {
            Credits.SetActiveRecursively(true);
            mainmenu.SetActiveRecursively(false);
            gameObject.SetActiveRecursively(false);
        }
        else if (_facebook.button_click())
        {
            SocialInteractionManager.PostToFaceBook();
        }
            else if (_twitter.button_click())
            {
               SocialInteractionManager.PostToTwitter();
            }
            else if (_close.button_click(1))
            {
                enable = false;
            }

            // Shrinks by the same fraction per frame as the grow lerp: at t = 0.16 the scale goes
            // 1, 0.84, 0.71 and drops under 0.1 after 14 frames. Enable is then reset to true so
            // that the next opening grows the panel again.
            if (!enable)
            {
                gameObject.transform.localScale = Vector3.Lerp(gameObject.transform.localScale, Vector3.zero, Time.deltaTime * 10f);
                // The dimming layer is hidden at once when closing, not faded.
                alpha_layer_scale_zero();
                if (gameObject.transform.localScale.x < 0.1f)
                {
                    enable = true;
                    gameObject.SetActiveRecursively(false);
                }
            }
            // Escape starts the same close as the Close button.
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                this.enable = false;
            }
	}
    /// <summary>
    /// Scales the dimming layer to twice the screen size in pixels with zero depth, for example
    /// 2048 by 1536 on a 1024x768 screen.
    /// </summary>
    public void alpha_layer_scale_one()
    {
        _alpha._object.transform.localScale = new Vector3(Screen.width * 2, Screen.height * 2,0);
    }
    public void alpha_layer_scale_zero()
    {
        _alpha._object.transform.localScale = new Vector3(0,0,0);
    }
}
