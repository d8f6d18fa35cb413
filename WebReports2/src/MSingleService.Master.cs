/*
 * Master page for a single service's report: BindData passes the dtJobs table of the page's
 * DSingleService to the jobs grid. The hosting page must be a PageDataUI whose PageData is a
 * DSingleService, or the PageData cast throws.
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
    /// Summary description for MSingleService.
	/// </summary>
    public class MSingleService : MasterDataUI, IFlowDataProperties
    {
        #region Designer generated code

        protected WUC_GridJobs dgGridJobs;
        protected System.Web.UI.WebControls.ContentPlaceHolder BodyPlaceHolder;
		#endregion

        #region Properties

        public DSingleService PageData
        {
            get { return (DSingleService)((PageDataUI)this.Page).PageData; }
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
            dgGridJobs.Refresh(PageData.dtJobs);
        }
        #endregion
    }
}
