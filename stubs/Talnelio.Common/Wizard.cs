// Stand-in for the host SDK's wizard page base (Talnelio.Common.EcmExporterWizard.CustomOptionsWizardPanel).
using System.Windows.Forms;

namespace Talnelio.Common.EcmExporterWizard
{
    /// <summary>
    /// A page of the host's export wizard that edits an exporter's custom options.
    /// </summary>
    public class CustomOptionsWizardPanel : UserControl
    {
        public virtual object GetExportParams()
        {
            return null;
        }

        public virtual bool IsValid()
        {
            return true;
        }

        public virtual void SetExportParams(object options)
        {
        }

        public virtual void Start()
        {
        }
    }
}
