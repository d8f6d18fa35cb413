/*
 * Master page for a single inventory item. BindData fills the inventory log grid from the page's
 * DSingleInventory data.
 */
using System;

namespace WebReports2
{
  public partial class MSingleInventory : MasterDataUI, IFlowDataProperties
  {
    public DSingleInventory PageData
    {
      // The page's PageData must be a DSingleInventory for this cast to work.
      get { return (DSingleInventory)((PageDataUI)Page).PageData; }
    }

    protected void Page_Load(object sender, EventArgs e)
    {
    }

    public void BindParams()
    {
    }

    public void BindData()
    {
      dgGridInventoryLog.Refresh(PageData.dtInventoryLog);
    }
  }
}
