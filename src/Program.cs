/*
 * Starts the Windows Forms application on a single-threaded apartment thread, with visual styles
 * on, and runs Form1 as the main window.
 */
using System;
using System.Windows.Forms;

namespace JalleLor
{
	/// <summary>
	/// Application entry point.
	/// </summary>
	static class Program
	{
		[STAThread]
		static void Main()
		{
			Application.EnableVisualStyles();
			Application.SetCompatibleTextRenderingDefault(false);
			Application.Run(new Form1());
		}//	-----------------------------------------------
	}
}
