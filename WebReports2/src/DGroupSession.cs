/*
 * Builds the visits report for the selected period. Refresh loads the visit rows and then adds two
 * numeric columns, filled by a pair of scalar queries for each visit. It also adds a receipt
 * column that the DataTable evaluates itself. The result is exposed through dtSessions.
 */
using System;
using System.Linq;
using System.Text;
using System.Data;

namespace WebReports2
{
    public class DGroupSession : DGroup
    {
        private DataTable _dtSessions;
        public DataTable dtSessions { get { return _dtSessions; } }

        protected override string GetReportIcon()
        {
            return "session.gif";
        }
        protected override string GetReportName()
        {
            return string.Format("{0} ({1})", GRT("REPclient", "visits"), Period.SpanUIFull);
        }
        //refresh the result grid each time when it called
        public override void Refresh()
        {
            base.Refresh();

            StringBuilder sQuery = new StringBuilder(CAux.SMALL_STRING_BUFFER);
            sQuery.AppendLine("select * from visit");
            // The upper bound adds one day to the end date, so visits at any time on the last day
            // of the period are included.
            sQuery.AppendFormat("where (visit_date >= #{0}# and visit_date < #{1}# + 1)", Period.DateFromSQL, Period.DateIntoSQL);
            sQuery.AppendLine();
            // An optional filter from the base class is ANDed onto the date condition.
            if (WhereFilter != null)
            {
                sQuery.AppendFormat("and ({0})", WhereFilter);
                sQuery.AppendLine();
            }
            sQuery.AppendLine("order by recno");


            _dtSessions = LoadData(sQuery.ToString());
            
            DataColumn dcMinutes = new DataColumn("webrep_minutes", Type.GetType("System.Double"));
            _dtSessions.Columns.Add(dcMinutes);

            DataColumn dcAmount = new DataColumn("webrep_amount", Type.GetType("System.Double"));
            _dtSessions.Columns.Add(dcAmount);

            DataColumn dcReceipt = _dtSessions.Columns.Add("webrep_receipt");
            dcReceipt.DataType = Type.GetType("System.String");
            // Computed by the DataTable when read: 'Yes' when receipt_printed is 'Y', otherwise
            // empty.
            dcReceipt.Expression = "IIF(receipt_printed = 'Y','Yes','')";
            foreach (DataRow row in _dtSessions.Rows)
            {
                // Sums job amounts of this visit for services with r_scale 5; a visit with no such
                // jobs yields DBNull, which is stored as 0.
                object val = LoadScalar(string.Format("select sum(j.amount) from job j, service s where j.r_service = s.recno and s.r_scale = 5 and j.r_visit = {0}", row["recno"]));
                row["webrep_minutes"] = val.Equals(DBNull.Value) ? 0 : Convert.ToDouble(val);

                // Each job's charge is its cost less its discount percentage, e.g. cost 200 with
                // discount 15 gives 200 - 30 = 170; these are summed over the visit.
                val = LoadScalar(string.Format("select sum(cost - cost * (discount / 100)) from job where r_visit = {0}", row["recno"]));
                row["webrep_amount"] = val.Equals(DBNull.Value) ? 0 : Convert.ToDouble(val);
            }
        }
    }
}
