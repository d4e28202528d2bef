using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Sharing from the options screen: a Facebook feed dialog and a tweet page.
/// </summary>
public static class SocialInteractionManager {

	private const string message = "I am finding hidden objects. Can you find them faster?";

	public static void PostToFaceBook()
	{
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		parameters.Add("description", message);
		FacebookAndroid.showDialog("feed", parameters);
	}

	public static void PostToTwitter()
	{
		Application.OpenURL("http://twitter.com/intent/tweet?text=" + Uri.EscapeDataString(message));
	}
}
