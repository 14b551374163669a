/*
 * Declares cookie operations keyed only by name, with no domain or path, unlike the cookie methods
 * on IWebBrowser.
 */
using System.Collections.Generic;

namespace ZALRIREN.Framework.WebBrowser
{
	public interface ICookieManagement
	{
		void AddCookie(string name, string value);

		void RemoveCookie(string name);

		void ClearCookie();

		string GetCookie(string name);

		List<KeyValuePair<string, string>> GetCookies();
	}
}
