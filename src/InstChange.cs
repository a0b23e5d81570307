/*
 * A SetupDialog with no choices, so only the entry box shows; whatever is typed goes unchanged to
 * InstChangeCommand when Set is pressed, e.g. 7 reaches the device as @I7.
 */
namespace JalleLor
{
    /// <summary>
    /// RS11(B) "Instance ID": sends the entry through InstChangeCommand.
    /// </summary>
    public class InstChange : SetupDialog
    {
        private Form1 _instSetForm;
        public static InstChange globalRef;

        public InstChange()
            : base("RS11(B) Instance ID", "Instance ID:")
        {
            // Each new instance replaces the one reachable through globalRef.
            globalRef = this;
        }

        protected override void Send()
        {
            CommandSendingRoutines.globalRef.InstChangeCommand(Entry);
        }

        public Form1 InstSet
        {
            get { return _instSetForm; }
            set { _instSetForm = value; }
        }
    }
}
