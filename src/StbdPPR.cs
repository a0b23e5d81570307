/*
 * The same entry-only SetupDialog as PortPPR, sending the typed text through StbdPPRCommand
 * instead, e.g. 120 reaches the device as @S120.
 */
namespace JalleLor
{
    /// <summary>
    /// "Stbd PPR" (RS11(B), MD33): sends the entry through StbdPPRCommand.
    /// </summary>
    public class StbdPPR : SetupDialog
    {
        private Form1 _stbdPPRForm;
        public static StbdPPR globalRef;

        public StbdPPR()
            : base("Stbd PPR", "Stbd Pulses/Rev:")
        {
            // Each new instance replaces the one reachable through globalRef.
            globalRef = this;
        }

        protected override void Send()
        {
            CommandSendingRoutines.globalRef.StbdPPRCommand(Entry);
        }

        public Form1 STBDppr
        {
            get { return _stbdPPRForm; }
            set { _stbdPPRForm = value; }
        }
    }
}
