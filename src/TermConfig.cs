/*
 * Saves and restores four settings, in a fixed order, as one comma-separated line in Elladex.cfg
 * under a myDportfiles folder in the user's documents folder: COM port, baud rate, product
 * configuration and hex mode. Saving reads from Form1.globalRef. Loading writes into both
 * Form1.globalRef and MiniTerminal.globalRef, so both must exist first.
 */
using System;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace JalleLor
{
	/// <summary>
	/// Saves and loads the terminal settings.
	/// </summary>
	public class TermConfig
	{
		public TermConfig()
		{
		}
		public static void SaveConfiguration()
		{
			SaveSettings();
		}

		private static void SaveSettings()
		{
			// The index order here must match the order LoadConfiguration reads back.
			configItemsFound[0]	= Form1.globalRef.savedCOMPort;
			configItemsFound[1]	= Form1.globalRef.savedBaudRate;
			configItemsFound[2] = Form1.globalRef.productConfig;
			configItemsFound[3]	= Form1.globalRef.hexMode.ToString();

			StringBuilder sbOut = new StringBuilder();
			for (int i = 0; i < 4; i++)
				sbOut.Append("," + configItemsFound[i]);

			// Each item gets a leading comma and the first one is removed, so COM1, 9600, X and
			// False become "COM1,9600,X,False". A value containing a comma would shift the fields
			// on load.
			string writeString = sbOut.ToString().Remove(0,1);
			// StreamWriter overwrites the file and throws if the myDportfiles folder does not
			// exist.
			StreamWriter sWriter = new StreamWriter(DefaultConfigFilename);
			sWriter.Write(writeString);
			sWriter.Close();
		}

		public static void ReadDefaultConfigFile()
		{
			try
			{
				LoadConfiguration();
			}
			catch
			{
				// Any load failure lands here, such as a missing file, too few fields or a
				// non-boolean flag. Fields assigned before the failure keep their new values.
				MessageBox.Show("\n\nUsing factory default configuration", "Error Loading Default Configuration", 
					MessageBoxButtons.OK, MessageBoxIcon.Warning);
			}
		}

		public static void LoadConfiguration()
		{
			string cfgString;

			string[] cfgStringArray = new string[4];

			StreamReader sReader = new StreamReader(DefaultConfigFilename, System.Text.Encoding.ASCII);
			// Only the first line is read. An empty file gives null, and the Split below then
			// throws, which ReadDefaultConfigFile catches.
			cfgString = sReader.ReadLine();
			sReader.Close();
			cfgStringArray = cfgString.Split(',');
			
			//Set configuration parameters.
			Form1.globalRef.savedCOMPort	= cfgStringArray[0];
			MiniTerminal.globalRef.CurrentCOMport = cfgStringArray[0];
			Form1.globalRef.savedBaudRate	= cfgStringArray[1];
			MiniTerminal.globalRef.CurrentBAUElladex = cfgStringArray[1];
			Form1.globalRef.productConfig = cfgStringArray[2];
			// Accepts "True" or "False" in any case, matching what bool.ToString wrote.
			Form1.globalRef.hexMode			= System.Convert.ToBoolean(cfgStringArray[3]);

            Form1.globalRef.UpdateTerminalWindow();
			// Save is disabled because the settings now match the file.
			Form1.globalRef.btnSave.Enabled = false;
			
		}

		public static readonly string baseFolder		= Directory.GetCurrentDirectory();

		public static string commonFolder	= Environment.GetFolderPath(Environment.SpecialFolder.Personal);
		/// <summary>
		/// The path is built once, when the type is initialized, so later changes to commonFolder
		/// do not move it.
		/// </summary>
		public static readonly string DefaultConfigFilename = String.Concat(commonFolder, "\\myDportfiles\\Elladex.cfg");
		public static string [] configItemsFound = new string[4];

	}
}
