/*
 * Carries the endpoint and secret token given on the command line, for ISettings lookups through
 * Ioc.
 */
using Exchange;

namespace Example
{
    public class Settings : ISettings
    {
        public Settings(string endPoint, string token)
        {
            MobileServiceClientEndPoint = endPoint;
            MobileServiceSecretToken = token;
        }

        public string MobileServiceClientEndPoint { get; }
        public string MobileServiceSecretToken { get; }
    }
}
