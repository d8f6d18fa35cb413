using System;
using System.Linq;
using System.Data;
using System.Data.Common;

namespace WebReports2
{
    public class DGroupInventoryTurnover : DGroup
    {
        /// <summary>
        /// Opening balance (bal1) is stock transactions before the period minus jobs before it,
        /// counted only for inventory rows with a null mdate. Inflow is positive transactions in
        /// the period. Outflow is jobs (matched to the inventory row with a null mdate, so each
        /// counts once) plus negated negative transactions. For example, bal1 10, in
        /// 5 and out 3 give bal2 12.
        /// </summary>
        public const String cSQLInventoryTurnover = 
            "select i.*, (i.amount_bal1 + i.amount_in - i.amount_out) as amount_bal2, s.name as service_name, s.recno as service_recno " +
            "from(" +
            "select i.r_service, sum(i.amount_bal1) as amount_bal1, sum(i.amount_in) as amount_in, sum(i.amount_out) as amount_out " +
            "from (" +
            "select j.r_service, -j.amount as amount_bal1, 0 as amount_in, 0 as amount_out from job j, inventory i " +
            "where i.mdate is null and i.r_service = j.r_service and (j.start_time < #{0}#) " +
            "union all " +
            "select i.r_service, it.quantity as amount_bal1, 0 as amount_in, 0 as amount_out from inventory i, inventory_trans it " +
            "where i.mdate is null and it.r_inventory = i.recno and (it.bdate < #{0}#) " +
            "union all " +
            "select j.r_service, 0 as amount_bal1, 0 as amount_in, j.amount as amount_out from job j, inventory i " +
            "where i.mdate is null and i.r_service = j.r_service and (j.start_time >= #{0}# and j.start_time < #{1}# + 1) " +
            "union all " +
            "select i.r_service, 0 as amount_bal1, it.quantity as amount_in, 0 as amount_out from inventory i, inventory_trans it " +
            "where it.r_inventory = i.recno and it.quantity > 0 and (it.bdate >= #{0}# and it.bdate < #{1}# + 1) " +
            "union all " +
            "select i.r_service, 0 as amount_bal1, 0 as amount_in, (-it.quantity) as amount_out from inventory i, inventory_trans it " +
            "where it.r_inventory = i.recno and it.quantity < 0 and (it.bdate >= #{0}# and it.bdate < #{1}# + 1) " +
            ") i " +
            "group by r_service " +
            ") i " +
            ", service s " +
            "where s.recno = i.r_service and (i.amount_bal1 <> 0 or i.amount_in <> 0 or i.amount_out <> 0) " +
            "and (s.recno in (select recno from service where mdate is null) or s.recno in (select recno from service where mdate >=#{0}#)) " +
            "order by s.recno";

        private DataTable _dtInventoryTurnover;

        public DataTable dtInventoryTurnover
        {
            get { return _dtInventoryTurnover; }
        }

        protected override String GetReportName()
        {
            return String.Format("{0} ({1})", GRT("reports", "inventory_turnover"), Period.SpanUIFull);
        }

        public override void Refresh()
        {
            base.Refresh();
            // {0} and {1} are the period bounds. The end date gets +1 so the whole last day is
            // included.
            _dtInventoryTurnover = LoadData(String.Format(cSQLInventoryTurnover, Period.DateFromSQL, Period.DateIntoSQL, "1=1"));
        }
    }
}
