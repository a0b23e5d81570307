using System.Windows.Forms;

namespace JalleLor
{
    /// <summary>
    /// Macro set-up of utility mode. Nothing shows it and no command exists for it yet; the main
    /// form only hands it its reference.
    /// </summary>
    public class MacroSetForm : Form
    {
        private Form1 _macroSetForm;

        public Form1 MACROSet
        {
            get { return _macroSetForm; }
            set { _macroSetForm = value; }
        }
    }
}
