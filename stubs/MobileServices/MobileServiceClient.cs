// Stand-in for the Azure Mobile Services client SDK, which no registry here serves.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace Microsoft.WindowsAzure.MobileServices
{
    /// <summary>
    /// Calls the API controllers of a mobile service at {applicationUrl}/api/{apiName}, sending the
    /// application key in the X-ZUMO-APPLICATION header and bodies as JSON.
    /// </summary>
    public class MobileServiceClient
    {
        private readonly HttpClient _httpClient = new HttpClient();
        private readonly string _applicationUrl;
        private readonly string _applicationKey;

        public MobileServiceClient(string applicationUrl, string applicationKey)
        {
            _applicationUrl = applicationUrl.TrimEnd('/');
            _applicationKey = applicationKey;
        }

        public Task<T> InvokeApiAsync<T>(string apiName, HttpMethod method, IDictionary<string, string> parameters)
        {
            return SendAsync<T>(apiName, null, method, parameters);
        }

        public Task<U> InvokeApiAsync<T, U>(string apiName, T body, HttpMethod method, IDictionary<string, string> parameters)
        {
            return SendAsync<U>(apiName, JsonConvert.SerializeObject(body), method, parameters);
        }

        private async Task<TResult> SendAsync<TResult>(string apiName, string json, HttpMethod method,
            IDictionary<string, string> parameters)
        {
            var url = _applicationUrl + "/api/" + apiName;
            if (parameters != null && parameters.Count > 0)
                url += "?" + string.Join("&", parameters.Select(p =>
                    Uri.EscapeDataString(p.Key) + "=" + Uri.EscapeDataString(p.Value ?? string.Empty)));

            var request = new HttpRequestMessage(method, url);
            // Only the application key header is added here, whereas the Azure client also sends
            // its own headers such as X-ZUMO-INSTALLATION-ID.
            request.Headers.Add("X-ZUMO-APPLICATION", _applicationKey);
            if (json != null)
                request.Content = new StringContent(json, Encoding.UTF8, "application/json");

            var response = await _httpClient.SendAsync(request).ConfigureAwait(false);
            var content = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
            if (!response.IsSuccessStatusCode)
                throw new MobileServiceInvalidOperationException(
                    string.Format("The request could not be completed. ({0})", response.StatusCode), response);

            return JsonConvert.DeserializeObject<TResult>(content);
        }
    }
}
