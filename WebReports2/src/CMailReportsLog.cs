/*
 * Appends timestamped lines to a log file in the application's physical root, opening the file
 * before and closing it after each public write so other readers see entries at once. Open does
 * nothing when the file is already open, which lets LogAction call LogNow inside its own Open and
 * Close. LogException opens only when needed and walks the inner-exception chain first.
 * DecrementSizeLog shortens the file by keeping its tail.
 */
namespace WebReports2
{
  using System;
  using System.IO;
  using System.Web.Hosting;
  using System.Net.Mail;
  using System.Net;

  public class CMailReportsLog
  {
    public  const string LogFileName = "TalvaFenMailReports.log";
    private string m_FileLogName;
    private StreamWriter m_LogReports;
    private bool IsOpen;
    //Log context
    public  const string LogContextSEND_NOW  = "SEND NOW";
    public  const string LogContextSEND_AUTO = "AUTO SEND";
    public  const string LogSendReportsNOW = "Sending reports ...";
    public  const string LogSendReportsAtTime = "Sending reports (schedule)...";
    public  const string LogReportsSend = "The process has been successfully completed";
    public  const string LogReportsFail = "Sending failed: {0}";
    public  const string LogReportsMsgBoxStart = "Sending process has been started. See mail log for details.";
    public  const string LogReportsMsgBoxRunning = "The reports have been RUN. See mail log later for result.";
    public  const string LogReportsMsgBoxSent = "The reports have been succesfully sent";
    public  const string LogReportsMark = "XXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXX";

    public CMailReportsLog()
    {
      m_FileLogName = string.Format("{0}{1}", HostingEnvironment.ApplicationPhysicalPath, LogFileName);
      IsOpen = false;
    }

    private void Open()
    {
      if (IsOpen) return;
      // Creates an empty file so that the FileMode.Open below does not fail on the first write.
      if (!File.Exists(m_FileLogName)) {
        File.Create(m_FileLogName).Close();
      }
      // ReadWrite sharing lets the log page and other writers open the file while this writer
      // holds it.
      FileStream FileLogStream = new FileStream(m_FileLogName, FileMode.Open, FileAccess.ReadWrite, FileShare.ReadWrite);
      FileLogStream.Seek(0, SeekOrigin.End);
      m_LogReports = new StreamWriter(FileLogStream);
      IsOpen = true;
    }

    public void MarkEvent()
    {
      Open();
      m_LogReports.WriteLine();
      m_LogReports.WriteLine(LogReportsMark);
      Close();
    }

    public void LogAction(string ActionMessage)
    {
      Open();
      m_LogReports.WriteLine();
      // LogNow opens nothing new and closes the file itself, so the Close after it is a no-op; the
      // line reads "time - <<<<< message >>>>>".
      LogNow(String.Format("<<<<< {0} >>>>>", ActionMessage));
      Close();
    }

    public void LogNow(string Message)
    {
      Open();
      m_LogReports.WriteLine("{0} - {1}", DateTime.Now, Message);
      Close();
    }

    /// <summary>
    /// Returns the message chain, e.g. outer "A" with inner "B": the inner call returns "B: " and
    /// the outer returns "A: B: ".
    /// </summary>
    public string LogException(Exception E)
    {
      if (E == null) return "";
      bool NeedToClose = false;
      // When the caller already has the file open, it is left open for that caller.
      if (!IsOpen) {
        Open();
        NeedToClose = true;
      }
      // Recurses before writing, so the innermost exception appears first in the file.
      string InnerExceptionMsg = LogException(E.InnerException);
      m_LogReports.WriteLine();
      string exceptionTypeName = E.GetType().Name;
      m_LogReports.Write(String.Format("{0}: ", exceptionTypeName));
      m_LogReports.WriteLine(E.Message);
      // Matches the exact type name, so a subclass of WebException or SmtpException gets no status
      // line.
      switch (exceptionTypeName) {
        case "WebException" : {
          WebException WE = (WebException)E;
          m_LogReports.WriteLine(String.Format("Status: {0}", WE.Status));
          break;
        } 
        case "SmtpException": {
          SmtpException SE = (SmtpException)E;
          m_LogReports.WriteLine(String.Format("StatusCode: {0}", SE.StatusCode));
          break; 
        }
      }
      m_LogReports.WriteLine(E.StackTrace);
      if (NeedToClose) Close();
      return String.Format("{0}: {1}", E.Message, InnerExceptionMsg);
    }

    private void Close()
    {
      if (!IsOpen) return;
      m_LogReports.Flush();
      m_LogReports.Close();
      IsOpen = false;
    }

    public void DecrementSizeLog()
    {
      DecrementSizeLog(1000000); 
    }

    /// <summary>
    /// Keeps the last MaxSize/2 bytes when the file is larger than MaxSize: with 1,000,000 and a
    /// 1,200,000-byte file it reads from offset 700,000, moves 500,000 bytes to the front and
    /// truncates there; the cut can fall inside a line.
    /// </summary>
    public void DecrementSizeLog(Int64 MaxSize)
    {
      // OpenOrCreate makes a missing file empty, which is below the limit and left as is.
      FileStream FileLogStream = new FileStream(m_FileLogName, FileMode.OpenOrCreate);
      try {
        Int64 LogSize = FileLogStream.Length;
        if (LogSize > MaxSize) {
          FileLogStream.Seek(-1 * (MaxSize / 2), SeekOrigin.End);
          Byte[] Mem = new Byte[MaxSize];
          int CountRead = FileLogStream.Read(Mem, 0, (int)MaxSize);
          FileLogStream.Seek(0, SeekOrigin.Begin);
          FileLogStream.Write(Mem, 0, CountRead);
          FileLogStream.SetLength(CountRead);
        } //If need to decrement the file
      }
      finally {
        FileLogStream.Close();
      }
    }

  } //end of class
}
