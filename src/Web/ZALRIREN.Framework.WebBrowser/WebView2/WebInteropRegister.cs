/*
 * Holds the interop objects that each browser host attaches to its page, keyed by their Name.
 * Registration rejects null objects, empty names, names already present and the reserved
 * SystemHostObject name.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;

namespace ZALRIREN.Framework.WebBrowser
{
    public class WebInteropRegister : IWebInteropRegister
    {
        private readonly ConcurrentDictionary<string,IWebInterop> _webInteropCache = new ConcurrentDictionary<string, IWebInterop>();

        public void Register(IWebInterop webInterop)
        {
            if (webInterop == null)
            {
                throw new ArgumentNullException(nameof(webInterop));
            }

            if (string.IsNullOrEmpty(webInterop.Name))
            {
                throw new Exception("Name of IWebInterop can not be null");
            }

            // For example, registering two objects named custom1 throws on the second, and the
            // first stays registered.
            if (_webInteropCache.ContainsKey(webInterop.Name))
            {
                throw new Exception("IWebInterop whose name is " + webInterop.Name + " has existed");
            }

            if (string.Equals(webInterop.Name,"SystemHostObject"))
            {
                throw new Exception("Name of IWebInterop can not be SystemHostObject witch is reserved");
            }

            _webInteropCache.TryAdd(webInterop.Name, webInterop);
        }

        public IEnumerable<IWebInterop> GetAll()
        {
            // ConcurrentDictionary.Values is a snapshot taken at call time; each host reads it
            // once during its initialization, so objects registered later reach only hosts
            // initialized afterwards.
            return _webInteropCache.Values;
        }
    }
}
