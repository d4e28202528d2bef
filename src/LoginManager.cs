/*
 * Drives the login screen, which has login and skip buttons plus two hidden popups built from one
 * atlas. Pressing login with no network shows the no-internet popup; otherwise a Facebook login
 * starts. On success, request shows the Facebook popup and asks for the "me" profile, and getName
 * takes the id and name and has sendData start a web request. Update polls that request and passes
 * the reply to readUID, which stores the returned id and name and moves to the main menu through
 * the Loading scene. Skip goes straight there.
 */
using UnityEngine;
using System.Collections;

public class LoginManager : MonoBehaviour
{
    public Texture _bg_texture;
    public Texture _atlas;
    public TextAsset _login_reader;

    public Texture _popup_atlas;
    public TextAsset _popup_atlas_xml, _popup_xml;
    public Font _font;
    public string APP_ID;

    /// <summary>
    /// Access token saved by request and sent along with the id in sendData.
    /// </summary>
    private string _token;
    private WWW _register;
    private string _fbid;
    /// <summary>
    /// True while a request started by sendData has not yet been handled by Update.
    /// </summary>
    private bool _dataSent = false;
    private string _playerName;

    GUI3DManager.XmlPositionReader _reader;
    GUI3DManager.TextureMapper _bg_mapper;
    GUI3DManager.GUI3DTexture _bg;
    GUI3DManager.GUI3DStyle _login_style;
    GUI3DManager.GUI3DButton _login;
    GUI3DManager.GUI3DStyle _skip_style;
    GUI3DManager.GUI3DButton _skip_button;

    GUI3DManager.XmlPositionReader _popup_atlas_reader, _popup_reader;
    GUI3DManager.TextureMapper _popup_bg_mapper, popup_text_mapper;
    GUI3DManager.GUI3DTexture _popup_bg, _popup_text;
    GUI3DManager.GUI3DStyle _ok_style;
    GUI3DManager.GUI3DButton _ok;
    GUI3DManager.TextureMapper _ipopup_bg_mapper;
    GUI3DManager.GUI3DLabel _ipopup_text;
    GUI3DManager.GUI3DTexture _ipopup_bg;
    GUI3DManager.GUI3DStyle _iok_style;
    GUI3DManager.GUI3DButton _iok;

    /// <summary>
    /// Roots of the Facebook popup and the no-internet popup; both start hidden and are toggled
    /// with SetActiveRecursively.
    /// </summary>
    GameObject _popup_obj, _nointernet_obj;
    GUI3DManager.GUI3DLabel debug;
    // Use this for initialization
    void Start()
    {
        _reader = new GUI3DManager.XmlPositionReader(_login_reader);
        _bg_mapper = new GUI3DManager.TextureMapper(_bg_texture, new Rect(0, 0, 1, 1));
        _bg = new GUI3DManager.GUI3DTexture("BG", new Rect(0, 0, 1024, 768), _bg_mapper, this.gameObject);
        _login_style = new GUI3DManager.GUI3DStyle();
        _login_style.normal_UV = new GUI3DManager.TextureMapper(_atlas,
            _reader.get_position("ObjectsList/Login_off"));
        _login_style.active_UV = new GUI3DManager.TextureMapper(_atlas,
            _reader.get_position("ObjectsList/Login_on"));
        // Login and skip use fixed rectangles, while the popups take their positions from
        // _popup_xml.
        _login = new GUI3DManager.GUI3DButton("LOGIN", new Rect(313, 300, 398, 85), _login_style, this.gameObject);

        _skip_style = new GUI3DManager.GUI3DStyle();
        _skip_style.normal_UV = new GUI3DManager.TextureMapper(_atlas,
            _reader.get_position("ObjectsList/skip_off"));
        _skip_style.active_UV = new GUI3DManager.TextureMapper(_atlas,
            _reader.get_position("ObjectsList/skip_on"));
        _skip_button = new GUI3DManager.GUI3DButton("SKIP", new Rect(313, 400, 398, 85), _skip_style, this.gameObject);

        // Created at the scene root rather than under this object.
        _popup_obj = new GameObject("POPUP");
        _popup_atlas_reader = new GUI3DManager.XmlPositionReader(_popup_atlas_xml);
        _popup_reader = new GUI3DManager.XmlPositionReader(_popup_xml);
        _popup_bg_mapper = new GUI3DManager.TextureMapper(_popup_atlas, _popup_atlas_reader.get_position("ObjectsList/BG"));
        popup_text_mapper = new GUI3DManager.TextureMapper(_popup_atlas, _popup_atlas_reader.get_position("ObjectsList/Facebook"));
        _popup_bg = new GUI3DManager.GUI3DTexture("POPUP_BG", _popup_reader.get_position("ObjectsList/Object1"),
            _popup_bg_mapper, _popup_obj);

        _popup_text = new GUI3DManager.GUI3DTexture("POPUP_text", _popup_reader.get_position("ObjectsList/Object4"),
                        popup_text_mapper, _popup_obj);
        _ok_style = new GUI3DManager.GUI3DStyle();
        _ok_style.normal_UV = new GUI3DManager.TextureMapper(_popup_atlas,
            _popup_atlas_reader.get_position("ObjectsList/Ok_off"));
        _ok_style.active_UV = new GUI3DManager.TextureMapper(_popup_atlas,
            _popup_atlas_reader.get_position("ObjectsList/Ok_on"));
        _ok = new GUI3DManager.GUI3DButton("OK", _popup_reader.get_position("ObjectsList/Object2"),
            _ok_style, _popup_obj);
        _popup_obj.SetActiveRecursively(false);
        /// NO INTERNET!!!
        _nointernet_obj = new GameObject("NO INTERNET");
        // The second popup reuses the first one's atlas regions and layout entries, but shows a
        // text label instead of the Facebook image.
        _ipopup_bg_mapper = new GUI3DManager.TextureMapper(_popup_atlas, _popup_atlas_reader.get_position("ObjectsList/BG"));
        _ipopup_bg = new GUI3DManager.GUI3DTexture("POPUP_BG", _popup_reader.get_position("ObjectsList/Object1"),
            _ipopup_bg_mapper, _nointernet_obj);
        _iok_style = new GUI3DManager.GUI3DStyle();
        _iok_style.normal_UV = new GUI3DManager.TextureMapper(_popup_atlas,
            _popup_atlas_reader.get_position("ObjectsList/Ok_off"));
        _iok_style.active_UV = new GUI3DManager.TextureMapper(_popup_atlas,
            _popup_atlas_reader.get_position("ObjectsList/Ok_on"));
        _iok_style.font = _font;
        _iok_style.Font_Material = _font.material;
        _iok_style.alignment = TextAlignment.Center;
        _iok_style.anchor = TextAnchor.MiddleCenter;
        Rect rect = _popup_reader.get_position("ObjectsList/Object4");
        // The label takes the image slot's rectangle at 30% height; for example, a height of 200
        // becomes 60.
        rect.height *= 0.3f;
        _ipopup_text = new GUI3DManager.GUI3DLabel("POPUP_text", rect,
                "NO INTERNET CONNECTION", _iok_style, 1f, _nointernet_obj);
        // The OK button shares _iok_style with the label, and that style carries the font
        // settings.
        _iok = new GUI3DManager.GUI3DButton("OK", _popup_reader.get_position("ObjectsList/Object2"),
            _iok_style, _nointernet_obj);
        _nointernet_obj.SetActiveRecursively(false);
        FacebookAndroid.init("YOUR_FACEBOOK_APP_ID");
        // Facebook results arrive through static events: a successful login calls request, and the
        // reply to its graph request calls getName.
        FacebookManager.loginSucceededEvent += request;
        FacebookManager.customRequestReceivedEvent += getName;
        // Ads start only when some network is reachable at startup.
        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            HeyzapAds.start(HeyzapAds.FLAG_NO_OPTIONS);
        }
        // Lets Update keep polling the registration request while the app lacks focus.
        Application.runInBackground = true;
    }

    void OnDestroy()
    {
        // The events are static, so without removal they would keep calling this destroyed
        // instance after a scene change.
        FacebookManager.loginSucceededEvent -= request;
        FacebookManager.customRequestReceivedEvent -= getName;
    }

    // Update is called once per frame
    void Update()
    {
        // Each popup's OK button is checked only while that popup is shown.
        if (_popup_obj.active && _ok.button_click())
        {
            _popup_obj.SetActiveRecursively(false);
        }
        if (_nointernet_obj.active && _iok.button_click())
        {
            _nointernet_obj.SetActiveRecursively(false);
        }
        if (_login.button_click())
        {
            // With no network, no login is attempted and the no-internet popup appears instead.
            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                _nointernet_obj.SetActiveRecursively(true);
            }
            else
            {
                FacebookAndroid.login();
            }
        }
        else if (_skip_button.button_click())
        {
            PlayerPrefs.SetString("CURRENTSCENE", "MainMenu");
            Application.LoadLevel("Loading");
        }
        // _dataSent guards _register, which stays null until sendData runs; clearing the flag
        // first means each reply is handled once.
        if (_dataSent && _register.isDone)
        {
            _dataSent = false;
            readUID(_register.text);
        }
    }

    void request()
    {
        // Shows the Facebook popup while the profile is fetched; the graph reply comes back
        // through the custom request event to getName.
        _popup_obj.SetActiveRecursively(true);
        _token = FacebookAndroid.getAccessToken();
        
        var parameters = new System.Collections.Generic.Dictionary<string, string>();
        FacebookAndroid.graphRequest("me", "GET", parameters);
    }

    void getName(object val)
    {
        // Reads the id and name fields from the returned profile table.
        System.Collections.Hashtable user = (System.Collections.Hashtable)val;
        _fbid = user["id"].ToString();
        _playerName = user["name"].ToString();
        sendData();
    }

    void sendData()
    {
        // Both values are escaped with Uri.EscapeDataString before going into the query string.
        _register = new WWW("http://scores.example/board/userManager.php?action=authenticate&fbid=" + System.Uri.EscapeDataString(_fbid) + "&auth=" + System.Uri.EscapeDataString(_token));
        _dataSent = true;
    }

    void readUID(string msg)
    {
        // Expects a reply of pieces separated by '~' in which the piece after UID is the id; for
        // example, OK~UID~42 stores 42 as tableId. A reply without UID leaves the screen as it is,
        // and if UID appears only inside a longer piece, an empty tableId is stored.
        if (msg.Contains("UID"))
        {
            string[] message = msg.Split('~');
            string UID = string.Empty;
            for (int i = 0; i < message.Length; ++i)
            {
                if (message[i] == "UID")
                {
                    UID = message[i + 1];
                    break;
                }
            }
            // Saves the id and name, then sends the player to the main menu through the Loading
            // scene.
            PlayerPrefs.SetString("tableId", UID);
            PlayerPrefs.SetString("playerName", _playerName);
            PlayerPrefs.SetString("CURRENTSCENE", "MainMenu");
            PlayerPrefs.Save();
            Application.LoadLevel("Loading");
        }
    }
}
