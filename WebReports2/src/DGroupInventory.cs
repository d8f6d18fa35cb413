/*
 * Builds the inventory report, with one row per service that has an inventory record without mdate
 * and a stock amount computed in SQL. Refresh runs the base refresh first, then one query whose
 * result is exposed through dtInventories.
 */
using System;
using System.Data;
using System.Text;

namespace WebReports2
{
	/// <summary>
	/// Summary description for DGroupInventory.
	/// </summary>
	public class DGroupInventory : DGroup
	{
		#region Report data

		private DataTable _dtInventories;

		#endregion

		#region Properties

		// Report data properties

		public DataTable dtInventories
		{
			get { return _dtInventories; }
		}

		#endregion

		public DGroupInventory()
		{
        }

        protected override string GetReportName()
        {
            return String.Format("{0} ({1})", GRT("inventory", "inventory"), Period.SpanUIFull);
        }

        public override void Refresh()
        {
            base.Refresh();

            System.Text.StringBuilder sql = new System.Text.StringBuilder(CAux.NORMAL_STRING_BUFFER);

            // amount is the sum of inventory_trans quantities minus the sum of job amounts for the
            // service. For example, transactions of 10 and 5 and jobs totalling 4 give 15 + (-4) =
            // 11 after the outer group by. The right outer join keeps a service even when it has
            // no jobs or transactions, and then amount is null.
            sql.AppendLine("select i.*, s.name as service_name, s.recno as service_recno from");
            sql.AppendLine("(select i.r_service, sum(i.amount) as amount from");
            sql.AppendLine("(select j.r_service, -sum(j.amount) as amount");
            sql.AppendLine("from job j, inventory i");
            sql.AppendLine("where i.mdate is null and");
            sql.AppendLine("i.r_service = j.r_service");
            sql.AppendLine("group by j.r_service");
            sql.AppendLine("union all");
            sql.AppendLine("select i.r_service, sum(it.quantity) as amount");
            sql.AppendLine("from inventory i, inventory_trans it");
            sql.AppendLine("where i.mdate is null and");
            sql.AppendLine("it.r_inventory = i.recno");
            sql.AppendLine("group by i.r_service) i group by i.r_service ) i");
            sql.AppendLine("right outer join service s");
            // Only services without mdate that are referenced by an inventory row without mdate
            // are kept, ordered by service recno.
            sql.AppendLine("on s.recno = i.r_service where s.recno in (select r_service from inventory where mdate is null) and s.mdate is null order by s.recno");

            _dtInventories = LoadData(sql.ToString());
		}
	}
}
