// Stands in for the Documentum REST .NET client's LinkRelations: the link relation names of the wire contract and link look-up.
using System.Collections.Generic;
using System.Linq;
using Emc.Documentum.Rest.DataModel;

namespace Emc.Documentum.Rest.Http.Utility
{
    public class LinkRelation
    {
        public LinkRelation(string rel)
        {
            Rel = rel;
        }

        public string Rel { get; }
    }

    public static class LinkRelations
    {
        private const string Prefix = "http://identifiers.emc.com/linkrel/";

        public static readonly LinkRelation SELF = new LinkRelation("self");
        public static readonly LinkRelation ENCLOSURE = new LinkRelation("enclosure");
        public static readonly LinkRelation PAGING_NEXT = new LinkRelation("next");
        public static readonly LinkRelation ABOUT = new LinkRelation("about");
        public static readonly LinkRelation VERSIONS = new LinkRelation("version-history");
        public static readonly LinkRelation CONTENTS = new LinkRelation("contents");
        public static readonly LinkRelation REPOSITORIES = new LinkRelation(Prefix + "repositories");
        public static readonly LinkRelation CABINETS = new LinkRelation(Prefix + "cabinets");
        public static readonly LinkRelation USERS = new LinkRelation(Prefix + "users");
        public static readonly LinkRelation GROUPS = new LinkRelation(Prefix + "groups");
        public static readonly LinkRelation FOLDERS = new LinkRelation(Prefix + "folders");
        public static readonly LinkRelation DOCUMENTS = new LinkRelation(Prefix + "documents");
        public static readonly LinkRelation DQL = new LinkRelation(Prefix + "dql");

        public static Link FindLink(List<Link> links, string rel)
        {
            return links?.FirstOrDefault(x => x != null && x.Rel == rel);
        }

        public static string FindLinkAsString(List<Link> links, string rel)
        {
            return FindLink(links, rel)?.Href;
        }
    }
}
