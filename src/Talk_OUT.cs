/*
 * Two-choice set-up dialog: Send passes the picked option to the device command, and the
 * constructor keeps the newest instance in globalRef.
 */
namespace JalleLor
{
    /// <summary>
    /// AM43 "OutTLK Switch": sends Talk_OUTCommand with the chosen option, 0 or 1.
    /// </summary>
    public class Talk_OUT : SetupDialog
    {
        private Form1 _talkOutForm;
        public static Talk_OUT globalRef;

        public Talk_OUT()
            : base("AM43 OutTLK", "OutTLK Switch:", "0", "1")
        {
            globalRef = this;
        }

        protected override void Send()
        {
            // Choice is the picked option's index, which here equals its label, 0 or 1.
            CommandSendingRoutines.globalRef.Talk_OUTCommand(Choice);
        }

        public Form1 TalkedOut
        {
            get { return _talkOutForm; }
            set { _talkOutForm = value; }
        }
    }
}
