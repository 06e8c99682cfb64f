// Plain stand-in for the Facebook SDK: the user id is handed in by the host (the canvas page), and
// an app request answers as a request that was sent.
using UnityEngine;

namespace Facebook
{
	public delegate void FacebookDelegate(FBResult result);
}

public class FBResult
{
	public string Text { get; private set; }
	public string Error { get; private set; }

	public FBResult(string text, string error = null) { Text = text; Error = error; }
}

public static class FB
{
	/// <summary>Set by the host: the logged-in user of the canvas page.</summary>
	public static string UserId { get; set; }

	static int requests;

	public static void AppRequest(string message, string[] to = null, string filters = "", string[] excludeIds = null,
		int? maxRecipients = null, string data = "", string title = "", Facebook.FacebookDelegate callback = null) {
		Debug.Log("FB.AppRequest: " + title + " (" + message + ")");
		if (callback != null) callback(new FBResult("{\"request\":\"" + (++requests) + "\",\"to\":[]}"));
	}
}
