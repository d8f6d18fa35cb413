/*
 * Lists the visits whose jobs use services with r_scale 5, giving each visit's start date, close
 * date and the job amount as minutes, for visits overlapping the selected period, ordered by start
 * date.
 */
using System;
using System.Linq;
using System.Text;
using System.Data;
using System.Data.Common;

namespace WebReports2
{
    public class DPayloadDetail : DGroup
    {
        protected DataTable _dtPayloadDetail;

        public DataTable dtPayloadDetail
        {
            get { return _dtPayloadDetail; }
        }

        protected override String GetReportName()
        {
            return String.Format("Payload detail ({0})", Period.SpanUIFull);
        }

        public override void Refresh()
        {
            base.Refresh();

            StringBuilder SB = new StringBuilder(CAux.NORMAL_STRING_BUFFER);
            SB.AppendLine("select v.visit_date as date_of_start_visit, v.close_date as date_of_close_visit, j.amount as minutes_of_visit");
            SB.AppendLine("from job j, service s, visit v");
            SB.AppendLine("where j.r_service = s.recno and s.r_scale = 5 and j.r_visit = v.recno");
            // A visit overlaps the period if it closes on or after the first day and starts before
            // the day after the last one; for a period of days 1 to 3, a visit from day 0 to day 2
            // is included.
            SB.AppendFormat("and (v.close_date >= #{0}# and v.visit_date < #{1}# + 1)", Period.DateFromSQL, Period.DateIntoSQL);
            SB.AppendLine();
            SB.AppendLine("order by 1");

            _dtPayloadDetail = LoadData(SB.ToString());
        }
        
    }
}
