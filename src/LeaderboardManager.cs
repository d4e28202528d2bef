/*
 * Init builds the leaderboard screen and hides it; while the object is active, Update sends one
 * request for the top scores, fills five name and score rows once the reply completes, and on back
 * or Escape drops the request, shows the main menu and hides itself. Dropping the request makes
 * the next showing fetch fresh scores. The back button reuses LevelSelectionManager's back_style,
 * so that manager must be initialised first.
 */
using System;
using UnityEngine;
using GUI3DManager;

/// <summary>
/// Leaderboard screen: shown, it asks the server for the top scores and lists them. update_score
/// sends the signed-in player's total score.
/// </summary>
public class LeaderboardManager : MonoBehaviour {

	public Texture bg_texture;
	public Texture atlas_texture;
	public TextAsset leaderboard_xml;
	public TextAsset atlas_xml;
	public Font _font;
	public GameObject mainmenu;

	private XmlPositionReader _leaderboard_reader;
	private XmlPositionReader _atlas_reader;
	private GUI3DTexture _bg;
	private GUI3DTexture _heading;
	private GUI3DButton back;
	private GUI3DStyle _row_style;
	private GUI3DLabel[] _names = new GUI3DLabel[5];
	private GUI3DLabel[] _scores = new GUI3DLabel[5];
	private WWW _request;
	private bool _listed;

	private static LeaderboardManager _leaderboard = null;

	void Awake()
	{
		if(_leaderboard == null)
		{
			_leaderboard = this;
		}
	}

	public static LeaderboardManager GetInstance()
	{
		return _leaderboard;
	}

	public void Init()
	{
		_leaderboard_reader = new XmlPositionReader(leaderboard_xml);
		_atlas_reader = new XmlPositionReader(atlas_xml);
		_bg = new GUI3DTexture("BG", _leaderboard_reader.get_position("ObjectsList/Object1"), new TextureMapper(bg_texture, new Rect(0f,0f,1f,1f)), gameObject);
		_heading = new GUI3DTexture("HEADING", _leaderboard_reader.get_position("ObjectsList/Object2"), new TextureMapper(atlas_texture, _atlas_reader.get_position("ObjectsList/Leaderboard_headng")), gameObject);
		back = new GUI3DButton("back", _leaderboard_reader.get_position("ObjectsList/Object3"), LevelSelectionManager.GetInstance().back_style, gameObject);

		_row_style = new GUI3DStyle();
		_row_style.alignment = TextAlignment.Center;
		_row_style.anchor = TextAnchor.MiddleLeft;
		_row_style.font = _font;
		_row_style.Font_Material = _font.material;
		Rect name = _leaderboard_reader.get_position("ObjectsList/Object4");
		Rect score = _leaderboard_reader.get_position("ObjectsList/Object5");
		for(int i = 0; i < _names.Length; i++)
		{
			_names[i] = new GUI3DLabel("NAME"+(i+1), name, string.Empty, _row_style, 2f, gameObject);
			_scores[i] = new GUI3DLabel("SCORE"+(i+1), score, string.Empty, _row_style, 2f, gameObject);
			// Rows sit 80 design units apart: row 3 is 160 below row 1.
			name.y += 80;
			score.y += 80;
		}
		gameObject.SetActiveRecursively(false);
	}

	void Update()
	{
		if(_request == null)
		{
			_request = new WWW(FbLogin.urlPrefix + "leaderboard.php?action=top");
			_listed = false;
		}
		// _listed makes the rows fill once per request, not on every frame after it completes.
		if(_request.isDone && !_listed)
		{
			string[] rows = _request.text.Split('\n');
			for(int i = 0; i < _names.Length; i++)
			{
				// One row per reply line as name~score, e.g. Ann~300; a line without exactly one
				// ~, or a missing line when fewer than five come back, leaves that row blank.
				string[] row = (i < rows.Length) ? rows[i].Split('~') : new string[0];
				_names[i].Text_editor(row.Length == 2 ? row[0] : string.Empty);
				_scores[i].Text_editor(row.Length == 2 ? row[1] : string.Empty);
			}
			_listed = true;
		}
		// button_click(1) also sets the back button's state to 1 on a click.
		if(back.button_click(1) || Input.GetKeyDown(KeyCode.Escape))
		{
			_request = null;
			mainmenu.SetActiveRecursively(true);
			gameObject.SetActiveRecursively(false);
		}
	}

	/// <summary>
	/// Sends tableId, playerName and the saved SCORE; nothing when nobody has signed in.
	/// </summary>
	public static void update_score()
	{
		string id = PlayerPrefs.GetString("tableId");
		// An empty tableId means nobody has signed in; GetString gives an empty string for a
		// missing key.
		if(id == string.Empty)
			return;
		// Id and name are escaped for the query; the reply is never read.
		new WWW(FbLogin.urlPrefix + "leaderboard.php?action=submit&id=" + Uri.EscapeDataString(id) + "&name=" + Uri.EscapeDataString(PlayerPrefs.GetString("playerName")) + "&score=" + PlayerPrefs.GetInt("SCORE"));
	}
}
