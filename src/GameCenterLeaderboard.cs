/*
 * Drives a leaderboard panel. Awake sets up a friends-only, all-time Social leaderboard with the
 * Android ID and wires a button that opens the Play Games leaderboard screen. The button's label
 * switches between sign-in and leaderboard text depending on login state. The coroutine show fills
 * in the local player's rank, score and image. showAll rebuilds one row per score by cloning the
 * Other template, then fills names and images from Social.LoadUsers. Both coroutines read whatever
 * the leaderboard currently holds and do not load scores themselves.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using com.tinylabproductions.u3d_gps_bridge;
using UnityEngine.SocialPlatforms;

public class GameCenterLeaderboard : MonoBehaviour {

    public GameObject btnGPGSLeaderboard;
    public string leaderboardID_iOS;
    public string leaderboardID_Android;
    public UILabel playerRank;
    public UILabel playerScore;
    public UITexture playerImage;
    public GameObject Other;

    /// <summary>
    /// Rows are keyed by userID so the asynchronous profile load can find them. A repeated userID
    /// makes Dictionary.Add throw.
    /// </summary>
    Dictionary<string, GameCenterScore> items;
    List<string> ids;
    ILeaderboard leaderboard;

    void Awake() {
        items = new Dictionary<string, GameCenterScore>();
        ids = new List<string>();
        leaderboard = Social.CreateLeaderboard();
        if (leaderboard != null) {
            leaderboard.id = leaderboardID_Android;
            leaderboard.userScope = UserScope.FriendsOnly;
            leaderboard.timeScope = TimeScope.AllTime;
        }
        btnGPGSLeaderboard.SetActive(true);
        UIEventListener.Get(btnGPGSLeaderboard).onClick = (go) => {
            // The label is refreshed on click, and ShowLeaderboardUI prompts for opt-in when the
            // user is logged out.
            RefreshGPGSButtons();
            GameCenterInitialize.Singleton.ShowLeaderboardUI(leaderboardID_Android);
        };
    }
    void OnEnable() {
        RefreshGPGSButtons();
    }
    void RefreshGPGSButtons() {
        btnGPGSLeaderboard.GetComponentInChildren<UILabel>().text = Localization.Localize(GameCenterInitialize.IsLoggedIn ? "BtnGPGSLeaderboard" : "BtnGPGS");
    }
    IEnumerator show() {
        yield return new WaitForSeconds(0);

        // A rank of -1 leaves the rank and score labels unchanged.
        if (leaderboard.localUserScore.rank != -1) {
            playerRank.text = leaderboard.localUserScore.rank.ToString();
            playerScore.text = leaderboard.localUserScore.value.ToString();
        }
        if (GameCenterInitialize.UserImage) {
            playerImage.mainTexture = GameCenterInitialize.UserImage;
        }
        // Texture converts to bool, so the image shows only when a texture is assigned.
        playerImage.enabled = playerImage.mainTexture;
    }
    IEnumerator showAll() {
        yield return new WaitForSeconds(0);

        foreach (KeyValuePair<string, GameCenterScore> pair in items) {
            // Old rows are destroyed immediately so they are gone before the replacements are
            // created in the same frame.
            DestroyImmediate(pair.Value.gameObject);
        }
        items.Clear();
        ids.Clear();
        for (int i = 0; i < leaderboard.scores.Length; ++i) {
            IScore gcScore = leaderboard.scores[i];
            string userID = gcScore.userID;
            GameObject go = Instantiate(Other) as GameObject;
            go.SetActive(true);
            go.transform.parent = Other.transform.parent;
            go.transform.localScale = new Vector3(1, 1, 1);
            // Rows stack downward 115 units apart, so row index 2 sits at y −230.
            go.transform.localPosition = new Vector3(0, 0 - 115f * i, 0);

            GameCenterScore temp = go.GetComponent<GameCenterScore>();
            temp.Initialize(i, gcScore);

            items.Add(userID, temp);
            ids.Add(userID);
        }

        Social.LoadUsers(ids.ToArray(), (users) => {
            foreach (IUserProfile user in users) {
                // Only profiles that match a row are applied. An image that is not 256×256 leaves
                // the row's existing texture in place.
                if (items.ContainsKey(user.id)) {
                    items[user.id].uiName.text = user.userName;
                    if (IsValidImage(user.image)) {
                        items[user.id].uiImage.mainTexture = user.image;
                    }
                    items[user.id].uiImage.enabled = items[user.id].uiImage.mainTexture;
                }
            }
        });
    }

    bool IsValidImage(Texture2D image) {
        return image != null && image.width == 256 && image.height == 256;
    }
}
