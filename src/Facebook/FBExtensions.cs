using System;
using System.Collections.Generic;
using UnityEngine;
using Facebook.MiniJSON;

namespace Facebook
{
    public static class FBExtensions
    {
        public static bool TryParse(this FBResult result, out Dictionary<string, object> response)
        {
            response = new Dictionary<string, object>();

            if (!string.IsNullOrEmpty(result.Error))
            {
                Debug.LogError(result.Error);
                return false;
            }

            if (string.IsNullOrEmpty(result.Text))
            {
                Debug.LogError("response is null or empty!");
                return false;
            }

            response = NewFBDict(result.Text);

            if (response.ContainsKey("error"))
            {
                var error = ToFBDict(response["error"]);
                var errorFormat = "error: ----------\n";
                // Lists each field of the error object, such as its message and code, one per line
                // in a single log entry.
                foreach (var item in error)
                {
                    errorFormat += string.Format("     {0}: {1}\n", item.Key, item.Value);
                }
                Debug.LogError(errorFormat);
                return false;
            }

            return true;
        }

        public static bool TryParse(this FBResult result)
        {
            Dictionary<string, object> response;
            return TryParse(result, out response);
        }

        public static bool TryParse(this FBResult result, out bool response)
        {
            response = false;
            Dictionary<string, object> dict;
            if (!TryParse(result, out dict))
                return false;

            // Reads the raw text as a boolean; for example, a body of "true" passes the dictionary
            // check because a non-object deserializes to an empty dictionary, and then yields
            // true.
            return bool.TryParse(result.Text, out response);
        }

        private static Dictionary<string, object> NewFBDict(this string s)
        {
            var dropPrefix = "fbconnect://success?";
            if (s.StartsWith(dropPrefix))
                s = s.Substring(dropPrefix.Length);

            var dict = new Dictionary<string, object>();
            try
            {
                // Deserialize gives a non-dictionary for arrays or scalars, so the cast returns
                // null and the empty fallback below applies.
                dict = Json.Deserialize(s) as Dictionary<string, object>;
            }
            catch
            { }

            return dict ?? new Dictionary<string, object>();
        }

        public static Dictionary<string, object> ToFBDict(this object o)
        {
            return o as Dictionary<string, object>;
        }

        public static List<object> ToFBList(this object o)
        {
            return o as List<object>;
        }

        public static FBGift ToFBGift(this object o)
        {
            // Absent id, from or created_time keys throw KeyNotFoundException; only the data field
            // falls back.
            var dict = o is string ? ((string)o).NewFBDict() : o.ToFBDict();
            var gift = new FBGift();
            gift.req_id = dict["id"].ToString();
            gift.from_id = dict["from"].ToFBDict()["id"].ToString();
            gift.from_name = dict["from"].ToFBDict()["name"].ToString();
            gift.created_time = dict["created_time"].ToDateTime();
            try
            {
                // The data field is itself a JSON string; a missing key or a gift name outside
                // FBGifts lands in the catch and becomes a single unknown gift.
                gift.data = dict["data"].ToString().ToFBGiftDict();
            }
            catch
            {
                gift.data = new Dictionary<FBGifts, int>() { { FBGifts.unknown, 1 } };
            }
            return gift;
        }

        public static Dictionary<FBGifts, int> ToFBGiftDict(this string s)
        {
            var data = s.NewFBDict();
            var dict = new Dictionary<FBGifts, int>();
            foreach (var d in data)
            {
                // Keys must match FBGifts names exactly, or Enum.Parse throws ArgumentException to
                // the caller.
                dict.Add((FBGifts)Enum.Parse(typeof(FBGifts), d.Key), d.Value.ToInt32());
            }
            return dict;
        }

        public static string ToFBGiftData(this Dictionary<FBGifts, int> dict)
        {
            var s = string.Empty;
            try
            {
                s = Json.Serialize(dict);
            }
            catch
            { }
            // Returns an empty string when serialization throws.
            return s ?? string.Empty;
        }
    }
}
