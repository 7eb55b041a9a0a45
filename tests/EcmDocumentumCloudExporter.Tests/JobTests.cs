/*
 * Exercises each job the exporter offers its host. It covers connecting and testing the
 * connection, listing roots, subfolders and items, downloading, security, properties, analysis,
 * filter fields, icons, options persistence, the options panel, and pause/resume. Tests either
 * take Shared.Exporter as it is or get one through Shared.Connected, and compare results with the
 * fixed demo repository. Several set CustomOptions on Shared.Exporter directly, so the options one
 * test leaves behind are what the next test using that exporter starts with.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using Talnelio.Common.EcmDocumentumCloudExporter;
using Talnelio.Common.EcmDocumentumCloudExporter.Models;
using Talnelio.Common.EcmExporter;
using Talnelio.Common.ExecutionReport;
using Xunit;

namespace EcmDocumentumCloudExporter.Tests
{
    /// <summary>Runs first, while the shared exporter has never been given options.</summary>
    public class FreshExporterTests
    {
        [Fact]
        public void Connect_WithoutOptions_IsFalseWithAnErrorEntry()
        {
            // Connect without any options returns false and logs an error entry rather than
            // throwing.
            Assert.False(Shared.Exporter.Connect(null, null, null, false));
            Assert.Contains(Shared.Exporter.ExecutionReport.Entries, e => e.Type == ExecutionReportEntryType.Error && e.Message == "No custom options were specified");
        }
    }

    /// <summary>One short test for each job of the exporter, through the exporter as the host joins it.</summary>
    public class JobTests
    {
        [Fact]
        public void Connect_ReadsVersionRepositoryAndObjectTypeChoices()
        {
            var exporter = Shared.Connected();

            // The repository server reports version 7.3, and the first root folder is the
            // repository's cabinets node.
            Assert.Equal("7.3", exporter.Version);
            Assert.Equal("demo Cabinets", exporter.GetRootFolders()[0].Name);
            var objectType = exporter.GetFilterFields().Properties.Single(p => p.Id == "r_object_type");
            // The object-type choices are read from the repository at connect time; sorting them
            // makes the check independent of their arrival order.
            Assert.Equal(new[] { "demo_report", "dm_cabinet", "dm_document", "dm_folder" }, objectType.Choices.Cast<string>().OrderBy(x => x));

            // A wrong password makes the next Connect fail, and the service's 401 shows up in the
            // newest error entry.
            exporter.CustomOptions = Shared.Options(password: "wrong");
            Assert.False(exporter.Connect(null, null, null, false));
            Assert.Contains("401", exporter.ExecutionReport.Entries.Last(e => e.Type == ExecutionReportEntryType.Error).Message);
        }

        [Fact]
        public void TestConnection_TrueForGoodOptionsFalseWithTheServiceError()
        {
            var exporter = Shared.Exporter;
            // Good options are set first, since an earlier test may have left Shared.Exporter with
            // other ones.
            exporter.CustomOptions = Shared.Options();
            Assert.True(exporter.TestConnection(out var error), error);

            exporter.CustomOptions = Shared.Options(password: "wrong");
            Assert.False(exporter.TestConnection(out error));
            // The failure text carries the service's 401 status.
            Assert.Contains("401", error);
        }

        [Fact]
        public void RootFolders_RepositoryThenDirectRootCabinets()
        {
            // Names are matched ignoring case and surrounding spaces, so PROJECTS and projects
            // both resolve to the Projects cabinet.
            var exporter = Shared.Connected(Shared.Options(directRoots: "PROJECTS ;projects"));

            // The app setting adds "Nope;Templates;projects": unknown names are skipped, duplicates ignored.
            Assert.Equal(new[] { "demo Cabinets", "Projects", "Templates" }, exporter.GetRootFolders().Select(f => f.Name));
        }

        [Fact]
        public void SubFolders_CabinetsFoldersVirtualAndRenditionDocuments()
        {
            var exporter = Shared.Connected();

            // Shared.Folder with no names is the repository root, whose subfolders are the
            // cabinets.
            Assert.Equal(new[] { "Projects", "Templates" }, exporter.GetSubFolders(Shared.Folder()).Select(f => f.Name));
            Assert.Equal(new[] { "Specs", "Private" }, exporter.GetSubFolders(Shared.Folder("Projects")).Select(f => f.Name));
            // The virtual document handbook.docx is listed as a subfolder after the real folder
            // Drafts.
            Assert.Equal(new[] { "Drafts", "handbook.docx" }, exporter.GetSubFolders(Shared.Folder("Projects", "Specs")).Select(f => f.Name));
            Assert.Equal(new[] { "report.docx" }, exporter.GetSubFolders(Shared.Folder("Projects", "Private")).Select(f => f.Name));

            // This folder does not come from the repository; its ChildFolders are filled by hand.
            var held = new Folder(null, "held", "held", new PropertySet("held", "held", true));
            held.ChildFolders.Add(new Folder(held, "child", "child", held.PropertySet));
            // When ChildFolders is already filled, GetSubFolders returns those children as given.
            Assert.Equal("child", exporter.GetSubFolders(held).Single().Name);
        }

        [Fact]
        public void Items_VersionsWithWebUrlVirtualPartsAndRenditions()
        {
            var exporter = Shared.Connected();
            var specs = Shared.Folder("Projects", "Specs");

            var plan = exporter.GetFolderItems(specs, null, false, 0);
            // Both versions of plan.docx are listed, oldest first.
            Assert.Equal(new[] { "1.0", "1.1" }, plan.Cast<Document>().Select(d => d.Version));
            // Every version carries the same weburl, built from the service URL and the document's
            // path.
            Assert.All(plan, i => Assert.Equal(Shared.Server.ServiceUrl + "/Projects/Specs/plan.docx", i.GetPropertyValue("weburl")));
            // The second item, version 1.1, carries its own object id.
            Assert.Equal("0900c35080000603", plan[1].GetPropertyValue("r_object_id"));

            var handbook = exporter.GetSubFolders(specs).Single(f => f.Name == "handbook.docx");
            Assert.Equal(new[] { "handbook.docx", "chapter1.txt", "chapter2.txt" }, exporter.GetFolderItems(handbook, null, false, 0).Select(i => i.Name));

            var report = Shared.Folder("Projects", "Private", "report.docx");
            Assert.Equal(new[] { "report.pdf", "report.docx" }, exporter.GetFolderItems(report, null, false, 0).Select(i => i.Name));
        }

        [Fact]
        public void Download_WritesContentWithItsExtension()
        {
            var exporter = Shared.Connected();
            var drafts = Shared.Folder("Projects", "Specs", "Drafts");
            var notes = exporter.GetFolderItems(drafts, null, false, 0).Single();
            var destination = Shared.TempFolder();

            // The name has no extension, so one is appended: notes is written as notes.txt.
            Assert.True(exporter.DownloadItem(drafts, notes, destination, "notes", out var error), error);
            Assert.Equal("Draft notes without a file extension.\n", File.ReadAllText(Path.Combine(destination, "notes.txt")));
            // A null item throws ArgumentNullException instead of returning false.
            Assert.Throws<ArgumentNullException>(() => exporter.DownloadItem(drafts, null, destination, "notes", out error));
        }

        [Fact]
        public void Security_AclsFromDmAclAndInheritance()
        {
            var exporter = Shared.Connected();
            var projects = Shared.Folder("Projects");

            // The owner dmadmin comes first; the other entries follow in the order shown.
            Assert.Equal(new[] { "dmadmin:8191", "dm_world:3", "editors:1823" }, projects.ACL.Entries.Select(e => e.Entity.Id + ":" + e.Mask));
            Assert.True(Shared.Folder("Projects", "Specs").InheritSecurity);
            // Private has its own ACL and so does not inherit, unlike Specs.
            Assert.False(Shared.Folder("Projects", "Private").InheritSecurity);
            var editors = (Group)exporter.GetEntityDetails("Editors");
            Assert.Equal(new[] { "jsmith" }, editors.Users.Select(u => u.Id));
            // Editors has the user jsmith and the nested group reviewers as separate members.
            Assert.Equal(new[] { "reviewers" }, editors.Groups.Select(g => g.Id));
            Assert.Equal(7, exporter.GetRoles().Length);
            // Seven roles and fourteen permissions are offered.
            Assert.Equal(14, exporter.GetPermissions().Length);
        }

        [Fact]
        public void Properties_ItemsCarryValuesOfTheirTypesPropertySet()
        {
            var exporter = Shared.Connected();
            var readme = exporter.GetFolderItems(Shared.Folder("Projects"), null, false, 0).Single(i => i.Name == "readme.txt");

            Assert.Equal("dmadmin", readme.GetPropertyValue("createdBy"));
            Assert.Equal("dmadmin", readme.GetPropertyValue("modifiedBy"));
            Assert.IsType<DateTime>(readme.GetPropertyValue("modified"));
            // The size is boxed as a long, so comparing it with the int 59 would fail.
            Assert.Equal(59L, readme.GetPropertyValue("fileSize"));
            Assert.Equal("crtext", readme.GetPropertyValue("a_content_type"));
            Assert.Contains(exporter.GetPropertiesSets(), s => s.Id == "dm_document" && s.Properties.Any(p => p.Id == "a_content_type"));
        }

        [Fact]
        public void Analysis_CountsItemsAndSizesWithAndWithoutVersions()
        {
            var exporter = Shared.Connected();
            var report = new AnalysisReport();

            exporter.GetFoldersize(Shared.Folder("Projects"), report);

            // With versions counted there is one more item and 26 more bytes than without; three
            // folders below Projects are counted.
            Assert.Equal(new long[] { 6, 210, 7, 236, 3 },
                new[] { report.ItemCountWithoutVersion, report.SizeWithOutVersion, report.ItemCountWithVersion, report.SizeWithVersion, report.FolderCount });
        }

        [Fact]
        public void FilterFields_BuiltInFieldsThenConfiguredOnes()
        {
            var exporter = Shared.Connected();

            var fields = exporter.GetFilterFields().Properties;

            // The built-in fields come first, then the configured Subject field.
            Assert.Equal(new[] { "Created By", "Modified By", "Object Type", "Object Id", "Content Type", "Subject" }, fields.Select(p => p.Title));
            // The content-type choices are the repository's two content types, crtext and pdf.
            Assert.Equal(new object[] { "crtext", "pdf" }, fields.Single(p => p.Id == "a_content_type").Choices);
        }

        [Fact]
        public void Icons_FourImagesAndAnIndexByAdapter()
        {
            var exporter = Shared.Connected();
            var repository = Shared.Folder();
            var projects = Shared.Folder("Projects");
            var specs = exporter.GetSubFolders(projects).First();

            // The image list holds four icons, one for each IconIndex value checked below.
            Assert.Equal(4, exporter.IconsImageList.Images.Count);
            Assert.Equal((int)IconIndex.Repository, exporter.GetImageListIconIndex(repository));
            Assert.Equal((int)IconIndex.Cabinet, exporter.GetImageListIconIndex(projects));
            Assert.Equal((int)IconIndex.Folder, exporter.GetImageListIconIndex(specs));
            // A virtual document listed as a folder gets the VDR icon.
            Assert.Equal((int)IconIndex.VDR, exporter.GetImageListIconIndex(exporter.GetSubFolders(specs).Single(f => f.Name == "handbook.docx")));
        }

        [Fact]
        public void Options_RoundTripThroughCustomOptionsData()
        {
            var exporter = Shared.Exporter;
            exporter.CustomOptions = Shared.Options(docBase: "archive");

            // The serialized data holds the archive options, including the password.
            var data = exporter.CustomOptionsData;
            exporter.CustomOptions = Shared.Options();
            // Setting the data replaces the options just set, so archive comes back.
            exporter.CustomOptionsData = data;

            Assert.Equal("archive", ((CustomOptions)exporter.CustomOptions).DocBase);
            Assert.Equal(Shared.Password, ((CustomOptions)exporter.CustomOptions).Password);
        }

        [Fact]
        public void ConnectionPanel_HandsTheFieldsBackAsOptions()
        {
            var panel = Shared.Exporter.GetCustomOptionsPanels(Shared.Options(docBase: "archive"))[0];

            Assert.IsType<WizardPanelConnection>(panel);
            // The connection panel is searched recursively for a tab control with four pages.
            Assert.Equal(4, ((TabControl)panel.Controls.Find("tabControl", true).Single()).TabPages.Count);
            var options = (CustomOptions)panel.GetExportParams();
            Assert.Equal("archive", options.DocBase);
            // The web URL field carries the demo server's service URL.
            Assert.Equal(Shared.Server.ServiceUrl, options.WebtopUrl);
        }

        [Fact]
        public void PauseResume_DownloadWaitsUntilResume()
        {
            var exporter = Shared.Connected();
            var projects = Shared.Folder("Projects");
            // The item is listed before pausing, so only the download itself is held.
            var readme = exporter.GetFolderItems(projects, null, false, 0).First(i => i.Name == "readme.txt");

            exporter.Pause();
            var download = Task.Run(() => exporter.DownloadItem(projects, readme, Shared.TempFolder(), "readme.txt", out _));
            // Still unfinished after 300 ms shows the download is waiting on the pause.
            Assert.False(download.Wait(300));
            exporter.Resume();

            // After Resume the download finishes and succeeds.
            Assert.True(download.Wait(10000) && download.Result);
        }
    }
}
