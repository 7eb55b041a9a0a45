/*
 * Checks the exporter's finer rules against the demo repository. These cover how option switches
 * change browsing, how downloads name files or refuse them, how permit levels become ACL masks,
 * how users, groups and property titles are resolved, and how analysis and pause/stop behave. Each
 * test gets a connected exporter from Shared.Connected, sometimes with options switched off. It
 * reaches folders through Shared.Folder by cabinet and folder names. It then compares names,
 * versions, masks, file contents or execution report entries with fixed expectations.
 */
using System;
using System.IO;
using System.Linq;
using Talnelio.Common.EcmDocumentumCloudExporter.Adapters;
using Talnelio.Common.EcmDocumentumCloudExporter.Extensions;
using Talnelio.Common.EcmExporter;
using Talnelio.Common.ExecutionReport;
using Xunit;

namespace EcmDocumentumCloudExporter.Tests
{
    /// <summary>The rules under browsing, items, downloads, security, properties and analysis.</summary>
    public class ExportRulesTests
    {
        [Fact]
        public void WithoutTheOptions_NoDocumentFoldersAndOnlyCurrentVersions_VirtualAndRenditionDocumentsArePlainItems()
        {
            // With versions, virtual documents and renditions all off, handbook.docx and
            // report.docx stop being folders and become plain items.
            var exporter = Shared.Connected(Shared.Options(versions: false, virtualDocuments: false, renditions: false));
            var specs = Shared.Folder("Projects", "Specs");
            var privateFolder = Shared.Folder("Projects", "Private");

            // Drafts is the only subfolder left in Specs, and Private, whose only subfolder is
            // otherwise report.docx, has none.
            Assert.Equal(new[] { "Drafts" }, exporter.GetSubFolders(specs).Select(f => f.Name));
            Assert.Empty(exporter.GetSubFolders(privateFolder));
            // Specs lists only the current plan.docx version 1.1, where the full listing gives 1.0
            // and 1.1; the Cast needs every item to be a Document or it throws.
            Assert.Equal(new[] { "plan.docx 1.1", "handbook.docx 1.0" }, exporter.GetFolderItems(specs, null, false, 0).Cast<Document>().Select(d => d.Name + " " + d.Version));
            // In Templates the virtual document sits beside its chapter files as one more item
            // rather than holding them.
            Assert.Equal(new[] { "handbook.docx", "chapter1.txt", "chapter2.txt" }, exporter.GetFolderItems(Shared.Folder("Templates"), null, false, 0).Select(i => i.Name));

            // Only the primary content is written, not the rendition over it.
            var report = exporter.GetFolderItems(privateFolder, null, false, 0).Single();
            // Each download gets a fresh folder, so files from other tests cannot satisfy the
            // checks.
            var destination = Shared.TempFolder();
            // The error text is the assertion message, so a failed download shows why it failed.
            Assert.True(exporter.DownloadItem(privateFolder, report, destination, "report.docx", out var error), error);
            Assert.Equal("Quarterly report (primary content)\n", File.ReadAllText(Path.Combine(destination, "report.docx")));
        }

        [Fact]
        public void VirtualAndRenditionFolders_WithVersionsOff_GiveTheDocumentItself()
        {
            // Only versions are off, so virtual and rendition documents stay folders, and listing
            // one gives the document itself alongside its parts or renditions.
            var exporter = Shared.Connected(Shared.Options(versions: false));

            Assert.Equal(new[] { "handbook.docx", "chapter1.txt", "chapter2.txt" },
                exporter.GetFolderItems(Shared.Folder("Projects", "Specs", "handbook.docx"), null, false, 0).Select(i => i.Name));
            var report = exporter.GetFolderItems(Shared.Folder("Projects", "Private", "report.docx"), null, false, 0);
            // The rendition comes first and the primary document last; the download test below
            // picks them by this index.
            Assert.Equal(new[] { "report.pdf", "report.docx" }, report.Select(i => i.Name));
            // The rendition item still carries the document's creator, dmadmin.
            Assert.Equal("dmadmin", report[0].GetPropertyValue("createdBy"));
            // The cast throws unless Shared.Folder hands back a rendition adapter for report.docx.
            var reportFolder = (RenditionDocumentToFolderAdapter)Shared.Folder("Projects", "Private", "report.docx");
            // Asked for its documents directly, the adapter gives only the primary document,
            // without its rendition.
            Assert.Equal("report.docx", reportFolder.GetDocuments(null, false, 0, null, reportFolder).Single().Name);
        }

        [Fact]
        public void Download_ExtensionRules_RenditionsVirtualPartsAndRenditionItems()
        {
            var exporter = Shared.Connected();
            var destination = Shared.TempFolder();

            var projects = Shared.Folder("Projects");
            var readme = exporter.GetFolderItems(projects, null, false, 0).Single(i => i.Name == "readme.txt");
            // A top-level document is written under the name it is given.
            Assert.True(exporter.DownloadItem(projects, readme, destination, "readme.txt", out _));

            var reportFolder = Shared.Folder("Projects", "Private", "report.docx");
            var reportItems = exporter.GetFolderItems(reportFolder, null, false, 0);
            // The rendition is requested as rendition.pdf but is saved as report.pdf, as the file
            // list at the end shows, so its saved name follows the rendition item rather than the
            // name passed in.
            Assert.True(exporter.DownloadItem(reportFolder, reportItems[0], destination, "rendition.pdf", out _));
            Assert.True(exporter.DownloadItem(reportFolder, reportItems[1], destination, "report.docx", out var error), error);

            var handbook = Shared.Folder("Projects", "Specs", "handbook.docx");
            var part = exporter.GetFolderItems(handbook, null, false, 0).Single(i => i.Name == "chapter1.txt");
            // The virtual document's part is requested under an object id as its name, yet it is
            // written as chapter1.txt.
            Assert.True(exporter.DownloadItem(handbook, part, destination, "0900c35080000606", out error), error);

            // Ordinal ordering keeps the comparison independent of the file system's listing order
            // and of culture.
            Assert.Equal(new[] { "chapter1.txt", "readme.txt", "report.docx", "report.pdf" },
                Directory.GetFiles(destination).Select(Path.GetFileName).OrderBy(n => n, StringComparer.Ordinal));
            Assert.Equal("Chapter 1: Getting started\n", File.ReadAllText(Path.Combine(destination, "chapter1.txt")));
        }

        [Fact]
        public void Download_ZeroSizeIsAnError_ANameOutsideTheDestinationIsRefused()
        {
            var exporter = Shared.Connected();
            var projects = Shared.Folder("Projects");
            var items = exporter.GetFolderItems(projects, null, false, 0);
            var destination = Shared.TempFolder();

            // empty.txt has zero bytes, so the download returns false and logs the exact message
            // as the newest execution report entry.
            Assert.False(exporter.DownloadItem(projects, items.Single(i => i.Name == "empty.txt"), destination, "empty.txt", out _));
            Assert.Equal("File size is zero byte so failed to download : 'empty.txt'", exporter.ExecutionReport.Entries.Last().Message);

            // The name climbs out of the destination: for a destination named tmp1 it is
            // ../tmp1.txt, a file beside the destination folder.
            var outside = "../" + Path.GetFileName(destination) + ".txt";
            Assert.False(exporter.DownloadItem(projects, items.Single(i => i.Name == "readme.txt"), destination, outside, out var error));
            Assert.Contains("outside of the destination folder", error);
            // Nothing exists at that outside path afterwards, so the refusal comes before any file
            // is created.
            Assert.False(File.Exists(Path.Combine(destination, outside)));
        }

        [Fact]
        public void Security_PermitBitsToMasks_OwnerAndNamedAccessors_NoSecurityInherits()
        {
            var exporter = Shared.Connected();
            var privateFolder = Shared.Folder("Projects", "Private");

            // dm_owner (7, every extended bit) is the ACL's owner; "John Smith" is found by full name;
            // the first two extended bits withhold their permission when set.
            Assert.Equal(new[] { "dmadmin:8191", "reviewers:3", "jsmith:2831", "dm_world:0" },
                privateFolder.ACL.Entries.Select(e => e.Entity.Id + ":" + e.Mask));
            // Private's only subfolder is report.docx; it shares the very same ACL object as
            // Private and is marked as inheriting.
            var report = exporter.GetSubFolders(privateFolder).Single();
            Assert.Same(privateFolder.ACL, report.ACL);
            Assert.True(report.InheritSecurity);

            // Switching security off through CustomOptions on the connected exporter applies to
            // the next listing without a new Connect.
            exporter.CustomOptions = Shared.Options(security: false);
            // The first subfolder of the repository root is the Projects cabinet.
            var unsecured = exporter.GetSubFolders(Shared.Folder()).First();
            // With security off the ACL is empty, yet inheritance is still reported as true.
            Assert.Empty(unsecured.ACL.Entries);
            Assert.True(unsecured.InheritSecurity);
        }

        [Fact]
        public void EntityDetails_ByIdOrName_GroupsHoldMembers_UnknownIsNull()
        {
            var exporter = Shared.Connected();

            // The id is matched without regard to case, so JSMITH finds the user jsmith.
            Assert.Equal("John Smith", ((User)exporter.GetEntityDetails("JSMITH")).FullName);
            // A group asked for in another case comes back with its stored lower-case id.
            Assert.Equal("reviewers", exporter.GetEntityDetails("Reviewers").Id);
            Assert.Equal(new[] { "mjones" }, ((Group)exporter.GetEntityDetails("reviewers")).Users.Select(u => u.Id));
            // dm_world is expanded to three member users.
            Assert.Equal(3, ((Group)exporter.GetEntityDetails("dm_world")).Users.Count());
            // An unknown name gives null rather than throwing.
            Assert.Null(exporter.GetEntityDetails("nobody"));
        }

        [Fact]
        public void Properties_TitlesFromAttributeNames()
        {
            var exporter = Shared.Connected();
            // The Projects listing runs before the property sets are read.
            exporter.GetFolderItems(Shared.Folder("Projects"), null, false, 0);

            var document = exporter.GetPropertiesSets().Single(s => s.Id == "dm_document");
            // Titles come from attribute names: the leading single-letter prefix is dropped,
            // underscores become spaces and each word is capitalised, so a_content_type gives
            // Content Type and i_chronicle_id gives Chronicle Id.
            Assert.Equal("Content Type", document.Properties.Single(p => p.Id == "a_content_type").Title);
            Assert.Equal("Chronicle Id", document.Properties.Single(p => p.Id == "i_chronicle_id").Title);
            // r_modifier is left out of the dm_document set.
            Assert.DoesNotContain(document.Properties, p => p.Id == "r_modifier");
        }

        [Fact]
        public void SetItemPropertyValue_SplitsChoicesAtSemicolons_SkipsEmptyValues()
        {
            var choice = new Property("keywords", "Keywords", PropertyType.Choice);
            var date = new Property("when", "When", PropertyType.Date);
            // The item has no parent folder, so the calls below touch only the item and the
            // properties themselves.
            var item = new Item(null, "item", "item", new PropertySet("set", "set", false));

            // A choice value is split at semicolons, so a;b is stored as two values, and both are
            // also added to the property's Choices.
            item.SetItemPropertyValue(choice, "a;b");
            item.SetItemPropertyValue(date, "");
            // Neither an empty string nor DateTime(1,1,1) sets the date; the value is still null
            // below.
            item.SetItemPropertyValue(date, new DateTime(1, 1, 1));
            Assert.Equal(new[] { "a", "b" }, item.GetPropertyValue("keywords"));
            Assert.Equal(new object[] { "a", "b" }, choice.Choices);
            Assert.Null(item.GetPropertyValue("when"));

            // A UTC date is stored as its round-trip string, ending in Z with seven fractional
            // digits.
            item.SetItemPropertyValue(date, new DateTime(2024, 5, 6, 7, 8, 9, DateTimeKind.Utc));
            Assert.Equal("2024-05-06T07:08:09.0000000Z", item.GetPropertyValue("when"));
        }

        [Fact]
        public void Analysis_AFolderWhoseChildrenAreHeldIsNotRecursed()
        {
            var exporter = Shared.Connected();
            var projects = Shared.Folder("Projects");
            // Filling ChildFolders beforehand marks Projects' children as already held, so the
            // analysis does not descend into them.
            projects.ChildFolders.AddRange(exporter.GetSubFolders(projects));
            var report = new AnalysisReport();

            exporter.GetFoldersize(projects, report);

            // Only Projects' own items count: readme.txt with 59 bytes and empty.txt with zero,
            // giving 2 items and 59 bytes both with and without versions, and no folders.
            Assert.Equal(new long[] { 2, 59, 2, 59, 0 },
                new[] { report.ItemCountWithoutVersion, report.SizeWithOutVersion, report.ItemCountWithVersion, report.SizeWithVersion, report.FolderCount });
        }

        [Fact]
        public void PauseStop_StopResumesAPausedListingAndReportsIt_TheDelegateRaisesTheEvent()
        {
            var exporter = Shared.Connected();
            var reportFolder = Shared.Folder("Projects", "Private", "report.docx");
            var raised = 0;
            // The handler counts how many times the pause-and-resume event is raised.
            exporter.pauseAndResumeEvent += () => raised++;

            // Pausing before the listing starts makes the listing block inside GetFolderItems.
            exporter.Pause();
            var listing = System.Threading.Tasks.Task.Run(() => exporter.GetFolderItems(reportFolder, null, false, 0));
            // Still unfinished after 300 ms shows the listing is held by the pause.
            Assert.False(listing.Wait(300));
            // Stop returns the execution report it has just written to.
            var report = exporter.Stop();

            // Stop releases the paused listing, which then finishes with both items of report.docx
            // rather than an empty result.
            Assert.True(listing.Wait(10000));
            Assert.Equal(2, listing.Result.Length);
            // The stop is logged as an error entry with a fixed message.
            Assert.Equal(ExecutionReportEntryType.Error, report.Entries.Last().Type);
            Assert.Equal("Execution stopped by user", report.Entries.Last().Message);
            // Calling the delegate directly raises the event exactly once.
            exporter.PauseAndResumeDelegate();
            Assert.Equal(1, raised);
        }
    }
}
