/*
 * Static helper that passes a Graph API request, its callback and any form data unchanged to the
 * global FB.API call.
 */
using Facebook;
using System.Collections.Generic;

namespace Facebook
{
	public static class FBExt
	{
		public static void API (string query, HttpMethod method, FacebookDelegate callback = null, Dictionary<string,string> formData = null)
		{
			global::FB.API( query, method, callback, formData);
		}
	}
}
