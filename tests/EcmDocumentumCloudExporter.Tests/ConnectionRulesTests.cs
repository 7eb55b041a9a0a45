using System.Linq;
using Talnelio.Common.ExecutionReport;
using Xunit;

namespace EcmDocumentumCloudExporter.Tests
{
    public class ConnectionRulesTests
    {
        [Theory]
        [InlineData("url", "404")]
        [InlineData("repository", "Repository 'nowhere' not found")]
        public void Connect_AndTestConnection_FailWithTheReasonForAWrongUrlOrRepository(string wrong, string reason)
        {
            var exporter = Shared.Exporter;
            var options = Shared.Options();
            // Swapping "/services" for "/nothing" keeps the host reachable, so the failure is the
            // server's 404 and not a refused connection.
            if (wrong == "url")
                options.WebtopUrl = options.WebtopUrl.Replace("/services", "/nothing");
            else
                options.DocBase = "nowhere";
            exporter.CustomOptions = options;

            Assert.False(exporter.TestConnection(out var error));
            Assert.Contains(reason, error);
            Assert.False(exporter.Connect(null, null, null, false));
            // Last picks the newest Error entry, as the shared report may still hold entries from
            // earlier calls.
            Assert.Contains(reason, exporter.ExecutionReport.Entries.Last(e => e.Type == ExecutionReportEntryType.Error).Message);
        }

        [Fact]
        public void Connect_TrimsTheServiceUrlAndReadsEveryPageOfUsers()
        {
            var options = Shared.Options();
            options.WebtopUrl = " " + options.WebtopUrl + " ";
            var exporter = Shared.Connected(options);

            Assert.Equal(Shared.Server.ServiceUrl, ((Talnelio.Common.EcmDocumentumCloudExporter.Models.CustomOptions)exporter.CustomOptions).WebtopUrl);
            // The service pages by two, so the third user comes from the second page.
            Assert.Equal(new[] { "dmadmin", "jsmith", "mjones" }, new[] { "Documentum Admin", "John Smith", "Mary Jones" }.Select(n => exporter.GetEntityDetails(n).Id));
        }
    }
}
