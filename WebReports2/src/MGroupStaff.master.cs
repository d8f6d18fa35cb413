/*
 * Master page for the staff group report. BindData passes the dtStaffs table of the page's
 * DGroupStaff data to the staff grid.
 */
using System;

namespace WebReports2
{
  public partial class MGroupStaff : MasterDataUI, IFlowDataProperties
  {
    public DGroupStaff PageData
    {
      // The cast fails unless the hosting page is a PageDataUI whose PageData is a DGroupStaff.
      get { return (DGroupStaff)((PageDataUI)Page).PageData; }
    }

    protected void Page_Load(object sender, EventArgs e)
    {
    }

    public void BindParams()
    {
    }

    public void BindData()
    {
      dgGridStaffs.Refresh(PageData.dtStaffs);
    }
  }
}
