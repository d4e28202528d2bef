/*
 * Persists across scene loads and starts a Flurry session with the Android key.
 */
using UnityEngine;

public class FlurryManager : MonoBehaviour {
	public string ANDROID_key;
	public string IOS_key;
	
	void Start () {
		DontDestroyOnLoad(this);
		FlurryAgent.Instance.onStartSession(ANDROID_key);
	}
	
	void Update () {
		
	}
}
