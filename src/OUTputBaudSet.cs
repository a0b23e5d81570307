/*
 * A four-choice SetupDialog whose Set passes the ticked rate's position, counted from 0 in the
 * order given to the base constructor, to OUTputBaudCommand; 4800 is ticked when built, so an
 * untouched Set sends 0, and 19200 sends 2, seen as @B2 at the device.
 */
namespace JalleLor
{
    /// <summary>
    /// MD33 OUTput baud rate: the choices 4800 to 38400 send OUTputBaudCommand 0 to 3.
    /// </summary>
    public class OUTputBaudSet : SetupDialog
    {
        private Form1 _outBaudForm;
        public static OUTputBaudSet globalRef;

        public OUTputBaudSet()
            : base("MD33 OUTput", "Choose OUTput Baud Rate:", "4800", "9600", "19200", "38400")
        {
            globalRef = this;
        }

        protected override void Send()
        {
            CommandSendingRoutines.globalRef.OUTputBaudCommand(Choice);
        }

        public Form1 OUTBaud
        {
            get { return _outBaudForm; }
            set { _outBaudForm = value; }
        }
    }
}
