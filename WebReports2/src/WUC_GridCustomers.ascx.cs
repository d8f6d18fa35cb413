/*
 * Grid control for customer lists. Page_Load chooses between linked and plain columns and sets
 * header texts from GRT, and Refresh puts the balance total in the footer before binding the
 * table.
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
    /// Summary description for WUC_GridCustomers.
	/// </summary>
    public class WUC_GridCustomers : UserControlUI
    {
        #region Designer generated code

        protected System.Web.UI.WebControls.DataGrid dgCustomers;

        #endregion

        #region Properties

        public DataGrid dgGridCustomers
        {
            get { return dgCustomers; }
            // Assignments are ignored; the property always returns the grid from the markup.
            set { }
        }

        #endregion

        protected void Page_Load(object sender, EventArgs e)
        {
            // Put user code to initialize the page here

            string pg = Request["pageview"];

            // Any pageview value other than "solid", or no value at all, keeps the linked view;
            // "solid" hides column 3 and shows column 4 in its place.
            if ((pg == null) || (pg != "solid"))
                CAux.DoHyperLinkDataGrid(dgCustomers);
            else // Hide Links
            {
                dgCustomers.Columns[3].Visible = false;
                dgCustomers.Columns[4].Visible = true;
            }

            // Column indices follow the grid markup, which must have at least nine columns.
            dgCustomers.Columns[1].HeaderText = GRT("global", "date");
            dgCustomers.Columns[2].HeaderText = GRT("REPclient", "deleted");
            dgCustomers.Columns[3].HeaderText = GRT("client", "nick");
            dgCustomers.Columns[5].HeaderText = GRT("client", "name");
            dgCustomers.Columns[6].HeaderText = GRT("global", "payment");
            dgCustomers.Columns[7].HeaderText = GRT("client", "tariff");
            dgCustomers.Columns[8].HeaderText = GRT("client", "balance");
        }

        public void Refresh(DataTable Tbl)
        {
            // The footer is set before DataBind so that it shows on this render; "c" formats the
            // balance sum as currency in the current culture.
            dgCustomers.Columns[8].FooterText = CAux.CalcTotals(Tbl, "balance").ToString("c");

            dgCustomers.DataSource = Tbl;
            dgCustomers.DataBind();
        }
    }
}
