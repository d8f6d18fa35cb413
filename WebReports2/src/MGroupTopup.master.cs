/*
 * Master page for the top-up group report. BindData hands dtTopups from the page's DGroupTopup
 * data to the top-up grid.
 */
using System;

namespace WebReports2
{
  public partial class MGroupTopup : MasterDataUI, IFlowDataProperties
  {
    public DGroupTopup PageData
    {
      // The cast requires the page's PageData to be a DGroupTopup.
      get { return (DGroupTopup)((PageDataUI)Page).PageData; }
    }

    protected void Page_Load(object sender, EventArgs e)
    {
    }

    public void BindParams()
    {
    }

    public void BindData()
    {
      dgGridTopups.Refresh(PageData.dtTopups);
    }
  }
}
