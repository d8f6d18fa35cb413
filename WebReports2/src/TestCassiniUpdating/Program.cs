using System;
using System.ServiceProcess;
using System.Reflection;
using System.IO;
using System.Diagnostics;
using System.Collections.Generic;
using System.Linq;

namespace TestCassiniUpdating
{
    /// <summary>
    /// Updates files of Cassini web server
    /// </summary>
    class CassiniUpdating
    {
        //Name of the service in the Windows Registry
        private string ServiceForCassiniWebServer = "UltiDev Cassini Web Server for ASP.NET 2.0";

        //Event Source for logging
        private string WebReportsInstallerEventLogSource = "WebReports Installer";

        //Event log for reporting messages to the Application Log
        EventLog eventLog = new EventLog();

        //Run the update from the command line
        static void Main()
        {
            // Failures are written to the event log rather than thrown, so the process exit does
            // not reflect them.
            new CassiniUpdating().Update();
        }

        //Update this service
        public void Update()
        {
            //Create Event Source if it isn't exist
            if (!EventLog.SourceExists(WebReportsInstallerEventLogSource))
            {
                // The source is created only on the first run. Creating it needs administrative
                // rights.
                EventLog.CreateEventSource(WebReportsInstallerEventLogSource, "Application");
            }
            eventLog.Source = WebReportsInstallerEventLogSource;

            //Get our service from the system
            ServiceController serviceController = new ServiceController(ServiceForCassiniWebServer);

            //Manipulation with our service
            try
            {
                // Stop is called only when the service is not already stopping or stopped. The
                // wait below covers every case.
                if (serviceController.Status != ServiceControllerStatus.StopPending && serviceController.Status != ServiceControllerStatus.Stopped)
                {
                    serviceController.Stop();
                }
                // Throws a timeout after 15 seconds. That is logged, and the files are not copied.
                serviceController.WaitForStatus(ServiceControllerStatus.Stopped,
                    TimeSpan.FromSeconds(15));
            }
            catch (Exception ex)
            {
                eventLog.WriteEntry(ex.Message);
                return;
            }
            eventLog.WriteEntry("Cassini Web Server service is stopped");

            //Copy files to the program directory
            try
            {
                // ImagePath holds the service's executable path, possibly quoted. A missing key
                // gives null and throws, which is logged.
                string myCassiniFolder = (string)Microsoft.Win32.Registry.LocalMachine.OpenSubKey(
                    string.Format(@"SYSTEM\CurrentControlSet\services\{0}", ServiceForCassiniWebServer)).GetValue("ImagePath");
                // The quotes are trimmed, since GetDirectoryName fails on a quoted path.
                myCassiniFolder = myCassiniFolder.Trim(new char[] { '"' });
                myCassiniFolder = Path.GetDirectoryName(myCassiniFolder);
                // The new executables are taken from the folder this updater runs from.
                string myWebReportPath = Assembly.GetExecutingAssembly().Location;
                myWebReportPath = Path.GetDirectoryName(myWebReportPath);
                CopyWithBackup(myWebReportPath, myCassiniFolder, @"UltiDevCassinWebServer2.exe");
                CopyWithBackup(myWebReportPath, myCassiniFolder, @"UltiDevCassinWebServer2a.exe");
            }
            catch (Exception ex)
            {
                eventLog.WriteEntry(ex.Message);
                // If copying fails the service is left stopped.
                return;
            }
            eventLog.WriteEntry("Cassini Web Server service is updated");

            //Manipulation with our service
            try
            {
                serviceController.Start();
                serviceController.WaitForStatus(ServiceControllerStatus.Running, TimeSpan.FromSeconds(15));
            }
            catch (Exception ex)
            {
                eventLog.WriteEntry(ex.Message);
                return;
            }
            eventLog.WriteEntry("Cassini Web Server service is started");
        }
        /// <summary>
        /// Copy file into the certain folder, keeping a backup
        /// of the file that is already there
        /// </summary>
        /// <param name="fromFolder">Source folder</param>
        /// <param name="intoFolder">Destination folder</param>
        /// <param name="FileName">Name of the file</param>
        private void CopyWithBackup(string fromFolder, string intoFolder, string FileName)
        {
            try {
                // Only the first match is backed up.
                string[] myFiles = Directory.GetFiles(intoFolder, FileName);
                if (myFiles.Count() > 0)
                {
                    // move the existing file to a backup name
                    FileInfo fiTemp = new FileInfo(myFiles[0]);
                    fiTemp.MoveTo(string.Format(@"{0}\backup-{2}-{1}", intoFolder, FileName, DateTime.Now.ToString("yyyy-MM-dd HH-mm-ss")));
                }
                FileInfo fiNewFile = new FileInfo(string.Format(@"{0}\{1}", fromFolder, FileName));
                // Overwrite is allowed, though after the backup the target normally no longer
                // exists.
                fiNewFile.CopyTo(string.Format(@"{0}\{1}", intoFolder, FileName), true);
            }
            catch (Exception)
            {
                // Rethrows with the original stack. Update catches the exception and logs it.
                throw;
            }
        }
    }
}
