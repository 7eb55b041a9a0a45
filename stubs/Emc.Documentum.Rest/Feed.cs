// Stands in for the Documentum REST .NET client's links, feeds and feed entries (Linkable, Link, Feed<T>, Entry<T>).
using System.Collections.Generic;
using Emc.Documentum.Rest.Http.Utility;
using Emc.Documentum.Rest.Net;
using Newtonsoft.Json;

namespace Emc.Documentum.Rest.DataModel
{
    public class Link
    {
        [JsonProperty("rel")]
        public string Rel { get; set; }

        [JsonProperty("href")]
        public string Href { get; set; }

        [JsonProperty("title")]
        public string Title { get; set; }
    }

    public abstract class Linkable
    {
        [JsonProperty("links")]
        public List<Link> Links { get; set; } = new List<Link>();
    }

    public class Entry<T> : Linkable
    {
        [JsonProperty("id")]
        public string Id { get; set; }

        [JsonProperty("title")]
        public string Title { get; set; }

        [JsonProperty("content")]
        public T Content { get; set; }
    }

    public class Feed<T> : Linkable, Executable
    {
        private RestController _client;

        [JsonProperty("id")]
        public string Id { get; set; }

        [JsonProperty("title")]
        public string Title { get; set; }

        [JsonProperty("entries")]
        public List<Entry<T>> Entries { get; set; } = new List<Entry<T>>();

        public void SetClient(RestController client)
        {
            _client = client;
            foreach (var entry in Entries)
            {
                if (entry != null && entry.Content is Executable content)
                    content.SetClient(client);
            }
        }

        /// <summary>Fetches the page the "next" link points to; throws when there is none.</summary>
        public Feed<T> NextPage()
        {
            return RestController.Require(_client).Follow<Feed<T>>(Links, LinkRelations.PAGING_NEXT, null);
        }
    }
}
