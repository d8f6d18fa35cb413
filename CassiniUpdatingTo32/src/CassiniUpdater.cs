using System;
using System.IO;
using System.Collections;
using System.Diagnostics;
using System.ComponentModel;
using System.Configuration.Install;
using System.Reflection;
using System.Linq;
using System.ServiceProcess;
using Microsoft.Win32;

namespace CassiniUpdatingTo32
{
    /// <summary>
    /// This class stops Cassini Web Server service, creates backups of its executables,
    /// replaces them and starts the service again
    /// </summary>
    public class CassiniUpdater
    {
        string ServiceForCassiniWebServer = "UltiDev Cassini Web Server for ASP.NET 2.0";
        string WebReportsInstallerEventLogSource = "WebReports Installer";
        EventLog eventLog = new EventLog();

        public CassiniUpdater()
            {
            }

        /// <summary>
        /// This method creates a backup for 2 files: UltiDevCassinWebServer2.exe and UltiDevCassinWebServer2a.exe
        /// and replaces these files with same files from the folder of this assembly
        /// </summary>
        public void UpdateTo32 ()
            {
                // Creating an event source needs administrative rights; the source must exist
                // before eventLog.Source can be used for writing.
                if (!EventLog.SourceExists(WebReportsInstallerEventLogSource))
                {
                    EventLog.CreateEventSource(WebReportsInstallerEventLogSource, "Application");
                }

                eventLog.Source = WebReportsInstallerEventLogSource;
                ServiceController sc = new ServiceController(ServiceForCassiniWebServer);
                try
                {
                    // Stop is skipped when the service is stopped or a stop is already pending; the
                    // wait below then covers all cases.
                    if (sc.Status != ServiceControllerStatus.StopPending && sc.Status != ServiceControllerStatus.Stopped)
                    {
                        sc.Stop();
                    }
                    // Throws on timeout after 15 seconds, which logs the error and returns before
                    // any file is touched.
                    sc.WaitForStatus(ServiceControllerStatus.Stopped, TimeSpan.FromSeconds(15));
                }
                catch (Exception e)
                {
                    eventLog.WriteEntry(e.Message);
                    return;
                }
                eventLog.WriteEntry("Cassini Web Server service is stopped");
                
            try
                {
                    // The service's registry ImagePath gives the folder of the installed
                    // executables; a missing key or value throws here and the update is abandoned
                    // with the service left stopped.
                    string existingFolder = (string)Registry.LocalMachine.OpenSubKey(string.Format(@"SYSTEM\CurrentControlSet\services\{0}", ServiceForCassiniWebServer)).GetValue("ImagePath");
                    // ImagePath is often quoted when the path has spaces; the quotes must go
                    // before GetDirectoryName can parse it.
                    existingFolder = existingFolder.Trim(new char[] {'"'});
                    existingFolder = Path.GetDirectoryName(existingFolder);
                    
                    // The replacement executables are taken from the folder this installer
                    // assembly was loaded from.
                    string myNewFolder = Assembly.GetExecutingAssembly().Location;
                    myNewFolder = Path.GetDirectoryName(myNewFolder);

                    CopyWithBackup (myNewFolder, existingFolder, "UltiDevCassinWebServer2.exe");
                    CopyWithBackup (myNewFolder, existingFolder, "UltiDevCassinWebServer2a.exe");
                }
                catch (Exception e)
                {
                    eventLog.WriteEntry(e.Message);
                    return;
                }
                eventLog.WriteEntry("Cassini Web Server service is updated");

                try
                {
                    sc.Start ();
                    // Throws on timeout after 15 seconds, which logs the error.
                    sc.WaitForStatus(ServiceControllerStatus.Running, TimeSpan.FromSeconds(15));
                }
                catch (Exception e)
                {
                    eventLog.WriteEntry(e.Message);
                    return;
                }

                eventLog.WriteEntry("Cassini Web Server service is started");

            }
        
        /// <summary>
        /// This method
        /// 1) searches the folder for files which mathes the name given. If the file exists it is renamed into backup
        /// 2) copies the file into folder from new folder
        /// </summary>
        private void CopyWithBackup (string fromFolder, string intoFolder, string FileName)
        {

                try
                {

                    string[] oldFiles = Directory.GetFiles(intoFolder, FileName);
                    FileInfo fileInfo;
                    if (oldFiles.Count() > 0)
                    {
                        fileInfo = new FileInfo(oldFiles[0]);
                        // The existing file is renamed rather than deleted, e.g. backup-2024-01-05
                        // 15-07-09-UltiDevCassinWebServer2.exe.
                        fileInfo.MoveTo(string.Format("{0}\\backup-{2}-{1}",intoFolder, FileName, DateTime.Now.ToString("yyyy-MM-dd HH-mm-ss")));
                    }

                    fileInfo = new FileInfo(string.Format("{0}\\{1}", fromFolder, FileName));
                    // Errors here go on to UpdateTo32, which logs them and stops the update.
                    fileInfo.CopyTo(string.Format("{0}\\{1}", intoFolder, FileName), true);

                }
                catch (Exception)
                {
                    throw;
                }

        }

    }

    [RunInstaller(true)]
    public class CassiniUpdaterInstaller : Installer
    {
        private System.ComponentModel.IContainer components = null;
        public CassiniUpdaterInstaller()
            {
                InitializeComponent();
            }
        
        public override void Install(IDictionary stateSaver)
        {
            base.Install(stateSaver);
        }
        
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        
        /// <summary>
        /// This is attempt to update Cassini at the commit stage of installation
        /// </summary>
        private void CassiniUpdaterInstaller_Committed(object sender, InstallEventArgs e)
        {
            // Runs only at the commit stage, after all install steps have succeeded; failures are
            // logged, not thrown, so they never roll back setup.
            CassiniUpdater ct = new CassiniUpdater();
            ct.UpdateTo32();
        }

        private void CassiniUpdaterInstaller_BeforeInstall(object sender, InstallEventArgs e)
        {
        }

        private void InitializeComponent()
            {
                this.Committed += new System.Configuration.Install.InstallEventHandler(this.CassiniUpdaterInstaller_Committed);
                this.BeforeInstall += new System.Configuration.Install.InstallEventHandler(this.CassiniUpdaterInstaller_BeforeInstall);
            }
    }
}
