/*
 * Builds device commands and writes them through SerialRoutines.globalRef.SendData, either as
 * plain text such as "@<" or, when hexMode is set, as hex-digit strings, with caller-supplied
 * values turned into hex by StrToByteArray and ByteArrayToHexString. Callers reach the newest
 * instance through the static globalRef. Each sending method writes its outgoing string into the
 * shared CommandData field just before sending, so calls are not meant to overlap. Many setting
 * commands send, pause with Thread.Sleep, then show a modal Yes/No box and call ResetCommand on
 * Yes. The engine-hour and current-source commands first send the stop string, clear
 * SerialRoutines.BTerminal, and then send one piece per write with 20 ms gaps.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.Threading;
using System.IO.Ports;
using System.Globalization;

namespace JalleLor
{
    /// <summary>
    /// Owns no serial port itself; output goes through SerialRoutines, and the Thread.Sleep pauses
    /// and MessageBox prompts block whichever thread calls these methods.
    /// </summary>
    class CommandSendingRoutines
    {
        /// <summary>
        /// Each construction overwrites globalRef, so the newest instance becomes the one other
        /// classes call.
        /// </summary>
        public CommandSendingRoutines()
        {
            globalRef = this;
        }

        #region Variables
        public static CommandSendingRoutines globalRef;

        /// <summary>
        /// Public and rewritten by each sending method just before SendData, so after a call it
        /// holds the most recent command built.
        /// </summary>
        public string CommandData = "RS11";
        /// <summary>
        /// Chooses the encoding for every command: false sends text such as "@&lt;", true sends the
        /// hex-digit form. Changed through HexMode.
        /// </summary>
        private bool hexMode = false;

        /// <summary>
        /// Reused buffer for the seven pieces EHResetCommand sends one by one; its contents are
        /// overwritten on each call.
        /// </summary>
        public string[] resetSend = new string[7];
        /// <summary>
        /// Reused buffer for CurrentSrcCommand's four pieces; the third slot can hold more than one
        /// character, since lineNo 12 becomes "12".
        /// </summary>
        public string[] currentSrcSend = new string[4];        
        #endregion

        #region Methods
        /// <summary>
        /// Sends the stop string, waits 50 ms, then sends the query string, and only after both
        /// writes sets GlobalClass.querySent and starts MiniTerminal's queryTimer.
        /// </summary>
        public void QueryCommand()
        {
            if (hexMode == false)
            {
                CommandData = "@<";
                SerialRoutines.globalRef.SendData(CommandData);

                // Blocks the calling thread for 50 ms between the two writes.
                Thread.Sleep(50);

                CommandData = "@?";
                SerialRoutines.globalRef.SendData(CommandData);

                GlobalClass.querySent = true;
                MiniTerminal.globalRef.queryTimer.Start();
            }
            else
            {
                CommandData = "403C";
                SerialRoutines.globalRef.SendData(CommandData);                

                Thread.Sleep(50);

                CommandData = "403F";
                SerialRoutines.globalRef.SendData(CommandData);

                GlobalClass.querySent = true;
                MiniTerminal.globalRef.queryTimer.Start();
            }
        }

        /// <summary>
        /// Sends the reset string and returns at once without waiting for a reply. The confirmation
        /// prompts in this class and EngineHours call it after the user answers Yes.
        /// </summary>
        public void ResetCommand()
        {
           

            if (hexMode == false)
            {
                CommandData = "@>";
                SerialRoutines.globalRef.SendData(CommandData);
            }
            else
            {
                CommandData = "403E";
                SerialRoutines.globalRef.SendData(CommandData);
            }          
                        
        }

        /// <summary>
        /// Sends the same string that QueryCommand, EHResetCommand and CurrentSrcCommand send
        /// first.
        /// </summary>
        public void StopCommand()
        {
            if (this.hexMode == false)
            {
                CommandData = "@<";
                SerialRoutines.globalRef.SendData(CommandData);
            }
            else
            {
                CommandData = "403C";
                SerialRoutines.globalRef.SendData(CommandData);
            }
        }

        public void SerialNOCommand(string SerNo)
        {
            switch (Form1.globalRef.cbxDevice.SelectedIndex)
            {
                case 1:
                    if (this.hexMode == false)
                        CommandData = "@S" + SerNo;
                    else
                    {
                        string sernoHex;
                        sernoHex = ByteArrayToHexString(StrToByteArray(SerNo));
                        CommandData = "4053" + sernoHex;
                    }                    
                    break;
                case 2:
                    if (this.hexMode == false)
                        CommandData = "@S" + SerNo;
                    else
                    {
                        string sernoHex;
                        sernoHex = ByteArrayToHexString(StrToByteArray(SerNo));
                        CommandData = "4053" + sernoHex;
                    }
                    break;
                case 3:
                    if (this.hexMode == false)
                        CommandData = "@#" + SerNo;
                    else
                    {
                        string sernoHex;
                        sernoHex = ByteArrayToHexString(StrToByteArray(SerNo));
                        CommandData = "4023" + sernoHex;
                    }
                    break;
                case 4:
                    if (this.hexMode == false)
                        CommandData = "@#" + SerNo;
                    else
                    {
                        string sernoHex;
                        sernoHex = ByteArrayToHexString(StrToByteArray(SerNo));
                        CommandData = "4023" + sernoHex;
                    }
                    break;
            }
            // Sends once after the switch, then blocks for 50 ms.
            SerialRoutines.globalRef.SendData(CommandData);
            Thread.Sleep(50);
        }

        public void HIGHBaudCommand(byte BaudIndex)
        {
            switch (BaudIndex)
            {
                case 0:
                    if (this.hexMode == false)
                    {
                        CommandData = "@B0";
                    }
                    else
                        {
                        CommandData = "404230";
                    }                    
                    break;
                case 1:
                    if (this.hexMode == false)                      
                    { 
                        CommandData = "@B1";
                    }
                    else
                    {
                        CommandData = "404231";
                    }                        
                    break;
                case 2:
                    if (this.hexMode == false)
                    {
                        CommandData = "@B2";
                    }
                    else
                    {
                        CommandData = "404232";
                    }                        
                    break;
                case 3:
                    if (this.hexMode == false)
                    {
                        CommandData = "@B3";
                    }
                    else
                    {
                        CommandData = "404233";
                    }                        
                    break;
            }            
            SerialRoutines.globalRef.SendData(CommandData);
            Thread.Sleep(50);

            // The modal prompt blocks until answered; nothing more is sent on No.
            DialogResult dResult = MessageBox.Show(
            "Your update is completed. You will need to reset device.\r\n" +
            " Do you wish to continue?",
            "Confirm \"Reset\" device!",
            MessageBoxButtons.YesNo,
           
            MessageBoxIcon.Question);
            
            if (dResult == DialogResult.Yes)
            {
                this.ResetCommand();
            }
        }

        public void ErrorMaxCommand(string options)
        {
            switch (options)
            {
                case "0":
                    if (this.hexMode == false)                    
                        CommandData = "@E0";                    
                    else
                        CommandData = "404530";
                    break;
                case "1":
                    if (this.hexMode == false)
                        CommandData = "@E1";
                    else
                        CommandData = "404531";
                    break;
                case "2":
                    if (this.hexMode == false)
                        CommandData = "@E2";
                    else
                        CommandData = "404532";
                    break;
                case "3":
                    if (this.hexMode == false)
                        CommandData = "@E3";
                    else
                        CommandData = "404533";
                    break;
                case "4":
                    if (this.hexMode == false)
                        CommandData = "@E4";
                    else
                        CommandData = "404534";
                    break;
                case "+":
                    if (this.hexMode == false)
                        CommandData = "@E+";
                    else
                        CommandData = "40452B";
                    break;
                case "-":
                    if (this.hexMode == false)
                        CommandData = "@E-";
                    else
                        CommandData = "40452D";
                    break;
            }
            SerialRoutines.globalRef.SendData(CommandData);
            Thread.Sleep(10);

            DialogResult dResult = MessageBox.Show(
            "Your update is completed. You will need to reset device.\r\n" +
            " Do you wish to continue?",
            "Confirm \"Reset\" device!",
            MessageBoxButtons.YesNo,
           
            MessageBoxIcon.Question);

            if (dResult == DialogResult.Yes)
            {
                 CommandSendingRoutines.globalRef.ResetCommand();
            }            
        }

        public void INputBaudCommand(byte BaudIndex)
        {
            switch (BaudIndex)
            {
                case 0:
                    if (this.hexMode == false)
                        CommandData = "@I0";
                    else
                        CommandData = "404930";
                    break;
                case 1:
                    if (this.hexMode == false)
                        CommandData = "@I1";
                    else
                        CommandData = "404931";
                    break;
                case 2:
                    if (this.hexMode == false)
                        CommandData = "@I2";
                    else
                        CommandData = "404932";
                    break;

                case 3:
                    if (this.hexMode == false)
                        CommandData = "@I3";
                    else
                        CommandData = "404933";
                    break;
                case 4:
                    if (this.hexMode == false)
                        CommandData = "@I4";
                    else
                        CommandData = "404934";
                    break;
            }         
     
            SerialRoutines.globalRef.SendData(CommandData);
            Thread.Sleep(10);
        }

        public void InstChangeCommand(string InstNo)
        {
            if (this.hexMode == false)
                CommandData = "@I" + InstNo;
            else
            {
                string InstHex;
                InstHex = ByteArrayToHexString(StrToByteArray(InstNo));
                CommandData = "4049" + InstHex;
            }            
            SerialRoutines.globalRef.SendData(CommandData);
            Thread.Sleep(10);

            DialogResult dResult = MessageBox.Show(
            "Your update is completed. You will need to reset device.\r\n" +
            " Do you wish to continue?",
            "Confirm \"Reset\" device!",
            MessageBoxButtons.YesNo,
           
            MessageBoxIcon.Question);

            if (dResult == DialogResult.Yes)
            {
                 CommandSendingRoutines.globalRef.ResetCommand();
            }  
        }

        /// <summary>
        /// Sends the same strings as HIGHBaudCommand for indices 0 to 3, but pauses only 10 ms
        /// before the reset prompt.
        /// </summary>
        public void OUTputBaudCommand(byte BaudIndex)
        {
            switch (BaudIndex)
            {
                case 0:
                    if (this.hexMode == false)                    
                        CommandData = "@B0";                       
                    else                    
                        CommandData = "404230";                     
                    break;
                case 1:
                    if (this.hexMode == false)
                        CommandData = "@B1";
                    else
                        CommandData = "404231";
                    break;
                case 2:
                    if (this.hexMode == false)
                        CommandData = "@B2";
                    else
                        CommandData = "404232";
                    break;
                case 3:
                    if (this.hexMode == false)
                        CommandData = "@B3";
                    else
                        CommandData = "404233";
                    break;
            }
            SerialRoutines.globalRef.SendData(CommandData);
            Thread.Sleep(10);

            DialogResult dResult = MessageBox.Show(
            "Your update is completed. You will need to reset device.\r\n" +
            " Do you wish to continue?",
            "Confirm \"Reset\" device!",
            MessageBoxButtons.YesNo,
           
            MessageBoxIcon.Question);

            if (dResult == DialogResult.Yes)
            {
                CommandSendingRoutines.globalRef.ResetCommand();
            } 
        }

        public void PortPPRCommand(string PPRNo)
        {
            if (this.hexMode == false)
                CommandData = "@P" + PPRNo;
            else
            {
                string PPRHex;
                PPRHex = ByteArrayToHexString(StrToByteArray(PPRNo));
                CommandData = "4050" + PPRHex;
            }            
            SerialRoutines.globalRef.SendData(CommandData);
            Thread.Sleep(10);

            DialogResult dResult = MessageBox.Show(
            "Your update is completed. You will need to reset device.\r\n" +
            " Do you wish to continue?",
            "Confirm \"Reset\" device!",
            MessageBoxButtons.YesNo,
           
            MessageBoxIcon.Question);

            if (dResult == DialogResult.Yes)
            {
                CommandSendingRoutines.globalRef.ResetCommand();
            } 
        }      

        public void RPMmodeCommand(byte options, string ppr)
        {
            switch (options)
            {
                case 0:                    
                    if (this.hexMode == false)                    
                        CommandData = "@R0";                    
                    else
                        CommandData = "405230";

                    SerialRoutines.globalRef.SendData(CommandData);

                    Thread.Sleep(20);
                    break;
                case 1:                   
                    if (this.hexMode == false)
                    {
                        CommandData = "@R1";
                        SerialRoutines.globalRef.SendData(CommandData);
                        Thread.Sleep(100);

                        // ppr goes out exactly as given, so the caller supplies its final text.
                        CommandData = ppr;
                        SerialRoutines.globalRef.SendData(CommandData);
                        Thread.Sleep(50);
                    } 
                    else
                    {
                        CommandData = "405231";
                        SerialRoutines.globalRef.SendData(CommandData);
                        Thread.Sleep(100);

                        string PPRHex;
                        PPRHex = ByteArrayToHexString(StrToByteArray(ppr));
                        CommandData = PPRHex;
                        SerialRoutines.globalRef.SendData(CommandData);
                        Thread.Sleep(50);
                    }
                    break;
                case 2:                    
                    if (this.hexMode == false)                    
                        CommandData = "@R2";
                    else
                        CommandData = "405232";

                    SerialRoutines.globalRef.SendData(CommandData);

                    Thread.Sleep(20);
                    break;
            }

            DialogResult dResult = MessageBox.Show(
            "Your update is completed. You will need to reset device.\r\n" +
            " Do you wish to continue?",
            "Confirm \"Reset\" device!",
            MessageBoxButtons.YesNo,
           
            MessageBoxIcon.Question);

            if (dResult == DialogResult.Yes)
            {
                CommandSendingRoutines.globalRef.ResetCommand();
            } 
        }

        public void StbdPPRCommand(string PPRNo)
        {
            if (this.hexMode == false)
                CommandData = "@S" + PPRNo;
            else
            {
                string PPRHex;
                PPRHex = ByteArrayToHexString(StrToByteArray(PPRNo));
                CommandData = "4053" + PPRHex;
            }
            
            SerialRoutines.globalRef.SendData(CommandData);
            Thread.Sleep(10);

            DialogResult dResult = MessageBox.Show(
            "Your update is completed. You will need to reset device.\r\n" +
            " Do you wish to continue?",
            "Confirm \"Reset\" device!",
            MessageBoxButtons.YesNo,
           
            MessageBoxIcon.Question);

            if (dResult == DialogResult.Yes)
            {
                CommandSendingRoutines.globalRef.ResetCommand();
            } 
        }

        public void Talk_OUTCommand(byte options)
        {
            switch (options)
            {
                case 0:  
                    if (this.hexMode == false)                    
                        CommandData = "@T0";                    
                    else                    
                        CommandData = "405430";                    
                    break;
                case 1:                    
                    if (this.hexMode == false)                    
                        CommandData = "@T1";                   
                    else                    
                        CommandData = "405431";                    
                    break;
            }
            SerialRoutines.globalRef.SendData(CommandData);
            Thread.Sleep(10);

            DialogResult dResult = MessageBox.Show(
            "Your update is completed. You will need to reset device.\r\n" +
            " Do you wish to continue?", 
            "Confirm \"Reset\" device!",
            MessageBoxButtons.YesNo,

            MessageBoxIcon.Question);

            if (dResult == DialogResult.Yes)
            {
                CommandSendingRoutines.globalRef.ResetCommand();
            } 
        }

        /// <summary>
        /// Sends stop, clears SerialRoutines.BTerminal, then sends "@", "R", a side letter and four
        /// value characters as seven writes 20 ms apart. Any side other than "P" maps to "S".
        /// ResetValue needs at least four characters or Substring throws
        /// ArgumentOutOfRangeException; EngineHours.CheckResetValue pads its input to four.
        /// Example: "0042" with "P" sends @, R, P, 0, 0, 4, 2.
        /// </summary>
        public void EHResetCommand(string ResetValue, string side)
        {
            StringBuilder builder = new StringBuilder();

            if (hexMode == false)
                CommandData = "@<";
            else
                CommandData = "403C";
            SerialRoutines.globalRef.SendData(CommandData);
            // Still false when this method returns; EngineHours.btnReset_Click sets it back to
            // true only when the user confirms the reset.
            SerialRoutines.globalRef.BTerminal = false;
            Thread.Sleep(1);


            resetSend[0] = "@";
            resetSend[1] = "R";

            if (side == "P")
                resetSend[2] = "P";
            else
                resetSend[2] = "S";

            // Only the first four characters of ResetValue are used.
            resetSend[3] = ResetValue.Substring(0, 1);
            resetSend[4] = ResetValue.Substring(1, 1);
            resetSend[5] = ResetValue.Substring(2, 1);
            resetSend[6] = ResetValue.Substring(3, 1);

            for (int i = 0; i < 7; i++)
            {
                // In hex mode each piece becomes one spaced pair; for example, "@" turns into "40
                // ".
                if (hexMode == false)
                    CommandData = resetSend[i];
                else
                    CommandData = ByteArrayToHexString(StrToByteArray(resetSend[i]));
                SerialRoutines.globalRef.SendData(CommandData);
                builder.Append(resetSend[i]);

                Thread.Sleep(20);
            }                        
        }

        public void CurrentSrcCommand(byte lineNo, bool state)
        {
            StringBuilder builder = new StringBuilder();

            if (hexMode == false)
                CommandData = "@<";
            else
                CommandData = "403C";
            SerialRoutines.globalRef.SendData(CommandData);
            // Nothing in this method sets it back to true.
            SerialRoutines.globalRef.BTerminal = false;
            Thread.Sleep(1);


            currentSrcSend[0] = "@";
            currentSrcSend[1] = "C";
            currentSrcSend[2] = lineNo.ToString();

            if (state)
                currentSrcSend[3] = "+";
            else
                currentSrcSend[3] = "-";
                      

            for (int i = 0; i < 4; i++)
            {
                if (hexMode == false)
                    CommandData = currentSrcSend[i];
                else
                    CommandData = ByteArrayToHexString(StrToByteArray(currentSrcSend[i]));
                SerialRoutines.globalRef.SendData(CommandData);
                builder.Append(currentSrcSend[i]);

                Thread.Sleep(20);
            }
        }

        /// <summary>
        /// Strips spaces, then reads two hex digits per byte, so the spaced output of
        /// ByteArrayToHexString turns back into bytes: "0A 1F " gives {0x0A, 0x1F}. After spaces
        /// are removed the length must be even, or the final Substring(i, 2) throws.
        /// </summary>
        private byte[] HexStringToByteArray(string s)
        {
            s = s.Replace(" ", "");
            byte[] buffer = new byte[s.Length / 2];
            for (int i = 0; i < s.Length; i += 2)
                buffer[i / 2] = Convert.ToByte(s.Substring(i, 2), 16);
            return buffer;
        }

        /// <summary>
        /// Decodes with ASCII; bytes above 0x7F come back as '?'.
        /// </summary>
        public static string ByteArrayToString(byte[] characters)
        {
            ASCIIEncoding encoding = new ASCIIEncoding();
            string constructedString = encoding.GetString(characters);
            return (constructedString);
        }

        /// <summary>
        /// Differs from the private ByteArrayToHexString in three ways: it returns null for a null
        /// or empty array, it puts no spaces between pairs, and its uppercase digits come from the
        /// lookup table. For example, {0x3C, 0x0A} gives "3C0A".
        /// </summary>
        public static string byteArrayToHexString(byte[] bytes)
        {
            byte byte1 = 0;
            int i = 0;
            if (bytes == null || bytes.Length <= 0)
            {
                return null;
            }

          String[] hexConvertArray = { "0", "1", "2", "3", 
                                     "4", "5", "6", "7", 
                                     "8", "9", "A", "B", 
                                     "C", "D", "E", "F" };
            int length = bytes.Length;
            StringBuilder hexBuilder = new StringBuilder(length * 2);

            while (i < length)
            {
                // Isolates the high nibble and shifts it down: 0x3C gives 3, then the low nibble
                // gives 12, looked up as "C".
                byte1 = (byte)(bytes[i] & 0xF0);
                byte1 >>= 4;
                byte1 &= 0x0F;
                hexBuilder.Append(hexConvertArray[byte1]);
                byte1 = (byte)(bytes[i] & 0x0F);
                hexBuilder.Append(hexConvertArray[byte1]);
                i++;
            }

            String result = hexBuilder.ToString();
            return result;
        }

        /// <summary>
        /// Parses each pair of hex digits as a character code, so "4142" gives "AB". The loop bound
        /// skips an odd trailing digit, and a pair that is not hex throws FormatException.
        /// </summary>
        public string hex2ascii(string hexString)
        {
           StringBuilder sb = new StringBuilder();

            for (int i = 0; i <= hexString.Length - 2; i += 2)
            {
                string hs = hexString.Substring(i, 2);
                sb.Append(System.Convert.ToString(System.Convert.ToChar(int.Parse(hs, NumberStyles.HexNumber))));

            }

            return sb.ToString();
        }

        /// <summary>
        /// Used by every hex-mode path above. Each byte becomes two digits plus a space, then the
        /// whole string is uppercased: 0x0A goes "a", "0a", "0a ", "0A ". The last pair keeps its
        /// trailing space too.
        /// </summary>
        private string ByteArrayToHexString(byte[] data)
        {
            StringBuilder sb = new StringBuilder(data.Length * 3);
            foreach (byte b in data)
                sb.Append(Convert.ToString(b, 16).PadLeft(2, '0').PadRight(3, ' '));

            return sb.ToString().ToUpper();
        }

        /// <summary>
        /// ASCII only: characters outside 0 to 127 become '?' (0x3F).
        /// </summary>
        public static byte[] StrToByteArray(string str)
        {
            System.Text.ASCIIEncoding encoding = new System.Text.ASCIIEncoding();
            return encoding.GetBytes(str);
        }        
        #endregion

        #region Properties

        /// <summary>
        /// Setting it changes the encoding of every later command sent through this instance,
        /// whoever calls it.
        /// </summary>
        public bool HexMode
        {
            get
            {
                return hexMode;
            }
            set
            {
                hexMode = value;
            }
        }

        #endregion
    }
}
