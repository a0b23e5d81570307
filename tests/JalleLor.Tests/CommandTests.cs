/*
 * Each test connects the app to a device, reaches a command through App.SendCommand with a device
 * name and a list entry, works the dialog that appears and waits for the exact frames the device
 * received, in order and accumulated across the test. In the expected strings a Yes answer after a
 * dialog's main button adds an @> frame and a No answer does not, so the DialogResult given to
 * App.Press decides that frame. The hex cases repeat a test with the app set to show received
 * bytes in hex; the frames sent must come out the same.
 */
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace JalleLor.Tests
{
    /// <summary>
    /// The device commands of the first commit's own dialogs, reached through the main window's
    /// command list, read at the stand-in device's end of the port.
    /// </summary>
    public class CommandTests
    {
        static void Enter(Form dialog, string box, string text)
        {
            // Only the text changes; checks that run when the box loses focus wait for Leave or an
            // ActiveControl change.
            App.Do(() => App.Find<TextBox>(dialog, box).Text = text);
        }

        /// <summary>
        /// Leaves an entry box for the dialog's main button, as Tab or Enter does.
        /// </summary>
        static void Leave(Form dialog, string box, string to)
        {
            App.Do(() =>
            {
                // Focusing the box first makes the move to the button a real focus change away
                // from the box.
                App.Find<TextBox>(dialog, box).Focus();
                App.Find<Button>(dialog, to).Focus();
            });
        }

        /// <summary>
        /// The frames received, less the "@<" that these commands send first: SendData discards
        /// what the port has not sent yet before each frame, and the next frame follows it after
        /// 1 ms, so it reaches the device only when the port was quick enough.
        /// </summary>
        static string WithoutStops(Device device)
        {
            // Every @< goes however many arrived, e.g. "@<@RP0042@<@RS9999@>" becomes
            // "@RP0042@RS9999@>", so the result does not depend on port timing.
            return device.Received.Replace("@<", "");
        }

        [Fact]
        public void ChoosingADeviceFillsItsCommandList()
        {
            App.Connect();
            // One string per entry of devices below, the list's entries joined with |; none gives
            // an empty list.
            string[] expected =
            {
                "",
                "Stop Data|Help/Query|Reset/Restart|Error Report|(INh/OUTh) Baud|Input Baud|OutTLK Switch",
                "Stop Data|Help/Query|Reset/Restart|Error Report|High Baud|Input Baud|Max Length",
                "Stop Data|Help/Query|Reset/Restart|Eng Hours Reset|Instance ID|Current Source On/Off|Port PPR|Stbd PPR",
                "Stop Data|Help/Query|Reset/Restart|Error report|OUTput Baud|INput Baud|Port PPR|Stbd PPR|Eng Hours Reset",
            };
            string[] devices = { "none", "AM43", "NM42(U)", "RS11(B)", "MD33" };
            for (int i = 0; i < devices.Length; i++)
            {
                // Selecting and reading in one UI-thread call reads the list right after the
                // change that fills it.
                string list = App.Get(() =>
                {
                    App.Form.cbxDevice.SelectedItem = devices[i];
                    return string.Join("|", App.Find<ListBox>(App.Form, "lbxControls").Items.Cast<string>());
                });
                Assert.Equal(expected[i], list);
            }

            // Choosing another device clears the chosen command; Send Command then does nothing.
            App.Do(() =>
            {
                App.Find<ListBox>(App.Form, "lbxControls").SelectedIndex = 0;
                App.Form.cbxDevice.SelectedItem = "AM43";
                App.Form.btnSendCmd.PerformClick();
            });
        }

        /// <summary>
        /// Both rows expect the same frames at the device; only how App.Terminal shows them
        /// differs.
        /// </summary>
        [Theory]
        [InlineData(false, "@<@<@?Model AM43 ready\r\n@>")]
        [InlineData(true, "40 3C \n40 3C \n40 3F \n4D 6F 64 65 6C 20 41 4D 34 33 20 72 65 61 64 79 0D 0A 40 3E \n")]
        public void StopDataHelpQueryAndResetSendTheirFrames(bool hex, string shown)
        {
            Device device = App.Connect("AM43", hex);
            App.SendCommand("AM43", "Stop Data");
            // Stop Data alone sends @<; Help/Query then sends @< and @?, so the received text
            // grows to @<@<@?.
            device.WaitFor("@<");
            App.SendCommand("AM43", "Help/Query");
            device.WaitFor("@<@<@?");
            // Waits for the whole reply to Help/Query to be shown before Reset, so the terminal is
            // complete when compared at the end.
            App.WaitUntil(() => App.Terminal.EndsWith(hex ? "0D 0A " : "ready\r\n"));
            App.SendCommand("AM43", "Reset/Restart");
            // Reset/Restart adds only @>, with no @< before it.
            device.WaitFor("@<@<@?@>");
            Assert.Equal(shown, App.Terminal);
        }

        [Fact]
        public void ErrorReportSendsEachDevicesOnAndOffOptions()
        {
            Device device = App.Connect();
            foreach (string device_ in new[] { "AM43", "NM42(U)", "MD33" })
            {
                foreach (string option in new[] { "rbON", "rbOFF" })
                {
                    // MD33's list spells the entry Error report, the others Error Report.
                    App.SendCommand(device_, device_ == "MD33" ? "Error report" : "Error Report");
                    ErrorReport dialog = App.Shown<ErrorReport>();
                    App.Tick(dialog, option);
                    App.Press(dialog, "btnAccept", DialogResult.No);
                    App.WaitUntil(() => !dialog.Visible);
                }
            }
            // In send order, AM43 on and off give @E1 and @E0, NM42(U) @E1 and @E2, and MD33 @E+
            // and @E-; No answers add no @>.
            device.WaitFor("@E1@E0@E1@E2@E+@E-");

            // Off stays chosen from MD33; opened for AM43, it sends AM43's off.
            App.SendCommand("AM43", "Error Report");
            App.Press(App.Shown<ErrorReport>(), "btnAccept", DialogResult.No);
            device.WaitFor("@E1@E0@E1@E2@E+@E-@E0");
        }

        [Fact]
        public void BaudDialogsSendTheChosenRate()
        {
            Device device = App.Connect();
            // One dialog class, HIGHBaud, serves all three devices' baud entries, each with its
            // own rate ticked.
            string[][] choices = { new[] { "NM42(U)", "High Baud", "rb38400" }, new[] { "AM43", "(INh/OUTh) Baud", "rb4800" }, new[] { "MD33", "OUTput Baud", "rb19200" } };
            foreach (string[] choice in choices)
            {
                App.SendCommand(choice[0], choice[1]);
                HIGHBaud dialog = App.Shown<HIGHBaud>();
                App.Tick(dialog, choice[2]);
                App.Press(dialog, "btnSetBaud", DialogResult.Yes);
                App.WaitUntil(() => !dialog.Visible);
            }
            // The rates arrive as their positions, 38400 as 3, 4800 as 0 and 19200 as 2, each
            // followed by @> since every answer was Yes.
            device.WaitFor("@B3@>@B0@>@B2@>");
        }

        [Fact]
        public void InputBaudSendsEachTickedInputOrTheMD33Rate()
        {
            Device device = App.Connect();
            App.SendCommand("NM42(U)", "Input Baud");
            INputBaudSet dialog = App.Shown<INputBaudSet>();
            // Two ticked inputs send one frame each: IN1 at 4800 as @I1, then IN2 at 9600 as @I4.
            App.Tick(dialog, "cbxIN1");
            App.Tick(dialog, "rbn4800_IN1");
            App.Tick(dialog, "cbxIN2");
            App.Tick(dialog, "rbn9600_IN2");
            App.Press(dialog, "btnSetBaud", DialogResult.No);
            device.WaitFor("@I1@I4");

            App.SendCommand("AM43", "Input Baud");
            dialog = App.Shown<INputBaudSet>();
            // cbxIN1 is not ticked again here, yet IN1 at 9600 still goes out, as @I2.
            App.Tick(dialog, "rbn9600_IN1");
            App.Press(dialog, "btnSetBaud", DialogResult.No);
            device.WaitFor("@I1@I4@I2");

            App.SendCommand("MD33", "INput Baud");
            dialog = App.Shown<INputBaudSet>();
            // MD33 uses a single rate choice instead of per-input rows; 38400 sends @I3, and Yes
            // adds @>.
            App.Tick(dialog, "rb38400");
            App.Press(dialog, "btnSetBaud", DialogResult.Yes);
            device.WaitFor("@I1@I4@I2@I3@>");

            // Opened through MD33INputSetup rather than the command list; 4800 then sends @I0,
            // with no @> after the No answer.
            App.Do(() => App.Form.MD33INputSetup());
            dialog = App.Shown<INputBaudSet>();
            App.Tick(dialog, "rb4800");
            App.Press(dialog, "btnSetBaud", DialogResult.No);
            device.WaitFor("@I3@>@I0");
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void EngineHoursResetSendsEachSideAsFourDigitsOneFrameEach(bool hex)
        {
            Device device = App.Connect("AM43", hex);
            App.SendCommand("RS11(B)", "Eng Hours Reset");
            EngineHours dialog = App.Shown<EngineHours>();
            App.Tick(dialog, "cbxPortEHR");
            // 42 is padded to four digits and sent as @RP0042.
            Enter(dialog, "tbxEHRValue_port", "42");
            Leave(dialog, "tbxEHRValue_port", "btnReset");
            App.Tick(dialog, "cbxStbdEHR");
            Enter(dialog, "tbxEHRValue_stbd", "12345");
            // Posted rather than run with App.Do because the focus change opens a modal message
            // that App.Answer must reply to.
            App.Post(() => dialog.ActiveControl = App.Find<TextBox>(dialog, "tbxEHRValue_stbd"));
            App.Post(() => dialog.ActiveControl = App.Find<Button>(dialog, "btnReset"));
            // After the warning the starboard value is sent as 9999, not 12345.
            Assert.Contains("cannot be greater than 9999", App.Answer(DialogResult.OK));

            App.Press(dialog, "btnReset", DialogResult.Yes);
            device.WaitFor("@>");
            // Each side goes out in its own frame, port first, and Yes adds @>.
            Assert.Equal("@RP0042@RS9999@>", WithoutStops(device));
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void CurrentSourceSendsEachTickedRow(bool hex)
        {
            Device device = App.Connect("AM43", hex);
            App.SendCommand("RS11(B)", "Current Source On/Off");
            CurrentSource dialog = App.Shown<CurrentSource>();
            App.Tick(dialog, "cbxA1Src");
            App.Tick(dialog, "rbnOn_A1");
            App.Tick(dialog, "cbxA3Src");
            App.Tick(dialog, "rbnOff_A3");
            App.Press(dialog, "btnAccept", DialogResult.Yes);
            device.WaitFor("@>");
            // Only the ticked rows are sent: A1 on as @C1+, A3 off as @C3-, then @> for Yes.
            Assert.Equal("@C1+@C3-@>", WithoutStops(device));
        }

        [Fact]
        public void RPMSelectSendsOffFhiWithItsPulsesPerRevAndFlo()
        {
            Device device = App.Connect();
            // RPMSelect is opened through RPMSelectSetup, not through the command list.
            App.Do(() => App.Form.RPMSelectSetup());
            RPMSelect dialog = App.Shown<RPMSelect>();
            App.Tick(dialog, "rbOff");
            App.Press(dialog, "btnSetRPM", DialogResult.No);
            // Off sends @R0, and the No answer adds no @>.
            device.WaitFor("@R0");

            App.Do(() => App.Form.RPMSelectSetup());
            // Choosing Fhi asks for a value at once; posted because that message is modal.
            App.Post(() => App.Find<RadioButton>(dialog, "rbFhi").Checked = true);
            Assert.Contains("Please enter Pulse/Rev value", App.Answer(DialogResult.OK));
            Enter(dialog, "tbxFhi", "25");
            Leave(dialog, "tbxFhi", "btnSetRPM");
            App.Press(dialog, "btnSetRPM", DialogResult.No);
            // Fhi with 25 entered arrives as @R1025.
            device.WaitFor("@R0@R1025");

            // Leaving Fhi asks for no value.
            App.Do(() => App.Form.RPMSelectSetup());
            App.Tick(dialog, "rbFlo");
            App.Press(dialog, "btnSetRPM", DialogResult.Yes);
            // Flo sends @R2 and the Yes answer adds @>.
            device.WaitFor("@R0@R1025@R2@>");
        }
    }
}
