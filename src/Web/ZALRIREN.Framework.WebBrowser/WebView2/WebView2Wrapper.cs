/*
 * Suppresses the WPF render pass of the WebView2 control by overriding OnRender with nothing.
 */
using System.Windows.Media;
using Microsoft.Web.WebView2.Wpf;

namespace ZALRIREN.Framework.WebBrowser
{
    /// <summary>
    /// 修复WebView2在退出之前，会第一出现一块白色区域的问题
    /// </summary>
    public class WebView2Wrapper : WebView2
    {
        protected override void OnRender(DrawingContext dc)
        {
           
        }
    }
}
