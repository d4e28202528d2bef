/*
 * Builds the HUD widgets from a button atlas reader and a position reader, then on each update
 * call advances a one-second accumulator, refreshes the labels from GameManager's SCORE, COINS and
 * Timer, and turns pause clicks, hint clicks and an expired timer into GameManager changes. start
 * must run before update, since update uses the buttons and labels it creates; start also
 * initialises PauseMenuManager and GameOverManager, whose instances must already have woken. Only
 * the first HUD to wake is kept as the instance.
 */
using UnityEngine;
using GUI3DManager;

/// <summary>
/// A round's HUD: pause and hint buttons, score, coins and time labels. GameManager calls start
/// and, while the round runs, update, which counts the timer down.
/// </summary>
public class HUD : MonoBehaviour {

	public Texture hud_button_atlas;
	public TextAsset buttons_atlas_xml;
	public TextAsset hud_xml;
	public Font hud_font;

	public XmlPositionReader _button_atlas_reader;
	public GUI3DStyle location_label_style;

	private XmlPositionReader _hud_reader;
	private GUI3DButton _pause;
	private GUI3DButton _hint;
	private GUI3DLabel _score_label;
	private GUI3DLabel _coins_label;
	private GUI3DLabel _time_label;
	/// <summary>
	/// Carries leftover frame time between calls: with 0.4 s frames it reaches 1.2 on the third,
	/// Timer drops by one and 0.2 stays, so no fraction is lost.
	/// </summary>
	private float _second;

	private static HUD _hud = null;

	void Awake()
	{
		if(_hud == null)
		{
			_hud = this;
		}
	}

	public static HUD GetInstance()
	{
		return _hud;
	}

	public void start()
	{
		_button_atlas_reader = new XmlPositionReader(buttons_atlas_xml);
		_hud_reader = new XmlPositionReader(hud_xml);

		location_label_style = new GUI3DStyle();
		location_label_style.alignment = TextAlignment.Center;
		location_label_style.anchor = TextAnchor.MiddleCenter;
		location_label_style.font = hud_font;
		location_label_style.Font_Material = hud_font.material;

		// Both buttons have colliders so that InputManager leaves taps on them alone.
		_pause = new GUI3DButton("PAUSE", _hud_reader.get_position("ObjectsList/Object1"), new GUI3DStyle(hud_button_atlas, _button_atlas_reader, "Pause"), gameObject, true, true);
		_hint = new GUI3DButton("HINT", _hud_reader.get_position("ObjectsList/Object2"), new GUI3DStyle(hud_button_atlas, _button_atlas_reader, "Hint"), gameObject, true, true);
		_score_label = new GUI3DLabel("SCORE", _hud_reader.get_position("ObjectsList/Object3"), "0", location_label_style, 2, gameObject);
		_coins_label = new GUI3DLabel("COINS", _hud_reader.get_position("ObjectsList/Object4"), "0", location_label_style, 2, gameObject);
		_time_label = new GUI3DLabel("TIME", _hud_reader.get_position("ObjectsList/Object5"), "0", location_label_style, 2, gameObject);

		PauseMenuManager.GetInstance().init();
		GameOverManager.GetInstance().init();
	}

	public void update()
	{
		GameManager game = GameManager.GetInstance();
		_second += Time.deltaTime;
		// An if, not a loop: a 2.5 s frame takes one second off Timer and leaves 1.5 for the
		// following frames.
		if(_second >= 1f)
		{
			_second -= 1f;
			game.Timer--;
		}
		_score_label.Text_editor(string.Empty + GameManager.SCORE);
		_coins_label.Text_editor(string.Empty + GameManager.COINS);
		_time_label.Text_editor(string.Empty + game.Timer);

		if(_pause.button_click())
		{
			game._state = GAME_STATE.PAUSE;
			PauseMenuManager.GetInstance().gameObject.SetActiveRecursively(true);
			PauseMenuManager.GetInstance().transform.localScale = Vector3.one;
			PauseMenuManager.GetInstance().alpha_layer_scale_one();
		}
		else if(_hint.button_click())
		{
			game.hint_system();
		}

		// Checked after the clicks, so a pause click in the frame the time runs out still ends in
		// GAMEOVER.
		if(game.Timer <= 0)
		{
			game._evolution = EVOLUTION.LOSS;
			GameOverManager.GetInstance().Time_out_texure();
			game._state = GAME_STATE.GAMEOVER;
		}
	}
}
