/*
 * Master page for the tickets report: BindData hands the page data's tickets table to the grid,
 * and BindParams has nothing to bind.
 */
namespace WebReports2
{
  using System;
  using System.Web.UI;
  using System.Web.UI.WebControls;
  using System.Web.UI.HtmlControls;

  public partial class MGroupTicket : MasterDataUI, IFlowDataProperties
  {
    protected WUC_GridTickets dgGridTickets;
    protected System.Web.UI.WebControls.ContentPlaceHolder BodyPlaceHolder;

    public DGroupTicket PageData
    {
      // The cast throws when the hosting page is not a PageDataUI or its data is not DGroupTicket.
      get { return ((DGroupTicket)((PageDataUI)Page).PageData); }
    }

    protected void Page_Load(object sender, EventArgs e)
    {
    }

    public void BindParams()
    {
    }

    public void BindData()
    {
      dgGridTickets.Refresh(PageData.dtTickets);
    }
  }
}
