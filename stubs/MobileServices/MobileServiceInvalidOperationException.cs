// Stand-in for the Azure Mobile Services client SDK, which no registry here serves.
using System;
using System.Net.Http;

namespace Microsoft.WindowsAzure.MobileServices
{
    /// <summary>
    /// Thrown when the service answers with a status that is not a success.
    /// </summary>
    public class MobileServiceInvalidOperationException : InvalidOperationException
    {
        public MobileServiceInvalidOperationException(string message, HttpResponseMessage response)
            : base(message)
        {
            Response = response;
        }

        public HttpResponseMessage Response { get; }
    }
}
