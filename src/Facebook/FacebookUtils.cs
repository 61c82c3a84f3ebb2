/*
 * Turns Facebook SDK results into dictionaries and gift records. TryParse gates a result: it logs
 * and rejects a transport error, an empty body or a JSON body with an error key, and otherwise
 * yields the decoded dictionary. NewFBDict does the decoding, and the gift helpers move app
 * requests and their gift-count maps between dictionaries and JSON text. FBExt.API forwards a
 * Graph query to FB.API.
 */
using System;
using System.Collections.Generic;
using Facebook;

namespace Facebook
{
	public static class FBExtensions
	{
		#region Parse

		/// <summary>
		/// Response is never null on return: it starts empty and, past the text check, holds what
		/// NewFBDict decoded, even when an error key makes this return false.
		/// </summary>
		public static bool TryParse(this FBResult result, out Dictionary<string, object> response)
		{
			response = new Dictionary<string, object>();

			if (!String.IsNullOrEmpty(result.Error))
			{
				UnityEngine.Debug.LogError(result.Error);
				return false;
			}
			
			UnityEngine.Debug.Log(result.Text);

			if (String.IsNullOrEmpty(result.Text))
			{
				UnityEngine.Debug.LogError("response is null or empty!");
				return false;
			}

			// Text that is not a JSON object decodes to an empty dictionary, so it still counts as
			// success.
			response = result.Text.NewFBDict();

			if (response.ContainsKey("error"))
			{
				Dictionary<string, object> error = response["error"].ToFBDict();
				string ss = "error: ----------\n";
				foreach (KeyValuePair<string, object> kvp in error)
				{
					ss += String.Format("     {0}: {1}\n", kvp.Key, kvp.Value);
				}
				UnityEngine.Debug.LogError(ss);
				return false;
			}

			return true;
		}

		public static bool TryParse(this FBResult result)
		{
			Dictionary<string, object> response;
			return result.TryParse(out response);
		}

		/// <summary>
		/// Succeeds only when the body passes those checks and is itself the text true or false; a
		/// JSON object body returns false.
		/// </summary>
		public static bool TryParse(this FBResult result, out bool response)
		{
			response = false;
			Dictionary<string, object> data;
			if (!result.TryParse(out data))
				return false;

			return Boolean.TryParse(result.Text, out response);
		}


        private static Dictionary<string, object> NewFBDict(this string s)
        {
            string strResult = s;
            string deCallbackPrefix = "fbconnect://success?";

            if (strResult.StartsWith(deCallbackPrefix))
            {
                strResult = strResult.Substring(deCallbackPrefix.Length);
            }

            Dictionary<string, object> response = new Dictionary<string, object>();
            try
            {
                response = MiniJSON.Json.Deserialize(strResult) as Dictionary<string, object>;
            }
            catch
            { }
            // A parse exception or a non-object JSON value both land here, so callers get a
            // non-null dictionary.
            if (response == null)
                response = new Dictionary<string, object>();

            return response;
        }

		public static Dictionary<string, object> ToFBDict(this object o)
		{
			return o as Dictionary<string, object>;
		}

		public static List<object> ToFBList(this object o)
		{
			return o as List<object>;
		}

		/// <summary>
		/// Expects id, from.id, from.name and created_time; a missing one throws out of this
		/// method, while failures in the data field are absorbed below.
		/// </summary>
		public static FBGift ToFBGift(this object o)
		{
			Dictionary<string, object> response = o.ToFBDict();
			if (response == null) response = o.ToString().NewFBDict();   // a request kept as JSON text in FBGiftsBin

			FBGift gift = new FBGift();

			gift.req_id = response["id"].ToString();
			gift.from_id = response["from"].ToFBDict()["id"].ToString();
			gift.from_name = response["from"].ToFBDict()["name"].ToString();
			gift.created_time = response["created_time"].ToDateTime();
			try
			{
				gift.data = response["data"].ToString().ToFBGiftDict();
			}
			catch
			{
				// For example, a data key that names no FBGifts member makes Enum.Parse throw, so
				// the gift becomes one unknown item.
				gift.data = new Dictionary<FBGifts, int>() { { FBGifts.unknown, 1 } };
			}

			return gift;
		}

		public static Dictionary<FBGifts, int> ToFBGiftDict(this string s)
		{
			Dictionary<string, object> response = s.NewFBDict();

            Dictionary<FBGifts, int> output = new Dictionary<FBGifts, int>();

            foreach (KeyValuePair<string, object> kvp in response)
            {
                output.Add((FBGifts)Enum.Parse(typeof(FBGifts), kvp.Key), kvp.Value.ToInt32());
            }

			return output;
		}

		public static string ToFBGiftData(this Dictionary<FBGifts, int> dict)
		{
			string json = null;
			try
			{
				json = MiniJSON.Json.Serialize(dict);
			}
			catch
			{ }

			if (json == null)
				json = String.Empty;

			return json;
		}

		#endregion
	}

	public static class FBExt
	{
		/// <summary>
		/// Facebook API
		/// </summary>
		/// <param name="query"></param>
		/// <param name="method"></param>
		/// <param name="callback"></param>
		/// <param name="formData"></param>
		public static void API(string query, HttpMethod method, FacebookDelegate callback = null, Dictionary<string, string> formData = null)
		{
			FB.API(query, method, callback, formData);
		}
	}
}
