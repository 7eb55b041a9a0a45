// Stands in for the Documentum REST .NET client's RestController and JsonDotnetJsonSerializer: authenticated JSON GETs over HTTP.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Text;
using Emc.Documentum.Rest.DataModel;
using Emc.Documentum.Rest.Http.Utility;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Emc.Documentum.Rest.Net
{
    public class RestController : IDisposable
    {
        private readonly string _authorization;
        private bool _disposed;

        public RestController(string user, string password)
        {
            _authorization = "Basic " + Convert.ToBase64String(Encoding.UTF8.GetBytes(user + ":" + password));
        }

        public JsonDotnetJsonSerializer JsonSerializer { get; set; } = new JsonDotnetJsonSerializer();

        public T Get<T>(string url)
        {
            return Get<T>(url, null);
        }

        /// <summary>GETs url with the query appended and reads the JSON answer; an Executable result gets this client.</summary>
        public T Get<T>(string url, List<KeyValuePair<string, object>> query)
        {
            if (_disposed)
                throw new ObjectDisposedException(nameof(RestController));
            if (string.IsNullOrEmpty(url))
                throw new ArgumentException("No URL to request.", nameof(url));

            var request = (HttpWebRequest)WebRequest.Create(AppendQuery(url, query));
            request.Method = "GET";
            request.Accept = "application/json";
            request.AllowAutoRedirect = false;
            request.Headers[HttpRequestHeader.Authorization] = _authorization;

            T result;
            try
            {
                using (var response = (HttpWebResponse)request.GetResponse())
                {
                    if ((int)response.StatusCode >= 300)
                        throw new WebException(Describe(response, request.RequestUri), WebExceptionStatus.ProtocolError);
                    using (var stream = response.GetResponseStream())
                        result = JsonSerializer.ReadObject<T>(stream);
                }
            }
            catch (WebException ex) when (ex.Response is HttpWebResponse response)
            {
                throw new WebException(Describe(response, request.RequestUri), ex, ex.Status, response);
            }

            (result as Executable)?.SetClient(this);
            return result;
        }

        public void Dispose()
        {
            _disposed = true;
        }

        internal static RestController Require(RestController client)
        {
            return client ?? throw new InvalidOperationException("The object was not read through a RestController, so it cannot follow its links.");
        }

        internal T Follow<T>(List<Link> links, LinkRelation relation, FeedGetOptions options, params KeyValuePair<string, object>[] extra)
        {
            var href = LinkRelations.FindLinkAsString(links, relation.Rel)
                       ?? throw new InvalidOperationException($"No '{relation.Rel}' link to follow.");
            var query = options?.ToQuery() ?? new List<KeyValuePair<string, object>>();
            query.AddRange(extra);
            return Get<T>(href, query);
        }

        private static string AppendQuery(string url, List<KeyValuePair<string, object>> query)
        {
            if (query == null)
                return url;
            var builder = new StringBuilder(url);
            var separator = url.Contains("?") ? '&' : '?';
            foreach (var pair in query)
            {
                if (pair.Value == null)
                    continue;
                builder.Append(separator).Append(Uri.EscapeDataString(pair.Key)).Append('=')
                       .Append(Uri.EscapeDataString(Convert.ToString(pair.Value, CultureInfo.InvariantCulture)));
                separator = '&';
            }
            return builder.ToString();
        }

        private static string Describe(HttpWebResponse response, Uri uri)
        {
            string body;
            using (var reader = new StreamReader(response.GetResponseStream() ?? Stream.Null))
                body = reader.ReadToEnd();
            string message;
            try
            {
                message = (string)JObject.Parse(body)["message"] ?? body;
            }
            catch (JsonException)
            {
                message = body;
            }
            return $"HTTP {(int)response.StatusCode} ({response.StatusDescription}) for GET {uri}: {message.Trim()}";
        }
    }

    public class JsonDotnetJsonSerializer
    {
        private readonly JsonSerializer _serializer =
            JsonSerializer.Create(new JsonSerializerSettings { DateParseHandling = DateParseHandling.DateTime });

        public T ReadObject<T>(Stream input)
        {
            using (var reader = new JsonTextReader(new StreamReader(input, Encoding.UTF8)))
                return _serializer.Deserialize<T>(reader);
        }
    }
}
