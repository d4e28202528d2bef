// Facebook plug-in stand-in (FacebookAndroid, FacebookManager). The signed-in user's name comes from
// the FACEBOOK_USER setting; id, e-mail and token derive from it. Unset, login fails.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public static class FacebookAndroid
{
    static string user;

    /// <summary>
    /// Ignores the app id and does nothing, while the real plug-in sets up the Facebook SDK with
    /// it.
    /// </summary>
    public static void init(string appId) { }

    public static void login() { loginWithRequestedPermissions(new string[0]); }

    public static void loginWithRequestedPermissions(string[] permissions)
    {
        user = Environment.GetEnvironmentVariable("FACEBOOK_USER");
        if (string.IsNullOrEmpty(user)) FacebookManager.loginFailed("no Facebook user is signed in");
        else FacebookManager.loginSucceeded();
    }

    static string id()
    {
        long h = 17;
        foreach (char c in user) h = (h * 31 + c) % 1000000007;
        return "1000" + h;
    }

    public static string getAccessToken() { return string.IsNullOrEmpty(user) ? null : "token" + id(); }

    public static void graphRequest(string graphPath, string httpMethod, Dictionary<string, string> parameters)
    {
        if (graphPath != "me" || string.IsNullOrEmpty(user)) return;
        Hashtable me = new Hashtable();
        me["id"] = id();
        me["name"] = user;
        me["email"] = user.ToLowerInvariant().Replace(' ', '.') + "@example.com";
        FacebookManager.customRequestReceived(me);
    }

    /// <summary>
    /// Only logs the method and parameters, while the real plug-in opens the dialog on the device.
    /// </summary>
    public static void showDialog(string method, Dictionary<string, string> parameters)
    {
        List<string> pairs = new List<string>();
        foreach (KeyValuePair<string, string> p in parameters) pairs.Add(p.Key + "=" + p.Value);
        Debug.Log("Facebook dialog " + method + ": " + string.Join(", ", pairs));
    }
}

public static class FacebookManager
{
    public static event Action loginSucceededEvent;
    public static event Action<string> loginFailedEvent;
    public static event Action<object> customRequestReceivedEvent;

    internal static void loginSucceeded() { if (loginSucceededEvent != null) loginSucceededEvent(); }
    internal static void loginFailed(string error) { Debug.Log("Facebook login failed: " + error); if (loginFailedEvent != null) loginFailedEvent(error); }
    internal static void customRequestReceived(object result) { if (customRequestReceivedEvent != null) customRequestReceivedEvent(result); }
}
