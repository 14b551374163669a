/*
 * Supplies an IWebBrowser instance through a single parameterless factory method.
 */
namespace ZALRIREN.Framework.WebBrowser
{
	public interface IWebBrowserProvider
	{
		IWebBrowser ProvideWebBrowser();
	}
}
