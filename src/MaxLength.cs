namespace JalleLor
{
    /// <summary>
    /// NM42(U) "Max Length": its two choices send the ErrorMaxCommand options that ErrorReport
    /// does not use, "3" and "4".
    /// </summary>
    public class MaxLength : SetupDialog
    {
        private Form1 _maxLengthForm;
        public static MaxLength globalRef;

        public MaxLength()
            : base("NM42(U) Max Length", "Max Length:", "3", "4")
        {
            globalRef = this;
        }

        protected override void Send()
        {
            CommandSendingRoutines.globalRef.ErrorMaxCommand(Choice == 0 ? "3" : "4");
        }

        public Form1 MAXLength
        {
            get { return _maxLengthForm; }
            set { _maxLengthForm = value; }
        }
    }
}
