namespace JalleLor
{
    /// <summary>
    /// Serial number entry, sent through SerialNOCommand. The main form is disabled while it is
    /// open, and Set and Cancel enable it again.
    /// </summary>
    public class SerialNo : SetupDialog
    {
        private Form1 _serialNumberForm;
        public static SerialNo globalRef;

        public SerialNo()
            : base("Serialize Unit", "Serial Number:")
        {
            globalRef = this;
        }

        protected override void Send()
        {
            CommandSendingRoutines.globalRef.SerialNOCommand(Entry);
        }

        public Form1 SerialNumber
        {
            get { return _serialNumberForm; }
            set { _serialNumberForm = value; }
        }
    }
}
