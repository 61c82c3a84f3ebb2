using System;
using System.Collections.Generic;
using UnityEngine;
using Facebook;

public class FacebookGifting
{
    #region Properties

    public FBGiftsBin Bin;

    #endregion

    #region Methods

    public void QueryGifts()
    {
        if (Bin == null)
        {
            Bin = xDataPrefs.GetClassInstance<FBGiftsBin>("FBGiftsBin");
            if (Bin == null)
            {
                Bin = new FBGiftsBin();
                Bin.Gifts.Add("FBGiftsInited", true);
                Bin.Reqs.Add("FBReqsInited", true);
                xDataPrefs.SetClassInstance<FBGiftsBin>("FBGiftsBin", Bin);
            }
        }

        if (FacebookInitialize.IsLoggedIn)
        {
            Debug.Log("QueryGifts...");
            FBExt.API("/me/apprequests", HttpMethod.GET, 
                    (FBResult result) => {
                        Debug.Log("QueryGifts:");
                        Dictionary<string, object> response;
                        if (result.TryParse(out response))
                        {
                            List<object> requests = response["data"].ToFBList();
                            if (requests.Count <= 0)
                                return;
                            foreach (object request in requests)
                            {
                                FBGift gift = request.ToFBGift();
                                SerializableDictionary<string, object> tmpBin = gift.data.ContainsKey(FBGifts.request) ? Bin.Reqs : Bin.Gifts;
                                if (tmpBin.ContainsKey(gift.from_id))
                                {
                                    if (tmpBin[gift.from_id].ToFBGift().created_time < gift.created_time)
                                    {
                                        tmpBin[gift.from_id] = Facebook.MiniJSON.Json.Serialize(request);   // as JSON text: the bin's XML save cannot write a dictionary
                                    }
                                }
                                else
                                {
                                    tmpBin.Add(gift.from_id, Facebook.MiniJSON.Json.Serialize(request));
                                }
                                FacebookInitialize.Utils.DeleteRequest(gift.req_id);// 删除请求
                            }
                        }
                    }, null);
        }
    }

    public void SendGiftToMyFriend(string user_id, Dictionary<FBGifts, int> gifts, System.Action action = null)
    {
        if (FacebookInitialize.IsLoggedIn)
        {
            Debug.Log("SendGiftToMyFriend...");
            if (string.IsNullOrEmpty(user_id))
            {
                Debug.LogWarning("[SendGiftToMyFriend] user_id is null or empty.");
                return;
            } 
            if (gifts == null)
            {
                Debug.LogWarning("[SendGiftToMyFriend] gifts is null.");
                return;
            }
            string title = Localization.Localize("FB-SendGift-Title");
            string[] giftslocal = new string[gifts.Count];
            int i = 0;
            foreach (KeyValuePair<FBGifts, int> kvp in gifts)
            {
                giftslocal[i] = string.Format(Localization.Localize(string.Format("FB-Gifts-{0}{1}", (int)kvp.Key, kvp.Value == 1 ? string.Empty : "s")), kvp.Value);
                i++;
            }
            string message = string.Format(Localization.Localize("FB-SendGift-Message"), string.Join(" and ", giftslocal));
            string data = gifts.ToFBGiftData();
            FacebookDelegate callback = (FBResult result) => {
                Debug.Log("SendGiftToMyFriend:");
                Dictionary<string, object> response;
                if (result.TryParse(out response))
                {
                    if (response.ContainsKey("cancelled"))
                    {
                        Debug.Log("Send gift cancelled.");
                    }
                    else if (response.ContainsKey("request") && response.ContainsKey("to"))
                    {
                        Bin.Reqs.Remove(user_id);
                        if (action != null)
                            action();
                    }
                }
            };
			#if !UNITY_WP8 || UNITY_EDITOR
			FB.AppRequest(
                    message, new string[] { user_id }, string.Empty, null, null,
                    data, title, callback);
			#else
			FB.AppRequest(
                    message, new string[] { user_id }, callback,string.Empty, string.Empty, null, data);
			#endif
        }
    }

    public void RequestGiftFromMyFriend(string user_id, System.Action action = null)
    {
        if (FacebookInitialize.IsLoggedIn)
        {
            Debug.Log("RequestGiftFromMyFriend...");
            if (string.IsNullOrEmpty(user_id))
            {
                Debug.LogWarning("[RequestGiftFromMyFriend] user_id is null or empty.");
                return;
            }
            string title = Localization.Localize("FB-RequestGift-Title");
            string message = Localization.Localize("FB-RequestGift-Message");
            string data = new Dictionary<FBGifts, int>() { { FBGifts.request, 1 } }.ToFBGiftData();
            FacebookDelegate callback = (FBResult result) => {
                Debug.Log("RequestGiftFromMyFriend:");
                Dictionary<string, object> response;
                if (result.TryParse(out response))
                {
                    if (response.ContainsKey("cancelled"))
                    {
                        Debug.Log("Request gift cancelled.");
                    }
                    else if (response.ContainsKey("request") && response.ContainsKey("to"))
                    {
                        if (action != null)
                            action();
                    }
                }
            };
			#if !UNITY_WP8 || UNITY_EDITOR
			FB.AppRequest(
                    message, new string[] { user_id }, string.Empty, null, null,
                    data, title, callback);
			#else
			FB.AppRequest(
                    message, new string[] { user_id }, callback, string.Empty,string.Empty, null,
                    data);
			#endif
        }
    }

    public bool ReceiveGiftFromMyFriend(string user_id, out FBGift gift)
    {
        if (Bin.Gifts.ContainsKey(user_id))
        {
            gift = Bin.Gifts[user_id].ToFBGift();
            Bin.Gifts.Remove(user_id);
            return true;
        }
        gift = null;
        return false;
    }

    #endregion
}
