/*
 * Holds the game's Facebook session state as statics behind a scene singleton. After the login
 * scene finishes, OnLoggedIn fetches app info on success, then sets _IsInited true, starts the
 * gift and friend queries and loads the user profile and picture; unless Starting is set it loads
 * the main menu. _IsInited is null while setup runs and true or false after. App and user info are
 * dictionaries filled by Graph queries and read by key, giving an empty string for a missing key.
 */
using System;
using System.Collections.Generic;
using Facebook;
using UnityEngine;

public class FacebookInitialize : MonoBehaviour
{
    #region Const

    public string TestAppId;
    public string TestUserId;
    public string TestAccessToken;

    #endregion

    #region Permissions

    List<string> Permissions = new List<string>() { "publish_actions" };

    #endregion

    #region Singleton

    public static FacebookInitialize Singleton { get; private set; }

    /// <summary>
    /// Only the first instance becomes Singleton; a later one destroys just this component, not its
    /// GameObject.
    /// </summary>
    void Awake()
    {
        if (Singleton == null)
        {
            Singleton = this;
        }
        else
        {
            Destroy(this);
            return;
        }
    }

    #endregion

    #region Initialize Methods

    public static FacebookUtils Utils = new FacebookUtils();

    public static FacebookGifting Gifting = new FacebookGifting();
    public static bool Starting;
    /// <summary>
    /// Unlike Initialize, also turns the stored Facebook enabled flag on before loading the login
    /// scene.
    /// </summary>
    public static void Enjoy()
    {
        xDataPrefs.Set("Facebook", "IsEnabled", true);
        Application.LoadLevel("FacebookLogin");
    }

    public static void Initialize()
    {
        Application.LoadLevel("FacebookLogin");
    }

    /// <summary>
    /// Public so the login flow can set it; while it is null, IsInited is false.
    /// </summary>
    public static bool? _IsInited = null;

    public static bool IsInited
    {
        get
        {
            return _IsInited != null;
        }
    }

    public static bool IsLoggedIn
    {
        get
        {
            // IsInited holds once the setup has ended, failed or not; only a success counts here
            return FB.IsLoggedIn && _IsInited == true;
        }
    }

    #endregion

    #region Login/Logout Methods

    public void OnLoggedIn(bool IsOK)
    {
        if (IsOK)
        {
            // If the /app query fails to parse, this callback never runs, so _IsInited stays as
            // the login flow left it and IsLoggedIn stays false.
            GetAppInfo(() => {
                _IsInited = true;
                // these need IsLoggedIn, which holds only once _IsInited is set: run them from here
                Gifting.QueryGifts();
                Utils.InitMyScore();
                Utils.GetAppUserInMyFriends();
            });
            GetUserInfo();
        }
        // Runs after success or failure alike; with Starting set the current scene stays loaded.
        if (!Starting)
        {
            UI3DCameraControl.oUIID = UIIdentifier.Main;
            UI3DCameraControl.tUIID = UIIdentifier.Rank;
            UI3DCameraControl.passBy = null;
            LoadingManager.LoadLevel("MainUI");
        }
    }

    #endregion

    #region AppInformation

    public static string AppId { get { return FB.AppId; } }

    public static string AccessToken { get { return FB.AccessToken; } }

    #region App Infomations

    static Dictionary<string, object> AppInfos = new Dictionary<string, object>() { };

    static string GetAppInfoValueByKey(string key)
    {
        return AppInfos.ContainsKey(key) ? AppInfos[key].ToString() : String.Empty;
    }

    public static string AppLink { get { return GetAppInfoValueByKey("link"); } }

    public static string AppLogoUrl { get { return GetAppInfoValueByKey("logo_url"); } }

    void GetAppInfo(System.Action onComplete = null)
    {
        // A filled cache skips the query and calls onComplete at once, so a later login reuses the
        // first app info.
        if (AppInfos.Count == 0)
        {
            Debug.Log("GetAppInfo...");

            FBExt.API("/app", HttpMethod.GET,
            (FBResult result) =>
            {
                Debug.Log("GetAppInfo:");
                Debug.Log(result.ToString());
                // TryParse replaces AppInfos with the decoded response, and onComplete runs only
                // when parsing succeeds.
                if (result.TryParse(out AppInfos) && onComplete != null)
                {
                    onComplete();
                }
            });
        }
        else if (onComplete != null)
        {
            onComplete();
        }
    }

    #endregion

    #endregion

    #region UserInformation

    public static string UserId { get { return FB.UserId; } }

    public static Texture2D UserImage { get; private set; }

    #region User Infomations

    static Dictionary<string, object> UserInfos = new Dictionary<string, object>() { };

    static string GetUserInfoValueByKey(string key)
    {
        return UserInfos.ContainsKey(key) ? UserInfos[key].ToString() : String.Empty;
    }

    public static string UserName { get { return GetUserInfoValueByKey("name"); } }

    void GetUserInfo()
    {
        // Skipped once UserInfos has entries, so a repeat login neither requests the profile nor
        // reloads UserImage.
        if (UserInfos.Count == 0)
        {
            Debug.Log("GetUserInfo...");

            FBExt.API("/me", HttpMethod.GET,
            (FBResult result) => {
                    Debug.Log("GetUserInfo:");
                    Debug.Log(result.ToString());
                    if (result.TryParse(out UserInfos))
                        if (!String.IsNullOrEmpty(UserId))
                        {
                            // The picture is requested for the SDK's UserId rather than an id from
                            // the /me response, and the user image views refresh once the texture
                            // arrives.
                            InitCoroutine.FetchAndShowRemoteImage(
                                    FBImageUrl(UserId),
                                    (Texture2D texture) => {
                                        UserImage = texture;
                                        UIUserImage.RefreshAll();
                                    }

                                    );

                        }
                                
            });
        }
    }

    public static string FBImageUrl(string id)
    { 
        return string.Format("http://graph.facebook.com/{0}/picture?type=square", id);
    }

    #endregion

    #endregion
}
