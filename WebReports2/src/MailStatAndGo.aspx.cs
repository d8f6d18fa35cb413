/*
 * Calls the reports web service's StartInternal on load. On failure the page shows the returned
 * message; otherwise it shows "Success".
 */
using System;

namespace WebReports2 {
  public class MailStatAndGo: System.Web.UI.Page {
    protected System.Web.UI.HtmlControls.HtmlForm form1;
    protected System.Web.UI.HtmlControls.HtmlGenericControl ResultOfCallStartInternal;

    protected void Page_Load(object sender, System.EventArgs e) {
      WebServiceReports WSR = new WebServiceReports();
      string Res = "";
      if (!WSR.StartInternal(out Res)) {
        ResultOfCallStartInternal.InnerText = Res;
        return;
      }
      ResultOfCallStartInternal.InnerText = "Success";
    }
  }
}
