/*
 * Master page for one shift. BindData marks mismatched calculated and actual start or stop values
 * in red, then fills the grids for paid items, top-ups and services from the page's DSingleShift
 * data.
 */
using System;

namespace WebReports2
{
  public partial class MSingleShift : MasterDataUI, IFlowDataProperties
  {
    public DSingleShift PageData
    {
      get { return (DSingleShift)((PageDataUI)Page).PageData; }
    }

    protected void Page_Load(object sender, EventArgs e)
    {
    }

    public void BindParams()
    {
    }

    public void BindData()
    {
      // collision mark
      if (PageData.DataRecord["start_calc"].ToString() != PageData.DataRecord["start_fact"].ToString())
      {
        id_begin_calc_value.Style.Value = "color:red";
        id_begin_fact_value.Style.Value = "color:red";
      }

      if (PageData.DataRecord["stop_calc"].ToString() != PageData.DataRecord["stop_fact"].ToString())
      {
        id_stop_calc_value.Style.Value = "color:red";
        id_stop_fact_value.Style.Value = "color:red";
      }

      // The grids are filled after styling, from three tables loaded by DSingleShift.
      dgGridPaids.Refresh(PageData.dtPaids);
      dgGridTopups.Refresh(PageData.dtTopups);
      dgGridServices.Refresh(PageData.dtServices);
    }
  }
}
