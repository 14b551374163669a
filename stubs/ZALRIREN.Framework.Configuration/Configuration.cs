// 替身（stand-in）：ZALRIREN.Framework.Configuration 配置管理，取不到，只写插件调用的成员和宿主交给插件的一个朴素实现。
using System.Linq;

namespace ZALRIREN.Framework.Configuration
{
    /// <summary>
    /// 全局WEB相关配置
    /// </summary>
    public class WebApplicationConfig
    {
        public bool? AllowDevTools { get; set; }
    }
}

namespace ZALRIREN.Framework.Configuration.Management
{
    public interface IConfigurationProvider
    {
        T GetConfig<T>() where T : new();
    }

    /// <summary>
    /// 返回宿主给出的配置，没有给出的取默认值
    /// </summary>
    public class ConfigurationProvider : IConfigurationProvider
    {
        private readonly object[] _configs;

        public ConfigurationProvider(params object[] configs)
        {
            _configs = configs;
        }

        public T GetConfig<T>() where T : new() => _configs.OfType<T>().DefaultIfEmpty(new T()).First();
    }
}
