/*
 * Exercises ApiMobileModel against the backend that BackendFixture starts and joins through Ioc.
 * It covers a post, get and delete round trip, default query parameters added to every call, and
 * service errors turned into result statuses. It also checks that Initialize leaves no client
 * registered when the endpoint is empty. All tests share the static ApiMobileModel.Instance,
 * AddDefaultParameters and Ioc registrations, so each restores what it changes in a finally block.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Exchange;
using Microsoft.WindowsAzure.MobileServices;
using Newtonsoft.Json.Linq;
using Norrelix.Mvvm.ViewModel;
using Norrelix.Mvvm.ViewModel.Model;
using Xunit;

namespace Norrelix.Mvvm.Tests
{
    public class ApiMobileModelTests : IClassFixture<BackendFixture>
    {
        private readonly BackendFixture _fixture;

        public ApiMobileModelTests(BackendFixture fixture)
        {
            _fixture = fixture;
        }

        [Fact]
        public async Task PostGetDeleteRoundTrip()
        {
            var api = ApiMobileModel.Instance;
            var link = new LinkData { DisplayName = "Docs", LinkUrl = "http://localhost/docs", Company = "Acme" };

            var posted = await api.Post<LinkData, JObject>("links", link);
            Assert.Equal(ResultTypes.Ok, posted.Status);
            // The backend numbers an object that has no id from its counter, so the posted result
            // carries that id. It is read as text because the later filter compares values as
            // text.
            var id = (string) posted.Result["id"];
            Assert.NotNull(id);

            var found = await api.Get<List<LinkData>>("links", "DisplayName", "Docs");
            Assert.Equal(ResultTypes.Ok, found.Status);
            Assert.Equal("http://localhost/docs", Assert.Single(found.Result).LinkUrl);

            // Filtering by the id query parameter removes only this link, and the backend answers
            // with the removed objects.
            var deleted = await api.Delete<object, List<JObject>>("links", null, "id", id);
            Assert.Equal(ResultTypes.Ok, deleted.Status);
            Assert.Equal(id, (string) Assert.Single(deleted.Result)["id"]);

            var after = await api.Get<List<LinkData>>("links", "DisplayName", "Docs");
            Assert.Equal(ResultTypes.Ok, after.Status);
            Assert.Empty(after.Result);
        }

        [Fact]
        public async Task DefaultParametersReachTheServer()
        {
            var owner = "ann";
            // The lambda captures the local owner, so reassigning the variable changes what later
            // calls send. The post stores owner=ann because the backend copies query parameters
            // into posted objects; the get with owner=bob then matches nothing.
            ApiMobileModel.AddDefaultParameters = p => p.Add("owner", owner);
            try
            {
                await ApiMobileModel.Instance.Post<LinkData, JObject>("owned", new LinkData { DisplayName = "Mine" });

                var own = await ApiMobileModel.Instance.Get<List<LinkData>>("owned", "DisplayName", "Mine");
                Assert.Single(own.Result);

                owner = "bob";
                var other = await ApiMobileModel.Instance.Get<List<LinkData>>("owned", "DisplayName", "Mine");
                Assert.Empty(other.Result);
            }
            finally
            {
                ApiMobileModel.AddDefaultParameters = p => { };
            }
        }

        [Fact]
        public async Task ServiceErrorsMapToStatuses()
        {
            var api = ApiMobileModel.Instance;
            var notAuthorized = 0;
            api.RequestNotAuthorized += (s, e) => notAuthorized++;

            // With a different key the backend answers 401. The test expects that as
            // AuthentificationFailed, plus exactly one RequestNotAuthorized event.
            _fixture.Backend.Key = "another-key";
            try
            {
                var refused = await api.Get<List<LinkData>>("links");
                Assert.Equal(ResultTypes.AuthentificationFailed, refused.Status);
                Assert.Equal(1, notAuthorized);
            }
            finally
            {
                _fixture.Backend.Key = BackendFixture.Key;
            }

            // A GET on a controller that was never posted to gets 404 from the backend, and the
            // test expects the model to report Timeout for it.
            var missing = await api.Get<List<LinkData>>("never-posted");
            Assert.Equal(ResultTypes.Timeout, missing.Status);

            ApiMobileModel.AddDefaultParameters = p => p.Add("owner", "ann");
            try
            {
                // The default owner=ann and the explicit owner=bob name the same parameter, and
                // the test expects Fail for this request.
                var duplicate = await api.Post<LinkData, JObject>("links", new LinkData(), "owner", "bob");
                Assert.Equal(ResultTypes.Fail, duplicate.Status);
            }
            finally
            {
                ApiMobileModel.AddDefaultParameters = p => { };
            }
            // Only the refused call raised RequestNotAuthorized; the 404 and the failed post added
            // no events.
            Assert.Equal(1, notAuthorized);
        }

        [Fact]
        public void InitializeWithoutEndpointRegistersNoClient()
        {
            // The current client and settings are saved here and put back in finally, because the
            // other tests reach them through the shared registrations.
            var client = Ioc.Instance.GetInstance<MobileServiceClient>();
            var settings = Ioc.Instance.GetInstance<ISettings>();
            // Clearing the client first means a null afterwards shows that Initialize registered
            // none, not that an old one was left behind.
            Ioc.Instance.RegisterInstance(typeof(MobileServiceClient), null);
            Ioc.Instance.RegisterInstance<ISettings>(new TestSettings("", BackendFixture.Key));
            try
            {
                InitializeNorrelixMvvm.Initialize(Ioc.Instance);
                Assert.Null(Ioc.Instance.GetInstance<MobileServiceClient>());
            }
            finally
            {
                Ioc.Instance.RegisterInstance(typeof(MobileServiceClient), client);
                Ioc.Instance.RegisterInstance(settings);
            }
        }
    }
}
