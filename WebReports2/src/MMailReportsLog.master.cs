/*
 * Shows the mail reports log in a text box on each load; when the file does not exist the box
 * keeps its markup content.
 */
namespace WebReports2
{
  using System;
  using System.Web.UI;
  using System.Web.UI.HtmlControls;
  using System.Web.Hosting;
  using System.Web.UI.WebControls;
  using System.IO;

  public partial class MMailReportsLog : MasterDataUI
  {
    protected System.Web.UI.WebControls.TextBox LabelLog;
    protected System.Web.UI.WebControls.ContentPlaceHolder BodyPlaceHolder;

    protected void Page_Load(object sender, EventArgs e)
    {
      // Built the same way as in CMailReportsLog, so both refer to one file.
      String LogName = String.Format("{0}{1}", HostingEnvironment.ApplicationPhysicalPath, CMailReportsLog.LogFileName);
      if (File.Exists(LogName)) {
        // Opens read-only, sharing ReadWrite, so it can coexist with the log writer.
        StreamReader TheReader = new StreamReader(new FileStream(LogName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite));
        String TheContent = null;
        try {
          TheContent = TheReader.ReadToEnd();
        }
        finally {
          // Closed even when reading fails; the exception then propagates.
          TheReader.Close();
        }
        LabelLog.Text = TheContent;
      } //Load log file
    } //Page_load

  }
}
