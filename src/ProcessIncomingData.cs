using System;
using System.Text;
using System.Windows.Forms;
using System.Globalization;

namespace JalleLor
{
    class ProcessIncomingData
    {
        public static ProcessIncomingData globalRef;

        public int SentNo;
        private bool notFound;      // variable to track if cmd that was sent was a nominated logged command
 

        public ProcessIncomingData()
        {
            // Each new instance replaces the shared reference, so only the most recently
            // constructed object is reached through globalRef.
            globalRef = this;
        }


        // ProcessQuery used to handle data received by the port for identifying device being 
        // used
        public void ProcessQuery(string HexChar)
        {
            string[] returnString = new string[30];


            string convChar = hex2ascii(HexChar);

            MiniTerminal.globalRef.updateTerminal(convChar);

           

            if (GlobalClass.searchDevice == true)
            {
                // Characters build up across calls because a model code can be split over several
                // receive events; Auto Select empties query before each search.
                GlobalClass.query.Append(convChar);

                GlobalClass.foundDevice = CheckForDevice(GlobalClass.query.ToString());

                if (GlobalClass.foundDevice != "none")
                {
                    // Cleared before FindDevice so that later data does not trigger a second
                    // detection.
                    GlobalClass.searchDevice = false;
                    FindDevice(GlobalClass.foundDevice);
                }


            }

            
        }



        // Main method used for processing data being received at the COM port
        public void ProcessIncoming(string HexChar)
        {
            string[] returnString = new string[30];

                        
                string convChar = hex2ascii(HexChar);

                if (Form1.globalRef.miniTermOpen)
                {
                    // The trailing CR LF puts each received block on its own terminal line.
                    microTerminal.globalRef.updateTerminal(convChar + "\r\n");
                }
                else
                {
                    MiniTerminal.globalRef.updateTerminal(convChar + "\r\n");
                }

                // check if we have a logging command to catch responses
                if (MiniTerminal.globalRef.logging)
                {
                    if (Form1.globalRef.LogAll)
                    {
                        MiniTerminal.globalRef.DoSaving(convChar);
                    }
                    else
                    {
                        string data = convChar;

                        // notFound is overwritten on every pass, so after the loop it only
                        // reflects the last logged item compared.
                        notFound = true;

                        // SentNo contains total number of commands that have been sent since program started
                        for (int i = 0; i <= SentNo - 1; i++)
                        {
                            // find identifying code for command
                            int commaIndex = data.IndexOf(",");
                            // A comma at index 0 or none at all means there is no identifier,
                            // which also keeps the Substring below in range.
                            if (commaIndex < 1)
                            {
                                break;
                            }

                            // Skips the first character, e.g. "#12,OK" gives "12"; the identifier
                            // sits between position 1 and the first comma.
                            string result = data.Substring(1, commaIndex - 1);

                            // get identifier for one of the logged commands....
                            string str = MiniTerminal.globalRef.LoggedItems[i].ToString();

                            // if data received starts with a commandID that we are interested in for logging...
                            if (str == result)
                            {
                                // A matching identifier listed more than once in LoggedItems saves
                                // the same response once per match.
                                MiniTerminal.globalRef.DoSaving(data);
                                notFound = false;
                            }
                            else
                            {
                                // if we didn't find a match, we still aren't interested in anything that was received
                                notFound = true;
                                
                            }
                        }
                    }
                }
        }

        // passes raw hex data straight to the open terminal
        public void ProcessIncomingHexData(string HexChar)
        {
            if (Form1.globalRef.miniTermOpen)
            {
                microTerminal.globalRef.updateTerminal(HexChar);
            }
            else
            {
               MiniTerminal.globalRef.updateTerminal(HexChar);
            }
        }



        public static string ByteArrayToString(byte[] characters)
        {
            System.Text.ASCIIEncoding encoding = new System.Text.ASCIIEncoding();
            string constructedString = encoding.GetString(characters);
            return (constructedString);
        }

        public static string byteArrayToHexString(byte[] bytes)
        {

            byte b = 0;
            int i = 0;

            string[] hexCodes = {"0","1","2","3","4","5","6","7","8","9","A","B","C","D","E","F"};

            // Returns null, not an empty string, for empty input, so callers must handle null.
            if (bytes == null || bytes.Length <= 0) return null;

            System.Text.StringBuilder hexRepresentation
              = new System.Text.StringBuilder(bytes.Length * 2);

            while (i < bytes.Length)
            {
                // Grab upper value
                b = (byte)(bytes[i] & 0xF0);
                // Masking then shifting yields the high nibble, e.g. 0xA7 gives 0xA0, then 0x0A,
                // then "A"; the lower nibble gives "7", so the result is "A7".
                b >>= 4;
                b &= 0xF;
                hexRepresentation.Append(hexCodes[b]);

                // Grab lower value
                b = (byte)(bytes[i] & 0x0F);
                hexRepresentation.Append(hexCodes[b]);

                i++;
            }

            return hexRepresentation.ToString();
        }

        // converts hex data to a string, showing <00>, CR and LF characters
        // as readable codes
        public string hex2Kascii(string hexString)
        {
            bool pg_brk_flag = false;
            System.Text.StringBuilder sb = new System.Text.StringBuilder();

            // += 2 as each hex uses 2 bytes - 00 for instance
            for (int i = 0; i <= hexString.Length - 2; i += 2)
            {
                string t = hexString.Substring(i, 2);

                switch (t)
                {
                    case "00":
                        sb.Append("<0>");
                        break;
                    case "0D":
                        sb.Append("<CR>");
                        // Only a LF that directly follows a CR adds a real line break, so CR LF
                        // pairs show as one line per response.
                        pg_brk_flag = true;
                        break;

                    case "0A":
                        if (pg_brk_flag)
                        {
                            sb.Append("<LF>\r\n");
                        }
                        else
                        {
                            sb.Append("<LF>");
                        }
                        break;

                    default:
                        // Non-hex pairs make int.Parse throw; there is no handling here.
                        sb.Append(Convert.ToString(Convert.ToChar(int.Parse(t, NumberStyles.HexNumber))));
                        pg_brk_flag = false;
                        break;

                }

           }
            return sb.ToString();
        }

        // this converts from hex data to a string using 2 bytes for every hex character.
        public string hex2ascii(string hexString)
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();

            // += 2 as each hex uses 2 bytes - 00 for instance
            for (int i = 0; i <= hexString.Length - 2; i += 2)
            {
                string t = hexString.Substring(i, 2);

                // Each pair becomes one char code 0-255, e.g. "41" gives 'A'; no encoding is
                // applied.
                sb.Append(Convert.ToString(Convert.ToChar(int.Parse(t, NumberStyles.HexNumber))));
            }
            return sb.ToString();
        }

        private string CheckForDevice(string data)
        {
            int fIndex1 = 0;
            int fIndex2 = 0;
            int fIndex3 = 0;
            int fIndex4 = 0;

            // All four codes are searched, but the checks below return in fixed order, so if
            // several appear AM43 wins.
            fIndex1 = data.IndexOf("AM43", 0);
            fIndex2 = data.IndexOf("CM42", 0);
            fIndex3 = data.IndexOf("RS11", 0);
            fIndex4 = data.IndexOf("MD33", 0);

            if (fIndex1 > -1) { return "AM43"; }
            if (fIndex2 > -1) { return "CM42"; }
            if (fIndex3 > -1) { return "RS11"; }
            if (fIndex4 > -1) { return "MD33"; }
            return "none";

        }


        public void FindDevice(string device)
        {
            string str;

            switch (device)
            {
                case "AM43":
                    str = string.Format(" AM43 found.  Elladex set for AM43 commands.");
                    System.Windows.Forms.MessageBox.Show(str);
                    Form1.globalRef.updateDeviceIndex(1);
                    CommandSendingRoutines.globalRef.ResetCommand();
                    break;
                       
                case "CM42":
                    // The "CM42" code is reported to the user under the NM42(U) label.
                    str = string.Format(" NM42(U) found.  Elladex set for NM42(U) commands.");
                    System.Windows.Forms.MessageBox.Show(str);
                    Form1.globalRef.updateDeviceIndex(2);
                    CommandSendingRoutines.globalRef.ResetCommand();
                    break;
                case "RS11":
                    str = string.Format(" RS11 found.  Elladex set for RS11 commands.");
                    System.Windows.Forms.MessageBox.Show(str);
                    Form1.globalRef.updateDeviceIndex(3);
                    CommandSendingRoutines.globalRef.ResetCommand();
                    break; 
                case "MD33":
                    str = string.Format(" MD33 found.  Elladex set for MD33 commands.");
                    System.Windows.Forms.MessageBox.Show(str);
                    Form1.globalRef.updateDeviceIndex(4);
                    CommandSendingRoutines.globalRef.ResetCommand();
                    break;
         
                default:
                    // Reached for "none" or any unknown code; the index falls back to 0.
                    str = string.Format(" No device found.  Elladex set to default terminal mode.");
                    System.Windows.Forms.MessageBox.Show(str);
                    Form1.globalRef.updateDeviceIndex(0);
                    CommandSendingRoutines.globalRef.ResetCommand();
                    break;


            }
        }
    }
}
