/*
 * Converts received hex text back into characters and routes it to a terminal window and, while
 * logging, to the log. ProcessN0183 shows each line in whichever terminal is open and, unless
 * everything is logged, saves only lines whose sentence name matches one of the first SentNo
 * entries in LoggedItems. ProcessQuery echoes text too and, while searchDevice is set, accumulates
 * it in query and hands the first recognised device name to
 * ProcessIncomingData.globalRef.FindDevice. The other helpers convert between bytes, hex text and
 * printable strings.
 */
using System;
using System.Text;
using System.IO.Ports;
using System.Windows.Forms;

namespace JalleLor
{
    class ProcessData
    {
        public static ProcessData globalRef;

		public String StrBuf = String.Empty;
        public String RXDisplayMessage;
		public bool bDollar = false;
		public bool bExclaim = false;
		public bool bLineFeed = false;
        public bool comPortpresent = false;
        public bool CarriageRtn = false;
        public bool ReadLineCR = false;
        public bool ReadLineLF = false;
        public bool ReadLineFound = false;
        public bool bExtracting = false;

        public int ClearCount = 0;

        /// <summary>
        /// Sentence names kept when not logging everything; only the first SentNo slots are read,
        /// so SentNo must not exceed 12 and those slots must be non-null.
        /// </summary>
        public String[] LoggedItems = new String[12];
		
		StringBuilder dd = new StringBuilder();

        public StringBuilder query = new StringBuilder();

        public String[] N0183Found = new String[30];

        String hexDataIn;
        String ccFind;

        //Group that support displaying of found devices
        String n0183Source;
        /// <summary>
        /// While true, ProcessQuery searches the accumulated query text; it is cleared once a
        /// device is found.
        /// </summary>
        public bool searchDevice = false;
        public String foundDevice;
        bool notFound = false;

        public int SentNo;

        public ProcessData()
		{
            globalRef = this;
        }

		//Methods
		public void ProcessN0183(String HexChar)
		{
			String[] ReadLine = new String[30];
			
			String newLine = hex2ascii(HexChar);

            // miniTermOpen picks microTerminal; otherwise MiniTerminal, whose logging flag governs
            // saving in both cases.
            if (Form1.globalRef.miniTermOpen)
            {
                microTerminal.globalRef.updateTerminal(newLine);
            }
            else
            {
                MiniTerminal.globalRef.updateTerminal(newLine);
            }

            if (MiniTerminal.globalRef.logging)
            {

                if (Form1.globalRef.LogAll)
                {
                    MiniTerminal.globalRef.DoSaving(newLine);
                }
                else
                {
                    notFound = true;
                    String toBeSorted = newLine;

                    // The name is the text between the first character and the first comma:
                    // "$GPGGA,..." has its comma at index 6, giving "GPGGA". No comma, or a comma
                    // at index 0, stops the scan. The line is saved once per matching entry, so a
                    // name listed twice is saved twice.
                    for (int i = 0; i <= SentNo - 1; i++)
                    {
                        Int32 iLocation = toBeSorted.IndexOf(",");
                        if (iLocation < 1)
                            break;
                        String pgN = toBeSorted.Substring(1, iLocation - 1);
                        String sentN = LoggedItems[i].ToString();

                        if (sentN == pgN)
                        {
                            MiniTerminal.globalRef.DoSaving(toBeSorted);
                            notFound = false;
                        }
                        else
                        {
                            notFound = true;
                        }
                    }
                }
            }
		}

        public void ProcessQuery(String HexChar)
        {
            String[] ReadLine = new String[30];

            String newLine = hex2ascii(HexChar);

            MiniTerminal.globalRef.updateTerminal(newLine);

            // Text is appended across calls so a device name split over two chunks is still found;
            // this method never clears query.
            if (searchDevice)
            {
                query.Append(newLine);
                foundDevice = CheckForDevice(query.ToString());
                if (foundDevice != "none")
                {
                    searchDevice = false;
                    ProcessIncomingData.globalRef.FindDevice(foundDevice);
                }
            }

        }

		public void ProcessN2000(String HexChar) 
		{
		}

		/// <summary>
		/// A "P" at position 1 means a four-letter key from position 2, as "$PNOLP" gives "NOLP";
		/// otherwise the three letters from position 3 are used, as "$GPGGA" gives "GGA" and 14.
		/// Unknown keys also give 14, and input shorter than six characters throws.
		/// </summary>
		private int GetNumberofFields(String p)
		{
			String toSort;
			String pgNo   = p.Substring(1,1);
			if(pgNo == "P")
				toSort = p.Substring(2,4);
			else 
				toSort = p.Substring(3,3);


			switch(toSort) 
			{
				case "NOLP":
					return 14;
				case "NOLS":
					return 14;
				case "ACK":
					return 2;
				case "ALR":
					return 6;
				case "BOD":
					return 7;
				case "BWC":
					return 14;
				case "BWR":
					return 14;
				case "DBT":
					return 7;
				case "DPT":
					return 4;
				case "GGA":
					return 14;
				case "GLL":
					return 8;
				case "HDG":
					return 6;
				case "HDT":
					return 3;
				case "HSC":
					return 5;
				case "HTC":
					return 14;
				case "HTD":
					return 18;
				case "MTW":
					return 3;
				case "MWD":
					return 9;
				case "MWV":
					return 6;
				case "RMA":
					return 13;
				case "RMB":
					return 15;
				case "RMC":
					return 13;
				case "ROT":
					return 3;
				case "RPM":
					return 6;
				case "RSA":
					return 6;
				case "VBW":
					return 11;
				case "VDR":
					return 7;
				case "VHW":
					return 9;
				case "VLW":
					return 9;
				case "VPW":
					return 5;
				case "VTG":
					return 10;
				case "XTE":
					return 7;
				case "ZDA":
					return 7;
				default:
					return 14;
			}

		}

		/// <summary>
		/// ASCIIEncoding turns any byte above 0x7F into "?".
		/// </summary>
		public static String ByteArrayToString(byte[] characters) 
		{
			ASCIIEncoding encoding = new ASCIIEncoding();
			String constructedString = encoding.GetString(characters);
			return (constructedString);

		}

		/// <summary>
		/// Null or empty input gives null, not an empty string. Each byte becomes its high then low
		/// nibble as uppercase digits, so 0x3A gives "3A".
		/// </summary>
		public static string byteArrayToHexString(byte[] bytes)
		{
			byte offset = 0;
			int iIndex = 0;

			if( (bytes == null) || (bytes.Length <= 0) ) return null;

			String[] strHexTable = {"0","1","2","3","4","5","6","7","8","9","A","B","C","D","E","F"};
			String strHexValue;

            System.Text.StringBuilder g_strbu = new System.Text.StringBuilder(bytes.Length*2);

			while( iIndex < bytes.Length)
			{
				offset = (byte)(bytes[iIndex] & 0xf0);
				offset = (byte)(offset >> 4);
				offset = (byte)(offset & 0x0f);
				g_strbu.Append(strHexTable[offset]);
				offset = (byte)(bytes[iIndex] & 0x0f);
				g_strbu.Append(strHexTable[offset]);
				iIndex ++;
			}
			strHexValue = g_strbu.ToString();

			return strHexValue;
		}
	
		/// <summary>
		/// Reads two hex digits at a time; a trailing odd digit is ignored and a non-hex pair makes
		/// Int32.Parse throw. NUL, CR and LF become visible tags, and LF adds a real line break
		/// only when a CR came earlier with no ordinary character between, so "0D0A" gives
		/// "&lt;CR&gt;&lt;LF&gt;" plus a newline. Only uppercase "0D" and "0A" match; lowercase
		/// pairs fall to the default branch.
		/// </summary>
		public String hex2Kascii(String hexString)
		{
			bool bCR = false;
			StringBuilder sb = new StringBuilder();
			for(int i = 0; i <= hexString.Length-2; i += 2)
			{
				String sub = hexString.Substring(i, 2);
				
				switch (sub)
				{
					case "00":
						sb.Append("<0>");
						break;
					case "0D": 
						sb.Append("<CR>");
						bCR = true;
						break;
					case "0A": 
						if(bCR)
							sb.Append("<LF>\r\n");
						else
							sb.Append("<LF>");
						break;
					default:
						sb.Append(Convert.ToString(Convert.ToChar(Int32.Parse(sub,System.Globalization.NumberStyles.HexNumber))));
						bCR = false;
						break;
				}
			}

			return sb.ToString();
		}

		/// <summary>
		/// Each pair of hex digits becomes one character, so "2447" gives "$G"; a trailing odd
		/// digit is ignored.
		/// </summary>
		public String hex2ascii(String hexString) 
		{
			 StringBuilder sb = new StringBuilder();
			 for (int i =0; i<=hexString.Length-2;i+=2)
			 {
				String sub = hexString.Substring(i,2);
				sb.Append(Convert.ToString(Convert.ToChar(Int32.Parse(sub,System.Globalization.NumberStyles.HexNumber))));
			 }

			 return sb.ToString();
		}

        /// <summary>
        /// Checks in a fixed order, so text containing both "MD33" and "AM43" returns "AM43";
        /// "none" is the no-match value ProcessQuery tests for.
        /// </summary>
        String CheckForDevice(String data)
        {

            int intIndex = data.IndexOf("AM43",0);
            int cmIndex = data.IndexOf("CM42",0);
            int rsIndex = data.IndexOf("RS11",0);
            int mdIndex = data.IndexOf("MD33", 0);

            if (intIndex > -1)
            {
                return "AM43";
            }
            else if (cmIndex > -1)
            {
                return "CM42";
            }
            else if (rsIndex > -1)
            {
                return "RS11";
            }
            else if (mdIndex > -1)
            {
                return "MD33";
            }
            else
            {
                return "none";
            }
        }

       public String CCFind
        {
            get { return ccFind; }
            set { ccFind = value; }
        }
     }
}
