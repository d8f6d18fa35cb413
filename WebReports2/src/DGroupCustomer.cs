/*
 * Builds the customer report table. Refresh first runs the base refresh. It then builds a query
 * that joins each client to its service plan and to its owner client, keeping clients whose bdate
 * falls in the report period and matching any WhereFilter. The result is loaded through LoadData
 * and gets one extra text column that describes the payment type. GetReportIcon and GetReportName
 * supply the icon and title for the report header.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Text;

namespace WebReports2
{
  public class DGroupCustomer : DGroup
  {
    private DataTable _dtCustomers;

    //
    // Публичные свойства
    //

    public DataTable dtCustomers
    {
      get { return _dtCustomers; }
    }

    //
    // Защищенные методы
    //

    protected override string GetReportIcon()
    {
      return "client.gif";
    }

    protected override string GetReportName()
    {
      return string.Format("{0} ({1})", GRT("client", "client"), Period.SpanUIFull);
    }

    //
    // Публичные методы
    //

    public override void Refresh()
    {
      base.Refresh();

      StringBuilder SQLExpression = new StringBuilder(CAux.SMALL_STRING_BUFFER);

      SQLExpression.AppendLine("select c.*, sp.name as pricing_name, c2.nick as owner_name");
      SQLExpression.AppendLine("from client c, service_plan sp, client c2");
      // Clients with recno 0 or 1 are left out of the list.
      SQLExpression.AppendLine("where (c.r_owner = c2.recno) and (c.r_service_plan = sp.recno) and (c.recno > 1)");
      // The upper bound is DateInto plus one day, so records stamped at any time on the last day
      // of the period are included.
      SQLExpression.AppendFormat("and (c.bdate >= #{0}# and c.bdate < #{1}# + 1)", Period.DateFromSQL, Period.DateIntoSQL);
      SQLExpression.AppendLine();

      // WhereFilter is inserted as raw SQL inside parentheses. It must be a boolean expression
      // over the aliases c, sp and c2.
      if (WhereFilter != null)
      {
        SQLExpression.AppendFormat("and ({0})", WhereFilter);
        SQLExpression.AppendLine();
      }

      SQLExpression.AppendLine("order by c.nick");

      _dtCustomers = LoadData(SQLExpression.ToString());

      // The column is added after loading and filled row by row. A payment value of 2 gives
      // "pre-paid", and any other number gives "post-paid".
      DataColumn PaymentColumn = new DataColumn("webrep_payment_name", System.Type.GetType("System.String"));
      _dtCustomers.Columns.Add(PaymentColumn);
      foreach (DataRow row in _dtCustomers.Rows)
        row["webrep_payment_name"] = Convert.ToInt16(row["payment"]) == 2 ? "pre-paid" : "post-paid";
    }
  }
}
