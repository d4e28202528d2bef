/*
 * Builds the achievements screen in Init and handles leaving it in Update. Init takes layout
 * rectangles from one XML asset and atlas regions from another. It then creates the background,
 * back button, heading and five boxes. Each box shows its normal or active atlas region according
 * to a progress counter saved in PlayerPrefs, and carries a name and a description label. Init
 * ends by hiding the screen.
 */
using UnityEngine;
using System;
using GUI3DManager;

public class AchievementsManager : MonoBehaviour {

	public Texture bg_texture;
	public Texture atlas_texture;
	public TextAsset achievements_xml;
	public TextAsset atlas_xml;

	public Font _font;

	private XmlPositionReader _achievements_reader;
	/// <summary>
	/// Public because CreditsManager reads atlas regions through it. It is assigned in Init, so
	/// this Init must run before CreditsManager.Init.
	/// </summary>
	public XmlPositionReader _atlas_reader;

	private TextureMapper _bg_mapper;
	private TextureMapper heading_mapper;
	private TextureMapper[] _achievements_box_mapper = new TextureMapper[2];

	private GUI3DTexture _bg;
	private GUI3DTexture _heading;
	private GUI3DTexture[] _achievements_box = new GUI3DTexture[5];

	private GUI3DStyle back_style;
	private GUI3DButton back;

	private GUI3DStyle _label_style;
	private GUI3DLabel[] _achievements_name_label = new GUI3DLabel[5];
	private GUI3DLabel[] _achievements_description_label = new GUI3DLabel[5];

	private string[] achievement_names = new string[5];

	/// <summary>
	/// Holds 0 or 1 per achievement, used directly as an index into the two box mappers, so it must
	/// stay in that range.
	/// </summary>
	private int[] active = new int[5];

	public GameObject options;
	public GameObject mainmenu;

	/// <summary>
	/// The first instance to wake is kept; later ones still run but are not returned by
	/// GetInstance.
	/// </summary>
	private static AchievementsManager _achievements = null;

	void Awake()
	{
		if(_achievements == null)
		{
			_achievements = this;

		}
	}

	public static AchievementsManager GetInstance()
	{
		return _achievements;
	}


	public void Init()
	{
		_achievements_reader = new XmlPositionReader(achievements_xml);
		_atlas_reader = new XmlPositionReader(atlas_xml);

		_bg_mapper = new TextureMapper(bg_texture, new Rect(0f,0f,1f,1f));
		_bg = new GUI3DTexture("BG", _achievements_reader.get_position("ObjectsList/Object1"), _bg_mapper,gameObject);

		//back
		back_style = LevelSelectionManager.GetInstance().back_style;
		back = new GUI3DButton("back", _achievements_reader.get_position("ObjectsList/Object8"), back_style,gameObject);

		//heading
		heading_mapper = new TextureMapper(atlas_texture,_atlas_reader.get_position("ObjectsList/Achievements_headng"));
		_heading = new GUI3DTexture("HEADING", _achievements_reader.get_position("ObjectsList/Object7"), heading_mapper, gameObject);

		_achievements_box_mapper[0] = new TextureMapper(atlas_texture,_atlas_reader.get_position("ObjectsList/Achievements_normal"));
		_achievements_box_mapper[1] = new TextureMapper(atlas_texture,_atlas_reader.get_position("ObjectsList/Achievements_active"));

		_label_style = new GUI3DStyle();
		_label_style.alignment = TextAlignment.Center;
		_label_style.anchor = TextAnchor.MiddleLeft;
		_label_style.font = _font;
		_label_style.Font_Material = _font.material;
		// These are the label rectangles for the first box; the loop shifts both down by 113 per
		// box, so box 3 (i = 2) gets name y 181 + 226 = 407.
		Rect name = new Rect(250f,181f,85f,20f),description = new Rect(250f,211f,172f,20f) ;

		achievement_names[0] = "Explorer$Find 300 objects";
		achievement_names[1] = "Adventurer$Find 100 objects";
		achievement_names[2] = "Journeyman$Find 10 objects";
		achievement_names[3] = "Apprentice$Lose 10 times";
		achievement_names[4] = "Priest$Finish all levels with 3 stars";

		active[0] = (PlayerPrefs.GetInt("EXPLORER")>=300)?1:0;
		active[1] = (PlayerPrefs.GetInt("Adventurer")>=100)?1:0;
		active[2] = (PlayerPrefs.GetInt("Journeyman")>=10)?1:0;
		active[3] = (PlayerPrefs.GetInt("APPRENTICE")>=10)?1:0;
		active[4] = (PlayerPrefs.GetInt("PRIEST")>=5)?1:0;
		for(int i =0; i<5; i++)
		{
			// Text before '$' is the name and text after it the description, e.g. "Explorer" and
			// "Find 300 objects".
			string[] achv = achievement_names[i].Split('$');
			// Layout objects 2 to 6 hold the five boxes; both labels are created under each box's
			// object.
			_achievements_box[i] = new GUI3DTexture("BOX"+(i+1), _achievements_reader.get_position("ObjectsList/Object"+(i+2)), _achievements_box_mapper[active[i]],gameObject);
			_achievements_name_label[i] = new GUI3DLabel("NAME",name, achv[0], _label_style, 1f,_achievements_box[i]._object);
			_achievements_description_label[i] = new GUI3DLabel("DESCRIPTION",description, achv[1], _label_style, 1f,_achievements_box[i]._object);
			name.y+=113;
			description.y+=113;
		}
		// The screen stays hidden until something activates it, and Update does not run meanwhile.
		gameObject.SetActiveRecursively(false);
	}


	void Update()
	{
		// The back button and Escape both restore the options and main menu and hide this screen.
		if(back.button_click(1))
		{
			options.SetActiveRecursively(true);
			mainmenu.SetActiveRecursively(true);
			gameObject.SetActiveRecursively(false);
		}
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			options.SetActiveRecursively(true); 
			mainmenu.SetActiveRecursively(true);
			gameObject.SetActiveRecursively(false);
		}
	}

}
