/*
 * Grid control for the overall totals table. Page_Load picks a linked or plain span column and
 * sets header texts from GRT, and Refresh writes a footer total for each figure column before
 * binding. The column names it sums match the ones DTotals builds: sessions, services, promotion,
 * topups, postpaids, income and minutes.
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
    /// Summary description for WUC_GridTotals.
	/// </summary>
    public class WUC_GridTotals : UserControlUI
    {
        #region Designer generated code

        protected System.Web.UI.WebControls.DataGrid dgTotals;

        #endregion

        #region Properties

        public DataGrid dgGridTotals
        {
            get { return dgTotals; }
            // Assignments are ignored; the getter always returns the grid from the markup.
            set { }
        }

        #endregion

        protected void Page_Load(object sender, EventArgs e)
        {
            // Put user code to initialize the page here

            string pg = Request["pageview"];

            // With pageview "solid", column 0 is hidden and column 1 is shown in its place; any
            // other value, or none, runs CAux.DoHyperLinkDataGrid on the grid.
            if ((pg == null) || (pg != "solid"))
                CAux.DoHyperLinkDataGrid(dgTotals);
            else // Hide Links
            {
                dgTotals.Columns[0].Visible = false;
                dgTotals.Columns[1].Visible = true;
            }

            dgTotals.Columns[0].HeaderText = GRT("reports", "span");
            dgTotals.Columns[2].HeaderText = GRT("REPclient", "visits");
            dgTotals.Columns[3].HeaderText = GRT("client", "service");
            dgTotals.Columns[4].HeaderText = GRT("top_up", "virtual_cash");
            dgTotals.Columns[5].HeaderText = GRT("shift_report", "top_ups");
            dgTotals.Columns[6].HeaderText = GRT("global", "payment_2");
            dgTotals.Columns[7].HeaderText = GRT("global", "income");
            dgTotals.Columns[8].HeaderText = GRT("global", "minutes");
        }

        public void Refresh(DataTable Tbl)
        {
            // The sessions total is cut to a whole number, money columns use the currency format
            // "c", and minutes use the general format "g", so a minutes sum of 90 shows as "90".
            dgTotals.Columns[2].FooterText = Convert.ToInt32(CAux.CalcTotals(Tbl, "sessions")).ToString();
            dgTotals.Columns[3].FooterText = CAux.CalcTotals(Tbl, "services").ToString("c");
            dgTotals.Columns[4].FooterText = CAux.CalcTotals(Tbl, "promotion").ToString("c");
            dgTotals.Columns[5].FooterText = CAux.CalcTotals(Tbl, "topups").ToString("c");
            dgTotals.Columns[6].FooterText = CAux.CalcTotals(Tbl, "postpaids").ToString("c");
            dgTotals.Columns[7].FooterText = CAux.CalcTotals(Tbl, "income").ToString("c");
            dgTotals.Columns[8].FooterText = CAux.CalcTotals(Tbl, "minutes").ToString("g");

            // The footers above are set before DataBind so that they appear on this render.
            dgTotals.DataSource = Tbl;
            dgTotals.DataBind();
        }
    }
}
