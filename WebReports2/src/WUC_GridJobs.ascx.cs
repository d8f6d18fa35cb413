/*
 * Shows a table of jobs in a DataGrid, translates its column headers on each load, and fills it
 * from a DataTable that the host passes to Refresh. A currency total of the "cost2" column goes in
 * the footer. When the "pageview" request value is "solid", columns 2 and 3 are hidden and 4 and 5
 * are shown; otherwise CAux.DoHyperLinkDataGrid handles the grid. The two buttons ask DMain for an
 * export.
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
    /// Summary description for WUC_GridJobs.
	/// </summary>
    public class WUC_GridJobs : UserControlUI
    {
        #region Designer generated code

        protected System.Web.UI.WebControls.DataGrid dgJobs;

        #endregion

        #region Properties

        public DataGrid dgGridJobs
        {
            get { return dgJobs; }
            set { }
        }

        #endregion

        protected void Page_Load(object sender, EventArgs e)
        {
            // Put user code to initialize the page here

            string pg = Request["pageview"];

            // Any value other than "solid", including a missing parameter, takes the hyperlink
            // path.
            if ((pg == null) || (pg != "solid"))
                CAux.DoHyperLinkDataGrid(dgJobs);
            else // Hide Links
            {
                // Columns are addressed by position, so these indexes only stay correct while the
                // grid keeps its column order.
                dgJobs.Columns[2].Visible = false;
                dgJobs.Columns[3].Visible = false;

                dgJobs.Columns[4].Visible = true;
                dgJobs.Columns[5].Visible = true;
            }

            dgJobs.Columns[1].HeaderText = GRT("global", "date");
            dgJobs.Columns[2].HeaderText = GRT("visit", "caption");
            dgJobs.Columns[3].HeaderText = GRT("servicelist", "service");
            dgJobs.Columns[6].HeaderText = GRT("visit", "units");
            dgJobs.Columns[7].HeaderText = GRT("visit", "amount");
        }

        public void Refresh(DataTable Tbl)
        {
            // The "c" format uses the current culture, so 12.5 shows as "$12.50" under en-US.
            dgJobs.Columns[7].FooterText = CAux.CalcTotals(Tbl, "cost2").ToString("c");
            
            dgJobs.DataSource = Tbl;
            dgJobs.DataBind();
        }

        /// <summary>
        /// Both buttons hand the export kind to DMain by name; the string picks the output format.
        /// </summary>
        protected void btnGenerateXLS_Click(object sender, System.EventArgs e) {
            new DMain(this.Page).GetRequestedData("GroupJobXLS");
        }

        protected void btnGenerateHTML_Click(object sender, System.EventArgs e) {
            new DMain(this.Page).GetRequestedData("GroupJobHTML");
        }
    }
}
