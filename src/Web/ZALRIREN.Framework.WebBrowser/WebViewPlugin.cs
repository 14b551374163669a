/*
 * Shows a web page in a WebBrowserHost and reacts to what the page sends back. ProvideView creates
 * the host with the item's URL and queues token and theme cookies for the browser's
 * initialization, and closing disposes the host. Messages from script are logged and checked for
 * code 401, which is forwarded as a session-unauthorized message. Any exception the host reports
 * shows a dialog and closes the plugin.
 */
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using ZALRIREN.Framework.BaseControls;
using ZALRIREN.Framework.Models;
using ZALRIREN.Framework.ThemeManagement;
using Alnonex.Framework.Api;
using Alnonex.Framework.PluginBase;
using Alnonex.Framework.Utility;

namespace ZALRIREN.Framework.WebBrowser
{
    public class WebViewPlugin : Plugin
    {
        protected readonly IContext Context;
        protected readonly IThemeManager ThemeManager;
        protected readonly IWebBrowserProvider Provider;
        protected readonly ILoggerContext LoggerContext;
        protected readonly IWebInteropRegister WebInteropRegister;

        protected WebBrowserHost WebBrowserHost;

        public WebViewPlugin(IContext context, IThemeManager themeManager, IWebBrowserProvider provider, ILoggerContext loggerContext, IWebInteropRegister webInteropRegister)
        {
            Context = context;
            ThemeManager = themeManager;
            Provider = provider;
            LoggerContext = loggerContext;
            WebInteropRegister = webInteropRegister;
        }

        protected override Control ProvideView()
        {
            // Source is set in the object initializer, after the host constructor has subscribed
            // to the browser's events.
            WebBrowserHost = new WebBrowserHost(this,Provider, Context, LoggerContext, WebInteropRegister)
            {
                Source = Item.WebUrl
            };

            // Must come before the browser's InitializationCompleted, which writes this queue and
            // clears it; the theme is sent as the ToString text of CurrentTheme.
            WebBrowserHost.InitializeCookies(new Dictionary<string, string>
            {
                { "token",Context.UserToken },
                { "theme",ThemeManager.CurrentTheme.ToString() }
            });

            return WebBrowserHost;
        }


        protected override void OnCreated(object sender, EventArgs args)
        {
            if (!Context.VerifyAuthorization())
            {
                throw new InvalidOperationException("Please login the system before any operation");
            }
        }

        protected override void OnClosed(object sender, EventArgs args)
        {
            // Null-conditional because ProvideView may not have run; clearing the field makes a
            // later RefreshCookie fail.
            WebBrowserHost?.Dispose();
            WebBrowserHost = null;
        }

        /// <summary>
        /// 收到来自Js中发送的消息
        /// </summary>
        /// <returns></returns>
        protected internal virtual void OnWebMessageReceived(object sender, WebMessageEventArgs args)
        {
            // Every message is written through Logger.Error, ordinary ones included.
            LoggerContext.Logger.Error(args?.Message);
            if (args?.Message != null)
            {

                //登录失效，退出到登录画面
                var webMessage = JsonUtil.DeserializeByNsj<WebMessage>(args.Message);
                // For example {"code":401,"messahe":"..."} matches, and the raw JSON text, not the
                // parsed object, is sent on; exceptions thrown in this method are caught by
                // WebBrowserHost and passed to OnExceptionHappened.
                if (webMessage.code == 401)
                {
                    Context?.MessageContext.Send(args.Message, MessageIds.ON_SESSION_UNAUTHORIZED);
                }
            }
        }

        /// <summary>
        /// 有异常发生
        /// </summary>
        protected internal virtual void OnExceptionHappened(Exception exception)
        {
            ZalrirenMessageBox.Show(exception, "页面发生异常，即将关闭");
            // Every reported exception ends with the plugin closing, whatever its source.
            Close();
        }

        public void RefreshCookie()
        {
            // Needs an initialized browser: before that, AddCookie throws
            // InvalidOperationException, and after OnClosed the WebBrowserHost field is null.
            this.WebBrowserHost.AddCookie("token", Context.UserToken);
        }
    }
}
