/*
 * Init builds three popups under this object, each a background and a text label from the popup
 * XML plus its buttons, then hides them; the activate methods show one, and Update closes it or
 * quits on its buttons while it is shown. popup() uses the atlas reader, position reader and text
 * style that Init sets first, so it cannot run before them. The two OK buttons share one XML
 * rectangle.
 */
using UnityEngine;
using GUI3DManager;

/// <summary>
/// The main menu's popups: quit (yes quits, no closes), interest and congratulations (OK closes).
/// </summary>
public class PopupManager : MonoBehaviour {

	public Texture popup_atlas;
	public TextAsset popup_atlas_xml;
	public TextAsset popup_xml;
	public Font _font;

	public GameObject quit_obj;
	public GameObject _interest_obj;
	public GameObject _congrates_obj;

	private XmlPositionReader _popup_atlas_reader;
	private XmlPositionReader _popup_reader;
	private GUI3DStyle _text_style;
	private GUI3DButton _yes;
	private GUI3DButton _no;
	private GUI3DButton _interest_ok;
	private GUI3DButton _congrates_ok;

	private static PopupManager _popups = null;

	void Awake()
	{
		if(_popups == null)
		{
			_popups = this;
		}
	}

	public static PopupManager GetInstance()
	{
		return _popups;
	}

	public void Init()
	{
		_popup_atlas_reader = new XmlPositionReader(popup_atlas_xml);
		_popup_reader = new XmlPositionReader(popup_xml);
		_text_style = new GUI3DStyle();
		_text_style.alignment = TextAlignment.Center;
		_text_style.anchor = TextAnchor.MiddleCenter;
		_text_style.font = _font;
		_text_style.Font_Material = _font.material;

		quit_obj = popup("QUIT", "DO YOU WANT TO QUIT?");
		_yes = new GUI3DButton("YES", _popup_reader.get_position("ObjectsList/Object5"), new GUI3DStyle(popup_atlas, _popup_atlas_reader, "Yes"), quit_obj);
		_no = new GUI3DButton("NO", _popup_reader.get_position("ObjectsList/Object3"), new GUI3DStyle(popup_atlas, _popup_atlas_reader, "No"), quit_obj);

		_interest_obj = popup("INTEREST", "STORY MODE IS COMING SOON");
		_interest_ok = new GUI3DButton("OK", _popup_reader.get_position("ObjectsList/Object2"), new GUI3DStyle(popup_atlas, _popup_atlas_reader, "Ok"), _interest_obj);

		_congrates_obj = popup("CONGRATULATIONS", "CONGRATULATIONS! YOU HAVE PLAYED EVERY LEVEL");
		_congrates_ok = new GUI3DButton("OK", _popup_reader.get_position("ObjectsList/Object2"), new GUI3DStyle(popup_atlas, _popup_atlas_reader, "Ok"), _congrates_obj);

		// Only the popup children are hidden, not this object, so Update keeps running and checks
		// each popup's own active flag.
		quit_obj.SetActiveRecursively(false);
		_interest_obj.SetActiveRecursively(false);
		_congrates_obj.SetActiveRecursively(false);
	}

	private GameObject popup(string name, string text)
	{
		GameObject popup_obj = new GameObject(name);
		popup_obj.transform.parent = transform;
		new GUI3DTexture("POPUP_BG", _popup_reader.get_position("ObjectsList/Object1"), new TextureMapper(popup_atlas, _popup_atlas_reader.get_position("ObjectsList/BG")), popup_obj);
		Rect text_size = _popup_reader.get_position("ObjectsList/Object4");
		// The label keeps the text rectangle's top y and is 0.3 as tall, e.g. height 100 becomes
		// 30, so the text sits in the upper part of that rectangle.
		text_size.height *= 0.3f;
		new GUI3DLabel("POPUP_text", text_size, text, _text_style, 1f, popup_obj);
		return popup_obj;
	}

	public void quit_activate_object()
	{
		quit_obj.SetActiveRecursively(true);
	}

	public void interest_activate_object()
	{
		_interest_obj.SetActiveRecursively(true);
	}

	public void congrates_activate_object()
	{
		_congrates_obj.SetActiveRecursively(true);
	}

	void Update()
	{
		if(quit_obj.active)
		{
			// Yes is tested first; no is only tested when yes was not clicked in that frame.
			if(_yes.button_click())
				Application.Quit();
			else if(_no.button_click())
				quit_obj.SetActiveRecursively(false);
		}
		// Each OK is only tested while its popup is shown, so a hidden button cannot close
		// anything.
		if(_interest_obj.active && _interest_ok.button_click())
			_interest_obj.SetActiveRecursively(false);
		if(_congrates_obj.active && _congrates_ok.button_click())
			_congrates_obj.SetActiveRecursively(false);
	}
}
