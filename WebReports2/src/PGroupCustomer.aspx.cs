/*
 * Page for the Customers report: it creates a DGroupCustomer as its data object and lets only
 * users allowed "Customers" access through.
 */
namespace WebReports2
{
  using System;
  using System.Web.UI;

  public partial class PGroupCustomer : PageDataUI
  {
    protected void Page_Init(object sender, EventArgs e)
    {
      // Set in Init, so the data object exists before OnPreLoad and the load events.
      _PageData = new DGroupCustomer();
      _PageData.Page = this;
    }

    /// <summary>
    /// Turns on the access check keyed by "Customers".
    /// </summary>
    protected override void OnPreLoad(EventArgs e)
    {
      IsUserAccess = true;
      base.OnPreLoad(e);
    }

    protected override string GetAccessID()
    {
      return "Customers";
    }

    protected void Page_Load(object sender, EventArgs e)
    {
    }
  }
}
