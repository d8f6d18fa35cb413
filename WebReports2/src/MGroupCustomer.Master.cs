/*
 * Master page for the customer list. On load it sets translated texts on the filter drop-down.
 * BindParams turns the chosen item into a WhereFilter on the page's DGroupCustomer, and BindData
 * fills the customer grid from dtCustomers.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace WebReports2
{
  public class MGroupCustomer : MasterDataUI, IFlowDataProperties
  {
    protected System.Web.UI.WebControls.DropDownList FilterCustomer;
    protected System.Web.UI.WebControls.ContentPlaceHolder ParamPlaceHolder;
    protected WUC_GridCustomers dgGridCustomers;
    protected System.Web.UI.WebControls.ContentPlaceHolder BodyPlaceHolder;

    public DGroupCustomer PageData
    {
      get
      {
        // The cast throws InvalidCastException if the page's PageData is not a DGroupCustomer.
        return (DGroupCustomer)((PageDataUI)Page).PageData;
      }
    }

    protected void Page_Load(object sender, EventArgs e)
    {
      // Assumes the drop-down has at least three items, in the order all, members, tickets.
      FilterCustomer.Items[0].Text = GRT("reports", "all_customers");
      FilterCustomer.Items[1].Text = GRT("reports", "members");
      FilterCustomer.Items[2].Text = GRT("tickets", "tickets");
    }

    #region IFlowDataProperties Members

    public void BindParams()
    {
      // "allcustomers" clears the filter. A value that matches no case leaves the previous
      // WhereFilter as it was.
      switch (FilterCustomer.SelectedValue)
      {
        case "allcustomers": PageData.WhereFilter = null; break;
        case "members" : PageData.WhereFilter = "(c.customer_type = 1)"; break;
        case "tickets": PageData.WhereFilter = "(c.customer_type = 2)"; break;
      }
    }

    public void BindData()
    {
      dgGridCustomers.Refresh(PageData.dtCustomers);
    }

    #endregion
  }
}
