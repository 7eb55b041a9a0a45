/*
 * A WinForms user control that gathers the connection details and export settings for a Documentum
 * REST export across four tabs, and stores them between runs. SetValues is the entry point. With
 * an options object it fills the controls through SetExportParams; with null, LoadCustomOptions
 * reads a per-user XML file instead. GetExportParams reads the controls back into a CustomOptions
 * and also writes the three auto-pause values to the static Options store, which both loaders read
 * from. IsValid checks the required fields, hands the repository name to the exporter and saves
 * the settings to the same XML file. The Refresh button asks the REST service for repository
 * titles.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Xml.Serialization;
using Emc.Documentum.Rest.DataModel;
using Emc.Documentum.Rest.Net;
using Talnelio.Common.Branding;
using Talnelio.Common.EcmDocumentumCloudExporter.Models;
using Talnelio.Common.MessageBoxes;

namespace Talnelio.Common.EcmDocumentumCloudExporter.Panels
{
    public class ConnectionPanel : UserControl
    {
        /// <summary>
        /// Assigned only by SetValues. IsValid calls SetRepository on it outside its try block, so
        /// SetValues must run before IsValid.
        /// </summary>
        private DocumentumCloudExporter _exporter;
        private CustomOptions _options;
        /// <summary>
        /// Owns toolTip1 and is disposed in Dispose.
        /// </summary>
        private IContainer components;
        private TabControl tabControl;
        private TabPage tabPageAdvanced;
        private TabPage tabPageCredentials;
        private TabPage tabPageGeneral;
        private ToolTip toolTip1;
        private GroupBox groupBox1;
        private Label lblHostUrl;
        private TextBox textBoxServiceUrl;
        private TextBox textBoxUsername;
        private CheckBox rememberPassword;
        private Label label2;
        private TextBox textBoxPassword;
        private Label labelDocBase;
        private Button buttonRefresh;
        private Label labelPassword;
        private ComboBox comboBoxDocBase;
        private Label labelUsername;
        private GroupBox groupBox2;
        private CheckBox checkBoxExportSecurity;
        private CheckBox chkSkipNestedGroupsOrSubgroups;
        private CheckBox checkBoxVirtualDocuments;
        private CheckBox chkSkipCheckedOutItems;
        private CheckBox checkBoxVersions;
        private CheckBox checkBoxExportRenditions;
        private GroupBox groupBoxLinksItems;
        private RadioButton radioButtonItemLinksFirstLocation;
        private RadioButton radioButtonItemLinksDuplicate;
        private CheckBox checkBoxExportXPermsSetAsRole;
        private GroupBox groupBoxLinksFolders;
        private RadioButton radioButtonFolderLinksFirstLocation;
        private RadioButton radioButtonFolderLinksDuplicate;
        private GroupBox groupBox3;
        private TextBox textBoxDirectRoots;
        private Label labelDirectRoots;
        private TextBox textBoxSecurityImport;
        private Label labelSecurityImport;
        private TabPage tabPage1;
        private GroupBox groupBox5;
        private Label label10;
        private Label label11;
        /// <summary>
        /// Both pickers use the HH:mm up-down format, and their Text, not their Value, is what
        /// moves to and from Options.
        /// </summary>
        private DateTimePicker ResumeTimePicker;
        private Label label12;
        private DateTimePicker pauseTimePicker;
        private Label label13;
        private CheckBox chkUseAutoPause;

        public ConnectionPanel()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Stores the exporter and options first, then picks one source for the control values: the
        /// given options object, or the saved file when options is null.
        /// </summary>
        public void SetValues(DocumentumCloudExporter exporter, CustomOptions options)
        {
            _exporter = exporter;
            _options = options;

            if (options == null)
            {
                LoadCustomOptions();
                return;
            }

            SetExportParams(options);
        }
        /// <summary>
        /// The auto-pause values come from Options before the file check, so they are applied even
        /// when no settings file exists. Any exception, such as malformed XML, is logged and stops
        /// the fill at that point, which can leave some controls loaded and others at their
        /// defaults.
        /// </summary>
        private void LoadCustomOptions()
        {
            try
            {
                pauseTimePicker.Text = Options.OptionExporterOptionPause;
                ResumeTimePicker.Text = Options.OptionExporterOptionResume;

                chkUseAutoPause.Checked = Options.OptionExportOptionUseAutoPauseAndResume;


                var serializer = new XmlSerializer(typeof(CustomOptions));

                // Resolves to LocalApplicationData\<CompanyName>\DocumentumOnlineOptions.xml, the
                // same path IsValid writes to.
                var localApplicationData = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), Branding.Branding.CompanyName);
                var settingsPath = Path.Combine(localApplicationData, "DocumentumOnlineOptions.xml");
                if (!File.Exists(settingsPath))
                    return;

                CustomOptions customOptions;
                using (var fileStream = new FileStream(settingsPath, FileMode.Open))
                {
                    // The password is run through GetPasswordDecryptedCustomOptions, the
                    // counterpart of GetPasswordEncryptedCustomOptions in IsValid.
                    customOptions = (CustomOptions)((CustomOptions)serializer.Deserialize(fileStream)).GetPasswordDecryptedCustomOptions();
                    fileStream.Close();
                }
                textBoxUsername.Text = customOptions.Username;
                rememberPassword.Checked = customOptions.RememberPassword;
                // The password box is filled only when the saved flag is set; otherwise it keeps
                // whatever it already holds.
                if (customOptions.RememberPassword)
                {
                    textBoxPassword.Text = customOptions.Password;
                }
                comboBoxDocBase.Text = customOptions.DocBase;
                textBoxServiceUrl.Text = customOptions.WebtopUrl;
                textBoxSecurityImport.Text = customOptions.ImportSecurityEntities;
                checkBoxVersions.Checked = customOptions.ExportVersions;
                checkBoxVirtualDocuments.Checked = customOptions.ExportVirtualDocuments;
                checkBoxExportRenditions.Checked = customOptions.ExportRenditions;
                checkBoxExportSecurity.Checked = customOptions.ExportSecurity;
                checkBoxExportXPermsSetAsRole.Checked = customOptions.ExportXPermsSetAsRole;
                chkSkipCheckedOutItems.Checked = customOptions.SkipCheckedOutItems;
                chkSkipNestedGroupsOrSubgroups.Checked = customOptions.SkipNestedGroupsOrSubgroups;
                // Both radio buttons of each pair are set from one flag, so exactly one ends up
                // checked whichever way the flag points.
                radioButtonItemLinksDuplicate.Checked = !customOptions.LinkItemFirstLocationOnly;
                radioButtonItemLinksFirstLocation.Checked = customOptions.LinkItemFirstLocationOnly;
                radioButtonFolderLinksDuplicate.Checked = !customOptions.LinkFolderFirstLocationOnly;
                radioButtonFolderLinksFirstLocation.Checked = customOptions.LinkFolderFirstLocationOnly;
                textBoxDirectRoots.Text = customOptions.DirectRoots;
            }
            catch (Exception ex)
            {
                Log.WriteLine(this, "Failed loading Documentum CustomOptions", ex);
            }
        }
        private void ShowWarning(string message)
        {
            MessageBoxManager.Instance.Show(this, message, "Documentum Exporter",
                MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
        }
        /// <summary>
        /// Builds a new CustomOptions from the controls, including the plain password, and returns
        /// it as object, so callers must cast. It also has a side effect on the static Options
        /// store.
        /// </summary>
        internal object GetExportParams()
        {
            var options = new CustomOptions
            {
                Username = textBoxUsername.Text,
                Password = textBoxPassword.Text,
                RememberPassword = rememberPassword.Checked,
                DocBase = comboBoxDocBase.Text,
                ImportSecurityEntities = textBoxSecurityImport.Text,
                WebtopUrl = textBoxServiceUrl.Text,
                ExportVersions = checkBoxVersions.Checked,
                ExportVirtualDocuments = checkBoxVirtualDocuments.Checked,
                ExportRenditions = checkBoxExportRenditions.Checked,
                ExportSecurity = checkBoxExportSecurity.Checked,
                ExportXPermsSetAsRole = checkBoxExportXPermsSetAsRole.Checked,
                SkipCheckedOutItems = chkSkipCheckedOutItems.Checked,
                SkipNestedGroupsOrSubgroups = chkSkipNestedGroupsOrSubgroups.Checked,
                LinkItemFirstLocationOnly = radioButtonItemLinksFirstLocation.Checked,
                LinkFolderFirstLocationOnly = radioButtonFolderLinksFirstLocation.Checked
                
            };

            // The auto-pause settings are not CustomOptions properties. They go to Options and are
            // therefore not written to the XML file by IsValid.
            Options.OptionExporterOptionPause = pauseTimePicker.Text;
            Options.OptionExporterOptionResume = ResumeTimePicker.Text;
            Options.OptionExportOptionUseAutoPauseAndResume = chkUseAutoPause.Checked;

            options.DirectRoots = textBoxDirectRoots.Text;
            
            return options;
        }

        /// <summary>
        /// A null argument or one of another type is ignored. Unlike LoadCustomOptions, this does
        /// not touch the password box or the remember-password box.
        /// </summary>
        internal void SetExportParams(object options)
        {
            var exportParams = options as CustomOptions;

            if (exportParams == null)
                return;

            textBoxUsername.Text = exportParams.Username;
            comboBoxDocBase.Text = exportParams.DocBase;
            textBoxSecurityImport.Text = exportParams.ImportSecurityEntities;
            textBoxServiceUrl.Text = exportParams.WebtopUrl;
            checkBoxVersions.Checked = exportParams.ExportVersions;
            checkBoxVirtualDocuments.Checked = exportParams.ExportVirtualDocuments;
            checkBoxExportRenditions.Checked = exportParams.ExportRenditions;
            checkBoxExportSecurity.Checked = exportParams.ExportSecurity;
            checkBoxExportXPermsSetAsRole.Checked = exportParams.ExportXPermsSetAsRole;
            chkSkipCheckedOutItems.Checked = exportParams.SkipCheckedOutItems;
            chkSkipNestedGroupsOrSubgroups.Checked = exportParams.SkipNestedGroupsOrSubgroups;
            radioButtonItemLinksDuplicate.Checked = !exportParams.LinkItemFirstLocationOnly;
            radioButtonItemLinksFirstLocation.Checked = exportParams.LinkItemFirstLocationOnly;
            radioButtonFolderLinksDuplicate.Checked = !exportParams.LinkFolderFirstLocationOnly;
            radioButtonFolderLinksFirstLocation.Checked = exportParams.LinkFolderFirstLocationOnly;
            textBoxDirectRoots.Text = exportParams.DirectRoots;

            pauseTimePicker.Text = Options.OptionExporterOptionPause;
            ResumeTimePicker.Text = Options.OptionExporterOptionResume;
            chkUseAutoPause.Checked = Options.OptionExportOptionUseAutoPauseAndResume;

            // Setting chkUseAutoPause.Checked to the value it already has raises no
            // CheckedChanged, so the pickers' enabled state is synced explicitly here.
            CheckAndUnchecked();
        }

        internal void Start()
        {

        }

        internal bool IsValid()
        {
            if (string.IsNullOrWhiteSpace(textBoxServiceUrl.Text))
            {
                ShowWarning("You must enter a service url");
                textBoxServiceUrl.Focus();
                return false;
            }
            if (string.IsNullOrWhiteSpace(textBoxUsername.Text))
            {
                ShowWarning("You must enter a username");
                textBoxUsername.Focus();
                return false;
            }
            if (string.IsNullOrWhiteSpace(textBoxPassword.Text))
            {
                ShowWarning("You must enter a password");
                textBoxPassword.Focus();
                return false;
            }
            if (string.IsNullOrWhiteSpace(comboBoxDocBase.Text))
            {
                ShowWarning("You must enter a repo name");
                comboBoxDocBase.Focus();
                return false;
            }
            if (!Regex.IsMatch(textBoxServiceUrl.Text, "^https?://"))
            {
                ShowWarning("Service url must start with http(s)://");
                textBoxServiceUrl.Focus();
                return false;
            }

            var repo = comboBoxDocBase.Text;

            // The exporter receives the repository only after every check has passed.
            _exporter.SetRepository(repo);

            try
            {
                var customOptions = (CustomOptions)GetExportParams();
                // The password is cleared before encryption when the user did not ask to remember
                // it, so the file then holds no password.
                if (!rememberPassword.Checked)
                    customOptions.Password = null;

                var serializer = new XmlSerializer(typeof(CustomOptions));
                customOptions = (CustomOptions)customOptions.GetPasswordEncryptedCustomOptions();

                var localApplicationData = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), Branding.Branding.CompanyName);
                var settingsPath = Path.Combine(localApplicationData, "DocumentumOnlineOptions.xml");

                // The company folder may not exist on first use, and FileStream does not create
                // missing directories.
                if (!Directory.Exists(Path.GetDirectoryName(settingsPath)))
                    Directory.CreateDirectory(Path.GetDirectoryName(settingsPath));

                // FileMode.Create truncates an existing file, so each save fully replaces the
                // previous settings.
                using (FileStream fileStream = new FileStream(settingsPath, FileMode.Create))
                {
                    serializer.Serialize(fileStream, customOptions);
                    fileStream.Flush();
                    fileStream.Close();

                }
            }
            catch (Exception ex)
            {
                // A failed save is logged only: IsValid still returns true and the export can
                // proceed with the settings in memory.
                Log.WriteLine(this, "Failed saving Documentum CustomOptions", ex);
            }

            return true;
        }

        /// <summary>
        /// Uses the URL and credentials exactly as typed, without the checks in IsValid. It fetches
        /// the service's HomeDocument, lists its repositories and replaces the combo items with
        /// their titles. The combo is Sorted, so the titles appear in alphabetical order rather
        /// than in server order.
        /// </summary>
        private void ButtonRefresh_Click(object sender, EventArgs e)
        {
            try
            {
                Application.UseWaitCursor = true;
                buttonRefresh.Enabled = false;

                var hostUrl = textBoxServiceUrl.Text;
                var username = textBoxUsername.Text;
                var password = textBoxPassword.Text;


                using (RestController restController = new RestController(username, password))
                {
                    var serializer = new JsonDotnetJsonSerializer();
                    restController.JsonSerializer = serializer;
                    HomeDocument serviceDocs = restController.Get<HomeDocument>(hostUrl, null);
                    var repos = serviceDocs.GetRepositories<Repository>(new FeedGetOptions());
                    // The list is cleared only after the fetch succeeds, so a failed request
                    // leaves the previous items in place.
                    comboBoxDocBase.Items.Clear();
                    foreach (var repo in repos.Entries)
                    {
                        comboBoxDocBase.Items.Add(repo.Title);
                    }
                }
                // The wait cursor and button state are restored on both the success path and the
                // failure path.
                Application.UseWaitCursor = false;
                buttonRefresh.Enabled = true;
            }
            catch (Exception ex)
            {
                Application.UseWaitCursor = false;
                buttonRefresh.Enabled = true;
                Log.DebugWrite(this, ex, "Failed to get repositories");
                ShowWarning("Failed to get repos");
            }
        }

        /// <summary>
        /// Extended permissions as roles can be chosen only while security export is on. This runs
        /// only when the security box actually changes state.
        /// </summary>
        private void CheckBoxExportSecurity_CheckedChanged(object sender, EventArgs e)
        {
            checkBoxExportXPermsSetAsRole.Enabled = checkBoxExportSecurity.Checked;
        }

        private void chkUseAutoPause_CheckedChanged(object sender, EventArgs e)
        {
            CheckAndUnchecked();
        }

        /// <summary>
        /// Both pickers are enabled, then disabled again unless auto pause is checked, so their
        /// state always follows the checkbox.
        /// </summary>
        private void CheckAndUnchecked()
        {
            pauseTimePicker.Enabled = true;
            ResumeTimePicker.Enabled = true;

            if (!chkUseAutoPause.Checked)
            {
                pauseTimePicker.Enabled = false;
                ResumeTimePicker.Enabled = false;
            }
        }

        /// <summary>
        /// Disposes the designer container (and with it the tooltip) before the base control tears
        /// down its child controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout code. It builds the Credentials, General, Advanced and Actions tabs and
        /// wires three handlers: the Refresh click and the CheckedChanged events of the security
        /// and auto-pause boxes. The initial defaults are auto pause checked and the "duplicate"
        /// option selected in both link groups.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            tabControl = new TabControl();
            tabPageCredentials = new TabPage();
            groupBox1 = new GroupBox();
            lblHostUrl = new Label();
            textBoxServiceUrl = new TextBox();
            textBoxUsername = new TextBox();
            rememberPassword = new CheckBox();
            label2 = new Label();
            textBoxPassword = new TextBox();
            labelDocBase = new Label();
            buttonRefresh = new Button();
            labelPassword = new Label();
            comboBoxDocBase = new ComboBox();
            labelUsername = new Label();
            tabPageGeneral = new TabPage();
            groupBox2 = new GroupBox();
            checkBoxExportSecurity = new CheckBox();
            chkSkipNestedGroupsOrSubgroups = new CheckBox();
            checkBoxVirtualDocuments = new CheckBox();
            chkSkipCheckedOutItems = new CheckBox();
            checkBoxVersions = new CheckBox();
            checkBoxExportRenditions = new CheckBox();
            groupBoxLinksItems = new GroupBox();
            radioButtonItemLinksFirstLocation = new RadioButton();
            radioButtonItemLinksDuplicate = new RadioButton();
            checkBoxExportXPermsSetAsRole = new CheckBox();
            groupBoxLinksFolders = new GroupBox();
            radioButtonFolderLinksFirstLocation = new RadioButton();
            radioButtonFolderLinksDuplicate = new RadioButton();
            tabPageAdvanced = new TabPage();
            groupBox3 = new GroupBox();
            textBoxDirectRoots = new TextBox();
            labelDirectRoots = new Label();
            textBoxSecurityImport = new TextBox();
            labelSecurityImport = new Label();
            tabPage1 = new TabPage();
            toolTip1 = new ToolTip(components);
            groupBox5 = new GroupBox();
            label10 = new Label();
            label11 = new Label();
            ResumeTimePicker = new DateTimePicker();
            label12 = new Label();
            pauseTimePicker = new DateTimePicker();
            label13 = new Label();
            chkUseAutoPause = new CheckBox();
            tabControl.SuspendLayout();
            tabPageCredentials.SuspendLayout();
            groupBox1.SuspendLayout();
            tabPageGeneral.SuspendLayout();
            groupBox2.SuspendLayout();
            groupBoxLinksItems.SuspendLayout();
            groupBoxLinksFolders.SuspendLayout();
            tabPageAdvanced.SuspendLayout();
            groupBox3.SuspendLayout();
            tabPage1.SuspendLayout();
            groupBox5.SuspendLayout();
            SuspendLayout();
            // 
            // tabControl
            // 
            tabControl.Controls.Add(tabPageCredentials);
            tabControl.Controls.Add(tabPageGeneral);
            tabControl.Controls.Add(tabPageAdvanced);
            tabControl.Controls.Add(tabPage1);
            tabControl.Dock = DockStyle.Fill;
            tabControl.Location = new Point(0, 0);
            tabControl.Name = "tabControl";
            tabControl.SelectedIndex = 0;
            tabControl.Size = new Size(425, 257);
            tabControl.TabIndex = 0;
            // 
            // tabPageCredentials
            // 
            tabPageCredentials.Controls.Add(groupBox1);
            tabPageCredentials.Location = new Point(4, 22);
            tabPageCredentials.Name = "tabPageCredentials";
            tabPageCredentials.Padding = new Padding(3);
            tabPageCredentials.Size = new Size(417, 231);
            tabPageCredentials.TabIndex = 0;
            tabPageCredentials.Text = "Credentials";
            tabPageCredentials.UseVisualStyleBackColor = true;
            // 
            // groupBox1
            // 
            groupBox1.Controls.Add(lblHostUrl);
            groupBox1.Controls.Add(textBoxServiceUrl);
            groupBox1.Controls.Add(textBoxUsername);
            groupBox1.Controls.Add(rememberPassword);
            groupBox1.Controls.Add(label2);
            groupBox1.Controls.Add(textBoxPassword);
            groupBox1.Controls.Add(labelDocBase);
            groupBox1.Controls.Add(buttonRefresh);
            groupBox1.Controls.Add(labelPassword);
            groupBox1.Controls.Add(comboBoxDocBase);
            groupBox1.Controls.Add(labelUsername);
            groupBox1.Location = new Point(3, -2);
            groupBox1.Name = "groupBox1";
            groupBox1.Size = new Size(518, 139);
            groupBox1.TabIndex = 34;
            groupBox1.TabStop = false;
            // 
            // lblHostUrl
            // 
            lblHostUrl.AutoSize = true;
            lblHostUrl.Location = new Point(-1, 15);
            lblHostUrl.Name = "lblHostUrl";
            lblHostUrl.Size = new Size(62, 13);
            lblHostUrl.TabIndex = 42;
            lblHostUrl.Text = "Service Url:";
            // 
            // textBoxServiceUrl
            // 
            textBoxServiceUrl.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            textBoxServiceUrl.Location = new Point(63, 11);
            textBoxServiceUrl.Name = "textBoxServiceUrl";
            textBoxServiceUrl.Size = new Size(331, 20);
            textBoxServiceUrl.TabIndex = 43;
            toolTip1.SetToolTip(textBoxServiceUrl, "Enter the Rest Service urls. Example: http://demo-server:8080/dctm-rest/services");
            // 
            // textBoxUsername
            // 
            textBoxUsername.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            textBoxUsername.Location = new Point(63, 37);
            textBoxUsername.Name = "textBoxUsername";
            textBoxUsername.Size = new Size(331, 20);
            textBoxUsername.TabIndex = 34;
            // 
            // rememberPassword
            // 
            rememberPassword.AutoSize = true;
            rememberPassword.Location = new Point(63, 88);
            rememberPassword.Name = "rememberPassword";
            rememberPassword.Size = new Size(125, 17);
            rememberPassword.TabIndex = 41;
            rememberPassword.Text = "Remember password";
            // 
            // label2
            // 
            label2.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            label2.Font = new Font("Microsoft Sans Serif", 7F, FontStyle.Regular, GraphicsUnit.Point, 177);
            label2.ForeColor = SystemColors.ControlDarkDark;
            label2.Location = new Point(401, 33);
            label2.Name = "label2";
            label2.Size = new Size(122, 40);
            label2.TabIndex = 40;
            label2.Text = @"Username && Password are both case sensitive.";
            // 
            // textBoxPassword
            // 
            textBoxPassword.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            textBoxPassword.Location = new Point(63, 62);
            textBoxPassword.Name = "textBoxPassword";
            textBoxPassword.PasswordChar = '*';
            textBoxPassword.Size = new Size(331, 20);
            textBoxPassword.TabIndex = 36;
            // 
            // labelDocBase
            // 
            labelDocBase.AutoSize = true;
            labelDocBase.Location = new Point(-1, 115);
            labelDocBase.Name = "labelDocBase";
            labelDocBase.Size = new Size(60, 13);
            labelDocBase.TabIndex = 37;
            labelDocBase.Text = "Repository:";
            // 
            // buttonRefresh
            // 
            buttonRefresh.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            buttonRefresh.FlatStyle = FlatStyle.System;
            buttonRefresh.Location = new Point(404, 104);
            buttonRefresh.Name = "buttonRefresh";
            buttonRefresh.Size = new Size(78, 24);
            buttonRefresh.TabIndex = 39;
            buttonRefresh.Text = "Refresh";
            buttonRefresh.Click += ButtonRefresh_Click;
            // 
            // labelPassword
            // 
            labelPassword.AutoSize = true;
            labelPassword.Location = new Point(-1, 67);
            labelPassword.Name = "labelPassword";
            labelPassword.Size = new Size(56, 13);
            labelPassword.TabIndex = 35;
            labelPassword.Text = @"Password:";
            // 
            // comboBoxDocBase
            // 
            comboBoxDocBase.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            comboBoxDocBase.Location = new Point(63, 111);
            comboBoxDocBase.Name = "comboBoxDocBase";
            comboBoxDocBase.Size = new Size(331, 21);
            comboBoxDocBase.Sorted = true;
            comboBoxDocBase.TabIndex = 38;
            // 
            // labelUsername
            // 
            labelUsername.AutoSize = true;
            labelUsername.Location = new Point(-1, 41);
            labelUsername.Name = "labelUsername";
            labelUsername.Size = new Size(58, 13);
            labelUsername.TabIndex = 33;
            labelUsername.Text = @"Username:";
            // 
            // tabPageGeneral
            // 
            tabPageGeneral.Controls.Add(groupBox2);
            tabPageGeneral.Location = new Point(4, 22);
            tabPageGeneral.Name = "tabPageGeneral";
            tabPageGeneral.Padding = new Padding(3);
            tabPageGeneral.Size = new Size(417, 231);
            tabPageGeneral.TabIndex = 1;
            tabPageGeneral.Text = "General";
            tabPageGeneral.UseVisualStyleBackColor = true;
            // 
            // groupBox2
            // 
            groupBox2.Controls.Add(checkBoxExportSecurity);
            groupBox2.Controls.Add(chkSkipNestedGroupsOrSubgroups);
            groupBox2.Controls.Add(checkBoxVirtualDocuments);
            groupBox2.Controls.Add(chkSkipCheckedOutItems);
            groupBox2.Controls.Add(checkBoxVersions);
            groupBox2.Controls.Add(checkBoxExportRenditions);
            groupBox2.Controls.Add(groupBoxLinksItems);
            groupBox2.Controls.Add(checkBoxExportXPermsSetAsRole);
            groupBox2.Controls.Add(groupBoxLinksFolders);
            groupBox2.Location = new Point(3, -3);
            groupBox2.Name = "groupBox2";
            groupBox2.Size = new Size(518, 231);
            groupBox2.TabIndex = 10;
            groupBox2.TabStop = false;
            // 
            // checkBoxExportSecurity
            // 
            checkBoxExportSecurity.AutoSize = true;
            checkBoxExportSecurity.Location = new Point(3, 10);
            checkBoxExportSecurity.Name = "checkBoxExportSecurity";
            checkBoxExportSecurity.Size = new Size(95, 17);
            checkBoxExportSecurity.TabIndex = 9;
            checkBoxExportSecurity.Text = "Export security";
            checkBoxExportSecurity.CheckedChanged += CheckBoxExportSecurity_CheckedChanged;
            // 
            // chkSkipNestedGroupsOrSubgroups
            // 
            chkSkipNestedGroupsOrSubgroups.AutoSize = true;
            chkSkipNestedGroupsOrSubgroups.Location = new Point(152, 50);
            chkSkipNestedGroupsOrSubgroups.Name = "chkSkipNestedGroupsOrSubgroups";
            chkSkipNestedGroupsOrSubgroups.Size = new Size(187, 17);
            chkSkipNestedGroupsOrSubgroups.TabIndex = 17;
            chkSkipNestedGroupsOrSubgroups.Text = "Skip Nested Groups or Subgroups";
            chkSkipNestedGroupsOrSubgroups.UseVisualStyleBackColor = true;
            // 
            // checkBoxVirtualDocuments
            // 
            checkBoxVirtualDocuments.AutoSize = true;
            checkBoxVirtualDocuments.Location = new Point(3, 30);
            checkBoxVirtualDocuments.Name = "checkBoxVirtualDocuments";
            checkBoxVirtualDocuments.Size = new Size(143, 17);
            checkBoxVirtualDocuments.TabIndex = 11;
            checkBoxVirtualDocuments.Text = "Export Virtual documents";
            // 
            // chkSkipCheckedOutItems
            // 
            chkSkipCheckedOutItems.AutoSize = true;
            chkSkipCheckedOutItems.Location = new Point(152, 30);
            chkSkipCheckedOutItems.Name = "chkSkipCheckedOutItems";
            chkSkipCheckedOutItems.Size = new Size(141, 17);
            chkSkipCheckedOutItems.TabIndex = 16;
            chkSkipCheckedOutItems.Text = "Skip Checked Out Items";
            chkSkipCheckedOutItems.UseVisualStyleBackColor = true;
            // 
            // checkBoxVersions
            // 
            checkBoxVersions.AutoSize = true;
            checkBoxVersions.Location = new Point(3, 69);
            checkBoxVersions.Name = "checkBoxVersions";
            checkBoxVersions.Size = new Size(304, 17);
            checkBoxVersions.TabIndex = 10;
            checkBoxVersions.Text = "Export versions (otherwise, only current version is exported)";
            // 
            // checkBoxExportRenditions
            // 
            checkBoxExportRenditions.AutoSize = true;
            checkBoxExportRenditions.Location = new Point(3, 50);
            checkBoxExportRenditions.Name = "checkBoxExportRenditions";
            checkBoxExportRenditions.Size = new Size(109, 17);
            checkBoxExportRenditions.TabIndex = 15;
            checkBoxExportRenditions.Text = "Export Renditions";
            checkBoxExportRenditions.UseVisualStyleBackColor = true;
            // 
            // groupBoxLinksItems
            // 
            groupBoxLinksItems.Controls.Add(radioButtonItemLinksFirstLocation);
            groupBoxLinksItems.Controls.Add(radioButtonItemLinksDuplicate);
            groupBoxLinksItems.Location = new Point(3, 162);
            groupBoxLinksItems.Name = "groupBoxLinksItems";
            groupBoxLinksItems.Size = new Size(200, 65);
            groupBoxLinksItems.TabIndex = 13;
            groupBoxLinksItems.TabStop = false;
            groupBoxLinksItems.Text = "Links";
            // 
            // radioButtonItemLinksFirstLocation
            // 
            radioButtonItemLinksFirstLocation.AutoSize = true;
            radioButtonItemLinksFirstLocation.Location = new Point(6, 42);
            radioButtonItemLinksFirstLocation.Name = "radioButtonItemLinksFirstLocation";
            radioButtonItemLinksFirstLocation.Size = new Size(178, 17);
            radioButtonItemLinksFirstLocation.TabIndex = 1;
            radioButtonItemLinksFirstLocation.Text = "Export only first (original) location";
            radioButtonItemLinksFirstLocation.UseVisualStyleBackColor = true;
            // 
            // radioButtonItemLinksDuplicate
            // 
            radioButtonItemLinksDuplicate.AutoSize = true;
            radioButtonItemLinksDuplicate.Checked = true;
            radioButtonItemLinksDuplicate.Location = new Point(6, 19);
            radioButtonItemLinksDuplicate.Name = "radioButtonItemLinksDuplicate";
            radioButtonItemLinksDuplicate.Size = new Size(159, 17);
            radioButtonItemLinksDuplicate.TabIndex = 0;
            radioButtonItemLinksDuplicate.TabStop = true;
            radioButtonItemLinksDuplicate.Text = "Duplicate item in each folder";
            radioButtonItemLinksDuplicate.UseVisualStyleBackColor = true;
            // 
            // checkBoxExportXPermsSetAsRole
            // 
            checkBoxExportXPermsSetAsRole.AutoSize = true;
            checkBoxExportXPermsSetAsRole.Location = new Point(152, 11);
            checkBoxExportXPermsSetAsRole.Name = "checkBoxExportXPermsSetAsRole";
            checkBoxExportXPermsSetAsRole.Size = new Size(265, 17);
            checkBoxExportXPermsSetAsRole.TabIndex = 14;
            checkBoxExportXPermsSetAsRole.Text = "Export extended permissions sets as seperate roles";
            checkBoxExportXPermsSetAsRole.UseVisualStyleBackColor = true;
            // 
            // groupBoxLinksFolders
            // 
            groupBoxLinksFolders.Controls.Add(radioButtonFolderLinksFirstLocation);
            groupBoxLinksFolders.Controls.Add(radioButtonFolderLinksDuplicate);
            groupBoxLinksFolders.Location = new Point(3, 91);
            groupBoxLinksFolders.Name = "groupBoxLinksFolders";
            groupBoxLinksFolders.Size = new Size(200, 65);
            groupBoxLinksFolders.TabIndex = 12;
            groupBoxLinksFolders.TabStop = false;
            groupBoxLinksFolders.Text = "Links - Folders";
            // 
            // radioButtonFolderLinksFirstLocation
            // 
            radioButtonFolderLinksFirstLocation.AutoSize = true;
            radioButtonFolderLinksFirstLocation.Location = new Point(6, 42);
            radioButtonFolderLinksFirstLocation.Name = "radioButtonFolderLinksFirstLocation";
            radioButtonFolderLinksFirstLocation.Size = new Size(178, 17);
            radioButtonFolderLinksFirstLocation.TabIndex = 1;
            radioButtonFolderLinksFirstLocation.Text = "Export only first (original) location";
            radioButtonFolderLinksFirstLocation.UseVisualStyleBackColor = true;
            // 
            // radioButtonFolderLinksDuplicate
            // 
            radioButtonFolderLinksDuplicate.AutoSize = true;
            radioButtonFolderLinksDuplicate.Checked = true;
            radioButtonFolderLinksDuplicate.Location = new Point(6, 19);
            radioButtonFolderLinksDuplicate.Name = "radioButtonFolderLinksDuplicate";
            radioButtonFolderLinksDuplicate.Size = new Size(159, 17);
            radioButtonFolderLinksDuplicate.TabIndex = 0;
            radioButtonFolderLinksDuplicate.TabStop = true;
            radioButtonFolderLinksDuplicate.Text = "Duplicate item in each folder";
            radioButtonFolderLinksDuplicate.UseVisualStyleBackColor = true;
            // 
            // tabPageAdvanced
            // 
            tabPageAdvanced.Controls.Add(groupBox3);
            tabPageAdvanced.Location = new Point(4, 22);
            tabPageAdvanced.Name = "tabPageAdvanced";
            tabPageAdvanced.Size = new Size(417, 231);
            tabPageAdvanced.TabIndex = 2;
            tabPageAdvanced.Text = "Advanced";
            tabPageAdvanced.UseVisualStyleBackColor = true;
            // 
            // groupBox3
            // 
            groupBox3.Controls.Add(textBoxDirectRoots);
            groupBox3.Controls.Add(labelDirectRoots);
            groupBox3.Controls.Add(textBoxSecurityImport);
            groupBox3.Controls.Add(labelSecurityImport);
            groupBox3.Location = new Point(3, 1);
            groupBox3.Name = "groupBox3";
            groupBox3.Size = new Size(518, 72);
            groupBox3.TabIndex = 7;
            groupBox3.TabStop = false;
            // 
            // textBoxDirectRoots
            // 
            textBoxDirectRoots.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            textBoxDirectRoots.Location = new Point(89, 41);
            textBoxDirectRoots.MaxLength = 0;
            textBoxDirectRoots.Name = "textBoxDirectRoots";
            textBoxDirectRoots.Size = new Size(423, 20);
            textBoxDirectRoots.TabIndex = 8;
            // 
            // labelDirectRoots
            // 
            labelDirectRoots.AutoSize = true;
            labelDirectRoots.Location = new Point(6, 44);
            labelDirectRoots.Name = "labelDirectRoots";
            labelDirectRoots.Size = new Size(69, 13);
            labelDirectRoots.TabIndex = 9;
            labelDirectRoots.Text = "Direct Roots:";
            // 
            // textBoxSecurityImport
            // 
            textBoxSecurityImport.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            textBoxSecurityImport.Location = new Point(89, 14);
            textBoxSecurityImport.Name = "textBoxSecurityImport";
            textBoxSecurityImport.Size = new Size(423, 20);
            textBoxSecurityImport.TabIndex = 7;
            // 
            // labelSecurityImport
            // 
            labelSecurityImport.AutoSize = true;
            labelSecurityImport.Location = new Point(6, 16);
            labelSecurityImport.Name = "labelSecurityImport";
            labelSecurityImport.Size = new Size(80, 13);
            labelSecurityImport.TabIndex = 6;
            labelSecurityImport.Text = "Security Import:";
            // 
            // tabPage1
            // 
            tabPage1.Controls.Add(groupBox5);
            tabPage1.Location = new Point(4, 22);
            tabPage1.Name = "tabPage1";
            tabPage1.Padding = new Padding(3);
            tabPage1.Size = new Size(417, 231);
            tabPage1.TabIndex = 3;
            tabPage1.Text = "Actions";
            tabPage1.UseVisualStyleBackColor = true;
            // 
            // groupBox5
            // 
            groupBox5.Controls.Add(label10);
            groupBox5.Controls.Add(label11);
            groupBox5.Controls.Add(ResumeTimePicker);
            groupBox5.Controls.Add(label12);
            groupBox5.Controls.Add(pauseTimePicker);
            groupBox5.Controls.Add(label13);
            groupBox5.Controls.Add(chkUseAutoPause);
            groupBox5.Location = new Point(3, -2);
            groupBox5.Name = "groupBox5";
            groupBox5.Size = new Size(473, 114);
            groupBox5.TabIndex = 10;
            groupBox5.TabStop = false;
            groupBox5.Text = "Auto Pause";
            // 
            // label10
            // 
            label10.AutoSize = true;
            label10.Location = new Point(272, 63);
            label10.Name = "label10";
            label10.Size = new Size(112, 13);
            label10.TabIndex = 6;
            label10.Text = "(24 Hour Time Format)";
            // 
            // label11
            // 
            label11.AutoSize = true;
            label11.Location = new Point(272, 37);
            label11.Name = "label11";
            label11.Size = new Size(112, 13);
            label11.TabIndex = 6;
            label11.Text = "(24 Hour Time Format)";
            // 
            // ResumeTimePicker
            // 
            ResumeTimePicker.CustomFormat = "HH:mm";
            ResumeTimePicker.Format = DateTimePickerFormat.Custom;
            ResumeTimePicker.Location = new Point(194, 59);
            ResumeTimePicker.Name = "ResumeTimePicker";
            ResumeTimePicker.ShowUpDown = true;
            ResumeTimePicker.Size = new Size(69, 20);
            ResumeTimePicker.TabIndex = 5;
            ResumeTimePicker.Value = new DateTime(2023, 2, 21, 17, 0, 0, 0);
            // 
            // label12
            // 
            label12.AutoSize = true;
            label12.Location = new Point(30, 62);
            label12.Name = "label12";
            label12.Size = new Size(142, 13);
            label12.TabIndex = 4;
            label12.Text = "Resume export everyday at :";
            // 
            // pauseTimePicker
            // 
            pauseTimePicker.CustomFormat = "HH:mm";
            pauseTimePicker.Format = DateTimePickerFormat.Custom;
            pauseTimePicker.Location = new Point(194, 34);
            pauseTimePicker.Name = "pauseTimePicker";
            pauseTimePicker.ShowUpDown = true;
            pauseTimePicker.Size = new Size(69, 20);
            pauseTimePicker.TabIndex = 4;
            pauseTimePicker.Value = new DateTime(2022, 4, 12, 10, 0, 0, 0);
            // 
            // label13
            // 
            label13.AutoSize = true;
            label13.Location = new Point(30, 39);
            label13.Name = "label13";
            label13.Size = new Size(133, 13);
            label13.TabIndex = 3;
            label13.Text = "Pause export everyday at :";
            // 
            // chkUseAutoPause
            // 
            chkUseAutoPause.AutoSize = true;
            chkUseAutoPause.Checked = true;
            chkUseAutoPause.CheckState = CheckState.Checked;
            chkUseAutoPause.Location = new Point(8, 19);
            chkUseAutoPause.Name = "chkUseAutoPause";
            chkUseAutoPause.Size = new Size(103, 17);
            chkUseAutoPause.TabIndex = 0;
            chkUseAutoPause.Text = "Use Auto Pause";
            chkUseAutoPause.UseVisualStyleBackColor = true;
            chkUseAutoPause.CheckedChanged += chkUseAutoPause_CheckedChanged;
            // 
            // ConnectionPanel
            // 
            Controls.Add(tabControl);
            Name = "ConnectionPanel";
            Size = new Size(425, 257);
            tabControl.ResumeLayout(false);
            tabPageCredentials.ResumeLayout(false);
            groupBox1.ResumeLayout(false);
            groupBox1.PerformLayout();
            tabPageGeneral.ResumeLayout(false);
            groupBox2.ResumeLayout(false);
            groupBox2.PerformLayout();
            groupBoxLinksItems.ResumeLayout(false);
            groupBoxLinksItems.PerformLayout();
            groupBoxLinksFolders.ResumeLayout(false);
            groupBoxLinksFolders.PerformLayout();
            tabPageAdvanced.ResumeLayout(false);
            groupBox3.ResumeLayout(false);
            groupBox3.PerformLayout();
            tabPage1.ResumeLayout(false);
            groupBox5.ResumeLayout(false);
            groupBox5.PerformLayout();
            ResumeLayout(false);
        }
    }
}
