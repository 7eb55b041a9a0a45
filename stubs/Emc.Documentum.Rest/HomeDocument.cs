// Stands in for the Documentum REST .NET client's entry resources: HomeDocument, ProductInfo and Repository.
using System;
using System.Collections.Generic;
using System.Linq;
using Emc.Documentum.Rest.Http.Utility;
using Emc.Documentum.Rest.Net;
using Newtonsoft.Json;

namespace Emc.Documentum.Rest.DataModel
{
    public class HomeDocument : Executable
    {
        private RestController _client;

        [JsonProperty("resources")]
        internal Dictionary<string, Link> Resources { get; set; }

        public void SetClient(RestController client)
        {
            _client = client;
        }

        public ProductInfo GetProductInfo()
        {
            return RestController.Require(_client).Get<ProductInfo>(ResourceHref(LinkRelations.ABOUT));
        }

        public Feed<T> GetRepositories<T>(FeedGetOptions options)
        {
            return RestController.Require(_client).Get<Feed<T>>(ResourceHref(LinkRelations.REPOSITORIES), options?.ToQuery());
        }

        /// <summary>Finds the repository by name (ignoring case) in the repositories feed and fetches it.</summary>
        public Repository GetRepository(string name)
        {
            for (var feed = GetRepositories<Repository>(new FeedGetOptions()); ; feed = feed.NextPage())
            {
                var entry = feed.Entries.FirstOrDefault(x => string.Equals(x.Content?.Name ?? x.Title, name, StringComparison.OrdinalIgnoreCase));
                if (entry != null)
                    return RestController.Require(_client).Follow<Repository>(entry.Links, LinkRelations.SELF, null);
                if (LinkRelations.FindLink(feed.Links, LinkRelations.PAGING_NEXT.Rel) == null)
                    throw new InvalidOperationException($"Repository '{name}' not found.");
            }
        }

        private string ResourceHref(LinkRelation relation)
        {
            if (Resources != null && Resources.TryGetValue(relation.Rel, out var link) && link?.Href != null)
                return link.Href;
            throw new InvalidOperationException($"The home document has no '{relation.Rel}' resource.");
        }
    }

    public class ProductInfo
    {
        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("properties")]
        public ProductInfoProperties Properties { get; set; } = new ProductInfoProperties();
    }

    public class ProductInfoProperties
    {
        [JsonProperty("product")]
        public string Product { get; set; }

        [JsonProperty("product_version")]
        public string ProductVersion { get; set; }

        [JsonProperty("major")]
        public string Major { get; set; }
    }

    public class Repository : Linkable, Executable
    {
        private RestController _client;

        [JsonProperty("id")]
        public string Id { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }

        /// <summary>The object type the repository's top level holds.</summary>
        [JsonIgnore]
        public string FolderType => "dm_cabinet";

        public void SetClient(RestController client)
        {
            _client = client;
        }

        public Feed<T> GetCabinets<T>(FeedGetOptions options)
        {
            return Follow<T>(LinkRelations.CABINETS, options);
        }

        public Feed<T> GetUsers<T>(FeedGetOptions options)
        {
            return Follow<T>(LinkRelations.USERS, options);
        }

        public Feed<T> GetGroups<T>(FeedGetOptions options)
        {
            return Follow<T>(LinkRelations.GROUPS, options);
        }

        public Feed<T> ExecuteDQL<T>(string dql, FeedGetOptions options)
        {
            return Follow<T>(LinkRelations.DQL, options, new KeyValuePair<string, object>("dql", dql));
        }

        private Feed<T> Follow<T>(LinkRelation relation, FeedGetOptions options, params KeyValuePair<string, object>[] extra)
        {
            return RestController.Require(_client).Follow<Feed<T>>(Links, relation, options, extra);
        }
    }
}
