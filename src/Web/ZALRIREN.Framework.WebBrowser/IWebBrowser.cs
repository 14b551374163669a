/*
 * Declares a disposable browser-control contract: a settable Source URI, calls to prepare, show,
 * hide and suspend it, script and host-object interop, cookies scoped by domain and path, and
 * events for initialization, navigation and web messages.
 */
using Alnonex.Framework.Api;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Media;

namespace ZALRIREN.Framework.WebBrowser
{
	public interface IWebBrowser : IDisposable
	{
		Uri Source
		{
			get;
			set;
		}

		bool Initialized { get; }

		Task PrepareContextAsync(IContext context);

		void Show();

		void Hide();

		void InvalidateVisual();

		Task WaitForInitializationAsync();

		/// <summary>
		/// The bool result reports whether suspension took place, so callers must handle false.
		/// </summary>
		Task<bool> TrySuspendAsync();

		void SetDefaultBackground(Brush backBrush);

		// 表示将指定的 HTML 内容加载到当前顶级文档中。
		void NavigateToString(string htmlContent);

		void NavigateTo(string source);

		Task<string> ExecuteScriptAsync(string script);

		void PostWebMessageAsString(string message);

		/// <summary>
		/// Despite the Async suffix it returns void, so callers get no task to await.
		/// </summary>
		void AddScriptToExecuteOnDocumentCreatedAsync(string script);

		void AddHostObjectToScript(string name, object hostObject);

		void AddCookie(string name, string value, string domain, string path);

		void RemoveCookie(string name, string domain, string path);

		void ClearCookie();

		string GetCookie(string name, string domain, string path);

		List<KeyValuePair<string, string>> GetCookies();

		event EventHandler<EventArgs> InitializationCompleted;

		event EventHandler<NavigationEventArgs> NavigationCompleted;

		event EventHandler<WebMessageEventArgs> WebMessageReceived;
	}
}
