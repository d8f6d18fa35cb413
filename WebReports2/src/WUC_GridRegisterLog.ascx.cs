/*
 * Grid control that binds whatever table Refresh receives, with no column setup, footers or link
 * handling of its own.
 */
using System;
using System.Data;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

namespace WebReports2
{
	/// <summary>
    /// Summary description for WUC_GridRegisterLog.
	/// </summary>
    public class WUC_GridRegisterLog : UserControlUI
    {
        #region Designer generated code

        protected System.Web.UI.WebControls.DataGrid dgRegisterLog;

        #endregion

        #region Properties

        public DataGrid dgGridRegisterLog
        {
            get { return dgRegisterLog; }
            // Assignments are ignored; the getter always returns the grid from the markup.
            set { }
        }

        #endregion

        protected void Page_Load(object sender, EventArgs e)
        {
        }

        public void Refresh(DataTable Tbl)
        {
            dgRegisterLog.DataSource = Tbl;
            dgRegisterLog.DataBind();
        }
    }
}
