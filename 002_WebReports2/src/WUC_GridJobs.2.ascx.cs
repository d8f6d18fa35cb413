using System;

namespace WebReports2 {
  /// <summary>
  /// Both buttons hand the export kind to DMain by name; the string picks the output format.
  /// </summary>
  public class WUC_GridJobs: System.Web.UI.UserControl {
    protected void btnGenerateXLS_Click(object sender, System.EventArgs e) {
      new DMain(this.Page).GetRequestedData("GroupJobXLS");
    }

    protected void btnGenerateHTML_Click(object sender, System.EventArgs e) {
      new DMain(this.Page).GetRequestedData("GroupJobHTML");
    }
  }
}
