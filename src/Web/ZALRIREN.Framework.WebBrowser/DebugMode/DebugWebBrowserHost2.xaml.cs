/*
 * Hosts a debug page built from XAML around the regular browser host and adds buttons that run
 * script text, run script files from embedded resources and post strings to the page. The
 * constructor moves the loading overlay created by the base constructor into HostContainer. Once
 * the browser core is ready, it registers two startup scripts and the custom1 host object. Script
 * results appear in a message box as the JSON text the browser returns.
 */
using System;
using System.IO;
using System.Text;
using System.Windows;
using ZALRIREN.Framework.BaseControls;
using Alnonex.Framework.Api;

namespace ZALRIREN.Framework.WebBrowser
{
    /// <summary>
    /// DebugWebBrowserHost2.xaml 的交互逻辑
    /// </summary>
    public partial class DebugWebBrowserHost2
    {

        public DebugWebBrowserHost2(WebViewPlugin plugin, IWebBrowserProvider provider, IContext context, ILoggerContext loggerContext, IWebInteropRegister webInteropRegister) : base(plugin, provider, context, loggerContext, webInteropRegister)
        {
            // Content at this point is the loading overlay that wraps Browser; InitializeComponent
            // replaces Content with the XAML tree, so it must be captured first or the browser
            // would drop out of the visual tree.
            var old = Content;

            InitializeComponent();

            HostContainer.Content = old;

            // This handler is added after the base constructor's own, so it runs after cookies and
            // registered interop objects are set up; the three calls below need CoreWebView2,
            // which exists only from this event on.
            Browser.InitializationCompleted += (sender, args) =>
            {
                // Every new document posts its URL to the host; the listener below alerts anything
                // the host posts back.
                Browser.AddScriptToExecuteOnDocumentCreatedAsync("window.chrome.webview.postMessage(window.document.URL);");
                Browser.AddScriptToExecuteOnDocumentCreatedAsync(
                    "window.chrome.webview.addEventListener('message', event => alert(event.data));");

                Browser.AddHostObjectToScript("custom1", new CustomWebView2HostObject());
            };
        }

        private async void ScriptButton_OnClick(object sender, RoutedEventArgs e)
        {
            // Tag holds raw script text; for example a Tag of 1+1 shows 2.
            string script = (sender as ZalrirenButton)?.Tag?.ToString();
            ZalrirenMessageBox.Show(await Browser.ExecuteScriptAsync(script), $"脚本 \"{script}\" 返回消息",
                Buttons.OK, Images.Information);
        }

        private async void ScriptFileButton_OnClick(object sender, RoutedEventArgs e)
        {
            string path = (sender as ZalrirenButton)?.Tag?.ToString();
            // Tag names a file under DebugMode/js in this assembly's resources; a missing Tag
            // becomes an empty name.
            string script = GetContentOfResourceFile(path ?? "");
            ZalrirenMessageBox.Show(await Browser.ExecuteScriptAsync(script), $"脚本 \"{script}\" 返回消息",
                Buttons.OK, Images.Information);
        }

        private static string GetContentOfResourceFile(string file)
        {
            var stream = Application.GetResourceStream(new Uri("pack://application:,,,/ZALRIREN.Framework.WebBrowser;component/DebugMode/js/" + file, UriKind.RelativeOrAbsolute));
            // A null resource result is turned into an exception naming the requested file.
            if (stream == null)
            {
                throw new Exception("Can not find the resource \"" + file + "\"");
            }

            using (stream.Stream)
            {
                StreamReader sr = new StreamReader(stream.Stream, Encoding.UTF8);
                return sr.ReadToEnd();
            }
        }

        private void PostMessageButton_OnClick(object sender, RoutedEventArgs e)
        {
            var content = (sender as ZalrirenButton)?.Tag?.ToString();
            // The page receives this string through the message listener registered at
            // initialization.
            Browser.PostWebMessageAsString(content);
        }
    }
}
