/*
 * Opens each dialog through the command list or a Form1 method, fills tbxEntry or ticks a choice,
 * presses Set and checks the frames received. Set waits for the dialog to hide, and the
 * DialogResult it passes answers the message that follows, Yes adding the @> frame. The last two
 * tests press the SerialNo buttons directly and check that the main window, disabled first, is
 * enabled again.
 */
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace JalleLor.Tests
{
    /// <summary>
    /// The set-up dialogs that were missing, reached as a user reaches them.
    /// </summary>
    public class DialogTests
    {
        static void Enter(Form dialog, string text)
        {
            // tbxEntry is the entry box SetupDialog shows when it is given no choices.
            App.Do(() => App.Find<TextBox>(dialog, "tbxEntry").Text = text);
        }

        static void Set(Form dialog, DialogResult reset)
        {
            App.Press(dialog, "btnSet", reset);
            // Waiting for the hide means the Set handler has finished before the frames are
            // checked.
            App.WaitUntil(() => !dialog.Visible);
        }

        [Fact]
        public void MaxLengthSendsItsChoiceAndResetsOnYes()
        {
            Device device = App.Connect();
            App.SendCommand("NM42(U)", "Max Length");
            MaxLength dialog = App.Shown<MaxLength>();
            App.Tick(dialog, "4");
            Set(dialog, DialogResult.Yes);
            // Choosing 4 sends @E4, and Yes adds @>.
            device.WaitFor("@E4@>");
        }

        [Fact]
        public void TalkOutSendsItsChoiceAndNoResetOnNo()
        {
            Device device = App.Connect();
            App.SendCommand("AM43", "OutTLK Switch");
            Talk_OUT dialog = App.Shown<Talk_OUT>();
            App.Tick(dialog, "1");
            Set(dialog, DialogResult.No);
            device.WaitFor("@T1");
            // The pause gives a late @> time to arrive; Received must still be only @T1, so No
            // sends no reset.
            Thread.Sleep(300);
            Assert.Equal("@T1", device.Received);
        }

        [Fact]
        public void InstanceIDSendsTheEntry()
        {
            Device device = App.Connect();
            App.SendCommand("RS11(B)", "Instance ID");
            InstChange dialog = App.Shown<InstChange>();
            Enter(dialog, "7");
            Set(dialog, DialogResult.Yes);
            // The entry text goes out unchanged after @I.
            device.WaitFor("@I7@>");
        }

        [Fact]
        public void PortAndStbdPPRSendTheirEntries()
        {
            Device device = App.Connect();
            App.SendCommand("MD33", "Port PPR");
            PortPPR port = App.Shown<PortPPR>();
            Enter(port, "60");
            Set(port, DialogResult.No);
            // No leaves the frame as @P60 alone.
            device.WaitFor("@P60");

            App.SendCommand("RS11(B)", "Stbd PPR");
            StbdPPR stbd = App.Shown<StbdPPR>();
            Enter(stbd, "120");
            Set(stbd, DialogResult.Yes);
            // Received keeps growing across dialogs, so @P60 stays in front of @S120@>.
            device.WaitFor("@P60@S120@>");
        }

        [Fact]
        public void OUTputBaudSendsTheChosenRate()
        {
            Device device = App.Connect();
            App.Do(() => App.Form.MD33OUTputSetup());
            OUTputBaudSet dialog = App.Shown<OUTputBaudSet>();
            App.Tick(dialog, "19200");
            Set(dialog, DialogResult.Yes);
            // 19200, the third choice, is sent as position 2.
            device.WaitFor("@B2@>");
        }

        [Fact]
        public void SerialNumberIsSentAndTheMainFormEnabledAgain()
        {
            Device device = App.Connect();
            App.Do(() =>
            {
                App.Form.cbxDevice.SelectedItem = "RS11(B)";
                // Disabled first so the test can show Set enabling the main window again.
                App.Form.Enabled = false;
                App.Form.SerialNoSet();
            });
            SerialNo dialog = App.Shown<SerialNo>();
            Enter(dialog, "123");
            // Clicked directly, not through App.Press, so no message is answered after Set.
            App.Do(() => App.Find<Button>(dialog, "btnSet").PerformClick());
            device.WaitFor("@#123");
            Assert.True(App.Get(() => App.Form.Enabled));
        }

        [Fact]
        public void CancelSendsNothingAndEnablesTheMainForm()
        {
            Device device = App.Connect();
            App.Do(() =>
            {
                App.Form.Enabled = false;
                App.Form.SerialNoSet();
            });
            SerialNo dialog = App.Shown<SerialNo>();
            Enter(dialog, "123");
            App.Do(() => App.Find<Button>(dialog, "btnCancel").PerformClick());
            Assert.False(App.Get(() => dialog.Visible));
            Assert.True(App.Get(() => App.Form.Enabled));
            // Cancel empties CommandData, and nothing at all reaches the device.
            Assert.Equal("", App.Form.CommandData);
            Assert.Equal("", device.Received);
        }
    }
}
