/*
 * Checks receive-path and entry-limit rules on the connected program's objects: line splitting,
 * hex conversion, model detection, and the clamping of engine-hours and RPM entries. Calls that
 * raise a message box are posted, so App.Answer can dismiss the box before the result is read.
 */
using System;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace JalleLor.Tests
{
    /// <summary>
    /// The rules that the jobs rest on, in the running program's own objects.
    /// </summary>
    public class RuleTests
    {
        [Fact]
        public void ReceivedBytesAreSplitIntoLinesAtCRLFOrLFCR()
        {
            App.Connect();
            App.Do(() =>
            {
                // Each chunk is queued and dequeued at once, so a line such as AB that no chunk
                // has ended yet must be held for a later chunk.
                foreach (string chunk in new[] { "4142", "0D0A", "43440A0D", "450D46", "0D0A", "470D0A0D480D0A" })
                {
                    SerialDataQueue.globalRef.QueueInData(chunk);
                    SerialDataQueue.globalRef.DequeueInData();
                }
            });
            // Each finished line keeps its own CR LF or LF CR and gets a further CR LF. A lone CR,
            // as in E CR F, ends nothing. In G CR LF CR H, the CR LF closes G first, so the next
            // CR begins the H line rather than pairing as LF CR.
            Assert.Equal("AB\r\n\r\nCD\n\r\r\nE\rF\r\n\r\nG\r\n\r\n\rH\r\n\r\n", App.Terminal);
        }

        [Fact]
        public void HexConversionsOfTheReceivePath()
        {
            // Each byte becomes two uppercase digits with no separator, and an empty array gives
            // null rather than an empty string. In hex2ascii, an odd trailing digit is dropped and
            // a non-hex digit raises FormatException.
            Assert.Equal("0DA5", SerialRoutines.byteArrayToHexString(new byte[] { 0x0D, 0xA5 }));
            Assert.Null(SerialRoutines.byteArrayToHexString(new byte[0]));
            App.Connect();
            Assert.Equal("$G", ProcessIncomingData.globalRef.hex2ascii("24470"));
            Assert.Throws<FormatException>(() => ProcessIncomingData.globalRef.hex2ascii("2G"));
        }

        [Fact]
        public void TheFirstModelInCheckForDevicesOrderWins()
        {
            App.Connect();
            // CheckForDevice is a private instance method, so it is reached through reflection.
            MethodInfo check = typeof(ProcessIncomingData).GetMethod("CheckForDevice", BindingFlags.NonPublic | BindingFlags.Instance);
            Func<string, object> found = reply => check.Invoke(ProcessIncomingData.globalRef, new object[] { reply });
            // Models are chosen by a fixed precedence, AM43 then CM42 then RS11 then MD33, not by
            // where they stand in the reply. Matching is case-sensitive, so am43 gives none.
            Assert.Equal("AM43", found("MD33 RS11 CM42 AM43"));
            Assert.Equal("CM42", found("MD33 RS11 CM42"));
            Assert.Equal("RS11", found("MD33 RS11"));
            Assert.Equal("MD33", found("MD33"));
            Assert.Equal("none", found("NM42 am43"));
        }

        [Fact]
        public void EngineHoursPadsToFourDigitsAndLimitsTo9999()
        {
            App.Connect();
            EngineHours hours = App.Form.eHours;
            TextBox port = App.Find<TextBox>(hours, "tbxEHRValue_port");
            Assert.Equal("0000", App.Get(() => hours.CheckResetValue("", port)));
            Assert.Equal("0007", App.Get(() => hours.CheckResetValue("7", port)));
            Assert.Equal("0042", App.Get(() => hours.CheckResetValue("42", port)));
            Assert.Equal("0123", App.Get(() => hours.CheckResetValue("123", port)));
            Assert.Equal("9999", App.Get(() => hours.CheckResetValue("9999", port)));

            // A number too long for an int, and pasted text, are limited in the same way.
            foreach (string entry in new[] { "10000", "12345678901", "12a" })
            {
                string limited = null;
                // The posted call stays blocked in the warning box until App.Answer presses OK.
                App.Post(() => limited = hours.CheckResetValue(entry, port));
                Assert.Contains("cannot be greater than 9999", App.Answer(DialogResult.OK));
                App.WaitUntil(() => limited != null);
                Assert.Equal("9999", limited);
            }
        }

        [Fact]
        public void RPMPulsesPerRevArePaddedToThreeDigitsAndLimitedTo025To255()
        {
            App.Connect();
            RPMSelect rpm = App.Form.rpmSet;
            TextBox entry = App.Find<TextBox>(rpm, "tbxFhi");
            // What leaving the entry box does.
            Action<string> enter = text =>
            {
                entry.Text = text;
                rpm.setPPRFormat();
                rpm.CheckPPRValue();
            };
            Func<string, string> sent = text => App.Get(() => { enter(text); return rpm.RPMppr; });
            Assert.Equal("025", sent("25"));
            Assert.Equal("255", sent("255"));

            App.Post(() => enter("300"));
            Assert.Contains("cannot be greater than 255", App.Answer(DialogResult.OK));
            // An out-of-range value is clamped, and both RPMppr and the entry box are rewritten to
            // the limit.
            App.WaitUntil(() => rpm.RPMppr == "255");
            Assert.Equal("255", App.Get(() => entry.Text));

            App.Post(() => enter("7"));
            Assert.Contains("cannot be less than 025", App.Answer(DialogResult.OK));
            App.WaitUntil(() => rpm.RPMppr == "025");
            Assert.Equal("025", App.Get(() => entry.Text));

            // Text that is not a number gets the upper-limit warning.
            App.Post(() => enter("ab"));
            Assert.Contains("cannot be greater than 255", App.Answer(DialogResult.OK));
        }
    }
}
