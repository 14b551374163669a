/*
 * Exposes a method that page script can call on the object registered as custom1; it shows the two
 * numbers and the message in a dialog and returns their sum as text.
 */
using System.Runtime.InteropServices;
using ZALRIREN.Framework.BaseControls;

namespace ZALRIREN.Framework.WebBrowser
{
    /// <summary>
    /// 注入Js的对象
    /// </summary>
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [ComVisible(true)]
    public class CustomWebView2HostObject : IWebInterop
    {
        #region 测试接口

        /// <summary>
        /// 用于界面测试，直接调用C#方法
        /// </summary>
        /// <returns></returns>
        public string TestCalcAddByCsharpMethod(int num1, int num2, string message)
        {
            ZalrirenMessageBox.Show($"C#方法接收到J传入的参数 num1={num1}，num2={num2}，message={message}, 计算结果为：{num1 + num2}", "提示", Buttons.OK,
                Images.Information);
            // For num1=2 and num2=3 the returned text ends in :5.
            return "计算结果为:" + (num1 + num2);
        }

        #endregion
        public string Name => "custom1";

    }
}
