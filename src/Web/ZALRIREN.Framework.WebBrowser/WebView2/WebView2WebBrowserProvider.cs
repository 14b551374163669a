/*
 * Builds a new WebView2 browser on every call and reads WebApplicationConfig from the
 * configuration provider each time, so each caller gets its own control and the current dev-tools
 * setting.
 */
using ZALRIREN.Framework.Configuration;
using ZALRIREN.Framework.Configuration.Management;
using Alnonex.Framework.Api;

namespace ZALRIREN.Framework.WebBrowser
{
    public class WebView2WebBrowserProvider : IWebBrowserProvider
    {
        private readonly ILoggerContext _loggerContext;
        private readonly IConfigurationProvider _configurationProvider;

        public WebView2WebBrowserProvider(ILoggerContext loggerContext, IConfigurationProvider configurationProvider)
        {
            _loggerContext = loggerContext;
            _configurationProvider = configurationProvider;
        }

        public IWebBrowser ProvideWebBrowser()
        {
            return new WebView2WebBrowser(_loggerContext, _configurationProvider.GetConfig<WebApplicationConfig>());
        }

    }
}
