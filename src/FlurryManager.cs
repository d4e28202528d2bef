using UnityEngine;

public class FlurryManager : MonoBehaviour {
	public string ANDROID_key;
	public string IOS_key;
	
	void Start () {
		DontDestroyOnLoad(this);
		FlurryAgent.Instance.setUserID(ANDROID_key);
	}
	
	void Update () {
		
	}
}
