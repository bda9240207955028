// Stand-in for the Facebook SDK for Unity (a sign-in service): Init and Login succeed for a
// stand-in user, and Feed prints the post instead of publishing it.
using System;
using System.Collections.Generic;
using Facebook;

namespace Facebook
{
	public delegate void InitDelegate ();
	public delegate void HideUnityDelegate (bool isGameShown);
	public delegate void FacebookDelegate (FBResult result);
}

public class FBResult
{
	public string Text { get; private set; }

	public FBResult (string text) { Text = text; }
}

public static class FB
{
	public static bool IsLoggedIn { get; private set; }

	public static void Init (InitDelegate onInitComplete, HideUnityDelegate onHideUnity = null, string authResponse = null)
	{
		onInitComplete ();
	}

	public static void Login (string scope = "", FacebookDelegate callback = null)
	{
		IsLoggedIn = true;
		callback?.Invoke (new FBResult ("{\"is_logged_in\":true}"));
	}

	public static void Feed (string toId = "", string link = "", string linkName = "", string linkCaption = "", string linkDescription = "", string picture = "", string mediaSource = "", string actionName = "", string actionLink = "", string reference = "", Dictionary<string, string[]> properties = null, FacebookDelegate callback = null)
	{
		Console.WriteLine ("Facebook post: " + linkName + " | " + linkCaption + " | " + linkDescription + " | " + link + " | " + picture);
		callback?.Invoke (new FBResult ("{\"id\":\"post\"}"));
	}
}
