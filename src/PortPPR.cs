/*
 * A SetupDialog with only the entry box; Set hands the typed text, unconverted, to PortPPRCommand,
 * e.g. 60 reaches the device as @P60.
 */
namespace JalleLor
{
    /// <summary>
    /// "Port PPR" (RS11(B), MD33): sends the entry through PortPPRCommand.
    /// </summary>
    public class PortPPR : SetupDialog
    {
        private Form1 _portPPRForm;
        public static PortPPR globalRef;

        public PortPPR()
            : base("Port PPR", "Port Pulses/Rev:")
        {
            // Each new instance replaces the one reachable through globalRef.
            globalRef = this;
        }

        protected override void Send()
        {
            CommandSendingRoutines.globalRef.PortPPRCommand(Entry);
        }

        public Form1 PORTppr
        {
            get { return _portPPRForm; }
            set { _portPPRForm = value; }
        }
    }
}
