/*
 * Serves the same page as the base plugin but wraps it in the debug host, which adds the debug
 * buttons, the startup scripts and the custom1 object. The view gets the item's URL first and then
 * the token and theme cookies, which must be queued before the browser core finishes initializing.
 */
using ZALRIREN.Framework.ThemeManagement;
using Alnonex.Framework.Api;
using System.Collections.Generic;
using System.Windows.Controls;

namespace ZALRIREN.Framework.WebBrowser
{
    public class DebugWebViewPlugin : WebViewPlugin
    {
        public DebugWebViewPlugin(IContext context, IThemeManager themeManager, IWebBrowserProvider provider,
            ILoggerContext loggerContext, IWebInteropRegister webInteropRegister) : base(context, themeManager, provider, loggerContext, webInteropRegister)
        {
        }

        protected override Control ProvideView()
        {
            WebBrowserHost = new DebugWebBrowserHost2(this, Provider, Context, LoggerContext, WebInteropRegister)
            {
                Source = Item.WebUrl
            };

            WebBrowserHost.InitializeCookies(new Dictionary<string, string>
            {
                { "token",Context.UserToken },
                { "theme",ThemeManager.CurrentTheme.ToString() }
            });

            return WebBrowserHost;
        }
    }
}
