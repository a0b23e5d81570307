/*
 * Opens the micro terminal from the main window and follows data through it: lines show in its own
 * tbxTerminal and not in App.Terminal, pausing drops incoming data, and closing it shows the main
 * window again with MiniTerminal left paused until Resume is pressed.
 */
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace JalleLor.Tests
{
    public class MicroTerminalTests
    {
        [Fact]
        public void TerminalOnlyShowsIncomingDataAndClosingItBringsTheMainWindowBack()
        {
            Device device = App.Connect();
            App.Do(() => App.Form.btnMini.PerformClick());
            microTerminal micro = App.Shown<microTerminal>();
            Assert.False(App.Get(() => App.Form.Visible));
            Button pause = App.Get(() => micro.btnPauseTerminal);
            // || marks a running terminal; once paused the button reads //.
            Assert.Equal("||", App.Get(() => pause.Text));

            device.Send("$GPGGA,1");
            App.WaitUntil(() => App.Get(() => App.Find<TextBox>(micro, "tbxTerminal").Text).EndsWith("$GPGGA,1\r\n\r\n"));
            Assert.Equal("", App.Terminal);

            App.Do(() => pause.PerformClick());
            Assert.Equal("//", App.Get(() => pause.Text));
            device.Send("unseen");
            Thread.Sleep(300);
            // Waits until the port has nothing left to read, so unseen has been taken in while
            // paused.
            App.WaitUntil(() => SerialRoutines.globalRef.comPort.BytesToRead == 0);

            App.Do(() => micro.Close());
            Assert.True(App.Get(() => App.Form.Visible));
            Assert.False(App.Get(() => micro.Visible));
            // Closing carries the paused state over to MiniTerminal, whose button offers Resume.
            Assert.Equal("Resume", App.Get(() => MiniTerminal.globalRef.btnPause.Text));
            App.Do(() => MiniTerminal.globalRef.btnPause.PerformClick());
            device.Send("back");
            // Only back appears after Resume, so unseen was dropped rather than held back.
            App.WaitUntil(() => App.Terminal == "back\r\n\r\n");
        }
    }
}
