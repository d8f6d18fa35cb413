/*
 * Master page for a single customer's report: BindData passes the customer's sessions and top-ups
 * tables from the page's DSingleCustomer to two grids. The hosting page must be a PageDataUI
 * carrying a DSingleCustomer, or the PageData cast throws.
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
    /// Summary description for MSingleCustomer.
	/// </summary>
	public class MSingleCustomer : MasterDataUI, IFlowDataProperties
	{
        #region Designer generated code

        protected WUC_GridSessions dgGridSessions;
        protected WUC_GridTopups dgGridTopups;
        protected System.Web.UI.WebControls.ContentPlaceHolder BodyPlaceHolder;
		#endregion

        #region Properties

        public DSingleCustomer PageData
        {
            get { return (DSingleCustomer)((PageDataUI)this.Page).PageData; }
        }

        #endregion

		protected void Page_Load(object sender, EventArgs e)
		{
		}

        #region IFlowDataProperties Members

        public void BindParams()
        {
        }

        /// <summary>
        /// Both grids are rebound on each call, sessions first and then top-ups.
        /// </summary>
        public void BindData()
        {
            dgGridSessions.Refresh(PageData.dtSessions);
            dgGridTopups.Refresh(PageData.dtTopups);
        }
        #endregion
    }
}
