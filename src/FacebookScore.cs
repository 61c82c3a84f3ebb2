/*
 * Drives a friend leaderboard and a share button. FacebookScores, when enabled and logged in,
 * queries gifts and friend scores. Its show coroutine then clones the Other template once per
 * FriendScores entry and calls Initialize on each clone's FacebookScore with the row index.
 * FacebookScore fills in rank, name, score and picture. For friends other than the player, it also
 * picks its gift buttons from Gifting.Bin and from per-friend timestamps kept in xDataPrefs.
 * FacebookShare greys out when not logged in, and otherwise shares with a daily reward.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Facebook;

public class FacebookScore : MonoBehaviour
{
    #region Inspector
    public int RewardNewFriend;
    /// <summary>
    /// New's direct children "Button" and "Reward" are found by name, so renaming them breaks Awake
    /// and InitButtons.
    /// </summary>
    public GameObject New;
    public GameObject Item;

    public UISprite uiBar;
    public UILabel uiName;
    public UILabel uiRank;
    public UILabel uiScore;
    public UITexture uiImage;

    public GameObject btnReceive;
    public GameObject btnRequest;
    public GameObject btnSend;
    #endregion

    #region Private Properties
    string id;
    DateTime? dt;

    /// <summary>
    /// Stored per friend in the "Facebook" group, e.g. id "42" gives key "IsInited_42"; it is set
    /// once the new-friend reward is claimed.
    /// </summary>
    bool IsInited
    {
        get { return xDataPrefs.Get<bool>("Facebook", string.Format("IsInited_{0}", id)); }
        set { xDataPrefs.Set("Facebook", string.Format("IsInited_{0}", id), value); }
    }
    /// <summary>
    /// Time of the last successful gift request to this friend; the request button shows only while
    /// NetworkTime.IsNewDay accepts it.
    /// </summary>
    DateTime RequestDT
    {
        get { return xDataPrefs.Get<DateTime>("Facebook", string.Format("Request_{0}", id)); }
        set { xDataPrefs.Set("Facebook", string.Format("Request_{0}", id), value); }
    }
    DateTime SendDT
    {
        get { return xDataPrefs.Get<DateTime>("Facebook", string.Format("Send_{0}", id)); }
        set { xDataPrefs.Set("Facebook", string.Format("Send_{0}", id), value); }
    }
    #endregion

    #region MonoBehaviour
    void Awake()
    {
        New.transform.FindChild("Reward").GetComponent<UILabel>().text = RewardNewFriend.ToString();
    }
    #endregion

    #region Private Methods
    /// <summary>
    /// Handlers are assigned with =, so each Initialize replaces the earlier ones rather than
    /// stacking them.
    /// </summary>
    void InitButtons()
    {
        UIEventListener.Get(New.transform.FindChild("Button").gameObject).onClick = delegate(GameObject go)
        {
            // The clicked object is New's "Button" child, so its parent is New: the panel is
            // swapped for Item, the flag is saved and the reward is paid.
            go.transform.parent.gameObject.SetActive(false);
            Item.SetActive(true);
            IsInited = true;
            GamingController.Document.GoldCoins += RewardNewFriend;
        };
        UIEventListener.Get(btnReceive).onClick = delegate(GameObject go)
        {
            FBGift fbgift;
            // Only daily gifts are passed to MissionManager; other keys are ignored.
            if (FacebookInitialize.Gifting.ReceiveGiftFromMyFriend(id, out fbgift))
            {
                foreach (var dict in fbgift.data)
                {
                    var gift = dict.Key;
                    switch (gift)
                    {
                        case FBGifts.daily:
                            MissionManager.Singleton.AddFBDaily(fbgift);
                            break;
                    }
                }
            }
            // The button is hidden even when receiving failed; Request is then re-checked, since
            // Initialize hides it while a gift waits.
            btnReceive.SetActive(false);
            NetworkTime.Run(datetime =>
            {
                if (datetime.HasValue)
                {
                    btnRequest.SetActive(NetworkTime.IsNewDay(RequestDT));
                }
            });
        };
        UIEventListener.Get(btnRequest).onClick = delegate(GameObject go)
        {
            FacebookInitialize.Gifting.RequestGiftFromMyFriend(id, () =>
            {
                UIBanner.Show(string.Format(Localization.Localize("FB-RequestGiftSuccess"), uiName.text));
                btnRequest.SetActive(false);
                NetworkTime.Run(datetime =>
                {
                    if (datetime.HasValue)
                    {
                        // If network time is unavailable, RequestDT is not updated, so the button
                        // may return on the next Initialize.
                        RequestDT = datetime.Value;
                    }
                });
            });
        };
        UIEventListener.Get(btnSend).onClick = delegate(GameObject go)
        {
            FacebookInitialize.Gifting.SendGiftToMyFriend(id, new Dictionary<FBGifts, int> { { FBGifts.daily, 1 } }, () =>
            {
                UIBanner.Show(string.Format(Localization.Localize("FB-SendGiftSuccess"), uiName.text));
                // Initialize may have started this tween to flag a pending request, so it is
                // stopped before hiding.
                btnSend.GetComponent<TweenAlpha>().enabled = false;
                btnSend.SetActive(false);
                NetworkTime.Run(datetime =>
                {
                    if (datetime.HasValue)
                    {
                        SendDT = datetime.Value;
                    }
                });
            });
        };
    }
    void HideAllButtons()
    {
        btnReceive.SetActive(false);
        btnRequest.SetActive(false);
        btnSend.SetActive(false);
    }
    #endregion

    #region Public Methods
    public void Initialize(int index, Dictionary<string, object> fbScore)
    {
        uiBar.spriteName = index % 2 == 0 ? "haoyou_02" : "haoyou_03";

        // fbScore needs "user_id", "pic_square", "value" and "name", the keys merged by
        // FacebookUtils.AnalyzeScores; a missing key throws.
        id = fbScore["user_id"].ToString();
        InitCoroutine.FetchAndShowRemoteImage(fbScore["pic_square"].ToString(), delegate(Texture2D texture)
        {
            uiImage.mainTexture = texture;
            // The implicit Object-to-bool conversion keeps the image hidden until a non-null
            // texture arrives.
            uiImage.enabled = uiImage.mainTexture;
        });
        uiRank.text = (index + 1).ToString();
        uiScore.text = fbScore["value"].ToInt32().ToString();
        uiName.text = fbScore["name"].ToString();

        if (id == FacebookInitialize.UserId) // user has no buttons
        {
            HideAllButtons();
        }
        else // friend has buttons
        {
            New.SetActive(!IsInited);
            Item.SetActive(IsInited);
            // Button states wait for network time; without it, all three stay hidden.
            NetworkTime.Run(datetime =>
            {
                if (datetime.HasValue)
                {
                    var canReceive = FacebookInitialize.Gifting.Bin.Gifts.ContainsKey(id);
                    btnReceive.SetActive(canReceive);
                    btnRequest.SetActive(!canReceive && NetworkTime.IsNewDay(RequestDT));
                    btnSend.SetActive(NetworkTime.IsNewDay(SendDT));
                    // The alpha tween runs only on a visible send button for a friend with a
                    // pending request in Bin.Reqs.
                    btnSend.GetComponent<TweenAlpha>().enabled = btnSend.activeSelf && FacebookInitialize.Gifting.Bin.Reqs.ContainsKey(id);
                }
                else
                {
                    HideAllButtons();
                }
            });
        }
        InitButtons();
    }
    #endregion
}

public class FacebookScores : MonoBehaviour
{
    public GameObject btnFacebook;
    public GameObject btnInvite;

    public UILabel playerRank;
    public UILabel playerScore;
    public UITexture playerImage;
    public GameObject Other;

    /// <summary>
    /// Keyed by user_id; a duplicate user_id in FriendScores makes Add throw and ends that rebuild
    /// early.
    /// </summary>
    Dictionary<string, FacebookScore> items;
    ICT enjoy;

    #region Private Methods
    void Awake()
    {
        items = new Dictionary<string, FacebookScore>();
        // Timer2 gets a 1-second interval; the delegate rebuilds via OnEnable once logged in, and
        // returns whether login or initialization has happened.
        enjoy = InitCoroutine.Timer2(1f, delegate
        {
            if (FacebookInitialize.IsLoggedIn)
            {
                OnEnable();
            }
            return FacebookInitialize.IsLoggedIn || FacebookInitialize.IsInited;
        }, ICTType.Idle, true);
        UIEventListener.Get(btnFacebook).onClick = delegate
        {
            UIAlert.Show("EnableFacebook", UIABtns.YesNo, delegate(int idx)
            {
                if (idx == 0)
                {
                    FacebookInitialize.Enjoy();
                    enjoy.Restart();
                }
            });
        };
    }
    void OnDestroy()
    {
        enjoy.Close();
    }
    void OnDisable()
    {
        enjoy.Stop();
    }
    void OnEnable()
    {
        if (UI3DCameraControl.IsUI2DCameraReady)
        {
            btnFacebook.SetActive(!FacebookInitialize.IsLoggedIn);
            btnInvite.SetActive(FacebookInitialize.IsLoggedIn);
            if (FacebookInitialize.IsLoggedIn)
            {
                // The first show uses whatever FriendScores already holds; when the fresh query
                // completes, show is stopped and restarted. StopCoroutine with a name stops only
                // coroutines started by that name, hence the string form; exceptions here are
                // swallowed.
                StartCoroutine("show");
                FacebookInitialize.Gifting.QueryGifts();
                FacebookInitialize.Utils.GetFriendScores(delegate
                {
                    try
                    {
                        StopCoroutine("show");
                        StartCoroutine("show");
                    }
                    catch { }
                });
            }
        }
    }
    IEnumerator show()
    {
        yield return new WaitForSeconds(0f);
        
        foreach (var pair in items)
        {
            // DestroyImmediate removes the old rows before the new clones are made.
            DestroyImmediate(pair.Value.gameObject);
        }
        items.Clear();

        for (int i = 0; i < FacebookInitialize.Utils.FriendScores.Count; ++i)
        {
            var fbScore = FacebookInitialize.Utils.FriendScores[i];
            var user_id = fbScore["user_id"].ToString();

            var go = Instantiate(Other) as GameObject;
            go.SetActive(true);
            go.transform.parent = Other.transform.parent;
            go.transform.localScale = new Vector3(1f, 1f, 1f);
            // Rows are stacked 115 units apart, e.g. i = 3 gives local y = -345.
            go.transform.localPosition = new Vector3(0f, -115f * i, 0f);
            var fbs = go.GetComponent<FacebookScore>();
            fbs.Initialize(i, fbScore);
            items.Add(user_id, fbs);

            // Player labels change only when the player has a score entry.
            if (user_id == FacebookInitialize.UserId)
            {
                playerRank.text = (i + 1).ToString();
                playerScore.text = fbScore["value"].ToInt32().ToString();
            }
        }
    }
    void Update()
    {
        // Once the texture is non-null, the image is enabled and this polling stops.
        if (!playerImage.enabled)
        {
            if (FacebookInitialize.UserImage)
            {
                playerImage.mainTexture = FacebookInitialize.UserImage;
            }
            playerImage.enabled = playerImage.mainTexture;
        }
    }
    #endregion
}

public class FacebookShare : MonoBehaviour
{
    public GameObject goReward;
    public int reward;

    bool isValid = true;

    #region MonoBehaviour

    void Awake()
    {
        // For example, reward 20 shows "+20"; Update later decides whether the marker is visible.
        goReward.GetComponentInChildren<UILabel>().text = "+" + reward.ToString();
        goReward.SetActive(false);
    }

    void OnEnable()
    {
        // Not being logged in at enable time disables the button for good, as isValid is never
        // reset.
        if (!FacebookInitialize.IsLoggedIn)
        {
            SetInvalid();
        }
    }

    void Update()
    {
        if (NetworkTime.UtcNow.HasValue && FacebookInitialize.Utils != null)
        {
            goReward.SetActive(NetworkTime.IsNewDay(FacebookInitialize.Utils.ShareDT));
        }
    }

    #endregion

    #region Private Methods
    void OnClick()
    {
        if (isValid)
        {
            // The reward is offered only while the marker shows, else 0; ShareToMyWall re-checks
            // ShareDT before paying.
            FacebookInitialize.Utils.ShareToMyWall(goReward.activeSelf ? reward : 0, () =>
            {
                ADManager.Singleton.PlayHavenRequestContent(gameObject);
            });
        }
    }
    void SetInvalid()
    {
        isValid = false;
        GetComponent<BoxCollider>().enabled = false;
        var uisprites = GetComponentsInChildren<UISprite>();
        for (int i = 0; i < uisprites.Length; i++)
        {
            uisprites[i].color = Color.gray;
        }
    }
    #endregion
}
