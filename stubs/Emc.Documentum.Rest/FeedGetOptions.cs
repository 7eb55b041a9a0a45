// Stands in for the Documentum REST .NET client's FeedGetOptions: the query parameters of a feed request.
using System.Collections.Generic;

namespace Emc.Documentum.Rest.Net
{
    public class FeedGetOptions
    {
        /// <summary>Comma-separated attribute names, or ":all"; empty asks for every attribute.</summary>
        public string View { get; set; }

        internal List<KeyValuePair<string, object>> ToQuery()
        {
            var query = new List<KeyValuePair<string, object>>();
            if (!string.IsNullOrEmpty(View))
                query.Add(new KeyValuePair<string, object>("view", View));
            return query;
        }
    }
}
