/*
 * Master page for the inventory turnover report: BindData hands the page data's turnover table to
 * the grid, and BindParams has nothing to bind.
 */
namespace WebReports2
{
  using System;
  using System.Web.UI;

  public partial class MGroupInventoryTurnover : MasterDataUI, IFlowDataProperties
  {
    protected WUC_GridInventoryTurnover dgGridInventoryTurnover;
    protected System.Web.UI.WebControls.ContentPlaceHolder BodyPlaceHolder;

    public DGroupInventoryTurnover PageData
    {
      // The cast throws when the hosting page is not a PageDataUI or its data is not
      // DGroupInventoryTurnover.
      get { return ((DGroupInventoryTurnover)((PageDataUI)Page).PageData); }
    }

    protected void Page_Load(object sender, EventArgs e)
    {
    }

    public void BindParams()
    {
    }

    public void BindData()
    {
      dgGridInventoryTurnover.Refresh(PageData.dtInventoryTurnover);
    }
  }
}
