// 替身（stand-in）：ZALRIREN.Framework.BaseControls 基础控件库，取不到，只写插件调用的成员，建在 WPF 自带控件之上。
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace ZALRIREN.Framework.BaseControls
{
    public class ZalrirenButton : Button
    {
    }

    public enum Buttons
    {
        OK = MessageBoxButton.OK
    }

    public enum Images
    {
        Information = MessageBoxImage.Information
    }

    public static class ZalrirenMessageBox
    {
        public static void Show(string text, string caption, Buttons buttons, Images images)
        {
            MessageBox.Show(text, caption, (MessageBoxButton)buttons, (MessageBoxImage)images);
        }

        public static void Show(Exception exception, string caption)
        {
            MessageBox.Show(exception.ToString(), caption, MessageBoxButton.OK, MessageBoxImage.Error);
        }
    }

    public enum LoadingStyles
    {
        Default
    }

    /// <summary>
    /// 打开时在内容之上显示加载标志
    /// </summary>
    public class ZalrirenLoading : ContentControl
    {
        public static readonly DependencyProperty IsOpenProperty =
            DependencyProperty.Register(nameof(IsOpen), typeof(bool), typeof(ZalrirenLoading));

        public bool IsOpen
        {
            get => (bool)GetValue(IsOpenProperty);
            set => SetValue(IsOpenProperty, value);
        }

        public LoadingStyles LoadingStyle { get; set; }

        public ZalrirenLoading()
        {
            var sign = new FrameworkElementFactory(typeof(ProgressBar));
            sign.SetValue(ProgressBar.IsIndeterminateProperty, true);
            sign.SetValue(HeightProperty, 4.0);
            sign.SetValue(VerticalAlignmentProperty, VerticalAlignment.Top);
            sign.SetBinding(VisibilityProperty, new Binding(nameof(IsOpen))
            {
                RelativeSource = RelativeSource.TemplatedParent,
                Converter = new BooleanToVisibilityConverter()
            });

            var root = new FrameworkElementFactory(typeof(Grid));
            root.SetValue(Panel.BackgroundProperty, new TemplateBindingExtension(BackgroundProperty));
            root.AppendChild(new FrameworkElementFactory(typeof(ContentPresenter)));
            root.AppendChild(sign);

            Template = new ControlTemplate(typeof(ZalrirenLoading)) { VisualTree = root };
        }
    }
}
