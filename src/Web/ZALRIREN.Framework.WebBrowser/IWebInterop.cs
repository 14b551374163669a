/*
 * Identifies an interop object by its Name; IWebInteropRegister collects these instances.
 */
using Microsoft.Web.WebView2.Core;
using System.Windows;

namespace ZALRIREN.Framework.WebBrowser
{
	/// <summary>
	/// 表示一个WebView中浏览的Html文件和当前进程总内存传递的实例。
	/// </summary>
	public interface IWebInterop
	{
		string Name { get; }
	}
}
