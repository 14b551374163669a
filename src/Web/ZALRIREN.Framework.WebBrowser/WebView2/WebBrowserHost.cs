/*
 * Wraps a browser from a provider in a loading overlay and ties it to a plugin. The constructor
 * hides the browser, starts context preparation and subscribes to the browser's events. When the
 * core reports initialization, the queued cookies are written for the page's host, and each
 * registered interop object plus SystemHostObject is attached. When navigation completes, the load
 * time is logged and the overlay is removed on the dispatcher. Failures from preparation,
 * initialization and message handling go to the plugin's OnExceptionHappened, and the cookie
 * methods work only after the browser is initialized.
 */
using ZALRIREN.Framework.BaseControls;
using Alnonex.Framework.Api;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Media;

namespace ZALRIREN.Framework.WebBrowser
{
    /// <summary>
    /// 使用内部容器形式，这样用，后续如果WebBrowser支持异步加载的话，可以单独对Host加载处理或者单独对WebBrowser加载处理
    /// </summary>
    public class WebBrowserHost : ContentControl, ICookieManagement, IDisposable
    {
        #region 私有变量

        /// <summary>
        /// The last URL string assigned; the initialization handler reads it to decide whether to
        /// set up cookies and host objects.
        /// </summary>
        private string _source;

        private readonly WebViewPlugin _plugin;
        private readonly IContext _context;
        private readonly ILoggerContext _loggerContext;
        private readonly IWebInteropRegister _webInteropRegister;


        private readonly ZalrirenLoading _loading;
        /// <summary>
        /// Reset on every Source assignment, so the navigation log measures from the latest one.
        /// </summary>
        private DateTime _beginTimeToLoad;
        #endregion

        #region 受保护的属性

        /// <summary>
        /// Not null after construction, because the constructor throws if the provider returns
        /// null.
        /// </summary>
        protected readonly IWebBrowser Browser;

        #endregion

        #region 公共属性
        /// <summary>
        /// 网页地址
        /// </summary>
        public string Source
        {
            get => _source;
            internal set
            {
                // Timing starts before the browser gets the URI; a navigation that completes 350
                // ms after this assignment logs [Cost:350].
                _beginTimeToLoad = DateTime.Now;
                _source = value;
                if (Browser != null)
                {
                    // new Uri needs an absolute URL; a relative or null string throws here, out of
                    // the setter.
                    Browser.Source = new Uri(value);
                }
            }
        }

        #endregion

        #region 构造函数

        /// <param name="plugin">插件实例</param>
        /// <param name="provider">IWebBrowser提供者</param>
        /// <param name="context">用户上下文</param>
        /// <param name="loggerContext">日志记录器</param>
        /// <param name="webInteropRegister">JS与CSharp通信注册</param>
        public WebBrowserHost(WebViewPlugin plugin, IWebBrowserProvider provider, IContext context, ILoggerContext loggerContext, IWebInteropRegister webInteropRegister)
        {
            _plugin = plugin ?? throw new ArgumentNullException(nameof(plugin));

            if (provider == null)
            {
                throw new ArgumentNullException(nameof(provider));
            }

            _context = context ?? throw new ArgumentNullException(nameof(context));

            Browser = provider.ProvideWebBrowser() ??
                      throw new Exception($"{nameof(provider.ProvideWebBrowser)} must return non-nullable {nameof(IWebBrowser)} object");

            // These two are stored without checks; a null logger fails at the first navigation
            // log, and a null register fails inside the initialization handler, where the error is
            // routed to the plugin.
            _loggerContext = loggerContext;
            _webInteropRegister = webInteropRegister;

            // Subscribed before any URL is set; subclasses that subscribe later are called after
            // these handlers.
            Browser.InitializationCompleted += WebBrowserOnInitializationCompleted;
            Browser.NavigationCompleted += WebBrowserOnNavigationCompleted;
            Browser.WebMessageReceived += WebBrowserOnWebMessageReceived;

            // In the WebView2 implementation this moves the control off-screen with a transform
            // instead of collapsing it, so it keeps its layout size while loading.
            Browser.Hide(); // 这样第一展示的时候闪烁会轻微一些

            // Not awaited: the constructor returns at once, and the continuation only reports a
            // fault to the plugin; a successful run has no follow-up here.
            Browser.PrepareContextAsync(context).ContinueWith(OnPrepareContextCompleted);

            ApplyThemeAndStyle();

            // The overlay is open from the start and owns Browser as its content; HideLoading
            // closes it after the first completed navigation.
            _loading = new ZalrirenLoading()
            {
                IsOpen = true,
                Content = Browser,
                Background = Brushes.Transparent,
                LoadingStyle = LoadingStyles.Default,
                Padding = new System.Windows.Thickness(1)
            };

            Content = _loading;
        }

        private void OnPrepareContextCompleted(System.Threading.Tasks.Task task)
        {
            if (task.IsFaulted)
            {
                _plugin.OnExceptionHappened(task.Exception);
            }
        }

        private void ApplyThemeAndStyle()
        {
            // In the WebView2 implementation Transparent becomes a zero-alpha default background,
            // so whatever lies behind the host shows through before the page paints.
            Browser.SetDefaultBackground(Brushes.Transparent);
        }

        #endregion

        #region 内部方法


        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="cookies"></param>
        internal void InitializeCookies(Dictionary<string, string> cookies)
        {
            // _cookies becomes null once the initialization handler has written the queued
            // cookies, so this call works only before that point; later values must go through
            // AddCookie.
            if (_cookies == null)
            {
                throw new InvalidOperationException("Invoke is not allowed after initialization of WebBrowser");
            }
            foreach (var cookie in cookies)
            {
                // Indexer assignment, so a repeated name keeps the last value instead of throwing.
                _cookies[cookie.Key] = cookie.Value;
            }
        }
        #endregion

        #region 事件处理

        #region WebBrowser


        #region 在界面第一次加载显示之前执行

        private void WebBrowserOnInitializationCompleted(object sender, EventArgs e)
        {
            // 这里不知道为什么直接使用域名会无效，需要加上/

            try
            {
                // With no Source there is no host to scope cookies to, so the handler leaves the
                // cookies queued and attaches no host objects at all.
                if (Source == null)
                {
                    return;
                }
                var domain = Browser.Source.Host;

                _cookies.ToList().ForEach(item =>
                {
                    Browser.AddCookie(item.Key, item.Value, domain, "/");
                });
                // Marks initialization as handled; InitializeCookies throws from now on.
                _cookies = null;


                //添加IWebInterop相关
                foreach (var webInterop in _webInteropRegister.GetAll())
                {
                    // Each object is exposed to script under its own Name; the register has
                    // already refused duplicates and the reserved name used below.
                    Browser.AddHostObjectToScript(webInterop.Name, webInterop);
                }
               
                // Added last under a fixed name, which WebInteropRegister.Register refuses for
                // other objects.
                Browser.AddHostObjectToScript("SystemHostObject", new SystemHostObject(_plugin));
            }
            catch (Exception exception)
            {
                // Any failure above, including a null register, ends with the plugin showing the
                // error and closing.
                _plugin.OnExceptionHappened(exception);
            }
        }

        #endregion


        #region 导航完成

        private void WebBrowserOnNavigationCompleted(object o, NavigationEventArgs args)
        {
            // IsSuccess is not read here, so failed navigations are timed, logged and shown the
            // same way.
            var span = DateTime.Now - _beginTimeToLoad;
            _loggerContext.DefaultLogger.Debug($"[Web Page] [Cost:{span.TotalMilliseconds:F0}], Page:{_plugin.Item.Name}");
            // Runs on every completed navigation, not just the first; later calls repeat the same
            // hide and show.
            DelayToShowWebView();
        }
        #endregion

        #region 收到来自js的消息
        private void WebBrowserOnWebMessageReceived(object sender, WebMessageEventArgs e)
        {
            try
            {
                // Exceptions from the plugin, including any thrown while it parses the message,
                // are caught here and passed to OnExceptionHappened.
                _plugin.OnWebMessageReceived(sender, e);
            }
            catch (Exception exception)
            {
                _plugin.OnExceptionHappened(exception);
            }
        }
        #endregion

        #endregion

        #region 辅助方法

        private void DelayToShowWebView()
        {
            // BeginInvoke queues the work on the UI thread after the current event has finished,
            // so the overlay closes and the browser reappears in one step.
            Dispatcher.BeginInvoke(new Action(() =>
            {
                HideLoading();
                Browser.InvalidateVisual();
                // Clears the off-screen transform set by Hide.
                Browser.Show();
            }));
        }

        private void HideLoading()
        {
            _loading.IsOpen = false;
        }

        #endregion
        #endregion

        #region 实现ICookieManagement接口
        /// <summary>
        /// Cookies set before the browser core is ready; non-null means the initialization handler
        /// has not yet run to completion.
        /// </summary>
        private Dictionary<string, string> _cookies = new Dictionary<string, string>();

        public void AddCookie(string name, string value)
        {
            // Each cookie method below checks the control's initialized flag and also scopes to
            // the current Source host, so it depends on a URL being set.
            if (!Browser.Initialized)
            {
                throw new InvalidOperationException($"{nameof(AddCookie)} is not allowed before WebBrowser initialization");
            }


            var domain = Browser.Source.Host;
            Browser.AddCookie(name, value, domain, "/");
        }

        public void RemoveCookie(string name)
        {
            if (!Browser.Initialized)
            {
                throw new InvalidOperationException($"{nameof(RemoveCookie)} is not allowed before WebBrowser initialization");
            }

            var domain = Browser.Source.Host;
            // Deletes only the cookie matching this name, the current host and path /.
            Browser.RemoveCookie(name, domain, "/");
        }

        public void ClearCookie()
        {
            if (!Browser.Initialized)
            {
                throw new InvalidOperationException($"{nameof(ClearCookie)} is not allowed before WebBrowser initialization");
            }
            // Clears every cookie in the browser profile, not just those of the current host.
            Browser.ClearCookie();
        }

        public string GetCookie(string name)
        {
            if (!Browser.Initialized)
            {
                throw new InvalidOperationException($"{nameof(GetCookie)} is not allowed before WebBrowser initialization");
            }
            var domain = Browser.Source.Host;
            return Browser.GetCookie(name, domain, "/");
        }

        public List<KeyValuePair<string, string>> GetCookies()
        {
            if (!Browser.Initialized)
            {
                throw new InvalidOperationException($"{nameof(GetCookies)} is not allowed before WebBrowser initialization");
            }
            // Returns cookies for all hosts, unlike GetCookie.
            return Browser.GetCookies();
        }
        #endregion


        #region 实现IDisposable接口
        public void Dispose()
        {
            // Disposes only the browser; the overlay and plugin are left as they are.
            Browser?.Dispose();
        }

        #endregion
    }
}
