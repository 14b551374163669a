/*
 * Checks WebInteropRegister only through Register and GetAll: every registered object comes back,
 * and rejected registrations throw without being stored. A private IWebInterop that only carries a
 * fixed name serves as the registered object.
 */
using System;
using System.Linq;
using Xunit;

namespace ZALRIREN.Framework.WebBrowser.Tests
{
    public class WebInteropRegisterTests
    {
        private class Interop : IWebInterop
        {
            public Interop(string name) => Name = name;

            public string Name { get; }
        }

        [Fact]
        public void GetAll_ReturnsEveryRegisteredObject()
        {
            var register = new WebInteropRegister();
            var first = new Interop("first");
            var second = new Interop("second");

            register.Register(first);
            register.Register(second);

            // The test does not rely on the order GetAll returns. Sorting by name puts "first"
            // before "second", which matches the expected array.
            Assert.Equal(new IWebInterop[] { first, second }, register.GetAll().OrderBy(webInterop => webInterop.Name));
        }

        [Fact]
        public void Register_RefusesNullEmptyDuplicateAndReservedNames()
        {
            var register = new WebInteropRegister();
            register.Register(new Interop("custom1"));

            // Only the null case expects ArgumentNullException. Assert.Throws matches the exact
            // type, so the other cases pass only if a plain Exception is thrown, not a subclass.
            Assert.Throws<ArgumentNullException>(() => register.Register(null));
            Assert.Throws<Exception>(() => register.Register(new Interop("")));
            Assert.Throws<Exception>(() => register.Register(new Interop("custom1")));
            // "SystemHostObject" is expected to be treated as a reserved name.
            Assert.Throws<Exception>(() => register.Register(new Interop("SystemHostObject")));
            // After four failed calls only "custom1" remains, so none of the rejected
            // registrations added an entry.
            Assert.Single(register.GetAll());
        }
    }
}
