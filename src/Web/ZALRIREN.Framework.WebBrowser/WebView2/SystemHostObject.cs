/*
 * Lets page script read the plugin's menu as JSON through an object registered under the reserved
 * name SystemHostObject.
 */
using System.Runtime.InteropServices;

namespace ZALRIREN.Framework.WebBrowser
{
    /// <summary>
    /// 一些访问系统部分信息，如菜单等
    /// </summary>
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [ComVisible(true)]
    public class SystemHostObject : IWebInterop
    {
        private readonly WebViewPlugin _plugin;

        public string Name => "SystemHostObject";

        public SystemHostObject(WebViewPlugin plugin)
        {
            _plugin = plugin;
        }

        /// <summary>
        /// 获取字典结构菜单
        /// </summary>
        /// <returns></returns>
        public string GetMenu()
        {
            // Serialized on each call, so script sees the item's MenuItem as it is at that moment.
            return Alnonex.Framework.Utility.JsonUtil.SerializeByNsj(_plugin.Item.MenuItem);
        }


    }
}
