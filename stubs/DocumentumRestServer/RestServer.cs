// Stand-in for the Documentum REST service: a small HttpListener server over a JSON data file, serving the
// Documentum REST URL layout, JSON shapes, paging, views, DQL and content downloads fixed in the wire contract.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace DocumentumRestServer
{
    public class RestServer : IDisposable
    {
        private const string LinkRel = "http://identifiers.emc.com/linkrel/";
        private readonly JObject _data;
        private readonly Dictionary<string, string> _supertypes;
        private readonly List<Repository> _repositories;
        private readonly int _pageSize;
        private HttpListener _listener;

        public RestServer(string dataFile, string address = "127.0.0.1", int port = 0, int pageSize = 100)
        {
            using (var reader = new JsonTextReader(File.OpenText(dataFile)) { DateParseHandling = DateParseHandling.None })
                _data = JObject.Load(reader);
            _supertypes = ((JObject)_data["types"])?.Properties().ToDictionary(p => p.Name, p => (string)p.Value, StringComparer.OrdinalIgnoreCase)
                ?? new Dictionary<string, string>();
            _repositories = _data["repositories"].Select(r => new Repository((JObject)r)).ToList();
            Address = address;
            Port = port != 0 ? port : FreePort();
            _pageSize = pageSize > 0 ? pageSize : 100;
        }

        public string Address { get; }

        public int Port { get; }

        public string ServiceUrl => Root + "/services";

        private string Root => "http://" + Address + ":" + Port + "/dctm-rest";

        public void Start()
        {
            _listener = new HttpListener();
            _listener.Prefixes.Add("http://" + Address + ":" + Port + "/");
            _listener.Start();
            new Thread(Listen) { IsBackground = true, Name = "DocumentumRestServer" }.Start(_listener);
        }

        public void Dispose()
        {
            var listener = _listener;
            _listener = null;
            listener?.Close();
        }

        private static int FreePort()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            try
            {
                return ((IPEndPoint)probe.LocalEndpoint).Port;
            }
            finally
            {
                probe.Stop();
            }
        }

        private void Listen(object state)
        {
            var listener = (HttpListener)state;
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                ThreadPool.QueueUserWorkItem(_ => Handle(context));
            }
        }

        private void Handle(HttpListenerContext context)
        {
            var response = context.Response;
            try
            {
                if (!Authorized(context.Request.Headers["Authorization"]))
                {
                    response.AddHeader("WWW-Authenticate", "Basic realm=\"Documentum\"");
                    throw new HttpError(401, "E_UNAUTHORIZED", "Authentication failed: a valid user name and password are required");
                }
                var result = Route(new Request(Root, context.Request.Url));
                if (result is byte[] bytes)
                    Send(response, 200, "application/octet-stream", bytes);
                else
                    Send(response, 200, "application/json", Encoding.UTF8.GetBytes(((JToken)result).ToString(Formatting.None)));
            }
            catch (Exception e)
            {
                var error = e as HttpError ?? (e is DqlException ? new HttpError(400, "E_BAD_REQUEST", "DQL query failed: " + e.Message)
                    : new HttpError(500, "E_INTERNAL_SERVER_ERROR", e.GetType().Name + ": " + e.Message));
                var body = new JObject { ["status"] = error.Status, ["code"] = error.Code, ["message"] = error.Message };
                try
                {
                    Send(response, error.Status, "application/json", Encoding.UTF8.GetBytes(body.ToString(Formatting.None)));
                }
                catch (Exception)
                {
                    // The client has gone; nothing left to answer.
                }
            }
            finally
            {
                try
                {
                    response.Close();
                }
                catch (Exception)
                {
                    // Already closed.
                }
            }
        }

        private static void Send(HttpListenerResponse response, int status, string contentType, byte[] body)
        {
            response.StatusCode = status;
            response.ContentType = contentType;
            response.ContentLength64 = body.Length;
            response.OutputStream.Write(body, 0, body.Length);
        }

        private bool Authorized(string header)
        {
            if (header == null || !header.StartsWith("Basic ", StringComparison.OrdinalIgnoreCase))
                return false;
            string text;
            try
            {
                text = Encoding.UTF8.GetString(Convert.FromBase64String(header.Substring(6).Trim()));
            }
            catch (FormatException)
            {
                return false;
            }
            var colon = text.IndexOf(':');
            return colon >= 0 && (_data["accounts"]?.Any(a =>
                string.Equals((string)a["user"], text.Substring(0, colon), StringComparison.OrdinalIgnoreCase)
                && (string)a["password"] == text.Substring(colon + 1)) ?? false);
        }

        private object Route(Request request)
        {
            var s = request.Segments;
            if (s.Length == 1 && s[0] == "services")
                return new JObject
                {
                    ["resources"] = new JObject
                    {
                        [LinkRel + "repositories"] = new JObject { ["href"] = Root + "/repositories" },
                        ["about"] = new JObject { ["href"] = Root + "/product-info" }
                    }
                };
            if (s.Length == 1 && s[0] == "product-info")
                return new JObject { ["name"] = "Repository", ["properties"] = _data["product"], ["links"] = new JArray(Link("self", request.Base)) };
            if (s.Length == 0 || s[0] != "repositories")
                throw NotFound(request);
            if (s.Length == 1)
                return Feed("Repositories", request, _repositories.Select(r => Entry(RepositoryUrl(r), r.Name, RepositoryJson(r))));

            var repository = _repositories.FirstOrDefault(r => r.Name.Equals(s[1], StringComparison.OrdinalIgnoreCase))
                ?? throw new HttpError(404, "E_RESOURCE_NOT_FOUND", "The repository '" + s[1] + "' does not exist");
            if (s.Length == 2)
                return request.Query["dql"] == null ? RepositoryJson(repository) : DqlFeed(repository, request);
            if (s.Length == 3 && (s[2] == "cabinets" || s[2] == "users" || s[2] == "groups"))
            {
                var type = s[2] == "cabinets" ? "dm_cabinet" : s[2] == "users" ? "dm_user" : "dm_group";
                return ObjectFeed(repository, request, char.ToUpperInvariant(s[2][0]) + s[2].Substring(1), repository.Objects.Where(o => IsA(o, type)));
            }
            if (s.Length == 5 && s[2] == "contents" && s[4] == "media")
            {
                var content = repository.Find(s[3]);
                if (content == null || !IsA(content, "dmr_content"))
                    throw NotFound(request);
                return Encoding.UTF8.GetBytes((string)content["_content"] ?? "");
            }
            if (s[2] != "objects" || s.Length < 4 || s.Length > 6)
                throw NotFound(request);

            var o = repository.Find(s[3]) ?? throw new HttpError(404, "E_RESOURCE_NOT_FOUND", "The object '" + s[3] + "' does not exist");
            var id = (string)o["r_object_id"];
            if (s.Length == 4)
                return ObjectJson(repository, o, request.Query["view"]);
            if (s.Length == 6 && s[4] == "contents" && s[5] == "content")
                return ObjectJson(repository, Contents(repository, id).FirstOrDefault(c => (long?)c["rendition"] == 0)
                    ?? throw new HttpError(404, "E_RESOURCE_NOT_FOUND", "The object '" + id + "' has no primary content"), request.Query["view"]);
            if (s.Length == 6)
                throw NotFound(request);
            switch (s[4])
            {
                case "folders":
                    return ObjectFeed(repository, request, "Folders", repository.Objects.Where(x => IsA(x, "dm_folder") && Has(x["i_folder_id"], id)));
                case "documents":
                    return ObjectFeed(repository, request, "Documents", repository.Objects.Where(x => !IsA(x, "dm_folder")
                        && Has(x["i_folder_id"], id) && Has(x["r_version_label"], "CURRENT")));
                case "versions":
                    var chronicle = (string)o["i_chronicle_id"];
                    return ObjectFeed(repository, request, "Versions", chronicle == null ? new[] { o } : repository.Objects
                        .Where(x => IsA(x, "dm_document") && (string)x["i_chronicle_id"] == chronicle)
                        .OrderBy(x => (string)x["r_creation_date"], StringComparer.Ordinal));
                case "contents":
                    return ObjectFeed(repository, request, "Contents", Contents(repository, id));
                case "users":
                    return ObjectFeed(repository, request, "Users", repository.Objects.Where(x => IsA(x, "dm_user") && Has(o["users_names"], (string)x["user_name"])));
                case "groups":
                    return ObjectFeed(repository, request, "Groups", repository.Objects.Where(x => IsA(x, "dm_group") && Has(o["groups_names"], (string)x["group_name"])));
                default:
                    throw NotFound(request);
            }
        }

        private IEnumerable<JObject> Contents(Repository repository, string id) =>
            repository.Objects.Where(x => IsA(x, "dmr_content") && Has(x["parent_id"], id)).OrderBy(x => (long?)x["rendition"] ?? 0);

        private JObject DqlFeed(Repository repository, Request request)
        {
            var rows = Dql.Run(request.Query["dql"], type =>
            {
                if (!_supertypes.ContainsKey(type) && !_supertypes.Values.Contains(type, StringComparer.OrdinalIgnoreCase)
                    && !repository.Objects.Any(o => type.Equals((string)o["r_object_type"], StringComparison.OrdinalIgnoreCase)))
                    throw new DqlException("The type '" + type + "' does not exist");
                return repository.Objects.Where(o => IsA(o, type));
            });
            return Feed("DQL query results", request, rows.Select(row =>
            {
                var type = (string)row.Source["r_object_type"] ?? row.FromType;
                var id = (string)row.Source["r_object_id"];
                var content = new JObject
                {
                    ["name"] = "query-result",
                    ["type"] = type,
                    ["definition"] = RepositoryUrl(repository) + "/types/" + type,
                    ["properties"] = row.Properties,
                    ["links"] = id == null ? new JArray() : new JArray(Link("self", RepositoryUrl(repository) + "/objects/" + id))
                };
                var title = Dql.Text(row.Properties.Properties().First().Value);
                return Entry((string)row.Properties["r_object_id"] ?? title, title, content);
            }));
        }

        private JObject ObjectFeed(Repository repository, Request request, string title, IEnumerable<JObject> objects) =>
            Feed(title, request, objects.Select(o => Entry(
                (string)o["r_object_id"],
                (string)(o["object_name"] ?? o["user_name"] ?? o["group_name"] ?? o["r_object_id"]),
                ObjectJson(repository, o, request.Query["view"]))));

        private JObject Feed(string title, Request request, IEnumerable<JObject> entries)
        {
            var size = int.TryParse(request.Query["items-per-page"], out var n) && n > 0 ? n : _pageSize;
            var page = int.TryParse(request.Query["page"], out var p) && p > 0 ? p : 1;
            var all = entries.ToList();
            var links = new JArray(Link("self", request.Url(null)));
            if (page * size < all.Count)
                links.Add(Link("next", request.Url(q =>
                {
                    q["page"] = (page + 1).ToString();
                    q["items-per-page"] = size.ToString();
                })));
            return new JObject
            {
                ["id"] = request.Url(q =>
                {
                    q.Remove("page");
                    q.Remove("items-per-page");
                }),
                ["title"] = title,
                ["updated"] = DateTime.UtcNow.ToString("yyyy-MM-dd'T'HH:mm:ss.fff+00:00", CultureInfo.InvariantCulture),
                ["entries"] = new JArray(all.Skip((page - 1) * size).Take(size)),
                ["links"] = links
            };
        }

        private static JObject Entry(string id, string title, JObject content) =>
            new JObject { ["id"] = id, ["title"] = title, ["content"] = content, ["links"] = content["links"].DeepClone() };

        private JObject RepositoryJson(Repository repository)
        {
            var url = RepositoryUrl(repository);
            return new JObject
            {
                ["id"] = repository.Id,
                ["name"] = repository.Name,
                ["links"] = new JArray(Link("self", url), Link(LinkRel + "cabinets", url + "/cabinets"), Link(LinkRel + "users", url + "/users"),
                    Link(LinkRel + "groups", url + "/groups"), Link(LinkRel + "dql", url))
            };
        }

        private JObject ObjectJson(Repository repository, JObject o, string view)
        {
            var type = (string)o["r_object_type"];
            var self = RepositoryUrl(repository) + "/objects/" + (string)o["r_object_id"];
            var names = string.IsNullOrEmpty(view) || view == ":all" ? null
                : new HashSet<string>(view.Split(',').Select(x => x.Trim()), StringComparer.OrdinalIgnoreCase);
            var links = new JArray(Link("self", self));
            if (IsA(o, "dm_folder"))
                Add(links, Link(LinkRel + "folders", self + "/folders"), Link(LinkRel + "documents", self + "/documents"));
            if (IsA(o, "dm_document"))
                Add(links, Link("version-history", self + "/versions"), Link("contents", self + "/contents"));
            if (IsA(o, "dm_group"))
                Add(links, Link(LinkRel + "users", self + "/users"), Link(LinkRel + "groups", self + "/groups"));
            if (IsA(o, "dmr_content"))
                Add(links, Link("enclosure", RepositoryUrl(repository) + "/contents/" + (string)o["r_object_id"] + "/media"));
            return new JObject
            {
                ["name"] = "object",
                ["type"] = type,
                ["definition"] = RepositoryUrl(repository) + "/types/" + type,
                ["properties"] = new JObject(o.Properties()
                    .Where(x => !x.Name.StartsWith("_") && (names == null || names.Contains(x.Name)))
                    .Select(x => new JProperty(x.Name, x.Value.DeepClone()))),
                ["links"] = links
            };
        }

        private string RepositoryUrl(Repository repository) => Root + "/repositories/" + Uri.EscapeDataString(repository.Name);

        private static void Add(JArray links, params JObject[] items)
        {
            foreach (var item in items)
                links.Add(item);
        }

        private static JObject Link(string rel, string href) => new JObject { ["rel"] = rel, ["href"] = href };

        private static bool Has(JToken value, string text) =>
            text != null && (value is JArray array ? array.Any(x => Dql.Text(x) == text) : value != null && Dql.Text(value) == text);

        private bool IsA(JObject o, string type)
        {
            var t = (string)o["r_object_type"];
            for (var depth = 0; t != null && depth < 32; depth++)
            {
                if (t.Equals(type, StringComparison.OrdinalIgnoreCase))
                    return true;
                _supertypes.TryGetValue(t, out t);
            }
            return false;
        }

        private static HttpError NotFound(Request request) =>
            new HttpError(404, "E_RESOURCE_NOT_FOUND", "The resource '" + request.Path + "' does not exist");

        private class HttpError : Exception
        {
            public HttpError(int status, string code, string message) : base(message)
            {
                Status = status;
                Code = code;
            }

            public int Status { get; }

            public string Code { get; }
        }

        private class Repository
        {
            private readonly Dictionary<string, JObject> _byId;

            public Repository(JObject data)
            {
                Name = (string)data["name"];
                Id = (string)data["id"];
                Objects = data["objects"]?.Cast<JObject>().ToList() ?? new List<JObject>();
                _byId = Objects.Where(o => o["r_object_id"] != null)
                    .ToDictionary(o => (string)o["r_object_id"], StringComparer.OrdinalIgnoreCase);
            }

            public string Name { get; }

            public string Id { get; }

            public List<JObject> Objects { get; }

            public JObject Find(string id) => _byId.TryGetValue(id, out var o) ? o : null;
        }

        /// <summary>The request path below /dctm-rest (decoded segments) and its query, with URL building for feeds.</summary>
        private class Request
        {
            private readonly NameValueCollection _query;

            public Request(string root, Uri url)
            {
                const string prefix = "/dctm-rest/";
                var path = url.AbsolutePath.StartsWith(prefix) ? url.AbsolutePath.Substring(prefix.Length - 1).TrimEnd('/') : "";
                Base = root + path;
                Path = url.AbsolutePath;
                Segments = path.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries).Select(Uri.UnescapeDataString).ToArray();
                // Parsed here rather than with System.Web, whose first use under Mono takes over the
                // process's configuration system, which the in-process tests share.
                _query = new NameValueCollection();
                foreach (var pair in url.Query.TrimStart('?').Split(new[] { '&' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    var parts = pair.Split(new[] { '=' }, 2);
                    _query.Add(Decode(parts[0]), parts.Length > 1 ? Decode(parts[1]) : "");
                }
            }

            public string Base { get; }

            public string Path { get; }

            private static string Decode(string text) => Uri.UnescapeDataString(text.Replace('+', ' '));

            public string[] Segments { get; }

            public NameValueCollection Query => _query;

            public string Url(Action<NameValueCollection> change)
            {
                var query = new NameValueCollection(_query);
                change?.Invoke(query);
                var pairs = query.AllKeys.Where(k => k != null).Select(k => Uri.EscapeDataString(k) + "=" + Uri.EscapeDataString(query[k])).ToArray();
                return pairs.Length == 0 ? Base : Base + "?" + string.Join("&", pairs);
            }
        }
    }
}
