using System;
using System.Collections.Generic;
using UnityEngine;
using Facebook;

public class FacebookLogin : MonoBehaviour
{
    #region Permissions

    List<string> Permissions = new List<string>() { "publish_actions" };

    #endregion

    #region Initialize Methods

    public float timeout = 15.0f;

    public int disableAfterInitFailed = 3;

    ICT initTimer;
    int CheckPermissions = 1, checkPermissions;
    void Start()
    {
        Initialize();
    }

    public void Initialize()
    {
        if (!IsAlerted)
        {
            UIAlert.Show("EnableFacebook",
                    UIABtns.YesNo,
                    (int idx) => {
                        IsAlerted = true;
                        IsEnabled = idx == 0;
                        Init();
                    }
            );
        }
        else
        {
            Init();
        }
    }

    #region Properties

    bool IsAlerted
    {
        get
        {
            return xDataPrefs.Get<bool>("Facebook", "IsAlerted");
        }
        set
        {
            xDataPrefs.Set("Facebook", "IsAlerted", value);
        }
    }

    #region IsEnabled

    public bool IsEnabled
    {
        get
        {
            return xDataPrefs.Get<bool>("Facebook", "IsEnabled");
        }
        set
        {
            xDataPrefs.Set("Facebook", "IsEnabled", value);
        }
    }

    #endregion

    #region InitFailed

    int InitFailed
    {
        get
        {
            return xDataPrefs.Get<int>("Facebook", "InitFailed");
        }
        set
        {
            xDataPrefs.Set("Facebook", "InitFailed", value);
        }
    }

    #endregion

    #region IsInited

    public bool? IsInited
    {
        get
        {
            return FacebookInitialize._IsInited;
        }
        set
        {
            FacebookInitialize._IsInited = value;

            if (value == null)
            {
                if (initTimer != null)
                    initTimer.Start();
            }
            else
            {
                if (initTimer != null)
                    initTimer.Close();
                
                if (value == true)
                {
                    InitFailed = 0;
                }
                else
                {
                    InitFailed++;
                    if (InitFailed >= disableAfterInitFailed)
                        IsEnabled = false;
                }
            }
        }
    }

    #endregion

    #endregion

    void Init()
    {
        if (IsEnabled)
        {
            initTimer = InitCoroutine.Timer(
                    timeout,
                    () => {
                        UIActivityIndicator.Hide(UIActivityIndicatorTag.FacebookLogin);
                        UIAlert.Show("FacebookLoginTimeout",
                                (int idx) => {
                                    Finish(false);
                                }
                        );
                    },
                    ICTType.Idle, true
            );

            IsInited = null;

            Debug.Log("Facebook enabled.");
            Debug.Log("FB.Init");
            FB.Init(onInitComplete, onHideUnity);
        }
        else
        {
            Debug.Log("Facebook disabled.");

            Finish(false);
        }
    }

    void onInitComplete()
    {
        Debug.Log("FB.Init completed");

        if (IsInited == null)
        {
            initTimer.Restart();
            Login();
        }
    }

    void onHideUnity(bool isGameShown)
    {
        Debug.Log("Is game showing? " + isGameShown);
    }

    void Login()
    {
        checkPermissions = 0;

        if (FB.IsLoggedIn)
            onLoggedIn();
        else
            login();
    }

    void login()
    {
        Debug.Log("FB.Login");
		#if !UNITY_WP8 || UNITY_EDITOR
		FB.Login(String.Join(",", Permissions.ToArray()), onLogin);
		#else
		FB.Login(String.Join(",", Permissions.ToArray()));
		#endif
    }

    void onLogin(FBResult result)
    {
        Debug.Log("FB.Login completed");

        if (!result.TryParse())
        {
            Finish(false);
            return;
        }

        if (FB.IsLoggedIn)
        {
            Debug.Log(FB.UserId);
            if (IsInited == null)
            {
                initTimer.Restart();
                onLoggedIn();
            }
        }
        else
        {
            Debug.Log("User cancelled login");
            Finish(false);
        }
    }

    void onLoggedIn()
    {
        Debug.Log("CheckPermissions...");

        FBExt.API("/me/permissions", HttpMethod.GET,
        (FBResult result) => {
            Debug.Log("CheckPermissions:");

            if (IsInited == null)
            {
                initTimer.Stop();
            }
            else
            {
                return;
            }

            bool hasPermissions = false;

            Dictionary<string, object> response;

            if (result.TryParse(out response))
            {
                Dictionary<string, object> allPermissions = response["data"].ToFBList()[0].ToFBDict();

                List<string> needPermissions = new List<string>();
                foreach (string permission in Permissions)
                {
                    if (!allPermissions.ContainsKey(permission))
                    {
                        needPermissions.Add(permission);
                    }
                }

                if (needPermissions.Count == 0)
                {
                    hasPermissions = true;
                }

            }

            if (hasPermissions)
            {
                Finish(true);
            }
            else if (++checkPermissions <= CheckPermissions)
            {
                UIAlert.Show("FB-Permissions",
                        (int idx) => {
                            FB.Logout();
                            initTimer.Start();
                            login();
                        }
                );
            }
            else
            {
                Debug.Log("Permissions check failed.");
                UIAlert.Show("FB-PermissionsFail",
                        (int idx) => {
                            Finish(false);
                        }
                );
            }

        });
    }

    void Finish(bool IsOK)
    {
        if (!IsOK)
            IsInited = false;
        FacebookInitialize.Singleton.OnLoggedIn(IsOK);
    }

    #endregion
}
