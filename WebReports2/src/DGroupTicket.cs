/*
 * Loads the ticket list for the selected period: clients with customer_type 2, joined to their
 * service plan and owner nick, optionally narrowed by WhereFilter and sorted by nick.
 */
using System;
using System.Linq;
using System.Text;
using System.Data.Common;
using System.Data;

namespace WebReports2
{
    public class DGroupTicket : DGroup
    {
        private DataTable _dtTickets;

        public DataTable dtTickets
        {
            get { return _dtTickets; }
        }

        protected override String GetReportIcon()
        {
            return "ticket.gif";
        }
        protected override String GetReportName()
        {
            return String.Format("{0} ({1})", GRT("tickets", "tickets"), Period.SpanUIFull);
        }

        public override void Refresh()
        {
            base.Refresh();

            StringBuilder SB = new StringBuilder(CAux.NORMAL_STRING_BUFFER);
            SB.AppendLine("select c.*, sp.name as pricing_name, c2.nick as owner_name");
            SB.AppendLine("from client c, service_plan sp, client c2");
            SB.AppendLine("where (c.r_owner = c2.recno) and (c.r_service_plan = sp.recno) and (c.customer_type = 2)");
            // The end bound adds one day to the period's last date, so tickets dated at any time
            // on that day are included; recno 1 is left out.
            SB.AppendFormat("and (c.recno > 1) and (c.bdate >= #{0}# and c.bdate < #{1}# + 1)", Period.DateFromSQL, Period.DateIntoSQL);
            // WhereFilter is placed into the SQL text as it is; when it is null, no extra
            // condition is added.
            if (WhereFilter != null)
            {
                SB.AppendFormat("and ({0})", WhereFilter);
                SB.AppendLine();
            }
            SB.AppendLine("order by c.nick");
            _dtTickets = LoadData(SB.ToString());
        }
        
    }
}
