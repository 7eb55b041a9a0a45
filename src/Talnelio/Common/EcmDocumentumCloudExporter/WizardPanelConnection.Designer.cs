namespace Talnelio.Common.EcmDocumentumCloudExporter
{
    partial class WizardPanelConnection
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.panel = new Talnelio.Common.EcmDocumentumCloudExporter.Panels.ConnectionPanel();
            this.SuspendLayout();
            // 
            // panel
            // 
            this.panel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel.Location = new System.Drawing.Point(0, 0);
            this.panel.Name = "panel";
            this.panel.Size = new System.Drawing.Size(290, 261);
            this.panel.TabIndex = 0;
            // 
            // WizardPanelConnection
            // 
            this.ClientSize = new System.Drawing.Size(290, 261);
            this.Controls.Add(this.panel);
            this.Name = "WizardPanelConnection";
            this.ResumeLayout(false);
        }

        #endregion

        private Talnelio.Common.EcmDocumentumCloudExporter.Panels.ConnectionPanel panel;
    }
}
