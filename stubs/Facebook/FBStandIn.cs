// Stand-in-only host API for the Facebook stand-in (the service is absent here): the local user, friends and the in-process graph (scores, app requests, feed posts).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using Facebook.MiniJSON;

/// <summary>
/// Call runs each request's work on a later frame through ServiceLater, sends a string back as it
/// is and serializes anything else to JSON, and marks a result as failed when it is a dictionary
/// with an "error" key. The user, friends, scores, requests and posts are shared by every call.
/// Clear resets them when the class first loads and again on each Engine.Resetting. It reads the
/// user and friends from FB_STANDIN_USER and FB_STANDIN_FRIENDS as comma-separated id:name pairs.
/// </summary>
public static class FBStandIn
{
	public static string AppId, UserId, UserName;
	public static readonly Dictionary<string, string> Friends = new Dictionary<string, string>();   // friends who play: id -> name
	public static bool InitFails;        // FB.Init never answers (the game's own timeout then runs)
	public static bool LoggedIn { get; internal set; }
	public static readonly HashSet<string> Permissions = new HashSet<string>();
	public static readonly Dictionary<string, long> Scores = new Dictionary<string, long>();   // user id -> score in this app
	public static readonly List<Dictionary<string, object>> Requests = new List<Dictionary<string, object>>();   // every app request, one per recipient
	public static readonly List<Dictionary<string, string>> Feeds = new List<Dictionary<string, string>>();
	public static readonly List<string> Log = new List<string>();
	static int lastId;

	static FBStandIn()
	{
		Engine.Resetting += Clear;
		Clear();
	}

	public static void Clear()
	{
		AppId = "100";
		var user = Pairs(Environment.GetEnvironmentVariable("FB_STANDIN_USER"));
		SetUser(user.Count > 0 ? user[0].Key : "1000", user.Count > 0 ? user[0].Value : "Local Player");
		Friends.Clear();
		foreach (var f in Pairs(Environment.GetEnvironmentVariable("FB_STANDIN_FRIENDS"))) Friends[f.Key] = f.Value;
		InitFails = LoggedIn = false;
		Permissions.Clear(); Scores.Clear(); Requests.Clear(); Feeds.Clear(); Log.Clear();
		lastId = 0;
	}

	static List<KeyValuePair<string, string>> Pairs(string spec)
	{
		// For example, "7:Pilot,8" gives id 7 named Pilot and id 8 named 8, because a pair with no
		// colon uses its id as its name.
		return (spec ?? "").Split(',').Where(s => s.Trim() != "")
			.Select(s => { var p = s.Split(new[] { ':' }, 2); return new KeyValuePair<string, string>(p[0].Trim(), p.Length > 1 ? p[1].Trim() : p[0].Trim()); }).ToList();
	}

	public static void SetUser(string id, string name) { UserId = id; UserName = name; }

	public static void AddFriend(string id, string name) { Friends[id] = name; }

	// An app request from a friend to the local user, as the friend's game would send it; returns its id.
	public static string AddRequest(string fromId, string data, string message = "")
	{
		string id = (++lastId).ToString();
		AddRequest(id, fromId, UserId, message, data, "");
		return id + "_" + UserId;
	}

	static void AddRequest(string id, string from, string to, string message, string data, string title)
	{
		Requests.Add(new Dictionary<string, object> {
			{ "id", id + "_" + to }, { "application", new Dictionary<string, object> { { "id", AppId } } },
			{ "from", User(from) }, { "to", User(to) }, { "message", message }, { "title", title }, { "data", data },
			{ "created_time", DateTime.UtcNow.ToString("yyyy'-'MM'-'dd'T'HH':'mm':'ss'+0000'", CultureInfo.InvariantCulture) } });
	}

	static string NameOf(string id)
	{
		string name;
		return id == UserId ? UserName : Friends.TryGetValue(id, out name) ? name : id;
	}

	static Dictionary<string, object> User(string id)
	{
		return new Dictionary<string, object> { { "id", id }, { "name", NameOf(id) } };
	}

	static string Picture(string id) { return "http://fb-standin.invalid/" + id + "/picture"; }

	static Dictionary<string, object> Data(object list) { return new Dictionary<string, object> { { "data", list } }; }

	static Dictionary<string, object> Error(int code, string message)
	{
		return new Dictionary<string, object> { { "error", new Dictionary<string, object> { { "message", message }, { "type", "OAuthException" }, { "code", code } } } };
	}

	internal static void Call(FacebookDelegate callback, Func<object> work)
	{
		ServiceLater.Run(() => {
			object body = work();
			string text = body as string ?? Json.Serialize(body);
			bool failed = body is Dictionary<string, object> d && d.ContainsKey("error");
			if (callback != null) callback(new FBResult(text, failed ? text : null));
		});
	}

	internal static object Login(string scope)
	{
		Log.Add("Login " + scope);
		LoggedIn = true;
		foreach (var p in (scope ?? "").Split(',')) if (p.Trim() != "") Permissions.Add(p.Trim());
		return new Dictionary<string, object> { { "is_logged_in", LoggedIn }, { "user_id", FB.UserId }, { "access_token", FB.AccessToken } };
	}

	internal static object Graph(string query, HttpMethod method, Dictionary<string, string> form)
	{
		Log.Add(method + " " + query);
		if (!LoggedIn) return Error(2500, "An active access token must be used to query information about the current user.");
		string path = query.Split('?')[0].Trim('/');
		string q;
		switch (method + " " + path)
		{
			case "GET me":
				var me = User(UserId);
				me["first_name"] = UserName.Split(' ')[0];
				me["picture"] = Data(new Dictionary<string, object> { { "url", Picture(UserId) } });
				return me;
			case "GET me/permissions":
				var granted = new Dictionary<string, object> { { "installed", 1 } };
				foreach (var p in Permissions) granted[p] = 1;
				return Data(new List<object> { granted });
			case "GET app":
				return new Dictionary<string, object> { { "id", AppId }, { "name", "Stand-in App" }, { "link", "http://fb-standin.invalid/app/" + AppId }, { "logo_url", Picture(AppId) } };
			case "GET fql":
				return form.TryGetValue("q", out q) ? Fql(q) : Error(601, "Parser error: no query");
			case "GET me/scores":
				return Data(ScoreList(id => id == UserId));
			case "POST me/scores":
				double score;
				if (!Permissions.Contains("publish_actions")) return Error(200, "(#200) Requires extended permission: publish_actions");
				if (!form.TryGetValue("score", out q) || !double.TryParse(q, out score)) return Error(100, "(#100) Invalid score");
				Scores[UserId] = (long)score;
				return "true";
			case "GET me/apprequests":
				return Data(Requests.Where(r => (string)((Dictionary<string, object>)r["to"])["id"] == UserId).Cast<object>().ToList());
			case "POST me/feed":
				return Post(form, false);
		}
		// Any DELETE is taken as a request id, and every other path gives error 803, whereas the
		// Graph API serves many more paths.
		if (method == HttpMethod.DELETE && Requests.RemoveAll(r => (string)r["id"] == path) > 0) return "true";
		return Error(803, "(#803) Unknown path: " + path);
	}

	static List<object> ScoreList(Func<string, bool> who)
	{
		return Scores.Where(s => who(s.Key)).OrderByDescending(s => s.Value).Select(s => (object)new Dictionary<string, object> {
			{ "user", User(s.Key) }, { "score", s.Value }, { "application", new Dictionary<string, object> { { "id", AppId } } } }).ToList();
	}

	// FQL over the graph: tables score (user_id, value) and user (uid, name, pic_square); a multiquery is a JSON object of named queries.
	static object Fql(string q)
	{
		var earlier = new Dictionary<string, List<Dictionary<string, object>>>();
		var multi = q.TrimStart().StartsWith("{") ? Json.Deserialize(q) as Dictionary<string, object> : null;
		if (multi == null) return Data(FqlRows(q, earlier).Cast<object>().ToList());
		var sets = new List<object>();
		foreach (var kv in multi)
		{
			earlier[kv.Key] = FqlRows((string)kv.Value, earlier);
			sets.Add(new Dictionary<string, object> { { "name", kv.Key }, { "fql_result_set", earlier[kv.Key] } });
		}
		return Data(sets);
	}

	static List<Dictionary<string, object>> FqlRows(string q, Dictionary<string, List<Dictionary<string, object>>> earlier)
	{
		int from = q.IndexOf(" FROM ", StringComparison.OrdinalIgnoreCase);
		// Unlike real FQL, only a SELECT on the score or user table is read, and its WHERE is
		// mostly ignored. A score query that mentions me() keeps only the user and friends, and a
		// user query reads ids from an earlier set named after '#', or else takes all friends.
		var columns = q.Substring(7, from - 7).Split(',').Select(c => c.Trim()).ToList();
		IEnumerable<Dictionary<string, object>> rows;
		if (q.Substring(from + 6).StartsWith("score"))
		{
			bool friends = q.Contains("me()");
			rows = Scores.Where(s => !friends || s.Key == UserId || Friends.ContainsKey(s.Key)).OrderByDescending(s => s.Value)
				.Select(s => new Dictionary<string, object> { { "user_id", s.Key }, { "value", s.Value } });
		}
		else
		{
			int hash = q.IndexOf('#');
			// the user table answers in its own order (by uid), not in the order of the ids asked for
			var ids = hash < 0 ? Friends.Keys.ToList()
				: earlier[q.Substring(hash + 1).Split(' ', ')')[0]].Select(r => r["user_id"].ToString()).ToList();
			rows = ids.OrderBy(id => id).Select(id => new Dictionary<string, object> { { "uid", id }, { "name", NameOf(id) }, { "pic_square", Picture(id) } });
		}
		return rows.Select(r => r.Where(c => columns.Contains(c.Key)).ToDictionary(c => c.Key, c => c.Value)).ToList();
	}

	internal static object SendRequest(string message, string[] to, string data, string title)
	{
		Log.Add("AppRequest " + message);
		if (!LoggedIn) return Error(2500, "An active access token must be used.");
		var recipients = to ?? Friends.Keys.ToArray();   // the dialog picks every friend when the game names none
		if (recipients.Length == 0) return new Dictionary<string, object> { { "cancelled", true } };
		string id = (++lastId).ToString();
		foreach (var r in recipients) AddRequest(id, UserId, r, message, data ?? "", title ?? "");
		return new Dictionary<string, object> { { "request", id }, { "to", recipients.ToList() } };
	}

	internal static object Post(Dictionary<string, string> post, bool dialog)
	{
		Log.Add("Feed " + post.GetValueOrDefault("link"));
		if (!LoggedIn) return Error(2500, "An active access token must be used.");
		if (!dialog && !Permissions.Contains("publish_actions")) return Error(200, "(#200) Requires extended permission: publish_actions");
		Feeds.Add(new Dictionary<string, string>(post));
		return new Dictionary<string, object> { { "id", UserId + "_" + (++lastId) } };
	}
}
