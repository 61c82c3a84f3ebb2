/*
 * Manages one Google Play Games connection through the bridge Client, with a singleton instance,
 * an opt-in flag stored via xDataPrefs, and an automatic connect on Start when the user has opted
 * in. Connection callbacks update the static IsLoggedIn and hide the login activity indicator. A
 * successful connect reports all achievements and refreshes user images. Score and achievement
 * requests pass results to the latest stored callback. Leaderboard and achievement screens first
 * ask the user to opt in when not logged in.
 */
using UnityEngine;
using com.tinylabproductions.u3d_gps_bridge;
using System;

public class GameCenterInitialize : MonoBehaviour {
    /// <summary>
    /// The first instance to run Awake becomes Singleton. Later instances destroy only this
    /// component, not their GameObject.
    /// </summary>
    public static GameCenterInitialize Singleton { get; private set; }
    Client client;
    bool IsGPGSEnabled {
        get {
            return xDataPrefs.Get<bool>("GPGS", "IsEnabled");
        }
        set {
            xDataPrefs.Set("GPGS", "IsEnabled", value);
        }
    }
    public static bool IsLoggedIn { get; private set; }
    public static string UserId {
        get {
            return Social.localUser.id;
        }
    }
    public static Texture2D UserImage {
        get {
            Texture2D img = Social.localUser.image;
            // Only a 256×256 image is returned, and any other size gives null.
            return (img == null || img.width != 256 || img.height != 256) ? null : img;
        }
    }


    void Awake() {
        if (GameCenterInitialize.Singleton == null) {
            GameCenterInitialize.Singleton = this;
        } else {
            Destroy(this);
            return;
        }
        if (!xDataPrefs.Get<bool>("GameCenter", "IsInited")) {
            xDataPrefs.Set("GameCenter", "IsInited", true);
            xDataPrefs.Save("GameCenter");
        }
    }

    void Start() {
        if (IsGPGSEnabled) {
            InitGPGS();
        }
    }
    public void EnjoyGPGS(Action callback) {
        // Button index 0 counts as yes, and any other choice stores false. The callback runs only
        // through InitGPGS, so declining never invokes it.
        UIAlert.Show("EnableGPGS", UIABtns.YesNo, (idx) => {
            this.IsGPGSEnabled = (idx == 0);
            if (this.IsGPGSEnabled) {
                InitGPGS(callback);
            }
        });
    }
    void InitGPGS(Action callback = null) {
        Debug.Log("GooglePlayGameService Authenticating...");
        // Each call creates a new Client and attaches a fresh set of handlers to it.
        client = new Client();

        bool supported = client.supported;
        if (!supported) {
            Debug.LogWarning("Play game services client on this device is not available: " + client.serviceStatus);
            // Reporting failure here shows the failure alert, and the callback passed in is never
            // invoked.
            onAuthenticate(false);
            return;
        }


        client.callbacks.OnConnected += () => {
            Debug.Log("[GPGS] OnConnected");
            IsLoggedIn = client.connected;
            if (IsLoggedIn) onAuthenticate(true);
            // The callback runs whether or not the connection succeeded, so callers recheck
            // IsLoggedIn themselves.
            if (callback != null) {
                callback();
            }
            UIActivityIndicator.Hide(UIActivityIndicatorTag.GPGSLogin);
        };
        client.callbacks.OnDisconnected += () => {
            Debug.Log("[GPGS] OnDisconnected");
            IsLoggedIn = client.connected;
            UIActivityIndicator.Hide(UIActivityIndicatorTag.GPGSLogin);
        };
        client.callbacks.OnSignIn += () => {
            Debug.Log("[GPGS] OnSignIn");
            IsLoggedIn = client.connected;
            UIActivityIndicator.Hide(UIActivityIndicatorTag.GPGSLogin);
        };
        client.callbacks.OnSignInFailed += () => {
            Debug.Log("[GPGS] OnSignInFailed");
            IsLoggedIn = client.connected;
            UIActivityIndicator.Hide(UIActivityIndicatorTag.GPGSLogin);
        };
        client.callbacks.OnConnectionFailed += (errorCode) => {
            Debug.Log("[GPGS] OnConnectionFailed: " + errorCode);
            IsLoggedIn = client.connected;
            UIActivityIndicator.Hide(UIActivityIndicatorTag.GPGSLogin);
        };

        client.callbacks.OnSubmitScore += (result) => {
            if (onSubmitScore != null) {
                onSubmitScore(result);
            }
        };
        client.callbacks.OnUnlockAchievement += (result) => {
            if (onUnlockAchievement != null) {
                onUnlockAchievement(result);
            }
        };

        // The indicator is shown only when a connect is started, and every connection callback
        // hides it.
        if (!client.connected) {
            UIActivityIndicator.Show(UIActivityIndicatorTag.GPGSLogin, 0f);
            client.connect();
        }
    }
    void OnEnable() {
        // the first OnEnable comes before the engine's own Start: only a later re-enable signs in again
        if (!IsLoggedIn && client != null) {
            Start();
        }
    }
    void onAuthenticate(bool success) {
        Debug.Log("Authenticated: success = " + success);
        // Success reports all achievements and refreshes user images. Failure shows the
        // login-failed alert.
        IsLoggedIn = success;
        if (success) {
            AchievementManager.ReportAll();
            UIUserImage.RefreshAll();
        } else {
            UIAlert.Show("GPGSLoginFailed");
        }
    }

    /// <summary>
    /// Only the most recent callback is held, so each result goes to whichever callback was set
    /// last.
    /// </summary>
    Action<bool> onSubmitScore;
    public void ReportScore(long score, string board, Action<bool> callback) {
        onSubmitScore = callback;
        client.submitScore(board, score);
    }
    Action<bool> onUnlockAchievement;
    public void ReportProgress(string achievementID, double progress, Action<bool> callback) {
        onUnlockAchievement = callback;
        // The progress value is not passed on, so the achievement is unlocked outright.
        client.unlockAchievement(achievementID);
    }
    public void ShowLeaderboardUI(string leaderboardId = "") {
        Action show = () => {
            // A null or empty id opens the list of all leaderboards instead of a single board.
            if (string.IsNullOrEmpty(leaderboardId)) {
                client.showLeaderBoards();
            } else {
                client.showLeaderboard(leaderboardId);
            }
        };
        if (IsLoggedIn) {
            show();
        } else {
            EnjoyGPGS(() => { if (IsLoggedIn) { show(); } });
        }
    }
    public void ShowAchievementsUI() {
        Action show = () => {
            client.showAchievements();
        };
        if (IsLoggedIn) {
            show();
        } else {
            EnjoyGPGS(() => { if (IsLoggedIn) { show(); } });
        }
    }
}
