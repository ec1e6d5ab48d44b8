/*
 * Turns Facebook SDK results and JSON text into dictionaries, lists and FBGift records, and turns
 * gift counts back into JSON. Every TryParse overload goes through the dictionary overload. That
 * overload rejects a result with an SDK error, with empty text, or with an "error" key in its JSON
 * body. NewFBDict removes an fbconnect success prefix and returns an empty dictionary when the
 * text fails to parse or is not a JSON object. ToFBGift reads the fields of one request object and
 * decodes its nested data string into gift counts.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Facebook;
using Facebook.MiniJSON;

namespace Facebook
{
	public static class FBExtensions
	{
		public static bool TryParse(this FBResult result, out Dictionary<string, object> response)
		{
			response = new Dictionary<string, object>();
			if (!String.IsNullOrEmpty(result.Error))
			{
				Debug.LogError(result.Error);
				return false;
			}

			Debug.Log(result.Text);

			if (String.IsNullOrEmpty(result.Text))
			{
				Debug.LogError("response is null or empty!");
				return false;
			}

			// Text that does not parse becomes an empty dictionary here, so it still counts as
			// success.
			response = result.Text.NewFBDict();

			if (response.ContainsKey("error"))
			{
				var err = response["error"].ToFBDict();

				var log = "error: ----------\n";

				foreach (var one in err)
				{
					log += String.Format("     {0}: {1}\n", one.Key, one.Value);
				}

				Debug.LogError(log);

				return false;
			}

			return true;
		}

		public static bool TryParse(this FBResult result)
		{
			Dictionary<string, object> response;
			//ignore the response data
			return TryParse(result, out response);
		}

		public static bool TryParse(this FBResult result, out bool response)
		{
			response = false;
			Dictionary<string, object> r;
			if (!TryParse(result, out r))
			{
				return false;
			}

			// Succeeds only when the raw text is itself a boolean such as "true". A JSON object
			// body passes the check above but returns false here.
			return bool.TryParse(result.Text, out response);
		}

		private static Dictionary<string, object> NewFBDict(this string s)
		{
			var prefix = "fbconnect://success?";
			if (s.StartsWith(prefix))
			{
				s = s.Substring(prefix.Length);
			}

			var d = new Dictionary<string, object>();
			try
			{
				d = Json.Deserialize(s) as Dictionary<string, object>;
			}
			catch
            {
            }
			if (d == null)
            {
                d = new Dictionary<string, object>();
            }

            return d;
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
			var d = o.ToFBDict();
			var g = new FBGift();
			// A missing id, from or created_time key throws here. Only the data decode below is
			// guarded, and its failure becomes one unknown gift.
			g.req_id = d["id"].ToString();
            g.from_id= d["from"].ToFBDict()["id"].ToString();
            g.from_name= d["from"].ToFBDict()["name"].ToString();
            g.created_time = d["created_time"].ToDateTime();
			try
			{
				g.data = d["data"].ToString().ToFBGiftDict();
			}
			catch
			{
				g.data = new Dictionary<FBGifts, int> { {FBGifts.unknown, 1} };
			}
            
			return g;
		}

		public static Dictionary<FBGifts,int> ToFBGiftDict( this string s )
		{
			var d = s.NewFBDict();

			var gifts = new  Dictionary<FBGifts, int>();

			foreach (var one in d)
			{
				// A key that names no FBGifts member makes Enum.Parse throw, and ToFBGift turns
				// that into the unknown-gift fallback.
				gifts.Add((FBGifts) Enum.Parse(typeof( FBGifts),one.Key), one.Value.ToInt32());
			}

			return gifts;
		}

		public static string ToFBGiftData(this Dictionary<FBGifts, int> dict)
		{
			var s = String.Empty;
			try
			{
				s = Json.Serialize(dict);
			}
			catch
            {
            }
			if (s == null)
            {
                s = String.Empty;
            }

            return s;
		}

	}
}
