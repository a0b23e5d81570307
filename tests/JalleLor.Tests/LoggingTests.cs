/*
 * Checks logging from the terminal's Log button through to the log file: StartLogging fills the
 * logging form and presses Start, the device sends lines, and the file's text is compared once it
 * matches or the wait ends. Each test ends by stopping logging through the same form.
 */
using System.IO;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace JalleLor.Tests
{
    public class LoggingTests
    {
        /// <summary>
        /// Opens the logging form from the terminal's Log button and starts logging into a new
        /// folder; returns the log file.
        /// </summary>
        static string StartLogging(bool all, string items)
        {
            // A random folder under the temp path with a logs folder inside, neither existing yet,
            // so Start must create them.
            string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName(), "logs");
            LoggingForm form = OpenLogging();
            App.Do(() =>
            {
                App.Find<TextBox>(form, "tbxFolder").Text = folder;
                App.Find<CheckBox>(form, "cbxLogAll").Checked = all;
                App.Find<TextBox>(form, "tbxItems").Text = items;
                App.Find<Button>(form, "btnStart").PerformClick();
            });
            Assert.True(Directory.Exists(folder));
            // The log is expected under this file name in the folder entered.
            return Path.Combine(folder, "Elladex.log");
        }

        static LoggingForm OpenLogging()
        {
            App.Do(() => App.Find<Button>(MiniTerminal.globalRef, "btnLog").PerformClick());
            return App.Shown<LoggingForm>();
        }

        static void StopLogging()
        {
            LoggingForm form = OpenLogging();
            App.Do(() => App.Find<Button>(form, "btnStop").PerformClick());
        }

        static string Log(string file)
        {
            // An absent file reads as empty, so a wait can begin before the first line is written.
            return File.Exists(file) ? File.ReadAllText(file) : "";
        }

        [Fact]
        public void LogAllSavesEveryLineInTheFolderEntered()
        {
            Device device = App.Connect();
            string log = StartLogging(true, "");
            device.Send("$GPGGA,1");
            device.Send("$GPRMC,2");
            // Each line is written with CRLF, in the order received.
            App.WaitUntil(() => Log(log) == "$GPGGA,1\r\n$GPRMC,2\r\n", () => Log(log));
            StopLogging();
        }

        [Fact]
        public void OnlyNominatedIdentifiersAreSavedUntilLoggingStops()
        {
            Device device = App.Connect();
            // Two identifiers, GPGGA and 12: #12,OK is kept along with the GPGGA lines, and
            // $GPRMC,2 is left out.
            string log = StartLogging(false, "GPGGA\r\n12");
            device.Send("$GPGGA,1");
            device.Send("#12,OK");
            device.Send("$GPRMC,2");
            device.Send("$GPGGA,3");
            App.WaitUntil(() => Log(log).EndsWith("$GPGGA,3\r\n"), () => Log(log));
            Assert.Equal("$GPGGA,1\r\n#12,OK\r\n$GPGGA,3\r\n", Log(log));

            StopLogging();
            device.Send("$GPGGA,4");
            // The terminal showing the line proves it arrived while logging was off; the sleep
            // gives any late write time before the log is compared again.
            App.WaitUntil(() => App.Terminal.EndsWith("$GPGGA,4\r\n\r\n"));
            Thread.Sleep(200);
            Assert.Equal("$GPGGA,1\r\n#12,OK\r\n$GPGGA,3\r\n", Log(log));
        }
    }
}
