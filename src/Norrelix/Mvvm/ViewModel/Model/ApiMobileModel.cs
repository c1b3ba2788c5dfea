using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Microsoft.WindowsAzure.MobileServices;
using System.Net.Http;
using System.Diagnostics;

namespace Norrelix.Mvvm.ViewModel.Model
{
    public class ApiMobileModel : IInjectable
    {
        /// <summary>
        /// Created lazily on first access and reused afterwards. Two threads reaching this at once
        /// can each create an instance.
        /// </summary>
        public static ApiMobileModel Instance => _apiMobileModelSingleton ?? (_apiMobileModelSingleton = Ioc.CreateNewInstance<ApiMobileModel>());

        private static ApiMobileModel _apiMobileModelSingleton;

        private static MobileServiceClient _mobileServiceClientSingleton;
        /// <summary>
        /// The client is static, so every instance shares the one resolved through the Ioc of the
        /// first instance that reads this property.
        /// </summary>
        protected MobileServiceClient MobileService => _mobileServiceClientSingleton ?? (_mobileServiceClientSingleton = this.Ioc.GetInstance<MobileServiceClient>());

        /// <summary>
        ///  Gets or sets the function raised when inserting default parameters.
        /// </summary>
        public static Action<IDictionary<string, string>> AddDefaultParameters { get; set; } = (p) =>
        {
        };

        /// <summary>
        ///  Event raised when a http request is not authorized (authenticationFailed).
        /// </summary>
        public event EventHandler RequestNotAuthorized;


        /// <summary>
        /// Handles the result of an API call.
        /// </summary>
        /// <param name="result">The result data.</param>
        public ResultData<T> HandleResult<T>(ResultData<T> result)
        {

            // Only AuthentificationFailed raises RequestNotAuthorized. The same result object is
            // returned so the call can be chained.
            if (result.Status == ResultTypes.AuthentificationFailed)
            {
                RequestNotAuthorized?.Invoke(this, new EventArgs());
            }
            return result;
        }


        /// <summary>
        /// Get function with MobileServices.
        /// Call method InvokeApiAsync asynchronous on class MobileServiceClient.
        /// </summary>
        /// <typeparam name="T">Type of the returned result data.</typeparam>
        /// <param name="controller">The api controller.</param>
        /// <param name="key">The key.</param>
        /// <param name="value">The value.</param>
        /// <returns>The resultData object.</returns>
        public async Task<ResultData<T>> Get<T>(string controller, string key, string value)
        {
            var dict = new Dictionary<string, string>();
            // This runs outside the try block. A null key throws ArgumentNullException to the
            // caller instead of becoming a Fail status.
            dict.Add(key, value);
            var resultData = await Get<T>(controller, dict);
            return resultData;
        }

        /// <summary>
        /// Get function with MobileServices.
        /// Call method InvokeApiAsync asynchronous on class MobileServiceClient.
        /// </summary>
        /// <typeparam name="T">Type of the returned result data.</typeparam>
        /// <param name="controller">The api controller.</param>
        /// <param name="param">The request parameters.</param>
        /// <returns>The resultData object.</returns>

        public async Task<ResultData<T>> Get<T>(string controller, IDictionary<string, string> param = null)
        {
            // Status stays Ok unless a catch block overwrites it. On failure, Result keeps
            // default(T).
            var resultData = new ResultData<T>()
            {
                Status = ResultTypes.Ok,
            };

            try
            {
                // A null dictionary is replaced so that AddDefaultParameters always gets a
                // dictionary it can fill.
                if (param == null)
                {
                    param = new Dictionary<string, string>();
                }
                // The caller's dictionary is changed in place, so default parameters stay in it
                // after the call. A default key that is already present makes Add throw, which is
                // caught below as Fail.
                AddDefaultParameters(param);

                var result = await MobileService.InvokeApiAsync<T>(controller, HttpMethod.Get, param);
                resultData.Result = result;
            }
            catch (MobileServiceInvalidOperationException mobileException)
            {
                // Only HTTP 401 maps to AuthentificationFailed. Every other service error,
                // including one with no response, is reported as Timeout.
                if (mobileException.Response != null && mobileException.Response.StatusCode == System.Net.HttpStatusCode.Unauthorized)
                    resultData.Status = ResultTypes.AuthentificationFailed;
                else
                    resultData.Status = ResultTypes.Timeout;
                Debug.WriteLine(mobileException.Message);

            }
            catch (Exception ex)
            {
                Debug.WriteLine(ex.Message);
                resultData.Status = ResultTypes.Fail;
            }

            // Handlers of RequestNotAuthorized run before the awaiting caller receives the result.
            return HandleResult(resultData);

        }


        /// <summary>
        /// Post function with MobileServices.
        /// Call method InvokeApiAsync asynchronous on class MobileServiceClient.
        /// </summary>
        /// <typeparam name="TS">Type of the submitted data.</typeparam>
        /// <typeparam name="TR">Type of the returned result data.</typeparam>
        /// <param name="controller">The api controller.</param>
        /// <param name="data">The body data.</param>
        /// <param name="key">The key.</param>
        /// <param name="value">The value.</param>
        /// <returns>The resultData object.</returns>

        public async Task<ResultData<TR>> Post<TS, TR>(string controller, TS data, string key, string value)
        {
            var dict = new Dictionary<string, string>();
            dict.Add(key, value);

            var resultData = await Post<TS, TR>(controller, data, dict);

            return resultData;
        }


        /// <summary>
        /// Post function with MobileServices.
        /// Call method InvokeApiAsync asynchronous on class MobileServiceClient.
        /// </summary>
        /// <typeparam name="TS">Type of the submitted data.</typeparam>
        /// <typeparam name="TR">Type of the returned result data.</typeparam>
        /// <param name="controller">The api controller.</param>
        /// <param name="data">The body data.</param>
        /// <param name="param">The request parameters.</param>
        /// <returns>The resultData object.</returns>
        public async Task<ResultData<TR>> Post<TS, TR>(string controller, TS data, IDictionary<string, string> param = null)
        {
            var resultData = new ResultData<TR>()
            {
                Status = ResultTypes.Ok
            };


            try
            {
                if (param == null)
                {
                    param = new Dictionary<string, string>();
                }
                AddDefaultParameters(param);

                // The data object is sent as the request body, and the dictionary is sent as
                // parameters.
                resultData.Result = await MobileService.InvokeApiAsync<TS, TR>(controller, data, HttpMethod.Post, param);

            }
            catch (MobileServiceInvalidOperationException mobileException)
            {
                // This uses the same mapping as Get: 401 gives AuthentificationFailed and anything
                // else gives Timeout.
                if (mobileException.Response != null &&
                    mobileException.Response.StatusCode == System.Net.HttpStatusCode.Unauthorized)
                    resultData.Status = ResultTypes.AuthentificationFailed;
                else
                    resultData.Status = ResultTypes.Timeout;
                Debug.WriteLine(mobileException.Message);


            }
            catch (Exception)
            {
                // Any other exception becomes Fail. Unlike Get, nothing is written to debug output
                // here.
                resultData.Status = ResultTypes.Fail;

            }
            
            return HandleResult(resultData);

            
        }
    
        /// <summary>
        /// Delete function with MobileServices.
        /// Call method InvokeApiAsync asynchronous on class MobileServiceClient.
        /// </summary>
        /// <typeparam name="TS">Type of the submitted data.</typeparam>
        /// <typeparam name="TR">Type of the returned result data.</typeparam>
        /// <param name="controller">The api controller.</param>
        /// <param name="data">The body data.</param>
        /// <param name="key">The key.</param>
        /// <param name="value">The value.</param>
        /// <returns>The resultData object.</returns>
        public async Task<ResultData<TR>> Delete<TS, TR>(string controller, TS data, string key, string value)
        {
            var dict = new Dictionary<string, string>();
            dict.Add(key, value);

            var resultData = await Delete<TS, TR>(controller, data, dict);

            return resultData;
        }


        /// <summary>
        /// Delete function with MobileServices.
        /// Call method InvokeApiAsync asynchronous on class MobileServiceClient.
        /// </summary>
        /// <typeparam name="TS">Type of the submitted data.</typeparam>
        /// <typeparam name="TR">Type of the returned result data.</typeparam>
        /// <param name="controller">The api controller.</param>
        /// <param name="data">The body data.</param>
        /// <param name="param">The request paramaters.</param>
        /// <returns>The resultData object.</returns>
        public async Task<ResultData<TR>> Delete<TS, TR>(string controller, TS data, IDictionary<string, string> param = null)
        {
            var resultData = new ResultData<TR>()
            {
                Status = ResultTypes.Ok
            };

            try
            {
                if (param == null)
                {
                    param = new Dictionary<string, string>();
                }
                AddDefaultParameters(param);

                // DELETE also carries the data object as a body, using the same overload as Post.
                resultData.Result = await MobileService.InvokeApiAsync<TS, TR>(controller, data, HttpMethod.Delete, param);
                

            }
            catch (MobileServiceInvalidOperationException mobileException)
            {
                if (mobileException.Response != null &&
                    mobileException.Response.StatusCode == System.Net.HttpStatusCode.Unauthorized)
                    resultData.Status = ResultTypes.AuthentificationFailed;
                else
                    resultData.Status = ResultTypes.Timeout;
                Debug.WriteLine(mobileException.Message);


            }
            catch
            {
                // The bare catch also covers non-CLS exceptions and maps them to Fail.
                resultData.Status = ResultTypes.Fail;

            }

            return HandleResult(resultData);


        }

        public Ioc Ioc { get; set; }

        public void Init() { }
    }
}
