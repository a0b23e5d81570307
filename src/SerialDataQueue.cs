/*
 * Collects hex strings from the serial receive handler and cuts them into lines that end in a CR
 * and LF byte pair, in either order. Each complete line, terminator included, goes to
 * ProcessIncomingData: as a query reply when GlobalClass.querySent is set, otherwise as ordinary
 * incoming data. The partial line and the CR/LF flags persist between calls, so a line split
 * across several receive events is joined. The static globalRef holds the last instance
 * constructed, and the receive handler reaches the queue through it.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace JalleLor
{
	/// <summary>
	/// Queues incoming hex data and splits it into CR/LF terminated lines.
	/// </summary>
	class SerialDataQueue
	{
		public static SerialDataQueue globalRef;
		private Queue<String> inData = new Queue<String>();
		private StringBuilder incomingData = new StringBuilder();
		public bool ReadLineFound		= false;
		public bool dataStopped			= true;
		public bool ReadLineCR			= false;
		public bool ReadLineLF			= false;
		
		public SerialDataQueue()
		{
			// save global reference
			globalRef = this;
		}//	-----------------------------------------------
		
		public void QueueInData(String dataString)
		{
			inData.Enqueue(dataString);
		}//	-----------------------------------------------
		
		public void DequeueInData()
		{
			// An empty queue is a no-op, so a dequeue without a matching enqueue does nothing.
			if (inData.Count != 0)
			{
				String input = inData.Dequeue();
				// Input is read as two-character pairs, which is the even-length form
				// byteArrayToHexString produces.
				for (int i = 0; i < input.Length; i+=2)
				{
					String hexPair = input.Substring(i, 2);
					switch (hexPair)
					{
				    	case "0D":
							ReadLineCR = true;
							if (ReadLineLF)
							{
								ReadLineFound = true;
							} 
				        	break;
				    	case "0A":
							ReadLineLF = true;
							if (ReadLineCR)
								ReadLineFound = true;
				            break;
				    	default:
							// Any byte other than CR or LF clears both flags, so the terminator
							// must be two adjacent bytes. For "41420D0A", 41 and 42 clear the
							// flags, 0D sets CR, and 0A finds CR set and completes the line
							// "41420D0A".
							ReadLineFound = false;
							ReadLineLF = false;
							ReadLineCR =false;
	            	        break;

					}
					if (ReadLineFound)
					{
						incomingData.Append(hexPair);
					    if (GlobalClass.querySent)
					    	ProcessIncomingData.globalRef.ProcessQuery(incomingData.ToString());
					    else
					    	ProcessIncomingData.globalRef.ProcessIncoming(incomingData.ToString());
					    incomingData = new StringBuilder();
					    // The buffer and flags are reset only after dispatch, so the next line
					    // starts empty.
					    ReadLineFound = ReadLineLF = ReadLineCR = false;
					}
					else
					{
						incomingData.Append(hexPair);
					}
				} //  for each hex byte loop
			} // theres data to deal with
		}//	-----------------------------------------------
	}// class SerialDataQueue
}
