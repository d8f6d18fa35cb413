/*
 * Master page for the session group report: BindData passes the dtSessions table of the page's
 * DGroupSession to the session grid, while BindParams and Page_Load do nothing. The page must be a
 * PageDataUI whose PageData is a DGroupSession, or the PageData cast throws.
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
    /// Summary description for MGroupSessions.
	/// </summary>
    public class MGroupSession : MasterDataUI, IFlowDataProperties
    {
        #region Designer generated code

        protected WUC_GridSessions dgGridSessions;
        protected System.Web.UI.WebControls.ContentPlaceHolder BodyPlaceHolder;
		#endregion

        #region Properties

        public DGroupSession PageData
        {
            get { return (DGroupSession)((PageDataUI)this.Page).PageData; }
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
        /// Rebinds whenever it is called, postbacks included.
        /// </summary>
        public void BindData()
        {
            dgGridSessions.Refresh(PageData.dtSessions);
        }
        #endregion
    }
}
