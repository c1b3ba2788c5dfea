using System;
using System.Net;
using System.Net.Sockets;
using Exchange;
using MobileServiceBackend;
using Norrelix.Mvvm.ViewModel;

namespace Norrelix.Mvvm.Tests
{
    public class TestSettings : ISettings
    {
        public TestSettings(string endPoint, string token)
        {
            MobileServiceClientEndPoint = endPoint;
            MobileServiceSecretToken = token;
        }

        public string MobileServiceClientEndPoint { get; }
        public string MobileServiceSecretToken { get; }
    }

    /// <summary>
    /// Starts the backend stand-in on a free loopback port and joins the library to it as an app
    /// does: its settings registered in Ioc, then InitializeNorrelixMvvm.Initialize.
    /// </summary>
    public class BackendFixture : IDisposable
    {
        public const string Key = "test-key";

        public BackendFixture()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var port = ((IPEndPoint) probe.LocalEndpoint).Port;
            probe.Stop();

            Backend = new Backend("http://127.0.0.1:" + port, Key);
            Backend.Start();
            Ioc.Instance.RegisterInstance<ISettings>(new TestSettings(Backend.Url, Key));
            InitializeNorrelixMvvm.Initialize(Ioc.Instance);
        }

        public Backend Backend { get; }

        public void Dispose()
        {
            Backend.Dispose();
        }
    }
}
