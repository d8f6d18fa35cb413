/*
 * Master page for the URL log report. BindParams hands the page data a traffic database connection
 * kept in the session, creating and opening one through CAux.CheckTrafficDatabase when none is
 * cached; BindData shows the page data's URL log table.
 */
namespace WebReports2
{
  using System;
  using System.Data.Common;
  using System.Web;
  using System.Web.UI;
  using System.Web.UI.WebControls;
  using System.Web.UI.HtmlControls;

  public partial class MURLlog : MasterDataUI, IFlowDataProperties
  {
    protected WUC_URLlog dgGridURLlog;
    protected System.Web.UI.WebControls.ContentPlaceHolder BodyPlaceHolder;

    public DURLlog PageData
    {
      get { return ((DURLlog)((PageDataUI)Page).PageData); }
    }

    protected void Page_Load(object sender, EventArgs e)
    {
    }

    public void BindParams()
    {
      DbConnection ConnectionTraffic = (DbConnection)Session["ConnectionTraffic"];
      if (ConnectionTraffic == null) {
        ConnectionTraffic = CAux.CheckTrafficDatabase();
        // A failed open disposes the connection and caches null, so the next request tries again
        // and MMainMenu hides the traffic link meanwhile.
        try {
          ConnectionTraffic.Open();
        }
        catch { 
          if (ConnectionTraffic != null) ConnectionTraffic.Dispose();
          ConnectionTraffic = null;
        }
        Session["ConnectionTraffic"] = ConnectionTraffic;
      }
      PageData.ConnectionTraffic = ConnectionTraffic;
    }

    public void BindData()
    {
      dgGridURLlog.Refresh(PageData.dtURLlog);
    }
  }
}
