/*
 * Master page for a single staff member; it has no filter controls and only fills the shift grid
 * with dtShifts from the page's DSingleStaff.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace WebReports2
{
  public class MSingleStaff : MasterDataUI, IFlowDataProperties
  {
    protected WUC_GridShifts dgGridShifts;
    protected System.Web.UI.WebControls.ContentPlaceHolder BodyPlaceHolder;

    public DSingleStaff PageData
    {
      get
      {
        return (DSingleStaff)((PageDataUI)Page).PageData;
      }
    }

    protected void Page_Load(object sender, EventArgs e)
    {
    }

    #region IFlowDataProperties Members

    public void BindParams()
    {
    }

    public void BindData()
    {
      dgGridShifts.Refresh(PageData.dtShifts);
    }

    #endregion
  }
}
