/*
 * Runs the login screen, built in Start: a background with login and skip buttons plus two hidden
 * popups. Login shows the no-internet popup when offline, or starts a Facebook login. Its success
 * handler requests the user's profile, and the profile handler saves name, email and id to
 * PlayerPrefs. It then authenticates that id against the leaderboard server in a coroutine, which
 * a saved id also triggers from Awake. Skip records the next scene and loads the loading scene.
 * Handlers on static FacebookManager events are removed in OnDestroy.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using GUI3DManager;


public class FbLogin : MonoBehaviour  {
	
	/// <summary>
	/// Static handle to the first instance; later instances destroy their own object in Awake.
	/// </summary>
	public static FbLogin fbLogin;
	/// <summary>
	/// Set by the Facebook login callback, whereas isLoggedIn is set only when the server returns
	/// user data.
	/// </summary>
	public  bool  loggedIn;
	public static string urlPrefix = "http://leaderboard.example/board/";
	public static string FBID;
	public string status = string.Empty;

	public Texture _bg_texture;
	public Texture _atlas;
	public TextAsset _login_reader;

	public Texture _popup_atlas;
	public TextAsset _popup_atlas_xml;
	public TextAsset _popup_xml;

	public Font _font;

	private XmlPositionReader _reader;

	private TextureMapper _bg_mapper;
	private GUI3DTexture _bg;

	private GUI3DStyle _login_style;
	private GUI3DButton _login;
	private GUI3DStyle _skip_style;
	private GUI3DButton _skip_button;

	//popup login
	private XmlPositionReader _popup_atlas_reader;
	private XmlPositionReader _popup_reader;
	private TextureMapper _popup_bg_mapper;
	private TextureMapper popup_text_mapper;
	private GUI3DTexture _popup_bg;
	private GUI3DTexture _popup_text;
	private GUI3DStyle _ok_style;
	private GUI3DButton _ok;

	//nointernet popup

	private TextureMapper _ipopup_bg_mapper;
	private GUI3DLabel _ipopup_text;
	private GUI3DTexture _ipopup_bg;
	private GUI3DStyle _iok_style;
	private GUI3DButton _iok;

	private GUI3DLabel debug;

	private GameObject _popup_obj;
	private GameObject _nointernet_obj;

	bool isLoggedIn;
	string uid;
	void Awake()
	{
		if(fbLogin == null)
		{
			fbLogin = this;
			// An empty saved id means no earlier login, so authentication is skipped.
			if(PlayerPrefs.GetString("FBID") != string.Empty)
			{
				FBID = PlayerPrefs.GetString("FBID");
				StartCoroutine( RegisterOrAuthenticate() );

			}
		}
		else
		{
			Destroy(gameObject);
		}
	}

	void Start () 
	{
		_reader = new XmlPositionReader(_login_reader);
		_bg_mapper = new TextureMapper(_bg_texture, new Rect(0f,0f,1f,1f));
		// Uses a fixed 1024 by 768 rect rather than a position read from the layout XML.
		_bg = new GUI3DTexture("BG", new Rect(0f,0f,1024,768), _bg_mapper,gameObject);
		_login_style = new GUI3DStyle();
		_login_style.normal_UV = new TextureMapper(_atlas,_reader.get_position("ObjectsList/Login_off"));
		_login_style.active_UV = new TextureMapper(_atlas,_reader.get_position("ObjectsList/Login_on"));
		_login = new GUI3DButton("LOGIN", new Rect(313,300,398,85), _login_style,gameObject);

		_skip_style = new GUI3DStyle();
		_skip_style.normal_UV = new TextureMapper(_atlas,_reader.get_position("ObjectsList/skip_off"));
		_skip_style.active_UV = new TextureMapper(_atlas,_reader.get_position("ObjectsList/skip_on"));
		_skip_button = new GUI3DButton("SKIP",new Rect(313,400,398,85), _skip_style,gameObject);

		_popup_obj = new GameObject("POPUP");
		_popup_atlas_reader = new XmlPositionReader(_popup_atlas_xml);
		_popup_reader = new XmlPositionReader(_popup_xml);
		_popup_bg_mapper = new TextureMapper(_popup_atlas,_popup_atlas_reader.get_position("ObjectsList/BG"));
		popup_text_mapper = new TextureMapper(_popup_atlas,_popup_atlas_reader.get_position("ObjectsList/Facebook"));
		_popup_bg = new GUI3DTexture("POPUP_BG", _popup_reader.get_position("ObjectsList/Object1"), _popup_bg_mapper,_popup_obj);
		_popup_text = new GUI3DTexture("POPUP_text", _popup_reader.get_position("ObjectsList/Object4"), popup_text_mapper, _popup_obj);
		_ok_style = new GUI3DStyle();
		_ok_style.normal_UV = new TextureMapper(_popup_atlas,_popup_atlas_reader.get_position("ObjectsList/Ok_off"));
		_ok_style.active_UV = new TextureMapper(_popup_atlas,_popup_atlas_reader.get_position("ObjectsList/Ok_on"));
		_ok = new GUI3DButton("OK",_popup_reader.get_position("ObjectsList/Object2"),_ok_style,_popup_obj);

		_popup_obj.SetActiveRecursively(false);

		_nointernet_obj = new GameObject("NO INTERNET");
		_ipopup_bg_mapper = new TextureMapper(_popup_atlas,_popup_atlas_reader.get_position("ObjectsList/BG"));
		_ipopup_bg = new GUI3DTexture("POPUP_BG", _popup_reader.get_position("ObjectsList/Object1"), _ipopup_bg_mapper,_nointernet_obj);
		_iok_style = new GUI3DStyle();
		_iok_style.normal_UV = new TextureMapper(_popup_atlas,_popup_atlas_reader.get_position("ObjectsList/Ok_off"));
		_iok_style.active_UV = new TextureMapper(_popup_atlas,_popup_atlas_reader.get_position("ObjectsList/Ok_on"));
		_iok_style.font = _font;
		_iok_style.Font_Material = _font.material;
		_iok_style.alignment = TextAlignment.Center;
		_iok_style.anchor = TextAnchor.MiddleCenter;

		Rect text_size = _popup_reader.get_position("ObjectsList/Object4");
		// The label uses the popup text area at 30% of its height, e.g. 100 tall becomes 30.
		text_size.height *=0.3f;
		_ipopup_text = new GUI3DLabel("POPUP_text",text_size,"NO INTERNET CONNECTION",_iok_style,1f,_nointernet_obj);
		_iok = new GUI3DButton("OK",_popup_reader.get_position("ObjectsList/Object2"),_iok_style,_nointernet_obj);

		_nointernet_obj.SetActiveRecursively(false);
	}

	public bool IsNetAvailable()
	{
		// Only NotReachable counts as offline; carrier or local network reachability passes
		// without any server being contacted.
		if(Application.internetReachability == NetworkReachability.NotReachable)
		{
			return false;
		}
		else
		{
			return true;
		}
	}
	
	public void FacebookLogin () {
		
		// Handlers are attached before init and login so the callbacks reach this instance.
		FacebookManager.customRequestReceivedEvent += customRequestHandler;
		FacebookManager.loginSucceededEvent += loginSuccess;
		FacebookManager.loginFailedEvent += LoginFail;
		FacebookAndroid.init("YOUR_FACEBOOK_APP_ID");
		string[] permissions = new string[]{"publish_stream","email"};
		FacebookAndroid.loginWithRequestedPermissions(permissions);
	}
	
	public void ShowDialog()
	{
		string method = "apprequests";
		Dictionary<string, string> requestParams = new Dictionary<string, string>();
		requestParams.Add("message","I'm playing MishawrRahasya!");
		requestParams.Add("title","Sending Game request");
		FacebookAndroid.showDialog(method,requestParams);
	}
	
	public void DialogSuccess()
	{
		status = "dialogSuccess";
	}
	
	public void DialogFail(string error)
	{
		status = "dialogFailed : "+error;
	}
	
	
	public void LoginFail(string error)
	{
	}
	
	public void loginSuccess()
	{
		loggedIn = true;
		Dictionary<string, string> requestParams = new Dictionary<string, string>();
		Debug.Log("Login success");		
		// The profile reply comes back through customRequestReceivedEvent to customRequestHandler.
		FacebookAndroid.graphRequest("me", "GET", requestParams);
		
	}
	
	private IEnumerator RegisterOrAuthenticate() {
		// FBID is escaped so characters such as '&' cannot break the query string.
		WWW request = new WWW(urlPrefix + "userManager.php?action=authenticate&fbid=" + System.Uri.EscapeDataString(FBID)+"&format=2");
		
		yield return request;
		
		string resultJson = request.text;
		
		JSONObject authObj = new JSONObject(resultJson);
		JSONObject uidObj = authObj.GetField("userdata");
		// A reply without userdata ends the coroutine and leaves isLoggedIn and uid as they were.
		if(uidObj == null)
			yield break;
		
		isLoggedIn = true;
		
		uid = uidObj.GetField("UID").str;
		
	}
	
	public void customRequestHandler(object result)
	{
		// The result must be a Hashtable; any other type throws InvalidCastException.
		Hashtable output = (Hashtable) result;
		seperateData(output);	
	}
	
	private void seperateData(Hashtable user) 
	{
		PlayerPrefs.SetString("name", user["name"].ToString());
		// Email may be missing and is then stored as empty; name and id must be present, or
		// ToString throws on null.
		PlayerPrefs.SetString("email", user["email"] == null ? string.Empty : user["email"].ToString());
		PlayerPrefs.SetString("FBID", user["id"].ToString());
		// Read back from PlayerPrefs so the static id matches what a later Awake loads.
		FBID = PlayerPrefs.GetString("FBID");
		StartCoroutine( RegisterOrAuthenticate() );

	}

	void Update()
	{
		// Each OK button is checked only while its popup is showing.
		if(_popup_obj.active)
		{
			if(_ok.button_click())
			{_popup_obj.SetActiveRecursively(false);}
		}
		if(_nointernet_obj.active)
		{
			if(_iok.button_click())
			{_nointernet_obj.SetActiveRecursively(false);}
		}
		if(_login.button_click())
		{
			// Offline takes priority; when already logged in, the login button does nothing.
			if(!IsNetAvailable())
			{_nointernet_obj.SetActiveRecursively(true);}
			else if(!loggedIn)
			{FacebookLogin();}
						
		}
		else if(_skip_button.button_click())
		{
			// Stores the target scene name in PlayerPrefs, then loads the scene named Loading.
			PlayerPrefs.SetString("CURRENTSCENE",  "MainMenu");
			Application.LoadLevel("Loading");
	
		}
	}
	
	public void ResetInstance()
	{
		
		
	}
	
	void OnDestroy()
	{
		// Removing handlers stops the static events from calling a destroyed instance; an instance
		// that never subscribed removes nothing.
		FacebookManager.customRequestReceivedEvent -= customRequestHandler;
		FacebookManager.loginSucceededEvent -= loginSuccess;
		FacebookManager.loginFailedEvent -= LoginFail;
	}

	void OnApplicationQuit() 
	{
		ResetInstance();
	}
}
