/*
 * Master page for the report-access editor. It shows the client rows from DAccess in an access
 * grid, and OK writes each row's ticked report values back through DAccess.UpdateReportsAccessFor.
 * Cancel returns to the main menu without saving anything.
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
    /// Summary description for MAccess.
	/// </summary>
	public class MAccess : MasterDataUI, IFlowDataProperties
	{
        protected bool IsSetAccess;

        #region Designer generated code

        protected WebReports2.WUC_GridAccess dgUserAccess;
        protected Button ButtonSetAccessOptions;
        protected Button ButtonCancelAccessOptions;
        #endregion

        #region Properties

        /// <summary>
        /// The hosting page must be a PageDataUI whose PageData is a DAccess, or the cast throws.
        /// </summary>
        public DAccess PageData
        {
            get { return (DAccess)((PageDataUI)this.Page).PageData; }
        }

        #endregion

		protected void Page_Load(object sender, EventArgs e)
		{
            ButtonSetAccessOptions.Text = GRT("global", "ok");
            ButtonCancelAccessOptions.Text = GRT("global", "cancel");
		}

        #region IFlowDataProperties Members

        public void BindParams()
        {
        }

        public void BindData()
        {
            // Binding only on the first request leaves the posted checkbox states in place for
            // ButtonSetAccessOptions_Click.
            if (!this.IsPostBack)
                dgUserAccess.Refresh(PageData.dtUsers);
        }

        #endregion

        protected void ButtonSetAccessOptions_Click(object sender, EventArgs e)
        {
            // Every grid row is written, so a row with no boxes ticked has its reports_access set
            // to an empty string.
            foreach (DataGridItem dgItem in dgUserAccess.dgUserAccessPublic.Items)
            {
                CheckBoxList cbList = (CheckBoxList)dgItem.FindControl("CheckBoxListReports");
                string allowedPages = "";

                foreach (ListItem cbItem in cbList.Items)
                {
                    if (cbItem.Selected)
                        allowedPages += "," + cbItem.Value;
                }

                // Cells[0] must hold the client's record number; non-numeric text makes the update
                // do nothing.
                PageData.UpdateReportsAccessFor(dgItem.Cells[0].Text, allowedPages);
            }
        }

        protected void ButtonCancelAccessOptions_Click(object sender, EventArgs e)
        {
            Response.Redirect("PMainMenu.aspx", true);
        }
	}
}
