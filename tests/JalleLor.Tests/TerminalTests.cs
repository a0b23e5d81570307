/*
 * Drives the terminal through its buttons, with a Device on the other end of the port. Covers
 * connecting and disconnecting, a port that cannot open, sending typed text and hex, showing
 * received data in text and hex, and pause and clear. Type fills tbxSend and clicks Send, as a
 * user would.
 */
using System;
using System.IO.Ports;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace JalleLor.Tests
{
    public class TerminalTests
    {
        static void Type(string text)
        {
            App.Do(() =>
            {
                App.Find<TextBox>(MiniTerminal.globalRef, "tbxSend").Text = text;
                App.Find<Button>(MiniTerminal.globalRef, "btnSend").PerformClick();
            });
        }

        [Fact]
        public void ConnectOpensThePortAndEnablesTheCommandsAndDisconnectClosesIt()
        {
            App.Connect();
            // Connecting opens the port, relabels the button and enables the command panels.
            // Disconnecting reverses this and re-enables the port choice.
            Assert.True(SerialRoutines.globalRef.comPort.IsOpen);
            Assert.Equal("Disconnect", App.Get(() => MiniTerminal.globalRef.btnConnect.Text));
            Assert.True(App.Get(() => App.Form.pnlControls.Enabled && App.Form.btnAutoSelect.Enabled && App.Form.btnMini.Enabled));

            App.Disconnect();
            Assert.Equal("Connect", App.Get(() => MiniTerminal.globalRef.btnConnect.Text));
            Assert.False(App.Get(() => App.Form.pnlControls.Enabled || App.Form.btnAutoSelect.Enabled || App.Form.btnMini.Enabled));
            Assert.True(App.Get(() => MiniTerminal.globalRef.cbxCOMport.Enabled));
        }

        [Fact]
        public void APortThatCannotBeOpenedSaysSo()
        {
            App.Start("/dev/no-such-port,4800,none,False");
            App.Post(() => MiniTerminal.globalRef.btnConnect.PerformClick());
            Assert.Equal("/dev/no-such-port cannot be opened", App.Answer(DialogResult.OK));
            // A second message box follows the first and must also be answered before the button
            // state is checked.
            App.Answer(DialogResult.OK);
            Assert.Equal("Connect", App.Get(() => MiniTerminal.globalRef.btnConnect.Text));
            Assert.True(App.Get(() => MiniTerminal.globalRef.cbxCOMport.Enabled));
        }

        [Fact]
        public void TypedTextIsSentAsTypedAndEchoed()
        {
            Device device = App.Connect();
            // Text goes out unchanged, and the echo shows it with no line end added.
            Type("hello");
            device.WaitFor("hello");
            Assert.Equal("hello", App.Terminal);
        }

        [Fact]
        public void InHexModeTypedHexIsSentAsBytesAndBadHexIsAnswered()
        {
            Device device = App.Connect(hex: true);
            // Hex pairs may be spaced or run together. Each byte is echoed as two uppercase digits
            // and a space, and the echo ends with a newline.
            Type("48 49 0d0a");
            device.WaitFor("HI\\r\\n");
            Assert.Equal("48 49 0D 0A \n", App.Terminal);

            Type("4G");
            // Bad hex is answered in the terminal, naming the rejected text.
            Assert.Contains("Not properly formatted hex string: 4G", App.Terminal);
        }

        [Fact]
        public void ReceivedLinesAreShownInTextMode()
        {
            Device device = App.Connect();
            device.Send("$GPGGA,1");
            device.Send("$GPRMC,2");
            // Each line arrives ended by CR LF and is shown with a further CR LF. The second
            // delegate writes CR and LF out as escapes.
            App.WaitUntil(() => App.Terminal == "$GPGGA,1\r\n\r\n$GPRMC,2\r\n\r\n", () => App.Terminal.Replace("\r", "\\r").Replace("\n", "\\n"));
        }

        [Fact]
        public void ReceivedBytesAreShownAsHexInHexMode()
        {
            Device device = App.Connect(hex: true);
            device.Send("AB");
            // Received bytes, the line end included, appear as spaced hex pairs with no newline
            // added.
            App.WaitUntil(() => App.Terminal == "41 42 0D 0A ");

            // The driver reports data as the port closes.
            App.Disconnect();
            // The event arguments are built through their non-public constructor and passed to the
            // handler while the port is closed. The test passes if nothing is thrown.
            object chars = typeof(SerialDataReceivedEventArgs).GetConstructor(BindingFlags.NonPublic | BindingFlags.Instance,
                null, new[] { typeof(SerialData) }, null).Invoke(new object[] { SerialData.Chars });
            typeof(SerialRoutines).GetMethod("comPort_DataReceived", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(SerialRoutines.globalRef, new[] { null, chars });
        }

        [Fact]
        public void PauseStopsTheDisplayAndResumeRestartsIt()
        {
            Device device = App.Connect();
            App.Do(() => MiniTerminal.globalRef.btnPause.PerformClick());
            Assert.Equal("Resume", App.Get(() => MiniTerminal.globalRef.btnPause.Text));
            // Data that arrives while paused is still read from the port, as BytesToRead reaching
            // zero shows, but it is not displayed.
            device.Send("unseen");
            Thread.Sleep(300);
            App.WaitUntil(() => SerialRoutines.globalRef.comPort.BytesToRead == 0);

            App.Do(() => MiniTerminal.globalRef.btnPause.PerformClick());
            Assert.Equal("Pause", App.Get(() => MiniTerminal.globalRef.btnPause.Text));
            device.Send("seen");
            // Only the later line appears, so data received while paused is dropped rather than
            // held for the resume.
            App.WaitUntil(() => App.Terminal == "seen\r\n\r\n");
        }

        [Fact]
        public void ClearEmptiesTheTerminal()
        {
            Device device = App.Connect();
            device.Send("line");
            App.WaitUntil(() => App.Terminal != "");
            App.Do(() => App.Find<Button>(MiniTerminal.globalRef, "btnClear").PerformClick());
            Assert.Equal("", App.Terminal);
        }
    }
}
