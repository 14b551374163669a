/*
 * Hands out an IWebBrowser through the same single method that IWebBrowserProvider declares.
 */
using ZALRIREN.Framework.WebBrowser;

namespace ZALRIREN.Framework.WebBrowser
{
	public interface IWebBrowserPreloaderProvider
	{
		IWebBrowser ProvideWebBrowser();
	}
}
