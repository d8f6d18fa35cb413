/*
 * Builds the overall totals report, with one row per sub-span of the chosen period holding counts
 * and money sums from the visit, job and balance_change tables. Refresh creates a new table,
 * CustomizeTotals defines its columns and defaults, and CalculateTotals adds one row per sub-span
 * by running one scalar query per figure. For the "alltime" period the sub-spans come from
 * BusinessYearList instead of Period.SubSpans. Each row also carries a drill-down link, either to
 * a single-day details page or to a nested totals page.
 */
using System;
using System.Data;

namespace WebReports2
{
    public class DTotals : DReport
    {
        /// <summary>
        /// Holds the table built by the last Refresh; each call replaces it with a new one.
        /// </summary>
        public DataTable _totals;

        public DTotals()
        {
        }

        protected override string GetReportIcon()
        {
            return ("total.gif");
        }

        protected override string GetReportName()
        {
            return String.Format("{0} ({1})", GRT("reports", "overall"), Period.SpanUIFull);
        }

        public override void Refresh()
        {
            base.Refresh();

            // Building a new table on each call keeps rows from an earlier Refresh from piling up.
            _totals = new DataTable();
            CustomizeTotals(_totals);
            CalculateTotals(_totals);
        }

        /// <summary>
        /// Every column gets a default, so a row left partly unset still shows empty text or zero.
        /// </summary>
        private void CustomizeTotals(DataTable table)
        {
            DataColumn span = new DataColumn("span", Type.GetType("System.String"));
            span.DefaultValue = "";
            table.Columns.Add(span);

            DataColumn span_name = new DataColumn("span_name", Type.GetType("System.String"));
            span_name.DefaultValue = "";
            table.Columns.Add(span_name);

            DataColumn span_diagram_name = new DataColumn("span_diagram_name", Type.GetType("System.String"));
            span_diagram_name.DefaultValue = "";
            table.Columns.Add(span_diagram_name);

            DataColumn span_url = new DataColumn("span_url", Type.GetType("System.String"));
            span_url.DefaultValue = "";
            table.Columns.Add(span_url);

            DataColumn sessions = new DataColumn("sessions", Type.GetType("System.Int32"));
            sessions.DefaultValue = 0;
            table.Columns.Add(sessions);

            DataColumn services = new DataColumn("services", Type.GetType("System.Double"));
            services.DefaultValue = 0d;
            table.Columns.Add(services);

            DataColumn topups = new DataColumn("topups", Type.GetType("System.Double"));
            topups.DefaultValue = 0d;
            table.Columns.Add(topups);

            DataColumn promotion = new DataColumn("promotion", Type.GetType("System.Double"));
            promotion.DefaultValue = 0d;
            table.Columns.Add(promotion);

            DataColumn postpaids = new DataColumn("postpaids", Type.GetType("System.Double"));
            postpaids.DefaultValue = 0d;
            table.Columns.Add(postpaids);

            // income is a computed column that always equals topups plus postpaids, so promotion
            // is left out; for example, topups 120 and postpaids 30 give income 150.
            DataColumn income = new DataColumn("income", Type.GetType("System.Double"), "topups + postpaids");
            income.DefaultValue = 0d;
            table.Columns.Add(income);

            DataColumn minutes = new DataColumn("minutes", Type.GetType("System.Int32"));
            minutes.DefaultValue = 0;
            table.Columns.Add(minutes);
        }

        private void CalculateTotals(DataTable table)
        {
            // Sub spans generation

            System.Collections.ArrayList spanl;

            // Each entry's ToString() must be a span string that the DateSpan constructor below
            // can parse.
            if (Period.SpanKeyword == "alltime")
                spanl = BusinessYearList();
            else
                spanl = Period.SubSpans();

            // Fill table


            for (int i = 0; i < spanl.Count; i++)
            {
                DateSpan subspan = new DateSpan(spanl[i].ToString());
                // Copies the report's culture so the span names below are formatted like the rest
                // of the page.
                subspan.CultInfo = this.CultInfo;

                DataRow newrow = table.NewRow();
                newrow["span"] = spanl[i].ToString();
                newrow["span_name"] = subspan.SpanUIShort;
                newrow["span_diagram_name"] = subspan.SpanUIShortShort;
                // A sub-span covering a single day links to the details page: with DateFrom and
                // DateInto on the same day, DateFrom + 1 day > DateInto, so the link is
                // PTotalsDetails.aspx?span=…; a longer span links to PTotals.aspx for a further
                // breakdown.
                newrow["span_url"] = String.Format("{0}?span={1}", (subspan.DateFrom.AddDays(1) > subspan.DateInto) ? "PTotalsDetails.aspx" : "PTotals.aspx", spanl[i].ToString());

                object dbres;

                // Sessions

                string sdatefrom = subspan.DateFromSQL;
                string sdateinto = subspan.DateIntoSQL;

                // Every query here uses the same range, from DateFrom up to but not including the
                // day after DateInto.
                dbres = LoadScalar(String.Format("select count(recno) from visit where (visit_date >= #{0}# and visit_date < #{1}# + 1)", sdatefrom, sdateinto));
                // A count or sum over no rows comes back as DBNull and is stored as zero.
                newrow["sessions"] = dbres.Equals(DBNull.Value) ? 0.0d : Convert.ToDouble(dbres);

                // Services

                        dbres = LoadScalar(String.Format("select sum(cost - cost * (discount / 100)) from job where (real_start_time >= #{0}# and real_start_time < #{1}# + 1)", sdatefrom, sdateinto));
                        // The query above charges each job its cost less its percentage discount;
                        // for example, cost 200 with discount 25 adds 150.
                        newrow["services"] = dbres.Equals(DBNull.Value) ? 0.0d : Convert.ToDouble(dbres);

                // Topups

                        dbres = LoadScalar(String.Format("select sum(delta) from balance_change where (reg_date >= #{0}# and reg_date < #{1}# + 1) and (real_cash = 'Y')", sdatefrom, sdateinto));
                        // Only rows with real_cash 'Y' count as top-ups; the 'N' rows are summed
                        // into promotion below.
                        newrow["topups"] = dbres.Equals(DBNull.Value) ? 0.0d : Convert.ToDouble(dbres);

                // Promotion

                        dbres = LoadScalar(String.Format("select sum(delta) from balance_change where (reg_date >= #{0}# and reg_date < #{1}# + 1) and (real_cash = 'N')", sdatefrom, sdateinto));
                        newrow["promotion"] = dbres.Equals(DBNull.Value) ? 0.0d : Convert.ToDouble(dbres);

                // Postpaid

                dbres = LoadScalar(String.Format("select sum(payed_money) from visit where (visit_date >= #{0}# and visit_date < #{1}# + 1)", sdatefrom, sdateinto));
                newrow["postpaids"] = dbres.Equals(DBNull.Value) ? 0.0d : Convert.ToDouble(dbres);

                // Sums job amounts for services with r_scale 5, selected by the visit's date
                // rather than the job's own time, and stores the result as a whole number.
                dbres = LoadScalar(String.Format("select sum(j.amount) from job j, service s, visit v where j.r_service = s.recno and s.r_scale = 5 and j.r_visit = v.recno and (v.visit_date >= #{0}# and v.visit_date < #{1}# + 1)", sdatefrom, sdateinto));
                newrow["minutes"] = dbres.Equals(DBNull.Value) ? 0 : Convert.ToInt32(dbres);

                table.Rows.Add(newrow);
            }
        }
    }
}
