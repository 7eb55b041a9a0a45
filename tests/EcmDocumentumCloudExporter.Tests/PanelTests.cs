/*
 * Works the exporter's connection panel as a user would: fields are found by control name, buttons
 * are clicked, and warnings land in a list through a replaced MessageBoxManager. The tests cover
 * listing repositories with Refresh and the order of IsValid's field checks. They also cover
 * saving settings to an XML file (the password encrypted, and only when remembered), reloading
 * them into a new panel, and which controls the checkboxes enable.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using Talnelio.Common.EcmDocumentumCloudExporter.Models;
using Talnelio.Common.EcmExporterWizard;
using Talnelio.Common.MessageBoxes;
using Xunit;

namespace EcmDocumentumCloudExporter.Tests
{
    /// <summary>
    /// The connection panel in a shown form, as the host's wizard holds it; its warnings are recorded
    /// instead of being shown in a modal box.
    /// </summary>
    public sealed class PanelTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so every test starts with its own empty form
        /// and warning list.
        /// </summary>
        private readonly Form _form = new Form();
        private readonly List<string> _warnings = new List<string>();
        private readonly string _settingsPath;

        public PanelTests()
        {
            // The message box service is static and process-wide; Dispose puts a real one back so
            // code running afterwards shows boxes again.
            MessageBoxManager.Instance = new RecordingMessageBoxes(_warnings);
            // Shared sets XDG_DATA_HOME to a temporary folder, which .NET on Unix uses for local
            // application data, so this path points into that folder.
            _settingsPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Talnelio", "DocumentumOnlineOptions.xml");
        }

        public void Dispose()
        {
            MessageBoxManager.Instance = new MessageBoxManager();
            _form.Dispose();
        }

        private CustomOptionsWizardPanel Show(CustomOptions options)
        {
            // Takes the first panel the exporter offers; passing null, as the reload check does,
            // makes the panel fill its fields from the saved file.
            var panel = Shared.Exporter.GetCustomOptionsPanels(options)[0];
            // Button.PerformClick does nothing unless the button can be selected, which needs a
            // visible control, so the panel is placed in a shown form.
            _form.Controls.Add(panel);
            _form.Show();
            return panel;
        }

        private XmlDocument Saved()
        {
            var document = new XmlDocument();
            document.Load(_settingsPath);
            return document;
        }

        private static T Find<T>(Control panel, string name) where T : Control
        {
            // Searches nested controls too; Single fails the test if the name is missing or
            // appears twice.
            return (T)panel.Controls.Find(name, true).Single();
        }

        [Fact]
        public void Refresh_ListsTheServiceRepositories_AFailureShowsAWarning()
        {
            var panel = Show(Shared.Options());
            Find<TextBox>(panel, "textBoxPassword").Text = Shared.Password;

            Find<Button>(panel, "buttonRefresh").PerformClick();
            Assert.Equal(new object[] { "archive", "demo" }, Find<ComboBox>(panel, "comboBoxDocBase").Items.Cast<object>());

            Find<TextBox>(panel, "textBoxPassword").Text = "wrong";
            Find<Button>(panel, "buttonRefresh").PerformClick();
            Assert.Equal(new[] { "Failed to get repos" }, _warnings);
        }

        [Theory]
        [InlineData("textBoxServiceUrl", "", "You must enter a service url")]
        [InlineData("textBoxUsername", " ", "You must enter a username")]
        [InlineData("textBoxPassword", "", "You must enter a password")]
        [InlineData("comboBoxDocBase", "", "You must enter a repo name")]
        [InlineData("textBoxServiceUrl", "ftp://127.0.0.1/dctm-rest/services", "Service url must start with http(s)://")]
        public void IsValid_StopsAtTheFirstEmptyFieldOrAUrlWithoutHttp(string field, string value, string warning)
        {
            var panel = Show(Shared.Options());
            Find<TextBox>(panel, "textBoxPassword").Text = Shared.Password;
            // Find<Control> lets Text be set on a TextBox or on the DocBase ComboBox alike; the
            // single-space username shows that blanks count as empty.
            Find<Control>(panel, field).Text = value;

            Assert.False(panel.IsValid());
            // Only one warning is recorded, so IsValid stops at the first failing field instead of
            // reporting them all.
            Assert.Equal(new[] { warning }, _warnings);
        }

        [Fact]
        public void IsValid_HandsTheRepositoryOnAndSavesTheSettings_ThePasswordOnlyWhenRemembered()
        {
            var panel = Show(Shared.Options(docBase: "archive"));
            Find<TextBox>(panel, "textBoxPassword").Text = Shared.Password;

            Assert.True(panel.IsValid());
            // A valid panel passes the chosen repository on to the shared exporter.
            Assert.Equal("archive", Shared.Exporter.SelectedRepository);
            // With rememberPassword unchecked the saved file holds no Password element at all.
            Assert.Empty(Saved().GetElementsByTagName("Password"));

            Find<CheckBox>(panel, "rememberPassword").Checked = true;
            Assert.True(panel.IsValid());
            // Once remembered, the password is written in a form other than the plain text.
            var saved = Saved().SelectSingleNode("CustomOptions/Password").InnerText;
            Assert.NotEqual(Shared.Password, saved);

            // A second panel on the same form, given no options, must decrypt the saved password
            // and restore the repository and service URL.
            var loaded = Show(null);
            Assert.Equal(Shared.Password, Find<TextBox>(loaded, "textBoxPassword").Text);
            Assert.Equal("archive", Find<ComboBox>(loaded, "comboBoxDocBase").Text);
            Assert.Equal(Shared.Server.ServiceUrl, Find<TextBox>(loaded, "textBoxServiceUrl").Text);
        }

        [Fact]
        public void Checkboxes_ExportSecurityEnablesXPerms_AutoPauseEnablesTheTimePickers()
        {
            // Security starts off so that checking checkBoxExportSecurity is a real change that
            // fires the panel's handler.
            var panel = Show(Shared.Options(security: false));
            var xperms = Find<CheckBox>(panel, "checkBoxExportXPermsSetAsRole");
            var pickers = new[] { Find<DateTimePicker>(panel, "pauseTimePicker"), Find<DateTimePicker>(panel, "ResumeTimePicker") };

            Find<CheckBox>(panel, "checkBoxExportSecurity").Checked = true;
            Assert.True(xperms.Enabled);
            Find<CheckBox>(panel, "checkBoxExportSecurity").Checked = false;
            Assert.False(xperms.Enabled);

            // One checkbox enables or disables both the pause and resume time pickers together.
            Find<CheckBox>(panel, "chkUseAutoPause").Checked = true;
            Assert.All(pickers, p => Assert.True(p.Enabled));
            Find<CheckBox>(panel, "chkUseAutoPause").Checked = false;
            Assert.All(pickers, p => Assert.False(p.Enabled));
        }

        /// <summary>
        /// Records each message instead of showing it and answers OK, so IsValid and Refresh never
        /// wait on a modal box.
        /// </summary>
        private sealed class RecordingMessageBoxes : MessageBoxManager
        {
            private readonly List<string> _shown;

            public RecordingMessageBoxes(List<string> shown)
            {
                _shown = shown;
            }

            public override DialogResult Show(IWin32Window owner, string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
            {
                _shown.Add(text);
                return DialogResult.OK;
            }
        }
    }
}
