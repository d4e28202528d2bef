/*
 * Builds the main menu from two XML files, one giving screen rectangles and one giving regions of
 * Menu_atlas, then handles taps every frame. Start lays out the background, logo, story-mode
 * texture and four buttons, and initialises the other menu singletons. It then caches their popup
 * objects and may show a one-time congratulations popup and an interstitial ad. Update acts on
 * buttons only while the options panel and all popups are inactive; otherwise it grows the options
 * panel, whose own manager shrinks it when OptionsMenuManager.enable turns false.
 */
using UnityEngine;
using GUI3DManager;

public class MainMenuManager : MonoBehaviour {
	//textures
	public Texture BG_texture;
    public Texture Menu_atlas;
    public Texture menu_circle;
    //positions
    public TextAsset position_xml;
    public TextAsset atlas_xml;
    //story mode
    public Texture storymode;
    //screens
    public GameObject _options;
    public GameObject _level_selection;
    public GameObject _leaderboard;
    //popups
    private GameObject _popups_quit;
    private GameObject _popups_interest;
    private GameObject _popup_congrates;
    //readers
	private XmlPositionReader _position_reader;
    private XmlPositionReader _atlas_reader;
	// textures
	private MaterialManager _materialManager;
	private GUI3DTexture _bg;
    private GUI3DTexture _circle;
    private TextureMapper _bg_mapper;
    private TextureMapper _circle_mapper;
    
                //textures
    private GUI3DTexture mainmenu_logo;
    private TextureMapper mainmenu_logo_mapper;

    //obj
    private GUI3DButton Trailer;
    private GUI3DStyle Trailer_style;
    private GUI3DTexture Story_mode;
    private TextureMapper story_mode_mapper;

    private GUI3DButton Lock;
    private GUI3DStyle Lock_style;

            //interested button
    private GUI3DButton Interested_in;
    private GUI3DStyle Interested_in_style;

            //lederboard button
    private GUI3DButton Leaderboard;
    private GUI3DStyle Leaderboard_style;

            //options button
    private GUI3DButton Options;
    private GUI3DStyle Options_style;
            
	void Start () {
        string key = "YOUR_GOOGLE_PLAY_PUBLIC_KEY";

        GoogleIAB.init(key);
        

        //init
        _position_reader = new XmlPositionReader(position_xml);
        _atlas_reader = new XmlPositionReader(atlas_xml);

        //textures
        _bg_mapper = new TextureMapper(BG_texture, new Rect(0,0, 1, 1));
        _bg = new GUI3DTexture("BG", _position_reader.get_position("ObjectsList/Object1"), _bg_mapper, gameObject);

        _circle_mapper = new TextureMapper(menu_circle, new Rect(0, 0, 1, 1));
        // The circle uses a fixed rectangle rather than an entry from position_xml.
        Rect circle_pos = new Rect(284, 156, 456, 456);
        _circle = new GUI3DTexture("LOGO_circle", circle_pos, _circle_mapper, gameObject, true);




        mainmenu_logo_mapper = new TextureMapper(Menu_atlas, _atlas_reader.get_position("ObjectsList/Mainmenu_logo"));
        mainmenu_logo = new GUI3DTexture("LOGO", _position_reader.get_position("ObjectsList/Object2"), mainmenu_logo_mapper, gameObject, true);

        Trailer_style = new GUI3DStyle();
    	Trailer_style.normal_UV = new TextureMapper(Menu_atlas, _atlas_reader.get_position("ObjectsList/Trailer_off"));
    	Trailer_style.active_UV = new TextureMapper(Menu_atlas, _atlas_reader.get_position("ObjectsList/Trailer_on"));
        Trailer = new GUI3DButton("Trailer", _position_reader.get_position("ObjectsList/Object3"), Trailer_style, gameObject);

        story_mode_mapper = new TextureMapper(storymode, new Rect(0, 0, 1, 1));
        // Story mode takes Object4's rectangle but lowers y by 34 and replaces its width and
        // height, so only Object4's x and y in the XML affect it; for example y 300 becomes 266.
        Rect storymode_position = _position_reader.get_position("ObjectsList/Object4");
        storymode_position.y -= 34;
        storymode_position.width = 391;
        storymode_position.height = 121;
        Story_mode = new GUI3DTexture("Story_mode", storymode_position, story_mode_mapper, gameObject);

        Interested_in_style = new GUI3DStyle();
        Interested_in_style.normal_UV = new TextureMapper(Menu_atlas, _atlas_reader.get_position("ObjectsList/Tapheretoshare_off"));
        Interested_in_style.active_UV = new TextureMapper(Menu_atlas, _atlas_reader.get_position("ObjectsList/Tapheretoshare_on"));
         Interested_in = new GUI3DButton("Interested_in", _position_reader.get_position("ObjectsList/Object6"), Interested_in_style, gameObject); 

         Leaderboard_style = new GUI3DStyle();
         Leaderboard_style.normal_UV = new TextureMapper(Menu_atlas, _atlas_reader.get_position("ObjectsList/Leaderboards_off"));
         Leaderboard_style.active_UV = new TextureMapper(Menu_atlas, _atlas_reader.get_position("ObjectsList/Leaderboards_on"));
         Leaderboard = new GUI3DButton("Leaderboard", _position_reader.get_position("ObjectsList/Object7"), Leaderboard_style, gameObject);

          Options_style = new GUI3DStyle();
          Options_style.normal_UV = new TextureMapper(Menu_atlas, _atlas_reader.get_position("ObjectsList/Options_off"));
          Options_style.active_UV = new TextureMapper(Menu_atlas, _atlas_reader.get_position("ObjectsList/Options_on"));
          Options = new GUI3DButton("Options", _position_reader.get_position("ObjectsList/Object8"), Options_style, gameObject);

        // Places the options panel at the Options button's position before the panel is ever
        // shown.
        _options.transform.position = Options._object.transform.position;

        LevelSelectionManager.GetInstance().Init();

        OptionsMenuManager.GetInstance().Init();
        LeaderboardManager.GetInstance().Init();
        StoreManager.GetInstance().Init();
        PopupManager.GetInstance().Init();

       // Read only after PopupManager.Init has run above.
       _popups_quit = PopupManager.GetInstance().quit_obj;
       _popups_interest = PopupManager.GetInstance()._interest_obj;
       _popup_congrates = PopupManager.GetInstance()._congrates_obj;

       // After the popup is shown, the flag changes from "ON" to "YES" and is saved, so the popup
       // appears on one Start only.
       if (PlayerPrefs.GetString("CONGRATES") == "ON")
       {
           PopupManager.GetInstance().congrates_activate_object();
           PlayerPrefs.SetString("CONGRATES", "YES"); PlayerPrefs.Save();
       }
       QueryInventary();


        // The interstitial is shown on every Start unless REMOVEADS holds exactly "YES".
        if (PlayerPrefs.GetString("REMOVEADS") != "YES")
        {

            HZInterstitialAd.show("default");
        }
	}
    void QueryInventary()
    {
    }
    

	// Update is called once per frame
	void Update () {
        // The else-if chain acts on at most one button per frame, checked in the order Trailer,
        // Interested_in, Leaderboard, Options.
        if (!_options.active && !_popups_quit.active && !_popups_interest.active && !_popup_congrates.active)
        {
            if (Trailer.button_click())
        		{
        			// The target screen is activated before this object is deactivated; once this
        			// object is inactive its Update no longer runs.
        			_level_selection.SetActiveRecursively(true);
        			this.gameObject.SetActiveRecursively(false);
        		}
            else if (Interested_in.button_click())
            {
                FlurryAgent.Instance.logEvent("Interested in Story Mode");
				PopupManager.GetInstance().interest_activate_object();
            }
            else if (Leaderboard.button_click())
            {
                _leaderboard.SetActiveRecursively(true);
                this.gameObject.SetActiveRecursively(false);
            }
            else if (Options.button_click())
            {
                _options.SetActiveRecursively(true);
            }
            // Escape is checked apart from the button chain, so a tap and Escape in the same frame
            // both take effect.
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                PopupManager.GetInstance().quit_activate_object();
            }
        }
            else if (OptionsMenuManager.GetInstance().enable)
            {
                // Lerp with t = deltaTime*10 closes a fixed fraction of the gap each frame: at
                // 0.016 s per frame t is 0.16, so scale goes 0, 0.16, 0.29, 0.41 and passes 0.95
                // after about 18 frames.
                _options.transform.localScale = Vector3.Lerp(_options.transform.localScale, Vector3.one, Time.deltaTime * 10f);

                // The dimming layer appears only once the panel is almost full size, and stays
                // hidden while it is growing.
                if (_options.transform.localScale.x > 0.95f)
                    OptionsMenuManager.GetInstance().alpha_layer_scale_one();
                else OptionsMenuManager.GetInstance().alpha_layer_scale_zero();
            }
	}

    
}
