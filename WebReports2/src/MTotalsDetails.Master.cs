/*
 * Master page for the totals details report: BindData passes the sessions, top-ups and services
 * tables of the page's DTotalsDetails to three grids, in that order. The hosting page must be a
 * PageDataUI whose PageData is a DTotalsDetails, or the PageData cast throws. BindParams and
 * Page_Load do nothing.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

namespace WebReports2
{
	/// <summary>
    /// Summary description for MTotalsDetails.
	/// </summary>
    public class MTotalsDetails : MasterDataUI, IFlowDataProperties
    {
        #region Designer generated code

        protected WUC_GridSessions dgGridSessions;
        protected WUC_GridTopups dgGridTopups;
        protected WUC_GridServices dgGridServices;
        protected System.Web.UI.WebControls.ContentPlaceHolder BodyPlaceHolder;
		#endregion

        #region Properties

        public DTotalsDetails PageData
        {
            get { return (DTotalsDetails)((PageDataUI)this.Page).PageData; }
        }

        #endregion

        protected void Page_Load(object sender, EventArgs e)
		{
		}

        #region IFlowDataProperties Members

        public void BindParams()
        {
        }

        public void BindData()
        {
            dgGridSessions.Refresh(PageData.dtSessions);
            dgGridTopups.Refresh(PageData.dtTopups);
            dgGridServices.Refresh(PageData.dtServices);
        }
        #endregion
    }
}
