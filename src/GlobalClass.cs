/* globals.cs is a class file that maintains references to global variables for maintaining
 * com ports, baude rates:
 * 
 * currentCOMPortselected - updated when selection is made and maintains current value
 * savedCOMPort - fixed current value which replicates that of currentCOMPortselected when value is saved
 * each of the above are need to reset value of comPort
 * 
 * currentBaudRate - updated when selection is made and maintains current value
 * savedBaudRate - fixed current value which replicates that of currentBaudRate when value is saved
 * each of the above are need to reset value of baudrate
 * 
  */

using System.Text;

namespace JalleLor
{
    /// <summary>
    /// Shared static state for port settings and device auto-detection; all of it is process-wide.
    /// </summary>
    class GlobalClass
    {

        public static GlobalClass globalRef;

        // used for auto identification of device connected to port
        public static bool querySent;
        public static bool searchDevice;
        public static string foundDevice;


        #region Global Var

        /// <summary>
        /// Holds received text during device search; Auto Select empties it before each search, so
        /// no data of an earlier search is found again.
        /// </summary>
        public static System.Text.StringBuilder query = new System.Text.StringBuilder();
        public static string savedCOMPort = "COM1";
        /// <summary>
        /// current values track the selection, while saved values hold the last saved choice so the
        /// selection can be restored.
        /// </summary>
        public static string savedBaudRate = "4800";

        public static string currentCOMPortselected = "COM1";
        public static string currentBaudRate = "4800";

        #endregion Global Var

        public GlobalClass()
        {
            globalRef = this;
        }

    }
}
