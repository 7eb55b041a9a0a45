// Stand-in for the host SDK's message box service (Talnelio.Common.MessageBoxes.MessageBoxManager).
using System.Windows.Forms;

namespace Talnelio.Common.MessageBoxes
{
    /// <summary>
    /// Shows a real message box; Instance can be replaced (for example by a test) to record calls.
    /// </summary>
    public class MessageBoxManager
    {
        public static MessageBoxManager Instance { get; set; } = new MessageBoxManager();

        public virtual DialogResult Show(IWin32Window owner, string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            return MessageBox.Show(owner, text, caption, buttons, icon);
        }
    }
}
