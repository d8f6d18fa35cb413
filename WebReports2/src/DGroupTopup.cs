/*
 * Lists balance changes in the selected period, with the client nick and any receipt number, then
 * marks each row as promotion or not. Refresh uses Period and the optional WhereFilter from the
 * base class and fills dtTopups.
 */
using System;
using System.Data;
using System.Text;

namespace WebReports2
{
	/// <summary>
	/// Summary description for DGroupTopups.
	/// </summary>
	public class DGroupTopup : DGroup
	{
		#region Report data

		private DataTable _dtTopups;

		#endregion

		#region Properties

		// Report data properties

		public DataTable dtTopups
		{
			get { return _dtTopups; }
		}

		#endregion

		public DGroupTopup()
		{
        }

        protected override string GetReportIcon()
        {
            return ("topup.gif");
        }

        protected override string GetReportName()
        {
            return String.Format("{0} ({1})", GRT("reports", "topups"), Period.SpanUIFull);
        }

        public override void Refresh()
        {
            base.Refresh();
            
            System.Text.StringBuilder sql = new System.Text.StringBuilder(CAux.SMALL_STRING_BUFFER);

            sql.AppendLine("select bc.*, c.nick as customer_name, bcnum.num as receipt_num");
            sql.AppendLine("from balance_change bc, client c,");
            // The left outer join keeps every balance_change row; receipt_num is null when no
            // receipt with r_type 2 points at it.
            sql.AppendLine("(select balance_change.recno, num from balance_change left outer join receipt on (receipt.r_object = balance_change.recno and receipt.r_type = 2)) bcnum");
            sql.AppendLine("where (bc.r_client = c.recno)");
            sql.AppendLine("and bcnum.recno = bc.recno");

            // The "+ 1" moves the upper bound to the start of the day after DateInto, so changes
            // during the whole last day are included.
            sql.AppendFormat("and (bc.reg_date >= #{0}# and bc.reg_date < #{1}# + 1)", Period.DateFromSQL, Period.DateIntoSQL);
            sql.AppendLine();

            // When WhereFilter is set, it is added as one more bracketed condition on the rows.
            if (WhereFilter != null)
            {
                sql.AppendFormat("and ({0})", WhereFilter);
                sql.AppendLine();
            }
            
            sql.AppendLine("order by bc.recno");

            _dtTopups = LoadData(sql.ToString());

            // The column is added after loading so that it can be filled row by row below.
            DataColumn dcPromotion = new DataColumn("webrep_promotion", Type.GetType("System.String"));
            _dtTopups.Columns.Add(dcPromotion);

            foreach (DataRow dr in _dtTopups.Rows)
            {
                // Any real_cash other than "Y", including null (which converts to an empty
                // string), gets "Promotion"; rows with "Y" get an empty string.
                dr["webrep_promotion"] = (Convert.ToString(dr["real_cash"]) == "Y") ? "" : "Promotion";
            }
        }
	}
}
