/*
 * Wraps one System.IO.Ports.SerialPort set to 8 data bits, no parity, one stop bit and no
 * handshake, and moves data between it and the terminal window. Received bytes arrive through
 * DataReceived. In text mode they go as compact hex to SerialDataQueue for line splitting. In hex
 * mode they go as spaced hex to ProcessIncomingData. SendData writes text or parsed hex and echoes
 * it through MiniTerminal.globalRef, which must exist before data flows. PortNum and BaudRate must
 * be set before OpenPort. ClosePort discards the buffers and closes the port on another thread
 * after a delay.
 */
using System;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using System.Text;

namespace JalleLor
{
	/* This class provides the 'SERIAL PORT OBJECT' with its member functions 
	*/
	public class SerialRoutines
	{
		/// <summary>
		/// Constructor for SerialRoutines class
		/// </summary>
		public SerialRoutines()
		{
			// Other classes reach this object through the static globalRef, which always points at
			// the last instance constructed.
			globalRef = this;
			
			// set up defaults
			comPort.DataBits		= 8;
			comPort.Parity			= System.IO.Ports.Parity.None;
			comPort.StopBits		= System.IO.Ports.StopBits.One;
			comPort.Handshake		= System.IO.Ports.Handshake.None;
			
			//  attach event handlers
			comPort.DataReceived	+= new System.IO.Ports.SerialDataReceivedEventHandler(comPort_DataReceived);
			comPort.ErrorReceived	+= new System.IO.Ports.SerialErrorReceivedEventHandler(comPort_ErrorReceived);

			//  raise DataReceived for every incoming byte
			comPort.ReceivedBytesThreshold = 1;
			
			//  set read timeout, if needed
			comPort.ReadTimeout = 3000;
			
			// NewLine only affects ReadLine and WriteLine, and the handlers here read with Read
			// and ReadExisting.
			comPort.NewLine = "\n";

		}//	-----------------------------------------------
		/* define properties for the serial object */
		#region Class variables and Properties
		public static SerialRoutines globalRef;
		/// <summary>
		/// PortSettingUP replaces this object, so the handlers attached in the constructor stay on
		/// the old instance.
		/// </summary>
		public System.IO.Ports.SerialPort comPort = new System.IO.Ports.SerialPort();
		
		private string portNum;
		private string baudRate;
		public byte ByteSize;
		public byte Parity;
		public byte StopBits;
		public int ReadTimeout;

		public bool txSend = false;
		public string StrBuf = "";
		public bool CarriageRtn;
		public bool ReadLineFound = false;
		public bool dataStopped = true;
		public bool ReadLineCR = false;
		public bool ReadLineLF = false;
		public bool bDollar = false;
		public bool bLineFeed = false;
		private bool bTerminal;
		/// <summary>
		/// Chooses how both received and sent data are handled: false means text sends and line
		/// assembly, true means space-separated hex in both directions.
		/// </summary>
		private bool hexMode = false;
		private bool applicationClosing = false;
		private StringBuilder dataString = new StringBuilder();
		public bool querySent = false;
		
		public bool BTerminal
		{
			get { return bTerminal; }
			set { bTerminal = value; }
		}
		
		/// <summary>
		/// The value goes straight to comPort.PortName, which SerialPort refuses to change while
		/// the port is open.
		/// </summary>
		public string PortNum
		{
			get { return portNum; }
			set 
			{ 
				portNum = value;
				comPort.PortName = portNum;
			}
		}
		public string BaudRate
		{
			get {return baudRate;}
			set 
			{
				baudRate = value;
				// int.Parse throws FormatException on non-numeric text such as "auto", and the
				// exception reaches the caller.
				comPort.BaudRate = int.Parse(baudRate);
			}
		}
		public bool HexMode
		{
			get {return hexMode;}
			set {hexMode = value;}
		}
		public bool ClosingApp
		{
			get { return applicationClosing; }
			set { applicationClosing = value; }
		}
		#endregion
		/*	This procedure is an event handler that occurs when data is received from SerialPort() object. 
		/*   It reads the available bytes from the port into a byte array and, when the terminal is 
		/*   active, passes them on as a hex string.
		\**************************************************************************************************/
		void comPort_DataReceived(object sender, System.IO.Ports.SerialDataReceivedEventArgs e)
		{
        	int count;
	        byte[] msgBuffer;
	        // The else below pairs with the inner if (!hexMode), so both branches run only for
	        // SerialData.Chars events, and an Eof event is ignored.
	        if(e.EventType == System.IO.Ports.SerialData.Chars)
				if (!hexMode)
				{
					try
					{
						// BytesToRead is a snapshot. Bytes that arrive after it raise another
						// event, because the threshold is one byte.
						count = comPort.BytesToRead;
				        msgBuffer = new Byte[ count ];
				        comPort.Read(msgBuffer, 0, count);
				        // The bytes have already been taken from the driver buffer, so with
				        // bTerminal false they are dropped.
				        if (bTerminal)
				        {
				        	// Gives compact uppercase hex, for example {0x41, 0x0D} becomes
				        	// "410D", which is the pair format DequeueInData expects.
				        	string incomingByte = byteArrayToHexString(msgBuffer);
						
							SerialDataQueue.globalRef.QueueInData(incomingByte);
							// Each event enqueues one string and dequeues one, so strings are
							// handled in arrival order. Line assembly and the ProcessIncomingData
							// calls run on the secondary thread SerialPort uses for DataReceived.
							SerialDataQueue.globalRef.DequeueInData();
						}
					}
					catch (System.IO.IOException ioE)
					{
						Console.WriteLine(ioE);
						String strgP = "    ----------   \r\n";
						MiniTerminal.globalRef.updateTerminal(strgP);
					}
					catch (System.UnauthorizedAccessException unauthorized)
					{
						Console.WriteLine(unauthorized);
						String strgU = "  --> Unauthorized Access <--   \r\n";
						MiniTerminal.globalRef.updateTerminal(strgU);
					}
					catch (System.InvalidOperationException invalid)
					{
						Console.WriteLine(invalid);
						String strgI = "  --> Unauthorized Access <--   \r\n";
					}
					catch (System.TimeoutException timeOut)
					{
						Console.WriteLine(timeOut);
					}
			}
			else
			{
				try
				{
					count = comPort.BytesToRead;
				    msgBuffer = new Byte [ count ];
				    comPort.Read(msgBuffer, 0, count);
	        	    // Uses the spaced form, so {0x0A, 0xFF} becomes "0A FF ", and no CR/LF line
	        	    // splitting happens in hex mode.
	        	    if (bTerminal) 
	     	        {
						// convert to hex
						ProcessIncomingData.globalRef.ProcessIncomingHexData(ByteArrayToHexString(msgBuffer));
					}
				}
				catch (System.Exception ex)
				{
					// A port that closes while data arrives ends the read here.
					Console.WriteLine(ex);
				}
			}

		}//	-----------------------------------------------
	/*     This event handler, which occurs when a serial port error happens, reads any pending 
	/*        data from the port.
	\***************************************************************************************************/
		void comPort_ErrorReceived(object sender, System.IO.Ports.SerialErrorReceivedEventArgs e)
		{
			String data;
			try
			{
				// ReadExisting decodes whatever is pending with the port's Encoding and shows it
				// as-is.
				data = (comPort.ReadExisting());
				MiniTerminal.globalRef.updateTerminal(data);
			}
			catch (System.Exception ex)
			{
				Console.WriteLine(ex);
				data = "  --> Exception Occurred.  Data stopped. <--   \r\n";
				MiniTerminal.globalRef.updateTerminal(data);
				string strLine = string.Format("data item = {0}.  Exception: {1}",
				             data, ex.ToString());
			}
		}//	-----------------------------------------------
		
	/*  This method writes the given string to the serial port, as text or as hex bytes.
	\***************************************************************************************************/
		public void SendData(String cmdData)
		{
			try
			{
				if (!hexMode)
				{
					// Both buffers are discarded before each text write, so unread received bytes
					// and unsent queued bytes are lost.
					comPort.DiscardOutBuffer();
					comPort.DiscardInBuffer();
					comPort.Write(cmdData);
					MiniTerminal.globalRef.updateTerminal(cmdData);
					Console.WriteLine("{0}\r\n", cmdData);
				}
				else
				{
					try
					{
						// Spaces are removed before parsing, so "0D 0A" gives {0x0D, 0x0A}. A
						// non-hex pair raises FormatException and is reported below. An odd digit
						// count fails in Substring and falls to the outer handler.
						byte[] newData = HexStringToByteArray(cmdData);
						comPort.Write(newData, 0, newData.Length);
						MiniTerminal.globalRef.updateTerminal(ByteArrayToHexString(newData) + "\n");
					}
					catch (FormatException)
					{
						MiniTerminal.globalRef.updateTerminal("Not properly formatted hex string: " + cmdData + "\n");
					}
				}
			}
			catch (System.Exception ex)
			{
				Console.WriteLine(ex);
				String data = "  --> Exception Occurred.  Data stopped. <--   \r\n";
				MiniTerminal.globalRef.updateTerminal(data);
			}
		}//	-----------------------------------------------
		
		public static string ByteArrayToString(byte[] characters)
		{ 
			// ASCII decoding turns bytes above 0x7F into '?'.
			System.Text.ASCIIEncoding encoding=new System.Text.ASCIIEncoding();
			String retString = encoding.GetString(characters);
			return retString;
		}//	-----------------------------------------------
		
		public static string byteArrayToHexString(byte[] bytes)
		{
			byte b=0;
			int i=0;
			// Null or empty input returns null rather than an empty string.
			if(bytes==null || bytes.Length<=0) return null;
	
			string[] hexDigits = {"0","1","2","3","4","5","6","7","8","9","A","B","C","D","E","F"};
    	    StringBuilder str=new StringBuilder(bytes.Length*2);
		    while(i<bytes.Length)
		    {
	            //Get hi nibble: mask out the low nibble, then shift right by 4
	            b=(byte)(bytes[i] & 240);
	            // Worked example for 0xA7: masking with 240 gives 0xA0, the shift gives 10, so "A"
	            // is appended, and the low nibble 7 appends "7".
	            b >>=4;
	            b&=15;
	            str.Append(hexDigits[b]);

	            //Get lo nibble			
	            b=(byte)(bytes[i] & 15); 
	            str.Append(hexDigits[b]);
			    //iterate the next in the array
				++i;
			}
			string stringVal =  str.ToString();
	        return stringVal;
		}//	-----------------------------------------------
		
		/// <summary>
		/// Renders hex pairs as text with markers for control bytes. "00" becomes "&lt;0&gt;",
		/// "0D0A" becomes "&lt;CR&gt;&lt;LF&gt;" plus a real line break, and a lone "0A" becomes
		/// "&lt;LF&gt;". A trailing odd character is skipped, and a non-hex pair throws
		/// FormatException.
		/// </summary>
		public String hex2Kascii(String hexString)
		{
			bool bCR = false;
			StringBuilder buf = new StringBuilder();
			for (int i=0; i <= hexString.Length-2; i+=2)
			{
				String hexPair = hexString.Substring(i, 2);
				switch (hexPair)
				{
					case "00":
						buf.Append("<0>");
						break;
					case "0A":
		                if (bCR)
				            buf.Append("<LF>\r\n");
				        else
				            buf.Append("<LF>");
						// The flag is cleared here, so only an LF directly after a CR breaks the
						// displayed line.
						bCR = false;
						break;
				    case "0D":
        	            buf.Append("<CR>");
				        bCR = true;
				        break;
					default:
						buf.Append(Convert.ToString(Convert.ToChar(Int32.Parse(hexPair , System.Globalization.NumberStyles.HexNumber))));
						bCR = false;
						break;
				}
			}
			return buf.ToString();
		}//	-----------------------------------------------
		/// <summary>
		/// Plain conversion from each pair to its character code, with no markers, so "4142" gives
		/// "AB".
		/// </summary>
		public String hex2ascii(String hexString)
		{  
			StringBuilder buf = new StringBuilder();
			for (int i=0; i <= hexString.Length-2; i+=2)
			{
				String hexPair = hexString.Substring(i, 2);
				buf.Append(Convert.ToString(Convert.ToChar(Int32.Parse(hexPair , System.Globalization.NumberStyles.HexNumber))));
			}
			return buf.ToString();
		}//	-----------------------------------------------
		/// <summary>
		/// Convert.ToString(b, 16) gives lowercase digits with no leading zero, so 0x0A goes "a",
		/// then "0a", then "0a ", and finally "0A " after ToUpper. An empty array gives an empty
		/// string.
		/// </summary>
		private String ByteArrayToHexString(byte[] data)
		{
        	StringBuilder sb = new StringBuilder(data.Length * 3);
        	foreach (byte b in data)
            	sb.Append(Convert.ToString(b, 16).PadLeft(2, '0').PadRight(3, ' '));
        	return sb.ToString().ToUpper();
		}//	-----------------------------------------------

		public static byte [] StrToByteArray (string str)
		{
			System.Text.ASCIIEncoding encoding  = new System.Text.ASCIIEncoding();
			return encoding.GetBytes(str);
			
		}//	-----------------------------------------------
		private byte [] HexStringToByteArray (string s)
		{
		    // Stripping spaces lets strings in ByteArrayToHexString's spaced format be sent back
		    // unchanged.
		    s = s.Replace(" ", "");
		    byte[] buffer = new byte[s.Length / 2];
		    for (int i = 0; i < s.Length; i += 2)
		        buffer[i/2] = Convert.ToByte(s.Substring(i, 2), 16);
		    return buffer;
		
		}//	-----------------------------------------------
		public void UpdateBaudRate()
		{
			// Reads the rate from GlobalClass instead of the BaudRate property, so baudRate is not
			// updated.
			comPort.BaudRate = Convert.ToInt32(GlobalClass.currentBaudRate);
		}//	-----------------------------------------------

		public void OpenPort()
		{
			try
			{
				// Controls are enabled before Open is tried. On failure the catch shows two
				// message boxes and resets the Connect button and the port selector.
				MiniTerminal.globalRef.EnableControls(true);
				comPort.Open();
				// Stops the garbage collector from running the finalizer of the port's underlying
				// stream.
				GC.SuppressFinalize(comPort.BaseStream);
			}
			catch(Exception ex)
			{
				Console.WriteLine("Error opening my port: {0}", ex.Message);
				MessageBox.Show(String.Format("{0} cannot be opened", globalRef.comPort.PortName), "SerialPort.Open()",
						MessageBoxButtons.OK ,MessageBoxIcon.Stop);
				MessageBox.Show("Ensure that no other devices are using selected comPort(ie Hyperterminal).", "Tips for correction...",
						MessageBoxButtons.OK ,MessageBoxIcon.Information);
				MiniTerminal.globalRef.btnConnect.Text = "Connect";
				MiniTerminal.globalRef.cbxCOMport.Enabled = true;
				
			}
		}//	-----------------------------------------------
		
		private void OpeningPortRtn()
		{
			PortSettingUP();	// set up parameters for serial port
			
			// Opens a freshly built port, so settings and handlers on the previous comPort object
			// are not used.
			GC.SuppressFinalize(comPort);
			comPort.Open();
			GC.SuppressFinalize(comPort.BaseStream);
		}//	-----------------------------------------------
		private void PortSettingUP()
		{
			// The previous port object is not closed here, and handlers are reattached below
			// because the new object starts with none.
			comPort = new System.IO.Ports.SerialPort();
			// attach saved settings or defaults to object
			comPort.PortName		= GlobalClass.currentCOMPortselected;
			comPort.BaudRate		= Convert.ToInt32(GlobalClass.currentBaudRate);
			comPort.DataBits		= 8;
			comPort.Parity			= System.IO.Ports.Parity.None;
			comPort.StopBits		= System.IO.Ports.StopBits.One;
			comPort.Handshake		= System.IO.Ports.Handshake.None;
			
			//  attach event handlers
			comPort.DataReceived	+= new System.IO.Ports.SerialDataReceivedEventHandler(comPort_DataReceived);
			comPort.ErrorReceived	+= new System.IO.Ports.SerialErrorReceivedEventHandler(comPort_ErrorReceived);
			
			//  set read timeout, if needed
			comPort.ReadTimeout = 3000;	
			
			comPort.NewLine = "\n";

		}//	-----------------------------------------------
		
		/// <summary>
		/// Disables the controls, discards both buffers, starts the close on another thread, then
		/// blocks the calling thread for three seconds. Any exception, such as discarding the
		/// buffers of a port that is not open, produces a timestamped "Data stopped" line instead.
		/// </summary>
		public void ClosePort()
		{	
			try
			{
				MiniTerminal.globalRef.EnableControls(false);
				ClosingPortRtn();
				Thread.Sleep(3000);
			}
			catch (System.Exception e1)
			{
				String data = string.Format("  ========== Data stopped {0} ================ \r\n\r\n ", DateTime.Now.ToString());
				MiniTerminal.globalRef.updateTerminal(data);
				MiniTerminal.globalRef.EnableControls(false);
			}
		}//	-----------------------------------------------
		private void ClosingPortRtn()
		{
			// SerialPort throws InvalidOperationException from these discards when the port is not
			// open, and ClosePort's catch handles it.
			comPort.DiscardOutBuffer();
			comPort.DiscardInBuffer();
			
			CloseSerialPortInWorkerThread();
		}//	-----------------------------------------------
		
        private void CloseSerialPortInWorkerThread()
		{
            // During application shutdown the close runs on a thread-pool thread, which is a
            // background thread. Otherwise a new Thread is used, which is a foreground thread by
            // default and keeps the process alive until it finishes.
            if (applicationClosing)
            {
				ThreadPool.QueueUserWorkItem(new WaitCallback(AppCloseProc));
            }
            else
            {
            	Thread t = new Thread(new ThreadStart(ThreadProc));
            	t.Start();
            }
		}//	-----------------------------------------------
		private void ThreadProc()
		{
			try
			{
				Console.WriteLine("Made it to Threaded Close part...");
				// The port is closed and disposed only if it is still open, after a three-second
				// wait on the worker thread. Any failure is shown in a message box raised from
				// that thread.
				if (comPort.IsOpen)
				{
					Thread.Sleep(3000);
					comPort.Close();
					comPort.Dispose();
				}
			}
			catch(Exception closingEx)
			{
				MessageBox.Show(closingEx.Message);
			}
		}//	-----------------------------------------------
		private void AppCloseProc(Object stateInfo)
		{
			Console.WriteLine("Made it to Threaded App Close part...");
			// Same close sequence as ThreadProc but without a catch.
			if (comPort.IsOpen)
			{
				Thread.Sleep(3000);
				comPort.Close();
				comPort.Dispose();
			}
		}//	-----------------------------------------------

	}//	************************************************
}
