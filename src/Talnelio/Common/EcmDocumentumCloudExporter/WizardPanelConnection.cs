/*
 * Hosts a ConnectionPanel in the export wizard and forwards the wizard's export parameter,
 * validation and start calls to it. The two-argument constructor passes the exporter and its
 * current options to the panel through SetValues.
 */
using Talnelio.Common.EcmDocumentumCloudExporter;
using Talnelio.Common.EcmDocumentumCloudExporter.Models;
using Talnelio.Common.EcmExporterWizard;

namespace Talnelio.Common.EcmDocumentumCloudExporter
{
    public partial class WizardPanelConnection : CustomOptionsWizardPanel
    {
        public WizardPanelConnection()
        {
            InitializeComponent();
        }

        public WizardPanelConnection(DocumentumCloudExporter exporter, CustomOptions options)
        {
            InitializeComponent();
            panel.SetValues(exporter, options);
        }

        public override object GetExportParams()
        {
            return panel.GetExportParams();
        }

        public override bool IsValid()
        {
            return panel.IsValid();
        }

        public override void SetExportParams(object options)
        {
            panel.SetExportParams(options);
        }

        public override void Start()
        {
            panel.Start();
        }
    }
}
