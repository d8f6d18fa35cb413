/*
 * Produces the movement log and the remaining amount for one inventory item, identified by RECNO
 * in the service table. Refresh merges job consumption and stock transactions within the period
 * into one table. It then refreshes a full DGroupInventory report and takes this item's amount
 * from it as Rest.
 */
using System;
using System.Linq;
using System.Text;
using System.Data;

namespace WebReports2
{
    public class DSingleInventory : DSingle
    {

        private DataTable _dtInventoryLog;
        public DataTable dtInventoryLog { 
            get { return _dtInventoryLog; }
            }
        public double Rest { get; set; }

        protected override string GetReportName()
        {
            // The item name comes from the service row that SingleDataRecordQuery selects.
            return string.Format("{0}: {1} ({2})",
                GRT("inventory", "inventory"), DataRecord["name"], Period.SpanUIFull);
        }

        //select data for current report
        protected override string SingleDataRecordQuery()
        {
            StringBuilder sQuery = new StringBuilder(CAux.SMALL_STRING_BUFFER);
            sQuery.AppendFormat("select * from service where recno = {0}", RECNO);
            sQuery.AppendLine();
            return sQuery.ToString();
        }

        //refresh the result grid each time when it called
        public override void Refresh()
        {
            base.Refresh();

            StringBuilder sQuery = new StringBuilder(CAux.NORMAL_STRING_BUFFER);
            // Job amounts are negated, so consumption shows as negative next to the transaction
            // quantities of the second part.
            sQuery.AppendLine("select j.start_time as bdate, j.r_service, s.name as service_name, (-j.amount) as amount, c.nick as user_name");
            sQuery.AppendLine("from job j, inventory i, service s, visit v, client c");
            // Only inventory rows with a null mdate join here; the period test again adds one day
            // to include the whole last day.
            sQuery.AppendLine("where i.mdate is null and i.r_service = j.r_service and");
            sQuery.AppendLine("i.r_service = s.recno and");
            sQuery.AppendLine("j.r_visit = v.recno and");
            sQuery.AppendLine("v.r_user = c.recno and");
            sQuery.AppendFormat("(j.start_time >= #{0}# and j.start_time < #{1}# + 1) and (i.r_service = {2})", Period.DateFromSQL, Period.DateIntoSQL, RECNO);
            sQuery.AppendLine();
            sQuery.AppendLine("union all");
            // Both parts of the union must keep the same five columns in the same order.
            sQuery.AppendLine("select it.bdate, i.r_service, s.name as service_name, it.quantity as amount, c.nick as user_name");
            sQuery.AppendLine("from inventory i, inventory_trans it, service s, client c");
            sQuery.AppendLine("where it.r_inventory = i.recno and");
            sQuery.AppendLine("i.r_service = s.recno and");
            sQuery.AppendLine("it.r_user = c.recno and");
            sQuery.AppendFormat("(it.bdate >= #{0}# and it.bdate < #{1}# + 1) and (i.r_service = {2})", Period.DateFromSQL, Period.DateIntoSQL, RECNO);
            sQuery.AppendLine();
            // Newest date first, then by service name.
            sQuery.AppendLine("order by 1 desc, 3");
            _dtInventoryLog = LoadData(sQuery.ToString());
            
            // The group report is prepared through FillProperties and refreshed in full; only the
            // row for this service is used.
            DGroupInventory DGInv = (DGroupInventory)FillProperties(new DGroupInventory());
            DGInv.Refresh();
            DataRow[] DRows = DGInv.dtInventories.Select(string.Format("service_recno = {0}", RECNO));
            // Rest stays 0 when the item is absent from the group report or its amount is NULL.
            Rest = 0;
            if (DRows.Length > 0)
            {
                object val = DRows[0]["amount"];
                Rest = val.Equals(DBNull.Value) ? 0 : Convert.ToDouble(val);
            }
        }

    }
}
