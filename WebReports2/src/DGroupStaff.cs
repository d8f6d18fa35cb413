/*
 * Loads per-operator shift statistics for the report period into dtStaffs. There is one row per
 * client whose access_vector starts with '1' and who started at least one shift in the window.
 * Each row carries the shift count, summed balance changes, summed payments and their sum as
 * total_amount.
 */
using System;
using System.Linq;
using System.Web;

using System.Data;
using System.Data.Common;
using System.Data.Odbc;
using System.Text;

namespace WebReports2
{
	public class DGroupStaff : DGroup
	{
		private DataTable _dtStaffs;
		public DataTable dtStaffs
		{
			get { return _dtStaffs; }
		}

		protected override String GetReportName()
		{
			// The name shows the localized title followed by the period's full span text in
			// parentheses.
			return String.Format("{0} ({1})", GRT("reports", "staff"), Period.SpanUIFull);
		}

		public override void Refresh()
		{
			base.Refresh();

			StringBuilder SQLStatement = new StringBuilder(CAux.NORMAL_STRING_BUFFER);

			// When an operator has no balance changes or no payments in the period, that SUM is
			// NULL, so total_amount is NULL as well.
			SQLStatement.AppendLine("select s.*, (s.balance_delta+s.paid_amount) as total_amount from (");
			SQLStatement.AppendLine("select c.recno as client_recno, c.nick as client_nick");
			SQLStatement.AppendLine(", (select count(*) from shift s where s.r_start_operator = c.recno");
			// Each subquery repeats the same window: shifts starting on or after the start date
			// and stopping before the day after the end date. The count and both sums therefore
			// cover the same set of shifts.
			SQLStatement.AppendFormat("and s.start_date >= #{0}# and s.stop_date < #{1}# + 1", Period.DateFromSQL, Period.DateIntoSQL);
			SQLStatement.AppendLine();
			SQLStatement.AppendLine(") as shift_amount");
			SQLStatement.AppendLine(", (select sum(b.delta) from shift s, balance_change b where s.r_start_operator = c.recno and b.r_shift = s.recno");
			SQLStatement.AppendFormat("and s.start_date >= #{0}# and s.stop_date < #{1}# + 1", Period.DateFromSQL, Period.DateIntoSQL);
			SQLStatement.AppendLine();
			SQLStatement.AppendLine(") as balance_delta");
			SQLStatement.AppendLine(", (select sum(p.amount) from shift s, paid p where s.r_start_operator = c.recno and p.r_shift = s.recno");
			SQLStatement.AppendFormat("and s.start_date >= #{0}# and s.stop_date < #{1}# + 1", Period.DateFromSQL, Period.DateIntoSQL);
			SQLStatement.AppendLine();
			SQLStatement.AppendLine(") as paid_amount");
			SQLStatement.AppendLine("from client c where c.access_vector like '1%'");
			// Drops operators with no shift in the period.
			SQLStatement.AppendLine(") s where s.shift_amount > 0");

			_dtStaffs = LoadData(SQLStatement.ToString());
		}
	}
}
