/*
 * Master page for job reports. BindData hands the page's DGroupJob job table to the jobs grid. It
 * works only when the page is a PageDataUI holding a DGroupJob.
 */
using System;

namespace WebReports2 {
  public class MGroupJob: MasterDataUI, IFlowDataProperties {
    protected WUC_GridJobs dgGridJobs;
    protected System.Web.UI.WebControls.ContentPlaceHolder BodyPlaceHolder;

    public DGroupJob PageData {
      get { return (DGroupJob)((PageDataUI)Page).PageData; }
    }

    protected void Page_Load(object sender, System.EventArgs e) {

    }

    public void BindParams() { }

    public void BindData() {
      dgGridJobs.Refresh(PageData.dtJobs);
    }
  }
}
