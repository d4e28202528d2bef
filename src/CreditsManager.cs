/*
 * Builds a scrolling credits screen in Init, reusing the background and atlas from
 * AchievementsManager, and scrolls the list upward in Update. Credits come from one text asset
 * split on ';' into labels under a single parent object. When that parent rises past a threshold
 * it jumps back to its start height, so the list loops. Back and Escape return to the options and
 * main menu.
 */
using UnityEngine;
using System;
using GUI3DManager;

public class CreditsManager : MonoBehaviour {

	public TextAsset credit_xml;
	public GameObject options;
	public GameObject mainmenu;
	public TextAsset creditslist;

	private Texture _bg_texture;
	private Texture atlas;

	public Font Heading_font;
	public Font name_font;
	
	/// <summary>
	/// Overwritten in credits_list from the last label's height, so any value set beforehand is
	/// replaced at Init.
	/// </summary>
	public float repeat_y_position;
	public float speed;
	
	private string[] credits_array;

	private XmlPositionReader _credits_reader;

	private TextureMapper _bg_mapper;
	private TextureMapper heading_mapper;
	private GUI3DTexture _bg;
	private GUI3DTexture _heading;

	private GUI3DStyle back_style;
	private GUI3DButton back;
	private GUI3DStyle heading_style;
	private GUI3DStyle name_style;
	private GUI3DLabel[] credits_label;

	private GameObject credits_list_obj;
	
	
	private static CreditsManager _credits = null;
	
	void Awake()
	{
		if(_credits == null)
		{
			_credits = this;
		}
	}
	
	public static CreditsManager GetInstance()
	{
		return _credits;
	}

	public void Init()
	{
		_bg_texture = AchievementsManager.GetInstance().bg_texture;
		atlas = AchievementsManager.GetInstance().atlas_texture;
		_credits_reader = new XmlPositionReader(credit_xml);
		
		_bg_mapper = new TextureMapper(_bg_texture, new Rect(0f,0f,1f,1f));
		_bg = new GUI3DTexture("BG", _credits_reader.get_position("ObjectsList/Object1"), _bg_mapper,gameObject);
		
		//back
		back_style = LevelSelectionManager.GetInstance().back_style;
		back = new GUI3DButton("back", _credits_reader.get_position("ObjectsList/Object3"), back_style,gameObject);
		
		//heading
		heading_mapper = new TextureMapper(atlas,AchievementsManager.GetInstance()._atlas_reader.get_position("ObjectsList/Credits_headng"));
		_heading = new GUI3DTexture("HEADING", _credits_reader.get_position("ObjectsList/Object2"), heading_mapper, gameObject);
		
		credits_list(creditslist);

		gameObject.SetActiveRecursively(false);
	}
	
	void Update()
	{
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


		// The wrap check runs before moving: once past the threshold, the list resets to y 3400,
		// the start height credits_list uses.
		if(credits_list_obj.transform.position.y > repeat_y_position)
		{
		        Vector3 position = credits_list_obj.transform.position;
		        position.y = 3400;
				credits_list_obj.transform.position = position;		        
		}
		
	    // Moves speed units per second; at speed 50 and a 0.02 s frame that is 1 unit.
	    credits_list_obj.transform.Translate(Vector3.up * Time.deltaTime*speed);
	}

	private void credits_list(TextAsset text)
	{
		credits_list_obj = new GameObject("CREDITS");
		credits_list_obj.transform.parent = gameObject.transform;
		Vector3 position = credits_list_obj.transform.position;
		position.y = 3400;
		credits_list_obj.transform.position = position;
		string allcredits = text.ToString();
		// An empty asset still yields one empty entry, and a trailing ';' adds an empty last
		// label.
		credits_array = allcredits.Split (';');
		credits_label = new GUI3DLabel[credits_array.Length];
		
		heading_style = new GUI3DStyle();
		heading_style.alignment = TextAlignment.Center;
		heading_style.anchor = TextAnchor.MiddleCenter;
		heading_style.font = Heading_font;
		heading_style.Font_Material = Heading_font.material;
		name_style = new GUI3DStyle();
		name_style.alignment = TextAlignment.Center;
		name_style.anchor = TextAnchor.MiddleCenter;
		name_style.font = name_font;
		name_style.Font_Material = name_font.material;

		Rect label_size = new Rect(512,768,30,30);
		// The layer name is a shared setting, so it is "credits" only while these labels are built
		// and is put back to "menu" after.
		GUI3DSettings.GetInstance().GUI_layer_name = "credits";
		for(int i=0;i<credits_label.Length;i++)
		{
			string data = credits_array[i];
			// Entries containing '#' are headings showing the text between the first and second
			// '#', with 70 extra units above, e.g. "#Art" shows "Art".
			if(data.Contains("#"))
			{
				label_size.y+=70;
				string[] mydata = data.Split('#');
				credits_label[i] = new GUI3DLabel(string.Empty+(i+1), label_size, mydata[1],heading_style,2f,credits_list_obj);
			}
			else
			{
				credits_label[i] = new GUI3DLabel(string.Empty+(i+1), label_size,data, name_style,2f,credits_list_obj);
			}

			// Every entry advances 50 units, so a heading as the first entry lands at y 838 and
			// the next entry at 888.
			label_size.y+=50;
		
		}
		GUI3DSettings.GetInstance().GUI_layer_name = "menu";
		// The threshold is the negated world height of the last label plus 3600.
		repeat_y_position = -credits_label[credits_label.Length-1]._object.transform.position.y+3600;

	}
}
