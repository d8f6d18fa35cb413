/*
 * Inventory turnover grid. Unless the request asks for the "solid" page view, CAux adds hyperlinks
 * to the grid. In the solid view, column 1 is hidden and column 2 is shown instead. Headers are
 * localized on every load, and Refresh binds the given table.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data.Common;
using System.Data.Odbc;

namespace WebReports2
{
	public class WUC_GridInventoryTurnover :UserControlUI
	{
		protected System.Web.UI.WebControls.DataGrid dgInventoryTurnover;
		/// <summary>
		/// The setter ignores the assigned value.
		/// </summary>
		public DataGrid dgGridInventoryTurnover { get { return dgInventoryTurnover; } set { } }

		protected void Page_Load(object sender, EventArgs e)
		{
			String pv=Request["pageview"];
			
			if ((pv==null)||(pv!="solid"))
			{
				CAux.DoHyperLinkDataGrid(dgInventoryTurnover);
			}
			else
			{
				dgInventoryTurnover.Columns[1].Visible = false;
				dgInventoryTurnover.Columns[2].Visible = true;
			}

			dgInventoryTurnover.Columns[1].HeaderText=GRT("global","name");
			// The two balance columns share one caption and are told apart by the suffixes 1 and
			// 2.
			dgInventoryTurnover.Columns[3].HeaderText=GRT("client","balance")+" 1";
			dgInventoryTurnover.Columns[4].HeaderText=GRT("reports","in");
			dgInventoryTurnover.Columns[5].HeaderText=GRT("reports","out");
			dgInventoryTurnover.Columns[6].HeaderText=GRT("client","balance")+" 2";
		}

		public void Refresh(DataTable Tbl)
		{
			dgInventoryTurnover.DataSource=Tbl;
			dgInventoryTurnover.DataBind();
		}
	}
}
