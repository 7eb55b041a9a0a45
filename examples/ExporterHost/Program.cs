// The host program's part, in one short example: loads the exporter as the host does and runs each job
// against a Documentum REST service (for instance the stand-in in stubs/DocumentumRestServer).
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using Talnelio.Common.EcmDocumentumCloudExporter;
using Talnelio.Common.EcmDocumentumCloudExporter.Models;
using Talnelio.Common.EcmExporter;

namespace ExporterHost
{
    /// <summary>
    /// Command-line host that drives one DocumentumCloudExporter through options, connection,
    /// listing, download and size reporting, writing progress to the console.
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// Main takes either an options file or --wizard, plus an output folder, and exits with 2
        /// on wrong usage, 1 when no options are obtained or Connect fails, and 0 after a full run;
        /// STAThread is there because wizard mode shows a WinForms dialog.
        /// </summary>
        [STAThread]
        public static int Main(string[] args)
        {
            if (args.Length != 2)
            {
                Console.Error.WriteLine("usage: ExporterHost.exe <options file> <output folder>\n       ExporterHost.exe --wizard <output folder>");
                return 2;
            }
            IEcmXmlStoreExporter exporter = new DocumentumCloudExporter();
            // With "--wizard" first the options come from the exporter's panel, otherwise the
            // first argument is loaded as an XML options file; either way null, such as a
            // cancelled wizard, ends the run with 1.
            var options = args[0] == "--wizard" ? RunWizard(exporter) : ReadOptions(args[0]);
            if (options == null)
                return 1;
            exporter.CustomOptions = options;

            // The TestConnection result and its error text are only printed; the run goes on to
            // Connect whatever it returns.
            Console.WriteLine("TestConnection: {0} {1}", exporter.TestConnection(out var error), error);
            // On a failed Connect the execution report is printed before returning, so its entries
            // show why.
            if (!exporter.Connect(null, null, null, true))
            {
                PrintReport(exporter);
                return 1;
            }
            Console.WriteLine("Filter fields: " + string.Join(", ", exporter.GetFilterFields().Properties.Select(p => p.Title)));
            Console.WriteLine("Roles: " + string.Join(", ", exporter.GetRoles().Select(r => r.Title)));
            Console.WriteLine("Permissions: " + string.Join(", ", exporter.GetPermissions().Select(p => p.Title + "=" + p.Mask)));

            // Each root folder is mirrored into a directory of its own name under the output
            // folder, and then sized with a fresh AnalysisReport so counts never carry over from
            // one root to the next.
            foreach (var root in exporter.GetRootFolders())
            {
                Walk(exporter, root, Path.Combine(args[1], root.Name), "");
                var report = new AnalysisReport();
                exporter.GetFoldersize(root, report);
                Console.WriteLine("Size of {0}: {1} items, {2} bytes; with versions {3} items, {4} bytes; {5} folders",
                    root.Name, report.ItemCountWithoutVersion, report.SizeWithOutVersion,
                    report.ItemCountWithVersion, report.SizeWithVersion, report.FolderCount);
            }
            PrintReport(exporter);
            exporter.Close();
            return 0;
        }

        /// <summary>
        /// XmlDocument.Load throws on a missing or malformed file and nothing here catches it, so
        /// such a file ends Main with an exception rather than an exit code.
        /// </summary>
        private static object ReadOptions(string file)
        {
            var document = new XmlDocument();
            document.Load(file);
            return new CustomOptionsParser().GetCustomOptions(document.DocumentElement);
        }

        private static object RunWizard(IEcmXmlStoreExporter exporter)
        {
            // Only the first panel the exporter returns is shown.
            var panel = exporter.GetCustomOptionsPanels(null)[0];
            using (var form = new Form { Text = exporter.Name, Width = 560, Height = 360 })
            {
                var ok = new Button { Text = "OK", Dock = DockStyle.Bottom };
                var cancel = new Button { Text = "Cancel", Dock = DockStyle.Bottom, DialogResult = DialogResult.Cancel };
                // OK closes the dialog only when the panel reports valid input; otherwise the form
                // stays open for corrections, while Cancel or Esc (the CancelButton) closes it
                // with Cancel and RunWizard returns null.
                ok.Click += (sender, e) =>
                {
                    if (panel.IsValid())
                        form.DialogResult = DialogResult.OK;
                };
                // The panel is added before the two bottom-docked buttons, so it fills the space
                // they leave.
                panel.Dock = DockStyle.Fill;
                form.Controls.Add(panel);
                form.Controls.Add(ok);
                form.Controls.Add(cancel);
                form.CancelButton = cancel;
                return form.ShowDialog() == DialogResult.OK ? panel.GetExportParams() : null;
            }
        }

        /// <summary>
        /// Depth-first walk: the folder line is printed and its directory created, each item is
        /// listed and downloaded, and then every subfolder is walked into a subdirectory with two
        /// more spaces of indent.
        /// </summary>
        private static void Walk(IEcmXmlStoreExporter exporter, Folder folder, string directory, string indent)
        {
            Console.WriteLine("{0}[{1}] {2}  ACL: {3}", indent, exporter.GetImageListIconIndex(folder), folder.Name, DescribeAcl(folder.ACL));
            Directory.CreateDirectory(directory);
            foreach (var item in exporter.GetFolderItems(folder, null, false, 0))
            {
                // Version is null for anything that is not a Document, which keeps the item name
                // unchanged; "report.pdf" at version "1.2" is saved as "report_v1-2.pdf".
                var version = (item as Document)?.Version;
                Console.WriteLine("{0}  - {1} v{2} weburl={3} modifiedBy={4} fileSize={5}  ACL: {6}", indent, item.Name, version,
                    item.GetPropertyValue("weburl"), item.GetPropertyValue("modifiedBy"), item.GetPropertyValue("fileSize"), DescribeAcl(item.ACL));
                // Versions of one document share its name, so each file name carries its version.
                var name = version == null ? item.Name
                    : Path.GetFileNameWithoutExtension(item.Name) + "_v" + version.Replace('.', '-') + Path.GetExtension(item.Name);
                // A failed download is only printed and the loop moves on to the next item.
                if (!exporter.DownloadItem(folder, item, directory, name, out var message))
                    Console.WriteLine("{0}    not downloaded: {1}", indent, message);
            }
            foreach (var subFolder in exporter.GetSubFolders(folder))
                Walk(exporter, subFolder, Path.Combine(directory, subFolder.Name), indent + "  ");
        }

        /// <summary>
        /// A null list prints "-", and each entry prints as entity id and mask, with "?" for an
        /// entry without an entity, for example "u1:7, ?:3".
        /// </summary>
        private static string DescribeAcl(AccessControlList acl)
        {
            return acl == null ? "-" : string.Join(", ", acl.Entries.Select(e => (e.Entity?.Id ?? "?") + ":" + e.Mask));
        }

        private static void PrintReport(IEcmXmlStoreExporter exporter)
        {
            foreach (var entry in exporter.ExecutionReport.Entries)
                Console.WriteLine("Report {0}", entry);
        }
    }
}
