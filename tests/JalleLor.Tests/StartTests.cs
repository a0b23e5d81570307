/*
 * Starts the program from a given settings line, or from none, and checks what it shows. Save must
 * write the same comma-separated port, baud, device and hex fields that the next start reads.
 * Closing and exiting must ask before shutting down. Calls that raise a dialog are posted and then
 * answered through App.Answer.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace JalleLor.Tests
{
    public class StartTests
    {
        /// <summary>
        /// Both helpers read the current choice through MiniTerminal's own check methods.
        /// </summary>
        static string Port() { return App.Get(() => MiniTerminal.globalRef.COMportCheck()); }

        static string Baud() { return App.Get(() => MiniTerminal.globalRef.BaudRateCheck()); }

        static void ChooseBaud(string baud)
        {
            // Setting SelectedItem stands in for the user picking a baud rate, which enables Save.
            App.Do(() => App.Find<ComboBox>(MiniTerminal.globalRef, "cbxBaud").SelectedItem = baud);
        }

        [Fact]
        public void StartShowsTheSavedSettings()
        {
            App.Start("COM7,19200,MD33,True");

            Assert.Equal("COM7", Port());
            Assert.Equal("19200", Baud());
            Assert.Equal("MD33", App.Get(() => App.Form.cbxDevice.Text));
            // Starting with MD33 fills the control list with nine entries.
            Assert.Equal(9, App.Get(() => App.Find<ListBox>(App.Form, "lbxControls").Items.Count));
            Assert.True(App.Get(() => App.Find<CheckBox>(MiniTerminal.globalRef, "cbxHex").Checked));
            Assert.True(App.Form.hexMode);
            // Save stays disabled until a setting changes, as the next test shows by choosing a
            // baud rate.
            Assert.False(App.Get(() => App.Form.btnSave.Enabled));
        }

        [Fact]
        public void FirstStartWarnsAndUsesTheDefaults()
        {
            // With no settings line, start warns and falls back to COM1, 4800 and text mode.
            Assert.Contains("Using factory default configuration", App.Start(null));

            Assert.Equal("COM1", Port());
            Assert.Equal("4800", Baud());
            Assert.False(App.Form.hexMode);
        }

        [Fact]
        public void SaveSettingsWritesTheFileThatTheNextStartReads()
        {
            App.Start("COM1,4800,AM43,False");
            ChooseBaud("38400");
            Assert.True(App.Get(() => App.Form.btnSave.Enabled));

            App.Post(() => App.Form.btnSave.PerformClick());
            Assert.Equal("Settings Saved!!", App.Answer(DialogResult.OK));

            // The file holds just the four fields, with no trailing line end.
            Assert.Equal("COM1,38400,AM43,False", File.ReadAllText(App.SettingsFile));
            App.Restart();
            Assert.Equal("38400", Baud());
            Assert.Equal("AM43", App.Get(() => App.Form.cbxDevice.Text));
        }

        [Fact]
        public void ClosingStaysOpenOnNoAndSavesOnYes()
        {
            App.Start("COM1,4800,none,False");
            ChooseBaud("9600");

            // Close is posted because the confirmation box blocks it. Answering No cancels the
            // close, keeps the form up and writes nothing.
            IAsyncResult closing = App.Post(() => App.Form.Close());
            Assert.Contains("will shutdown.  Are you sure?", App.Answer(DialogResult.No));
            closing.AsyncWaitHandle.WaitOne();
            Assert.True(App.Get(() => App.Form.Visible));
            Assert.Equal("COM1,4800,none,False", File.ReadAllText(App.SettingsFile));

            // Once stopped, the form is disposed and the changed baud rate is written, so saving
            // happens at shutdown.
            App.Stop();
            Assert.True(App.Form.IsDisposed);
            Assert.Equal("COM1,9600,none,False", File.ReadAllText(App.SettingsFile));
        }

        [Fact]
        public void DialogsClosedByTheUserHideAndDoNotHoldBackExit()
        {
            App.Connect();
            App.Do(() =>
            {
                App.Form.ErrorReportSetup();
                App.Form.HIGHBaudSetup("AM43");
                App.Form.CurrentSourceSetup();
                App.Form.EngineHourSetup();
                App.Form.InputBaudSetup("AM43");
                App.Form.RPMSelectSetup();
                App.Form.MaxLengthSetup();
                App.Form.LoggingSetup();
                App.Form.microTerm.Show();
            });
            // Forms still open from a program that an earlier test closed belong to its ended thread.
            Form[] dialogs = App.Get(() => Application.OpenForms.Cast<Form>().Where(f => f != App.Form && !f.InvokeRequired).ToArray());
            App.Do(() => Array.ForEach(dialogs, dialog => dialog.Close()));
            // A dialog closed by the user is hidden rather than disposed.
            Assert.All(dialogs, dialog => Assert.False(dialog.Visible || dialog.IsDisposed));

            // The exit gets its own CancelEventArgs so the test can see afterwards whether
            // anything cancelled it. After Yes, no hidden dialog may set Cancel.
            CancelEventArgs exit = new CancelEventArgs();
            IAsyncResult exiting = App.Post(() => Application.Exit(exit));
            Assert.Contains("will shutdown.  Are you sure?", App.Answer(DialogResult.Yes));
            exiting.AsyncWaitHandle.WaitOne();
            Assert.False(exit.Cancel);
        }
    }
}
