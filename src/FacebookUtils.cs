/*
 * Issues Facebook Graph and FQL requests for the game and turns their answers into game effects.
 * Every public call first checks FacebookInitialize.IsLoggedIn and does nothing otherwise. Results
 * arrive in callbacks, where parsed replies pay rewards, advance missions or fill FriendScores and
 * AllScores. Those two lists are cleared and refilled in place, so readers such as the leaderboard
 * see new data through the same list object. Constructing it requests friend scores straight away
 * when logged in.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Facebook;

public class FacebookUtils
{
    #region Private Methods
    List<object> Friends = new List<object>();

    /// <summary>
    /// Joins the entries into one JSON object for an FQL multiquery, e.g. {query1: A, query2: B}
    /// becomes {"query1":"A","query2":"B"}; values are inserted as-is, and an empty dictionary
    /// yields "{}".
    /// </summary>
    string Multiquery(Dictionary<string, string> dict)
    {
        var li = new List<string>();
        foreach (var pair in dict)
        {
            li.Add(string.Format("\"{0}\":\"{1}\"", pair.Key, pair.Value));
        }
        return string.Format("{{{0}}}",string.Join(",", li.ToArray()));
    }
    #endregion

    #region Public Properties

    /// <summary>
    /// One share timestamp for the whole game, not per friend, stored in the "Facebook" group.
    /// </summary>
    public DateTime ShareDT
    {
        get { return xDataPrefs.Get<DateTime>("Facebook", "ShareDT"); }
        set { xDataPrefs.Set("Facebook", "ShareDT", value); }
    }
    /// <summary>
    /// Each entry merges a score row (user_id, value) with its user row (uid, name, pic_square);
    /// AnalyzeScores refills the list in place.
    /// </summary>
    public List<Dictionary<string, object>> FriendScores = new List<Dictionary<string, object>>();
    public List<Dictionary<string, object>> AllScores = new List<Dictionary<string, object>>();

    #endregion

    #region Public Methods

    public FacebookUtils()
    {
        GetFriendScores(null);
    }

    public void ShareToMyWall(int reward = 0, Action action = null)
    {
        if (FacebookInitialize.IsLoggedIn)
        {
            // Sharing also needs AppLink and AppLogoUrl; if either is empty, the call silently
            // does nothing.
            if(!string.IsNullOrEmpty(FacebookInitialize.AppLink) && !string.IsNullOrEmpty(FacebookInitialize.AppLogoUrl))
            {
                Debug.Log("ShareToMyWall...");
                FacebookDelegate onSuccess = delegate(FBResult result)
                {
                    Debug.Log("ShareToMyWall:");
                    Dictionary<string, object> d;
                    if (result.TryParse(out d))
                    {
                        // A reply holding "id" counts as success; the mission, reward and shop
                        // steps below run in the confirmation alert's callback.
                        if (d.ContainsKey("id"))// success
                        {
                            UIAlert.Show(Localization.Localize("FB-Share-OK"), delegate(int idx)
                            {
                                // 主线任务检查
                                MissionManager.Singleton.Fetch(MissionEnum.FacebookShare);
                                NetworkTime.Run(delegate(DateTime? datetime)
                                {
                                    // The reward is paid, and ShareDT moved to network time, only
                                    // if network time is available and IsNewDay still accepts the
                                    // stored share time; the other steps run regardless.
                                    if (datetime.HasValue && NetworkTime.IsNewDay(ShareDT))
                                    {
                                        ShareDT = datetime.Value;
                                        GamingController.Document.GoldCoins += reward;
                                    }
                                });
                                ShoppingMonitor.DoShop();
                                if (action != null) action.Invoke();
                            });
                        }
                    }
                };
                FeedFrictionless(onSuccess);
            }
        }
    }
    void FeedFrictionless(FacebookDelegate onCallback)
    {
        // Posts directly to the user's feed with a localized message and the app link, without
        // showing a dialog.
        FB.API("/me/feed", HttpMethod.POST, onCallback, new Dictionary<string, string>
        {
            { "message", Localization.Localize("FB-Share-Message") },
            { "link", FacebookInitialize.AppLink },
        });
    }
    void FeedDialog(FacebookDelegate onCallback)
    {
        FB.Feed(link: FacebookInitialize.AppLink, picture: FacebookInitialize.AppLogoUrl, callback: onCallback);
    }

    public List<object> GetAppUserInMyFriends()
    {
        if (FacebookInitialize.IsLoggedIn)
        {
            Debug.Log("GetAppUserInMyFriends...");
            FBExt.API("/fql", HttpMethod.GET, result =>
            {
                Debug.Log("GetAppUserInMyFriends:");
                Dictionary<string, object> d;
                if (result.TryParse(out d))
                {
                    // Replaces the cached list; the method returns whatever Friends holds at the
                    // moment it returns, which is an earlier query's result unless this callback
                    // already ran.
                    Friends = FBExtensions.ToFBList(d["data"]);
                    Debug.Log("The latest count of my friends is " + Friends.Count);
                }
            }, new Dictionary<string, string> {
                { "q", "SELECT uid, name, pic_square FROM user WHERE uid IN (SELECT uid2 FROM friend WHERE uid1 = me()) AND is_app_user = 1" }
            });
            return Friends;
        }
        return new List<object>();
    }
    public void InviteMyFriends()
    {
        if (FacebookInitialize.IsLoggedIn)
        {
            Debug.Log("InviteMyFriends...");
            FacebookDelegate onSuccess = delegate(FBResult result)
            {
                Debug.Log("GetAppInfo:");
                Dictionary<string, object> d;
                if (result.TryParse(out d))
                {
                    // A "cancelled" key means the dialog was dismissed; success needs both
                    // "request" and "to", and only then is the invite mission advanced.
                    if (d.ContainsKey("cancelled"))// user canceled
                    {
                        Debug.Log("Invited friends cancelled.");
                    }
                    else if (d.ContainsKey("request") && d.ContainsKey("to"))// success
                    {
                        MissionManager.Singleton.Fetch(MissionEnum.FacebookInvite);
                        var tolist = FBExtensions.ToFBList(d["to"]);
                        Debug.Log(string.Format("Invited {0} friends.", tolist.Count));
                    }
                }
            };
            // The app_non_users filter lists only friends who do not yet use the app.
            FB.AppRequest(Localization.Localize("FB-Invite-Message"), filters: "app_non_users", title: Localization.Localize("FB-Invite-Title"), callback: onSuccess);
        }
    }
    
    void AnalyzeScores(List<Dictionary<string, object>> scores, string multiquery, Action onComplete)
    {
        FBExt.API("/fql", HttpMethod.GET, result =>
        {
            Debug.Log("AnalyzeScores:");
            Dictionary<string, object> d;
            if (result.TryParse(out d))
            {
                // Query1
                var li1 = FBExtensions.ToFBList(FBExtensions.ToFBDict(FBExtensions.ToFBList(d["data"])[0])["fql_result_set"]);
                var li2 = FBExtensions.ToFBList(FBExtensions.ToFBDict(FBExtensions.ToFBList(d["data"])[1])["fql_result_set"]);
                // The list is cleared only after a parse succeeds, so a failed request keeps the
                // previous scores and never calls onComplete.
                scores.Clear();
                // The loop length is the smaller count, e.g. 5 score rows and 4 user rows visit
                // only the first 4 score rows; a score row whose user is not found is skipped.
                for (int i = 0; i < Mathf.Min(li1.Count, li2.Count); ++i)
                {
                    var dict = new Dictionary<string, object>();
                    foreach (var pair in FBExtensions.ToFBDict(li1[i]))
                    {
                        dict.Add(pair.Key, pair.Value);
                    }
                    // query2 answers in the user table's own order: take the row of this score's user
                    var user = li2.Find(u => FBExtensions.ToFBDict(u)["uid"].ToString() == dict["user_id"].ToString());
                    if (user == null) continue;
                    foreach (var pair in FBExtensions.ToFBDict(user))
                    {
                        // Score and user columns have distinct names, so Add does not collide; a
                        // duplicate key would throw.
                        dict.Add(pair.Key, pair.Value);
                    }
                    scores.Add(dict);
                }
                Debug.Log("The count of Scores is " + scores.Count);
                if (onComplete != null) onComplete.Invoke();
            }
        }, new Dictionary<string, string> { { "q", multiquery } });
    }
    public void GetFriendScores(Action onComplete)
    {
        if (FacebookInitialize.IsLoggedIn)
        {
            Debug.Log("GetFriendScores...");
            // Includes the player's own score alongside friends, highest value first.
            var multiquery = Multiquery(new Dictionary<string, string> {
                { "query1", "SELECT user_id, value FROM score WHERE (user_id IN (SELECT uid2 FROM friend WHERE uid1 = me()) OR user_id = me()) AND app_id = app() ORDER BY value DESC" },
                { "query2", "SELECT uid, name, pic_square FROM user WHERE uid IN (SELECT user_id FROM #query1)" },
            });
            AnalyzeScores(FriendScores, multiquery, onComplete);
        }
    }
    public void GetAllScores(Action onComplete)
    {
        if (FacebookInitialize.IsLoggedIn)
        {
            Debug.Log("GetAllScores...");
            // Covers every user with a score for this app, not just friends.
            var multiquery = Multiquery(new Dictionary<string, string>{
                { "query1", "SELECT user_id, value FROM score WHERE app_id = app() ORDER BY value DESC" },
                { "query2", "SELECT uid, name, pic_square FROM user WHERE uid IN (SELECT user_id FROM #query1)"},
            });
            AnalyzeScores(AllScores, multiquery, onComplete);
        }
    }

    public void InitMyScore()
    {
        if (FacebookInitialize.IsLoggedIn)
        {
            FBExt.API("/me/scores", HttpMethod.GET, result =>
            {
                Dictionary<string, object> d;
                if (result.TryParse(out d))
                {
                    var list = FBExtensions.ToFBList(d["data"]);
                    // A user with no score yet is given 0, so they appear in later score queries.
                    if (list.Count == 0)
                    {
                        FacebookInitialize.Utils.ReportScore(0, delegate(bool success)
                        {
                            Debug.Log(string.Format("Init Score to FB: {0}", success));
                        });
                    }
                }
            }, null);
        }
    }
    public void ReportScore(float score, Action<bool> callback)
    {
        if (FacebookInitialize.IsLoggedIn)
        {
            Debug.Log("ReportScore...");

            FacebookDelegate onCompleted = delegate(FBResult result)
            {
                Debug.Log("ReportScore:");
                bool success;
                // The callback runs only when the reply parses as a bool; otherwise it is never
                // called.
                if (result.TryParse(out success))
                {
                    callback(success);
                }
            };
            // The float is sent via ToString, so its text follows the current culture's number
            // format.
            FBExt.API("/me/scores", HttpMethod.POST, onCompleted, new Dictionary<string, string> { { "score", score.ToString() } });
        }
    }
    public void DeleteRequest(string id)
    {
        if (FacebookInitialize.IsLoggedIn)
        {
            Debug.Log("DeleteRequest...");
            // Sends DELETE to the object path built from the id.
            FBExt.API("/" + id, HttpMethod.DELETE, delegate(FBResult result)
            {
                Debug.Log("DeleteRequest:");
                Dictionary<string, object> d;
                if (result.TryParse(out d))
                {
                 
                }
            }, null);
        }
    }
    #endregion
}
