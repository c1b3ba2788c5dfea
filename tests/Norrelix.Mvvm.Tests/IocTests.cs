/*
 * Checks the static Ioc container. Instances are registered per type and visible from any Ioc
 * object. Mapped types are built by CreateNewInstance with injection and Init, and
 * GetOrCreateInstance builds once from arguments. The device id comes from the registered
 * IDeviceInfo, and resource strings fall back to their key. Greeter counts Init calls so the tests
 * can see that initialization ran once.
 */
using System.Collections.Generic;
using System.Resources;
using Norrelix.Mvvm.ViewModel;
using Xunit;

namespace Norrelix.Mvvm.Tests
{
    public class IocTests
    {
        public interface IGreeter
        {
        }

        public class Greeter : IGreeter, IInjectable
        {
            public Ioc Ioc { get; set; }
            public int InitCalls { get; private set; }

            public void Init()
            {
                InitCalls++;
            }
        }

        public class Named
        {
            public Named(string name)
            {
                Name = name;
            }

            public string Name { get; }
        }

        private class DeviceInfo : IDeviceInfo
        {
            public string DeviceId => "device-1";
        }

        /// <summary>
        /// GetString gives null for an unknown name, which lets the resource test see the key used
        /// as fallback.
        /// </summary>
        private class DictionaryResourceManager : ResourceManager
        {
            private readonly Dictionary<string, string> _strings;

            public DictionaryResourceManager(Dictionary<string, string> strings)
            {
                _strings = strings;
            }

            public override string GetString(string name)
            {
                return _strings.TryGetValue(name, out var value) ? value : null;
            }
        }

        [Fact]
        public void RegisteredInstanceIsReturnedAndReplacedBySecondRegistration()
        {
            var first = new Greeter();
            var second = new Greeter();

            Ioc.Instance.RegisterInstance<IGreeter>(first);
            Assert.Same(first, Ioc.Instance.GetInstance<IGreeter>());
            // Registering also assigns the container to an IInjectable instance, so first.Ioc is
            // Ioc.Instance.
            Assert.Same(Ioc.Instance, first.Ioc);

            // A second registration for the same type replaces the first. A freshly constructed
            // Ioc sees it because the registrations are static.
            Ioc.Instance.RegisterInstance<IGreeter>(second);
            Assert.Same(second, new Ioc().GetInstance(typeof(IGreeter)));
        }

        [Fact]
        public void CreateNewInstanceBuildsMappedTypeAndInjects()
        {
            Ioc.RegisterType<IGreeter>(typeof(Greeter));

            var greeter = Ioc.CreateNewInstance<IGreeter>() as Greeter;

            Assert.NotNull(greeter);
            Assert.Same(Ioc.Instance, greeter.Ioc);
            // Init ran exactly once while the instance was created; GenerateViewModel on the
            // concrete type gives a new object with one Init call as well.
            Assert.Equal(1, greeter.InitCalls);
            // No mapping is registered for DeviceInfo in these tests, and the test expects null
            // rather than a constructed object.
            Assert.Null(Ioc.CreateNewInstance<DeviceInfo>());
            Assert.Equal(1, Ioc.GenerateViewModel<Greeter>().InitCalls);
        }

        [Fact]
        public void GetOrCreateInstancePassesArgsAndRegistersInstance()
        {
            var named = Ioc.Instance.GetOrCreateInstance<Named>("first");

            Assert.Equal("first", named.Name);
            // The second call returns the instance stored by the first, so the argument "second"
            // goes unused.
            Assert.Same(named, Ioc.Instance.GetOrCreateInstance<Named>("second"));
        }

        [Fact]
        public void GetDeviceIdReadsRegisteredDeviceInfo()
        {
            // With null registered, GetDeviceId gives null instead of failing. The value is
            // cleared again at the end so other tests start without device info.
            Ioc.Instance.RegisterInstance<IDeviceInfo>(null);
            Assert.Null(Ioc.Instance.GetDeviceId());

            Ioc.Instance.RegisterInstance<IDeviceInfo>(new DeviceInfo());
            Assert.Equal("device-1", Ioc.Instance.GetDeviceId());
            Ioc.Instance.RegisterInstance<IDeviceInfo>(null);
        }

        [Fact]
        public void ResourceStringsComeFromRegisteredManagerOrFallBackToKey()
        {
            // OkText is looked up on each read, so this one args object shows the manager
            // registered afterwards.
            var args = new MessageBoxEventArgs();
            Ioc.RegisterResourceManager(null);
            Assert.Equal("ButtonOk", args.OkText);

            Ioc.RegisterResourceManager(new DictionaryResourceManager(new Dictionary<string, string> { { "ButtonOk", "OK" } }));
            try
            {
                Assert.Equal("OK", args.OkText);
                // ButtonYes is missing from the dictionary, so GetString returns null and the key
                // itself is shown.
                Assert.Equal("ButtonYes", args.YesText);
            }
            finally
            {
                Ioc.RegisterResourceManager(null);
            }
        }
    }
}
