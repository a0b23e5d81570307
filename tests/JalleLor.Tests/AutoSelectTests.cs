/*
 * Drives the main window's Auto Select button with a device connected under each name and checks
 * the message that ends the search, the device then chosen in cbxDevice and what the device
 * received.
 */
using System.Windows.Forms;
using Xunit;

namespace JalleLor.Tests
{
    public class AutoSelectTests
    {
        /// <summary>
        /// Presses Auto Select and answers the message that ends the search; returns its text.
        /// </summary>
        static string AutoSelect()
        {
            App.Do(() => App.Form.btnAutoSelect.PerformClick());
            // Answering OK closes the modal message; its text is returned for the assertions.
            return App.Answer(DialogResult.OK);
        }

        static string DeviceChosen()
        {
            return App.Get(() => App.Form.cbxDevice.Text);
        }

        [Fact]
        public void AnAM43IsFoundChosenAndReset()
        {
            Device device = App.Connect("AM43");
            Assert.Contains("AM43 found", AutoSelect());
            Assert.Equal("AM43", DeviceChosen());
            // After being found, the AM43 is expected to have received @<, @? and @> in that
            // order.
            device.WaitFor("@<@?@>");
        }

        [Fact]
        public void ACM42IsChosenAsNM42U()
        {
            App.Connect("CM42");
            Assert.Contains("NM42(U) found", AutoSelect());
            Assert.Equal("NM42(U)", DeviceChosen());
        }

        [Fact]
        public void ASecondSearchFindsTheDeviceThatAnswersNow()
        {
            App.Connect("AM43");
            Assert.Contains("AM43 found", AutoSelect());
            // The second search must pick the device connected now, not keep the first result.
            App.Connect("MD33");
            Assert.Contains("MD33 found", AutoSelect());
            Assert.Equal("MD33", DeviceChosen());
        }

        [Fact]
        public void NoDeviceIsFoundWhenNoReplyNamesOneBeforeTheTimerEnds()
        {
            Device device = App.Connect("XY99");
            // RS11(B) is chosen first so the test also shows a failed search setting the choice
            // back to none.
            App.Do(() => App.Form.cbxDevice.SelectedItem = "RS11(B)");
            Assert.Contains("No device found", AutoSelect());
            Assert.Equal("none", DeviceChosen());
            // querySent is expected to be false once the search ends without a find.
            Assert.False(GlobalClass.querySent);
            // Even without a find, the device is still expected to receive @>.
            device.WaitFor("@>");
        }
    }
}
