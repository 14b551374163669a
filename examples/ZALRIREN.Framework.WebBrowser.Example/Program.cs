/*
 * Acts as a minimal plugin host that opens one URL in a WPF window. It builds the host services
 * and picks the debug or normal web-view plugin from the --debug flag. It gives the plugin the URL
 * as its item and shows the plugin's view over a preloader browser in one grid. Closing is tied
 * both ways: the window closing closes the plugin, and the plugin's Closed event closes the
 * window.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Alnonex.Framework.Api;
using Alnonex.Framework.PluginBase;
using ZALRIREN.Framework.Configuration;
using ZALRIREN.Framework.Configuration.Management;
using ZALRIREN.Framework.ThemeManagement;

namespace ZALRIREN.Framework.WebBrowser.Example
{
    /// <summary>
    /// 示例宿主：做插件框架该做的那部分，用法：Example [--debug] 网址
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// WPF needs its UI thread to run in a single-threaded apartment.
        /// </summary>
        [STAThread]
        public static void Main(string[] args)
        {
            var debug = args.Contains("--debug");
            var url = args.FirstOrDefault(arg => arg != "--debug") ?? "https://example.com/";

            #region 宿主服务

            var context = new UserContext("example-token");
            var loggerContext = new LoggerContext();
            var themeManager = new ThemeManager();
            // Developer tools are allowed only when --debug was passed.
            var configurationProvider = new ConfigurationProvider(new WebApplicationConfig { AllowDevTools = debug });
            var webInteropRegister = new WebInteropRegister();
            var provider = new WebView2WebBrowserProvider(loggerContext, configurationProvider);

            #endregion

            var plugin = debug
                ? new DebugWebViewPlugin(context, themeManager, provider, loggerContext, webInteropRegister)
                : new WebViewPlugin(context, themeManager, provider, loggerContext, webInteropRegister);
            plugin.Item = new PluginItem { Name = url, WebUrl = url };

            var application = new Application();
            var window = new Window { Title = url, Width = 1024, Height = 768 };

            // 预加载的浏览器不显示，在后台预热WebView2
            var grid = new Grid();
            // Both children share the single grid cell, and later children draw on top. Adding the
            // preloader first leaves it beneath the plugin view added next.
            grid.Children.Add((UIElement)new WebView2WebBrowserPreloaderProvider(loggerContext, configurationProvider).ProvideWebBrowser());
            grid.Children.Add(plugin.Open());
            window.Content = grid;

            // The close is queued on the window's dispatcher rather than called inside the
            // handler. The window then closes after the current handler returns, including when
            // the plugin closed because the window itself was closing.
            plugin.Closed += (sender, e) => window.Dispatcher.BeginInvoke(new Action(window.Close));
            window.Closed += (sender, e) => plugin.Close();

            // Run shows the window and blocks until the application shuts down.
            application.Run(window);
        }
    }
}
