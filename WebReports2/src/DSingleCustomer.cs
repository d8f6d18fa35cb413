/*
 * Builds the single-customer report. Refresh first loads the client row, joined to its service
 * plan, by the numeric RECNO. It then reuses the session and top-up group reports, filtered to
 * that client, to fill the two tables. The title is built from nick and fname in the loaded row,
 * so it depends on Refresh having run.
 */
using System;
using System.Linq;
using System.Text;
using System.Data;
using System.Data.Common;

namespace WebReports2
{
    public class DSingleCustomer : DSingle
    {

        private DataTable _dtSessions;
        private DataTable _dtTopups;

        public DataTable dtSessions
        {
            get { return _dtSessions; }
        }
        public DataTable dtTopups
        {
            get { return _dtTopups; }
        }

        protected override String GetReportIcon()
        {
            return "client.gif";
        }
        protected override String GetReportName()
        {
            String customerName = DataRecord["nick"].ToString();
            // fname is appended only when it is non-empty; with no record, both fields are DBNull
            // and ToString gives "", so the title shows only the caption and the period.
            if (DataRecord["fname"].ToString() != "")
            {
                customerName = customerName + ", " + DataRecord["fname"].ToString();
            }
            return String.Format("{0}: {1} ({2})", GRT("client", "caption"), customerName, Period.SpanUIFull);
        }

        /// <summary>
        /// Returns RECNO as a parsed long, or "0" when it is null or not a number, so only digits
        /// are placed into the SQL and the filters.
        /// </summary>
        private String SafeRecno()
        {
            long recno;
            return long.TryParse(RECNO, out recno) ? recno.ToString() : "0";
        }

        protected override String SingleDataRecordQuery()
        {
            StringBuilder SB = new StringBuilder(CAux.SMALL_STRING_BUFFER);
            SB.AppendLine("select c.*, sp.name as pricing_name");
            SB.AppendLine("from client c, service_plan sp");
            SB.AppendLine("where (c.r_service_plan = sp.recno)");
            SB.AppendFormat("and (c.recno = {0})", SafeRecno());
            SB.AppendLine();

            return SB.ToString();
        }

        public override void Refresh()
        {
            // base.Refresh loads DataRecord first; each group report then takes this report's
            // properties through FillProperties, gets a client filter and is refreshed.
            base.Refresh();

            // Load sessions

            DGroupSession dgSessions = (DGroupSession)this.FillProperties(new DGroupSession());
            dgSessions.WhereFilter = String.Format("r_client = {0}", SafeRecno());
            dgSessions.Refresh();
            _dtSessions = dgSessions.dtSessions;

            DGroupTopup dgTopups = (DGroupTopup)this.FillProperties(new DGroupTopup());
            dgTopups.WhereFilter = String.Format("r_client = {0}", SafeRecno());
            dgTopups.Refresh();
            _dtTopups = dgTopups.dtTopups;
        }
    }
}
