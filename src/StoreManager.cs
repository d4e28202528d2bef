/*
 * Runs a store panel: Init places a background, three sprite buttons and a message label using
 * positions from store_xml and sprites from atlas_xml, then hides the object. Update polls the
 * buttons in an else-if chain, so it handles at most one click per frame. A completed purchase
 * adds coins_pack to COINS or sets REMOVEADS to YES, saves preferences at once and reports the
 * result in the label; closing clears the label and hides the panel again.
 */
using UnityEngine;
using GUI3DManager;

/// <summary>
/// Store over the level selection: a coins pack and remove ads, bought through Google billing.
/// Only a paid purchase grants anything.
/// </summary>
public class StoreManager : MonoBehaviour {

	public Texture bg_texture;
	public Texture atlas_texture;
	public TextAsset store_xml;
	public TextAsset atlas_xml;
	public Font _font;
	public int coins_pack;

	private XmlPositionReader _store_reader;
	private XmlPositionReader _atlas_reader;
	private GUI3DTexture _bg;
	private GUI3DButton _coins;
	private GUI3DButton _remove_ads;
	private GUI3DButton _close;
	private GUI3DStyle _message_style;
	private GUI3DLabel _message;

	private static StoreManager _store = null;

	/// <summary>
	/// The first StoreManager to wake becomes the shared instance, and later ones never replace it;
	/// GetInstance returns null until one has woken.
	/// </summary>
	void Awake()
	{
		if(_store == null)
		{
			_store = this;
		}
	}

	public static StoreManager GetInstance()
	{
		return _store;
	}

	/// <summary>
	/// Must run before the first Update, which reads the buttons and label made here, and needs
	/// _font assigned, since its material is read.
	/// </summary>
	public void Init()
	{
		_store_reader = new XmlPositionReader(store_xml);
		_atlas_reader = new XmlPositionReader(atlas_xml);
		_bg = new GUI3DTexture("BG", _store_reader.get_position("ObjectsList/Object1"), new TextureMapper(bg_texture, new Rect(0f,0f,1f,1f)), gameObject);
		_coins = new GUI3DButton("COINS_PACK", _store_reader.get_position("ObjectsList/Object2"), new GUI3DStyle(atlas_texture, _atlas_reader, "Coins_pack"), gameObject);
		_remove_ads = new GUI3DButton("REMOVE_ADS", _store_reader.get_position("ObjectsList/Object3"), new GUI3DStyle(atlas_texture, _atlas_reader, "Remove_ads"), gameObject);
		_close = new GUI3DButton("CLOSE", _store_reader.get_position("ObjectsList/Object4"), new GUI3DStyle(atlas_texture, _atlas_reader, "Close"), gameObject);

		_message_style = new GUI3DStyle();
		_message_style.alignment = TextAlignment.Center;
		_message_style.anchor = TextAnchor.MiddleCenter;
		_message_style.font = _font;
		_message_style.Font_Material = _font.material;
		_message = new GUI3DLabel("MESSAGE", _store_reader.get_position("ObjectsList/Object5"), string.Empty, _message_style, 1f, gameObject);
		gameObject.SetActiveRecursively(false);
	}

	void Update()
	{
		if(_coins.button_click())
		{
			if(GoogleIAB.purchaseProduct("coins_pack"))
			{
				// GetInt yields 0 for a key never set, so with coins_pack 500 a first purchase
				// stores 500 and one on top of 120 stores 620.
				PlayerPrefs.SetInt("COINS", PlayerPrefs.GetInt("COINS") + coins_pack);
				PlayerPrefs.Save();
				_message.Text_editor(coins_pack + " COINS ADDED");
			}
			else _message.Text_editor("PURCHASE NOT COMPLETED");
		}
		else if(_remove_ads.button_click())
		{
			if(GoogleIAB.purchaseProduct("remove_ads"))
			{
				PlayerPrefs.SetString("REMOVEADS", "YES");
				PlayerPrefs.Save();
				_message.Text_editor("ADS REMOVED");
			}
			else _message.Text_editor("PURCHASE NOT COMPLETED");
		}
		else if(_close.button_click())
		{
			_message.Text_editor(string.Empty);
			gameObject.SetActiveRecursively(false);
		}
	}
}
