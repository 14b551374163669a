/*
 * Adapts the WPF WebView2 control to the IWebBrowser interface used by the hosts. It places a
 * WebView2Wrapper as its content and re-raises the control's initialization, navigation and
 * web-message events through interface events backed by private ones. On core initialization it
 * tags the user agent and, unless dev tools are allowed, turns off menus, shortcuts, dialogs,
 * autofill and zoom. Members that touch CoreWebView2 need the core to exist, so they are meant for
 * use after InitializationCompleted, and the cookie reads block the caller for up to one second.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Microsoft.Web.WebView2.Core;
using Microsoft.Web.WebView2.Wpf;
using Alnonex.Framework.Api;
using ZALRIREN.Framework.BaseControls;
using ZALRIREN.Framework.Configuration;
using Color = System.Drawing.Color;
using Image = System.Drawing.Image;

namespace ZALRIREN.Framework.WebBrowser
{
    public class WebView2WebBrowser : ContentControl, IWebBrowser, IDisposable
    {
        #region 私有字段

        private readonly ILoggerContext _loggerContext;
        private readonly WebApplicationConfig _webConfig;
        private readonly WebView2 _webView2;

        #endregion

        #region 对IWebBrowser接口中属性和方法的实现

        #region IWebBrowser：属性

        /// <summary>
        /// Both Source properties read and write the WebView2 control directly, so setting one is
        /// setting the other.
        /// </summary>
        Uri IWebBrowser.Source { get => _webView2.Source; set => _webView2.Source = value; }

        /// <summary>
        /// This is WPF's IsInitialized flag for the element, a different signal from the
        /// CoreWebView2 readiness reported by InitializationCompleted.
        /// </summary>
        bool IWebBrowser.Initialized => _webView2.IsInitialized;

        public Uri Source { get => ((IWebBrowser)this).Source; set => ((IWebBrowser)this).Source = value; }

        #endregion

        #region IWebBrowser：方法

        async Task IWebBrowser.PrepareContextAsync(IContext context)
        {
            await CreateUserEnvironment(context);
        }

        /// <summary>
        /// CreationProperties is read when the control creates its core, so this must run before
        /// initialization starts. For a process named Shell the data folder is
        /// %LOCALAPPDATA%\Shell\WebView2, so instances of one executable share a folder and
        /// different executables get separate ones.
        /// </summary>
        private async Task CreateUserEnvironment(IContext context)
        {
            // 在初始化开始前指定本程序在本地应用数据下的用户数据目录，而不是默认的程序所在目录
            _webView2.CreationProperties = new CoreWebView2CreationProperties
            {
                UserDataFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
                    System.Diagnostics.Process.GetCurrentProcess().ProcessName, "WebView2")
            };
        }

        void IWebBrowser.Show()
        {
            _webView2.RenderTransform = null;
        }

        void IWebBrowser.Hide()
        {
            // Shifting 100000 pixels down keeps the control in layout at full size but draws it
            // far outside the window; Show undoes this by clearing RenderTransform.
            _webView2.RenderTransform = new TranslateTransform(0, 100000);
        }

        void IWebBrowser.InvalidateVisual()
        {
            _webView2.InvalidateVisual();
        }

        async Task IWebBrowser.WaitForInitializationAsync()
        {
            // Creates the core if needed and completes once it is ready; the preloader awaits this
            // before navigating.
            await _webView2.EnsureCoreWebView2Async();
        }

        async Task<bool> IWebBrowser.TrySuspendAsync()
        {
            try
            {
                await _webView2.EnsureCoreWebView2Async();
                // A suspend is accepted only while the control is not visible, hence Hidden first;
                // the control stays Hidden after this returns.
                _webView2.Visibility = Visibility.Hidden;
                return await _webView2.CoreWebView2.TrySuspendAsync();
            }
            catch (Exception e)
            {
                // Any failure, including one during core creation, is logged and reported as false
                // rather than thrown.
                _loggerContext.DefaultLogger.Error(e);
                return false;
            }
        }

        void IWebBrowser.SetDefaultBackground(Brush backBrush)
        {
            if (backBrush is SolidColorBrush brush)
            {
                // Copies the ARGB channels into System.Drawing.Color; Brushes.Transparent gives
                // A=0 and R=G=B=255.
                _webView2.DefaultBackgroundColor = Color.FromArgb(brush.Color.A, brush.Color.R, brush.Color.G,
                    brush.Color.B);
            }
            else
            {
                // Gradient, image and null brushes are all rejected; the message names the brush
                // type or null.
                throw new Exception("WebView2WebBrowser supports SolidColorBrush for default background only but " +
                                    (backBrush?.GetType().ToString() ?? "null"));
            }
        }

        void IWebBrowser.NavigateToString(string htmlContent)
        {
            _webView2.NavigateToString(htmlContent);
        }

        void IWebBrowser.NavigateTo(string source)
        {
            // Same as setting Source; a relative or null string throws from Uri before anything is
            // navigated.
            _webView2.Source = new Uri(source);
        }

        async Task<string> IWebBrowser.ExecuteScriptAsync(string script)
        {
            // The result is the script's value as JSON text, for example 2 for 1+1, and "a" with
            // the quotes for 'a'.
            return await _webView2.ExecuteScriptAsync(script);
        }

        void IWebBrowser.PostWebMessageAsString(string message)
        {
            // Uses CoreWebView2 directly, so it needs a ready core; pages receive the string
            // through chrome.webview message listeners.
            _webView2.CoreWebView2.PostWebMessageAsString(message);
        }

        void IWebBrowser.AddScriptToExecuteOnDocumentCreatedAsync(string script)
        {
            // The core's task is not awaited, so registration finishes asynchronously; the script
            // applies to documents created after it is registered.
            _webView2.CoreWebView2.AddScriptToExecuteOnDocumentCreatedAsync(script);
        }

        void IWebBrowser.AddHostObjectToScript(string name, object hostObject)
        {
            // The core exposes only COM-visible objects; both host object classes here carry
            // ComVisible and AutoDual.
            _webView2.CoreWebView2.AddHostObjectToScript(name, hostObject);
        }

        void IWebBrowser.AddCookie(string name, string value, string domain, string path)
        {
            // Writes or overwrites the cookie identified by name, domain and path.
            var cookie = _webView2.CoreWebView2.CookieManager.CreateCookie(name, value, domain, path);
            _webView2.CoreWebView2.CookieManager.AddOrUpdateCookie(cookie);
        }

        void IWebBrowser.RemoveCookie(string name, string domain, string path)
        {
            // A null value is enough here, because DeleteCookie matches on name, domain and path.
            var cookie = _webView2.CoreWebView2.CookieManager.CreateCookie(name, null, domain, path);
            _webView2.CoreWebView2.CookieManager.DeleteCookie(cookie);
        }

        void IWebBrowser.ClearCookie()
        {
            _webView2.CoreWebView2.CookieManager.DeleteAllCookies();
        }

        string IWebBrowser.GetCookie(string name, string domain, string path)
        {
            // The URI is built by Path.Combine from domain, path and name, and it also appears in
            // the timeout message.
            var uri = Path.Combine(domain, path, name);
            var cookieTask = _webView2.CoreWebView2.CookieManager.GetCookiesAsync(uri);
            // Blocks the calling thread for at most 1000 ms; if the lookup finishes in time, the
            // first cookie's value is returned, or null if none came back.
            if (cookieTask.Wait(1000))
            {
                return cookieTask.Result.FirstOrDefault()?.Value;
            }
            else
            {
                // Reached when the wait returns false; a fault is rethrown as the task's
                // AggregateException, and anything else is reported as a timeout.
                if (cookieTask.IsFaulted && cookieTask.Exception != null)
                {
                    throw cookieTask.Exception;
                }
                else
                {
                    throw new Exception("Timeout to get cookie " + uri);
                }
            }
        }

        System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<string, string>> IWebBrowser.GetCookies()
        {
            // A null URI asks the cookie manager for the cookies of every URI in the profile.
            var getCookiesTask = _webView2.CoreWebView2.CookieManager.GetCookiesAsync(null);
            if (getCookiesTask.Wait(1000))
            {
                // Only name and value are kept; domain and path are dropped, so same-named cookies
                // from different hosts appear as separate pairs with the same key.
                return getCookiesTask.Result.Select(cookie => new System.Collections.Generic.KeyValuePair<string, string>(cookie.Name, cookie.Value)).ToList();
            }
            else
            {
                if (getCookiesTask.IsFaulted && getCookiesTask.Exception != null)
                {
                    throw getCookiesTask.Exception;
                }
                else
                {
                    throw new Exception("Timeout to get cookies");
                }
            }
        }

        #endregion

        #region IWebBrowser：EventHandler

        /// <summary>
        /// Explicit accessors forward to the private events below, so code holding an IWebBrowser
        /// subscribes to the same invocation lists that the WebView2 handlers raise.
        /// </summary>
        event EventHandler<EventArgs> IWebBrowser.InitializationCompleted
        {
            add => InitializationCompleted += value;
            remove => InitializationCompleted -= value;
        }

        event EventHandler<NavigationEventArgs> IWebBrowser.NavigationCompleted
        {
            add => NavigationCompleted += value;
            remove => NavigationCompleted -= value;
        }

        event EventHandler<WebMessageEventArgs> IWebBrowser.WebMessageReceived
        {
            add => WebMessageReceived += value;
            remove => WebMessageReceived -= value;
        }
        #endregion

        #endregion

        #region 构造函数

        /// <param name="loggerContext">日志记录器</param>
        /// <param name="webConfig">全局WEB相关配置</param>
        public WebView2WebBrowser(ILoggerContext loggerContext, WebApplicationConfig webConfig)
        {
            _loggerContext = loggerContext;
            _webConfig = webConfig;
            // The wrapper subclass is used instead of a plain WebView2 so its empty OnRender
            // applies; handlers are wired before the control enters the tree through Content.
            _webView2 = new WebView2Wrapper();
            _webView2.CoreWebView2InitializationCompleted += OnWebView2OnCoreWebView2InitializationCompleted;
            _webView2.NavigationCompleted += OnWebView2OnNavigationCompleted;
            _webView2.WebMessageReceived += OnWebView2OnWebMessageReceived;

            Content = _webView2;
        }

        #endregion

        #region 事件处理

        /// <summary>
        /// 将快照保存到指定路径
        /// </summary>
        private async void CaptureWebView()
        {
            MemoryStream ms = new MemoryStream();
            await _webView2.CoreWebView2.CapturePreviewAsync(CoreWebView2CapturePreviewImageFormat.Png, ms);

            Dispatcher.Invoke(() =>
            {
                FileStream fileStreamObj = new FileStream("./test.png", FileMode.Append);
                ms.Seek(0, SeekOrigin.Begin);
                ms.CopyTo(fileStreamObj);
                fileStreamObj.Flush();
                fileStreamObj.Close();
            });
        }

        private void OnWebView2OnCoreWebView2InitializationCompleted(object sender, CoreWebView2InitializationCompletedEventArgs args)
        {
            // Subscribers run before the user agent and settings change below, so whatever they
            // register happens while the default settings still apply.
            InitializationCompleted?.Invoke(sender, EventArgs.Empty);
            // A user agent X becomes X FC/WebView2/1.0.
            _webView2.CoreWebView2.Settings.UserAgent = _webView2.CoreWebView2.Settings.UserAgent + " FC/WebView2/1.0";

            DisableSettings();
        }

        private void DisableSettings()
        {
            // AllowDevTools is compared with true, so null and false both lead to the lockdown
            // below, and only an explicit true keeps the defaults; with dialogs disabled, the
            // alert in DebugWebBrowserHost2's message script shows no built-in dialog.
            if (_webConfig.AllowDevTools == true)
            {
                return;
            }

            _webView2.CoreWebView2.Settings.AreDefaultContextMenusEnabled = false; // 禁用鼠标右键菜单
            _webView2.CoreWebView2.Settings.AreDevToolsEnabled = false; // 禁用开发者工具
            _webView2.CoreWebView2.Settings.AreBrowserAcceleratorKeysEnabled = false; // 禁用快捷键 键盘组合键
            _webView2.CoreWebView2.Settings.AreDefaultScriptDialogsEnabled = false; // 禁用  alert confirm消息框
            _webView2.CoreWebView2.Settings.IsGeneralAutofillEnabled = false; // 禁用自动填充
            _webView2.CoreWebView2.Settings.IsPasswordAutosaveEnabled = false; // 禁用保存密码
            _webView2.CoreWebView2.Settings.IsZoomControlEnabled = false; // 禁用鼠标控制缩放
            _webView2.CoreWebView2.Settings.IsPinchZoomEnabled = false; // 禁用触控屏手势控制缩放
        }

        private void OnWebView2OnNavigationCompleted(object sender, CoreWebView2NavigationCompletedEventArgs args)
        {
            // Only IsSuccess is carried over from the core's arguments.
            NavigationCompleted?.Invoke(sender, new NavigationEventArgs
            {
                IsSuccess = args.IsSuccess
            });
        }

        private void OnWebView2OnWebMessageReceived(object sender, CoreWebView2WebMessageReceivedEventArgs args)
        {
            // WebMessageAsJson is used, so a string posted from script arrives quoted, such as
            // "abc", while an object {code:401} arrives as {"code":401}, the form WebViewPlugin
            // deserializes into WebMessage.
            WebMessageReceived?.Invoke(sender, new WebMessageEventArgs()
            {
                Message = args.WebMessageAsJson
            });
        }

        #endregion

        #region 私有事件

        /// <summary>
        /// Backing events for the explicit interface events; each is raised by the matching
        /// WebView2 handler above.
        /// </summary>
        private event EventHandler<EventArgs> InitializationCompleted;

        private event EventHandler<NavigationEventArgs> NavigationCompleted;

        private event EventHandler<WebMessageEventArgs> WebMessageReceived;

        #endregion

        #region 实现IDisposable接口
        public void Dispose()
        {
            _webView2?.Dispose();
        }

        #endregion
    }
}
