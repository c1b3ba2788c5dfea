// Stand-in for the Azure mobile service backend that ApiMobileModel calls.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace MobileServiceBackend
{
    /// <summary>
    /// Serves /api/{controller} on HttpListener, keeping the posted JSON objects in memory, a list
    /// per controller. Requests without the key in X-ZUMO-APPLICATION answer 401.
    /// </summary>
    public class Backend : IDisposable
    {
        /// <summary>
        /// This service runs inside the current process on HttpListener rather than as the hosted
        /// Azure service, and it holds posted objects only in these in-memory lists.
        /// </summary>
        private readonly HttpListener _listener = new HttpListener();
        private readonly Dictionary<string, List<JObject>> _controllers = new Dictionary<string, List<JObject>>();
        private int _lastId;

        public Backend(string url, string key)
        {
            Url = url.TrimEnd('/');
            Key = key;
            _listener.Prefixes.Add(Url + "/");
        }

        public string Url { get; }

        /// <summary>
        /// The application key that requests must carry; it may be changed while running.
        /// </summary>
        public string Key { get; set; }

        public void Start()
        {
            _listener.Start();
            Task.Run(ListenAsync);
        }

        public void Dispose()
        {
            _listener.Close();
        }

        private async Task ListenAsync()
        {
            while (_listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = await _listener.GetContextAsync();
                }
                catch (Exception)
                {
                    return;
                }
                Handle(context);
            }
        }

        private void Handle(HttpListenerContext context)
        {
            var request = context.Request;
            var segments = request.Url.AbsolutePath.Trim('/').Split('/');
            if (request.Headers["X-ZUMO-APPLICATION"] != Key)
                Answer(context, HttpStatusCode.Unauthorized, null);
            else if (segments.Length != 2 || segments[0] != "api")
                Answer(context, HttpStatusCode.NotFound, null);
            else if (request.HttpMethod == "POST")
                Post(context, segments[1]);
            else if (request.HttpMethod == "GET" && !_controllers.ContainsKey(segments[1]))
                Answer(context, HttpStatusCode.NotFound, null);
            else if (request.HttpMethod == "GET")
                Answer(context, HttpStatusCode.OK, new JArray(_controllers[segments[1]].Where(o => Matches(o, request))));
            else if (request.HttpMethod == "DELETE")
                Delete(context, segments[1]);
            else
                Answer(context, HttpStatusCode.MethodNotAllowed, null);
        }

        private void Post(HttpListenerContext context, string controller)
        {
            JObject obj;
            try
            {
                using (var reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
                    obj = JToken.Parse(reader.ReadToEnd()) as JObject;
            }
            catch (JsonReaderException)
            {
                obj = null;
            }
            if (obj == null)
            {
                Answer(context, HttpStatusCode.BadRequest, null);
                return;
            }

            var query = context.Request.QueryString;
            foreach (var name in query.AllKeys.Where(k => k != null))
                obj[name] = query[name];
            if (obj["id"] == null)
                obj["id"] = ++_lastId;

            if (!_controllers.ContainsKey(controller))
                _controllers.Add(controller, new List<JObject>());
            _controllers[controller].Add(obj);
            Answer(context, HttpStatusCode.OK, obj);
        }

        private void Delete(HttpListenerContext context, string controller)
        {
            var removed = new JArray();
            if (_controllers.TryGetValue(controller, out var objects))
            {
                foreach (var obj in objects.FindAll(o => Matches(o, context.Request)))
                {
                    objects.Remove(obj);
                    removed.Add(obj);
                }
            }
            Answer(context, HttpStatusCode.OK, removed);
        }

        /// <summary>
        /// True when every query parameter equals the object's field of that name, compared as text.
        /// </summary>
        private static bool Matches(JObject obj, HttpListenerRequest request)
        {
            var query = request.QueryString;
            return query.AllKeys.Where(k => k != null).All(name =>
            {
                var field = obj[name];
                var text = field == null ? null
                    : field.Type == JTokenType.String ? (string) field : field.ToString(Formatting.None);
                return text == query[name];
            });
        }

        private static void Answer(HttpListenerContext context, HttpStatusCode status, JToken body)
        {
            var response = context.Response;
            response.StatusCode = (int) status;
            if (body != null)
            {
                var bytes = Encoding.UTF8.GetBytes(body.ToString(Formatting.None));
                response.ContentType = "application/json";
                response.ContentLength64 = bytes.Length;
                response.OutputStream.Write(bytes, 0, bytes.Length);
            }
            response.Close();
        }
    }
}
