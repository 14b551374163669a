// 替身（stand-in）：ZALRIREN.Framework.ThemeManagement 主题管理，取不到，只写插件调用的成员和宿主交给插件的一个朴素实现。
namespace ZALRIREN.Framework.ThemeManagement
{
    public enum Theme
    {
        Light,
        Dark
    }

    public interface IThemeManager
    {
        Theme CurrentTheme { get; }
    }

    public class ThemeManager : IThemeManager
    {
        public Theme CurrentTheme { get; set; }
    }
}
