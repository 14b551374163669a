// 替身（stand-in）：Alnonex.Framework 宿主框架的插件基类。宿主程序取不到，不重写；
// 这里只有插件使用的成员，以及宿主打开插件、取得视图、得知插件关闭的一条公开途径。
using System;
using System.Windows.Controls;

namespace Alnonex.Framework.PluginBase
{
    public abstract class Plugin
    {
        private bool _closed;

        /// <summary>
        /// 宿主交给插件的菜单项
        /// </summary>
        public PluginItem Item { get; set; }

        /// <summary>
        /// 插件关闭后通知宿主
        /// </summary>
        public event EventHandler Closed;

        /// <summary>
        /// 宿主打开插件并取得其视图
        /// </summary>
        public Control Open()
        {
            OnCreated(this, EventArgs.Empty);
            return ProvideView();
        }

        public void Close()
        {
            if (_closed)
            {
                return;
            }
            _closed = true;
            OnClosed(this, EventArgs.Empty);
            Closed?.Invoke(this, EventArgs.Empty);
        }

        protected abstract Control ProvideView();

        protected virtual void OnCreated(object sender, EventArgs args)
        {
        }

        protected virtual void OnClosed(object sender, EventArgs args)
        {
        }
    }

    public class PluginItem
    {
        public string Name { get; set; }

        public string WebUrl { get; set; }

        public MenuItem MenuItem { get; set; }
    }

    public class MenuItem
    {
        public string Name { get; set; }
    }
}
