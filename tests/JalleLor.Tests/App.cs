using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using JalleLor.Stubs;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace JalleLor.Tests
{
    /// <summary>
    /// Runs JalleLor as its starter does, the program's own entry point on a UI thread of its own
    /// with the serial driver stand-in, and acts on it as a user would.
    /// </summary>
    static class App
    {
        static readonly TimeSpan Patience = TimeSpan.FromSeconds(15);
        static Device device;
        static Form1 connectedForm;

        static App()
        {
            SerialDriver.Start();
        }

        public static Form1 Form
        {
            get { return Form1.globalRef; }
        }

        /// <summary>
        /// Closes a running program and starts a new one with this settings file, or with none.
        /// Returns the text of the message box shown while starting, if one was.
        /// </summary>
        public static string Start(string settings)
        {
            Stop();
            Directory.CreateDirectory(Path.GetDirectoryName(SettingsFile));
            if (settings == null)
                File.Delete(SettingsFile);
            else
                File.WriteAllText(SettingsFile, settings);
            return Restart();
        }

        /// <summary>
        /// Closes a running program and starts a new one with the settings file as it stands.
        /// </summary>
        public static string Restart()
        {
            Stop();
            Form1 before = Form;
            Thread ui = new Thread(() => typeof(Form1).Assembly.EntryPoint.Invoke(null, null));
            ui.SetApartmentState(ApartmentState.STA);
            ui.IsBackground = true;
            ui.Start();
            string shown = File.Exists(SettingsFile) ? null : Answer(DialogResult.OK);
            // Mono marks the window as the UI thread's only once its handle is made, and the
            // terminal has loaded its values by then.
            WaitUntil(() => Form != before && Form.InvokeRequired);
            return shown;
        }

        /// <summary>
        /// Closes the program, answering its question with Yes.
        /// </summary>
        public static void Stop()
        {
            if (Form == null || Form.IsDisposed)
                return;
            // The query timer ends with its program, so a query still waiting would stay sent.
            WaitUntil(() => !GlobalClass.querySent);
            IAsyncResult closing = Post(() => Form.Close());
            Answer(DialogResult.Yes);
            closing.AsyncWaitHandle.WaitOne();
            WaitUntil(() => Form.IsDisposed);
        }

        public static string SettingsFile
        {
            get { return Path.Combine(Environment.GetEnvironmentVariable("HOME"), "myDportfiles", "Elladex.cfg"); }
        }

        /// <summary>
        /// A running program connected to a stand-in device of this model, in text or hex mode,
        /// with the display running, an empty terminal and a device that has received nothing yet.
        /// </summary>
        public static Device Connect(string model = "AM43", bool hex = false)
        {
            if (Form == null || Form.IsDisposed)
                Start("COM1,4800,none,False");
            if (connectedForm != Form || device.Model != model)
            {
                if (connectedForm == Form)
                    Disconnect();
                if (device != null)
                    device.Dispose();
                device = new Device(model);
                Do(() => MiniTerminal.globalRef.cbxCOMport.Text = device.Port);
                Do(() => MiniTerminal.globalRef.btnConnect.PerformClick());
                connectedForm = Form;
            }
            // A query sent by an earlier test is answered and timed out first.
            WaitUntil(() => !GlobalClass.querySent);
            Do(() =>
            {
                Find<CheckBox>(MiniTerminal.globalRef, "cbxHex").Checked = hex;
                if (MiniTerminal.globalRef.btnPause.Text != "Pause")
                    MiniTerminal.globalRef.btnPause.PerformClick();
                MiniTerminal.globalRef.btnClear_Click(null, null);
            });
            device.Clear();
            return device;
        }

        /// <summary>
        /// Disconnects, and waits until the port has really closed.
        /// </summary>
        public static void Disconnect()
        {
            Do(() => MiniTerminal.globalRef.btnConnect.PerformClick());
            WaitUntil(() => !SerialRoutines.globalRef.comPort.IsOpen);
            connectedForm = null;
        }

        /// <summary>
        /// Runs an action on the program's UI thread and waits for it.
        /// </summary>
        public static void Do(Action action)
        {
            Get(() => { action(); return 0; });
        }

        public static T Get<T>(Func<T> read)
        {
            IAsyncResult done = Form.BeginInvoke(read);
            Assert.True(done.AsyncWaitHandle.WaitOne(Patience), "the program did not answer");
            return (T)Form.EndInvoke(done);
        }

        /// <summary>
        /// Starts an action on the program's UI thread without waiting, for one that shows a
        /// message box.
        /// </summary>
        public static IAsyncResult Post(Action action)
        {
            return Form.BeginInvoke(action);
        }

        /// <summary>
        /// Waits for the next message box, answers it and returns its text.
        /// </summary>
        public static string Answer(DialogResult answer)
        {
            Form box = null;
            WaitUntil(() => (box = OpenForms().FirstOrDefault(f => f.GetType().Name == "MessageBoxForm" && f.Visible)) != null);
            string text = (string)box.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(box);
            box.BeginInvoke(new Action(() => box.DialogResult = answer));
            WaitUntil(() => !box.Visible);
            return text;
        }

        /// <summary>
        /// The open form of this type, such as a set-up dialog that the program has shown.
        /// </summary>
        public static T Shown<T>() where T : Form
        {
            T form = null;
            WaitUntil(() => (form = OpenForms().OfType<T>().FirstOrDefault(f => f.Visible)) != null);
            return form;
        }

        static List<Form> OpenForms()
        {
            // Other threads open and close forms meanwhile; a changed collection is read again.
            while (true)
            {
                try
                {
                    return Application.OpenForms.Cast<Form>().ToList();
                }
                catch (InvalidOperationException)
                {
                }
            }
        }

        /// <summary>
        /// A control of a form by its name, or else by its text.
        /// </summary>
        public static T Find<T>(Control parent, string nameOrText) where T : Control
        {
            return parent.Controls.Find(nameOrText, true).OfType<T>().FirstOrDefault()
                ?? All(parent).OfType<T>().First(c => c.Text == nameOrText);
        }

        static IEnumerable<Control> All(Control parent)
        {
            return parent.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(All(c)));
        }

        /// <summary>
        /// Chooses a device, clicks a command in the main window's list, and presses Send Command.
        /// </summary>
        public static void SendCommand(string device, string command)
        {
            Do(() =>
            {
                Form.cbxDevice.SelectedItem = device;
                Find<ListBox>(Form, "lbxControls").SelectedItem = command;
                // A click on the list enables the button again, whether the selection changed or not.
                Form.btnSendCmd.Enabled = true;
            });
            Post(() => Form.btnSendCmd.PerformClick());
        }

        /// <summary>
        /// Ticks a check box or chooses a radio button of a form.
        /// </summary>
        public static void Tick(Form form, string nameOrText)
        {
            Do(() =>
            {
                ButtonBase box = Find<ButtonBase>(form, nameOrText);
                if (box is CheckBox)
                    ((CheckBox)box).Checked = true;
                else
                    ((RadioButton)box).Checked = true;
            });
        }

        /// <summary>
        /// Presses a button of a dialog and answers the reset prompt that follows.
        /// </summary>
        public static void Press(Form dialog, string button, DialogResult reset)
        {
            Post(() => Find<Button>(dialog, button).PerformClick());
            Assert.Contains("You will need to reset device", Answer(reset));
        }

        /// <summary>
        /// The text the main terminal shows.
        /// </summary>
        public static string Terminal
        {
            get { return Get(() => Find<TextBox>(MiniTerminal.globalRef, "tbxTerminal").Text); }
        }

        public static void WaitUntil(Func<bool> condition, Func<string> status = null)
        {
            Stopwatch waited = Stopwatch.StartNew();
            while (!condition())
            {
                Assert.True(waited.Elapsed < Patience, "timed out" + (status == null ? "" : ": " + status()));
                Thread.Sleep(20);
            }
        }
    }

    /// <summary>
    /// The stand-in device, stubs/device.py, on a socat pseudo-terminal pair of its own. Port is
    /// the end that the program opens.
    /// </summary>
    sealed class Device : IDisposable
    {
        public readonly string Model;
        public readonly string Port;
        readonly string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        readonly Process socat;
        readonly Process device;
        readonly List<string> frames = new List<string>();

        public Device(string model)
        {
            Model = model;
            Port = Path.Combine(folder, "COM9");
            Directory.CreateDirectory(folder);
            // Both end when their standard input closes, at the latest when the tests end.
            socat = Run("sh", string.Format("-c \"socat pty,raw,echo=0,link={0} pty,raw,echo=0,link={1}/device & read end; kill $!\"", Port, folder));
            App.WaitUntil(() => File.Exists(Port) && File.Exists(folder + "/device"));
            device = Run("python3", string.Format("{0}/device.py {1}/device {2}", AppDomain.CurrentDomain.BaseDirectory, folder, model));
            device.OutputDataReceived += (s, e) => { lock (frames) if (e.Data != null) frames.Add(e.Data); };
            device.BeginOutputReadLine();
        }

        static Process Run(string program, string arguments)
        {
            ProcessStartInfo start = new ProcessStartInfo(program, arguments);
            start.UseShellExecute = false;
            start.RedirectStandardInput = true;
            start.RedirectStandardOutput = true;
            return Process.Start(start);
        }

        /// <summary>
        /// Every frame received since the last Clear, in the stand-in's escapes (\r, \n).
        /// </summary>
        public string Received
        {
            get { lock (frames) return string.Concat(frames); }
        }

        public void Clear()
        {
            lock (frames) frames.Clear();
        }

        /// <summary>
        /// Waits until the frames received end with this text.
        /// </summary>
        public void WaitFor(string text)
        {
            App.WaitUntil(() => Received.EndsWith(text), () => Received);
        }

        /// <summary>
        /// The device sends this line, ended by CR LF.
        /// </summary>
        public void Send(string line)
        {
            device.StandardInput.WriteLine(line);
            device.StandardInput.Flush();
        }

        public void Dispose()
        {
            device.StandardInput.Close();
            socat.StandardInput.Close();
        }
    }
}
