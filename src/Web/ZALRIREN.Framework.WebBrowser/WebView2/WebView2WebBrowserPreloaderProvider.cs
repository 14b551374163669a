/*
 * Creates a hidden, zero-sized WebView2 browser that starts its core ahead of time. Once the
 * control is loaded into a visual tree, it waits for the core, replaces the start page with an
 * empty document and asks the core to suspend.
 */
using System;
using System.Windows;
using ZALRIREN.Framework.Configuration;
using ZALRIREN.Framework.Configuration.Management;
using Alnonex.Framework.Api;

namespace ZALRIREN.Framework.WebBrowser
{
    public class WebView2WebBrowserPreloaderProvider : IWebBrowserPreloaderProvider
    {
        private readonly ILoggerContext _loggerContext;
        private readonly IConfigurationProvider _configurationProvider;

        public WebView2WebBrowserPreloaderProvider(ILoggerContext loggerContext, IConfigurationProvider configurationProvider)
        {
            _loggerContext = loggerContext;
            _configurationProvider = configurationProvider;
        }

        public IWebBrowser ProvideWebBrowser()
        {
            // 不显示，只在后台初始化
            WebView2WebBrowser browser = new WebView2WebBrowser(_loggerContext, _configurationProvider.GetConfig<WebApplicationConfig>())
            {
                Width = 0,
                Height = 0,
                Source = new Uri("edge://settings")
            };

            // Nothing happens until the control is added to a loaded tree; the handler then runs
            // on each Loaded event.
            browser.Loaded += BrowserOnLoaded;

            return browser;
        }

        private static async void BrowserOnLoaded(object sender, RoutedEventArgs e)
        {
            var browser = (IWebBrowser)sender;
            await browser.WaitForInitializationAsync();
            browser.NavigateToString("<html></html>");
            // The suspend result is ignored; TrySuspendAsync logs its own failures.
            await browser.TrySuspendAsync();
        }
    }
}
