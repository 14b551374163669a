/*
 * Takes IWebInterop instances through Register and enumerates them back through GetAll.
 */
using System.Collections.Generic;

namespace ZALRIREN.Framework.WebBrowser
{
	public interface IWebInteropRegister
	{
		void Register(IWebInterop webInterop);

		IEnumerable<IWebInterop> GetAll();
	}
}
