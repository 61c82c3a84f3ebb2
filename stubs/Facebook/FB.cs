// Stand-in for the Unity Facebook SDK's FB, FBResult and delegates (outside library, absent here): a local stand-in user; calls answered on a later frame by FBStandIn's in-process graph.
using System.Collections.Generic;
using UnityEngine;
using Facebook;

/// <summary>
/// Every call is answered on a later frame from FBStandIn's local data; unlike the Facebook SDK,
/// nothing leaves the process and no dialog opens.
/// </summary>
public delegate void FacebookDelegate(FBResult result);
public delegate void InitDelegate();
public delegate void HideUnityDelegate(bool isUnityShown);

public enum HttpMethod { GET, POST, DELETE }

public class FBResult
{
	public FBResult(string text, string error) { Text = text; Error = error; }
	public string Text { get; private set; }
	public string Error { get; private set; }
	public override string ToString() { return Error ?? Text; }
}

public static class FB
{
	public static string AppId { get { return FBStandIn.AppId; } }
	public static bool IsLoggedIn { get { return FBStandIn.LoggedIn; } }
	public static string UserId { get { return IsLoggedIn ? FBStandIn.UserId : ""; } }
	public static string AccessToken { get { return IsLoggedIn ? "standin-token-" + FBStandIn.UserId : ""; } }

	/// <summary>
	/// onHideUnity and authResponse are ignored.
	/// </summary>
	public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity = null, string authResponse = null)
	{
		FBStandIn.Log.Add("Init");
		if (!FBStandIn.InitFails && onInitComplete != null)
			ServiceLater.Run(() => onInitComplete());
	}

	public static void Login(string scope = "", FacebookDelegate callback = null)
	{
		FBStandIn.Call(callback, () => FBStandIn.Login(scope));
	}

	public static void Logout()
	{
		FBStandIn.Log.Add("Logout");
		FBStandIn.LoggedIn = false;
		FBStandIn.Permissions.Clear();
	}

	public static void API(string query, HttpMethod method, FacebookDelegate callback = null, Dictionary<string, string> formData = null)
	{
		FBStandIn.Call(callback, () => FBStandIn.Graph(query, method, formData ?? new Dictionary<string, string>()));
	}

	/// <summary>
	/// Unlike the SDK, filters, excludeIds and maxRecipients are ignored.
	/// </summary>
	public static void AppRequest(string message, string[] to = null, string filters = "", string[] excludeIds = null,
		int? maxRecipients = null, string data = "", string title = "", FacebookDelegate callback = null)
	{
		FBStandIn.Call(callback, () => FBStandIn.SendRequest(message, to, data, title));
	}

	public static void Feed(string toId = "", string link = "", string linkName = "", string picture = "", FacebookDelegate callback = null)
	{
		FBStandIn.Call(callback, () => FBStandIn.Post(new Dictionary<string, string> { { "to", toId }, { "link", link }, { "name", linkName }, { "picture", picture } }, true));
	}

	public abstract class CompiledFacebookLoader : MonoBehaviour
	{
		protected abstract IFacebook fb { get; }
	}

	public abstract class RemoteFacebookLoader : MonoBehaviour
	{
		protected abstract string className { get; }
	}
}
