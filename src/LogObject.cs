using System;
using System.Windows.Forms;
using System.IO;

namespace JalleLor
{
    public class LogObject
    {
        /// <summary>
        /// Null until one of the SetDefaultLogFolder overloads succeeds, so LogFolder returns null
        /// before then or after a failed first call.
        /// </summary>
        protected static string logFolder = null;

        public LogObject()
        {

        }
 
        //sets default drive, folder and subfoder for saving log files
        public static void SetDefaultLogFolder()
        {
            try
            {
                DateTime d = DateTime.Now;

                string folder = TermConfig.commonFolder;
                // Gives one folder per day, e.g. 05Mar2024; the month name follows the current
                // culture.
                string subfold = d.ToString("ddMMMyyyy");
                // The path is set before the directory is created, so if creation fails LogFolder
                // still points at the missing folder.
                logFolder = folder + "\\myDportfiles\\log files\\" + subfold;
    
                // create the subdirectory

                DirectoryInfo previews = new DirectoryInfo(logFolder);
                if (!previews.Exists)
                {
                    previews.Create();
                }

            }
            catch (IOException ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        //overloaded method for setting default log folder which allows user to enter folder path
        public static void SetDefaultLogFolder(string folderPath)
        {
            try
            {
                // create the subdirectory

                DirectoryInfo previews = new DirectoryInfo(folderPath);
                if (!previews.Exists)
                {
                    previews.Create();
                }

                // Assigned only after creation succeeds, so a failing path keeps the previous
                // folder.
                logFolder = folderPath;

            }
            catch (IOException ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        // return location of log file folder
        public static string LogFolder
        {
            get
            {
                return logFolder;
            }
        }

    }
}
