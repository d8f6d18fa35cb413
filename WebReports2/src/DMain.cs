/*
 * Builds report data for staff and station pages, and answers export requests. DSingleStaff loads
 * one client row by RECNO, then loads the shifts that operator started through a child DGroupShift
 * and keeps only its table. DGroupTerminal loads the stations active in the period and adds minute
 * and amount totals from jobs to each one. It deletes stations with zero minutes. DMain refreshes
 * the page's DGroupJob and writes its jobs as an HTML table download.
 */
using System;
using System.Data;
using System.Text;
using System.Web;
using System.Drawing.Imaging;
using System.Data.Odbc;
using System.Data.SqlClient;
using System.Data.Common;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.Mail;
using System.Web.Services;
using System.Web.Configuration;
using System.Web.Security;
using System.Web.SessionState;

namespace WebReports2 {
	public class DSingleStaff: DSingle {
		/// <summary>
		/// Stays null until Refresh runs.
		/// </summary>
		private DataTable _dtShifts;

		public DataTable dtShifts { get { return _dtShifts; } }

		protected override string GetReportName() {
			return string.Format("{0}: {1} ({2})", GRT("reports", "staff"), DataRecord["nick"], Period.SpanUIFull);
		}

		protected override string SingleDataRecordQuery() {
			StringBuilder Sql = new StringBuilder(CAux.SMALL_STRING_BUFFER);
			Sql.AppendFormat("select * from client where recno = {0}", RECNO); Sql.AppendLine();
			return Sql.ToString();
		}

		public override void Refresh() {
			base.Refresh();
			// The filter is set on the object that FillProperties returns, so the child's Refresh
			// uses this report's settings plus the operator filter.
			DGroupShift DShifts = (DGroupShift)FillProperties(new DGroupShift());
			DShifts.WhereFilter = string.Format("s.r_start_operator = {0}", RECNO);
			DShifts.Refresh();
			_dtShifts = DShifts.dtShifts;
		}
	}

	public class DGroupTerminal: DGroup {
		private DataTable _dtTerminals;

		public DataTable dtTerminals { get { return _dtTerminals; } }

		protected override string GetReportIcon() {
			return "terminal.gif";
		}

		protected override string GetReportName() {
			// "Каса (date)"
			return string.Format("{0} ({1})", GRT("client", "station"), Period.SpanUIFull); 
		}

		public override void Refresh() {
			base.Refresh();

			// Заявка
			StringBuilder Sql = new StringBuilder(CAux.SMALL_STRING_BUFFER);
			Sql.AppendLine("select s.* from station s");
			// The "+ 1" makes the end date inclusive. For a one-day period, From equals Into and
			// the window covers that whole day. A station is kept if it was created before then
			// and was never modified or was modified within the window.
			Sql.AppendFormat("where ((s.bdate < #{1}# + 1) and ((s.mdate is null) or (s.mdate >= #{0}# and s.mdate < #{1}# + 1)))", Period.DateFromSQL, Period.DateIntoSQL); Sql.AppendLine();
			Sql.AppendLine("order by s.name");

			_dtTerminals = LoadData(Sql.ToString());

			// Add new columns
			DataColumn ColMinutes = new DataColumn("webrep_minutes", Type.GetType("System.Double"));
			_dtTerminals.Columns.Add(ColMinutes);
			DataColumn ColAmount = new DataColumn("webrep_amount", Type.GetType("System.Double"));
			_dtTerminals.Columns.Add(ColAmount);

			// Запоняем данные по периоду
			object O;
			string JobFilter;
			foreach (DataRow Row in _dtTerminals.Rows) {
				// Limits jobs to this station and to services whose r_scale is 5.
				JobFilter = string.Format("((r_station = {0}) and (r_service in (select recno from service where r_scale = 5)))", Row["recno"]);

				// Минутки
				O = LoadScalar(string.Format("select sum(amount) from job where (real_start_time >= #{0}# and real_start_time < #{1}# + 1) and ({2})", Period.DateFromSQL, Period.DateIntoSQL, JobFilter));
				// A sum over no matching jobs returns DBNull, which is stored as 0.
				Row["webrep_minutes"] = O.Equals(DBNull.Value) ? 0 : Convert.ToDouble(O);
				
				// Сумма
				if (Convert.ToDouble(Row["webrep_minutes"]) != 0) {
					// Each job's cost is reduced by its discount percentage. For example, cost 10
					// with discount 20 gives 10 − 10 × 0.2 = 8.
					O = LoadScalar(string.Format("select sum(cost - cost * (discount / 100)) from job where (real_start_time >= #{0}# and real_start_time < #{1}# + 1) and ({2})", Period.DateFromSQL, Period.DateIntoSQL, JobFilter));
					Row["webrep_amount"] = O.Equals(DBNull.Value) ? 0 : Convert.ToDouble(O);
				} else {
					// CalcTotals skips rows in the Deleted state, so these stations drop out of
					// the totals.
					Row.Delete(); // remove that row
				}
			}
		}
	}

	/// <summary>
	/// Answers a page's export requests: the jobs of the page's period and filter sent as a download.
	/// </summary>
	public class DMain {
		private Page _Page;

		public DMain(Page aPage) {
			_Page = aPage;
		}

		public void GetRequestedData(string aRequest) {
			// The page must be a PageDataUI holding a DGroupJob, or these casts throw.
			PageDataUI P = (PageDataUI)_Page;
			// Loaded the way the page loads them: the period and filter from the masters, then Refresh.
			P.Refresh();
			DGroupJob D = (DGroupJob)P.PageData;
			// Only the exact string "GroupJobXLS" selects Excel; any other request gets HTML with
			// the same body.
			bool IsXLS = aRequest == "GroupJobXLS";

			StringBuilder Html = new StringBuilder(CAux.LARGE_STRING_BUFFER);
			Html.AppendFormat("<html><head><meta http-equiv=\"Content-Type\" content=\"text/html; charset=utf-8\"><title>{0}</title></head><body>", HttpUtility.HtmlEncode(D.ReportName)); Html.AppendLine();
			Html.AppendLine("<table border=\"1\">");
			Html.AppendFormat("<tr><th>{0}</th><th>{1}</th><th>{2}</th><th>{3}</th><th>{4}</th></tr>", D.GRT("global", "date"), D.GRT("visit", "caption"), D.GRT("servicelist", "service"), D.GRT("visit", "units"), D.GRT("visit", "amount")); Html.AppendLine();
			foreach (DataRow Row in D.dtJobs.Rows) {
				// Text columns are HTML-encoded; the date and number cells are written as they
				// are. The cost2 column fills the amount column.
				Html.AppendFormat("<tr><td>{0}</td><td>{1}</td><td>{2}</td><td>{3}</td><td>{4}</td></tr>", Row["real_start_time"], HttpUtility.HtmlEncode(Row["session_name"].ToString()), HttpUtility.HtmlEncode(Row["service_name"].ToString()), Row["amount"], Row["cost2"]); Html.AppendLine();
			}
			Html.AppendLine("</table></body></html>");
			// The rows are already in memory, so the connection is closed before the response is
			// written.
			D.Connection.Close();

			HttpResponse Response = _Page.Response;
			Response.Clear();
			// The body is HTML in both cases; only the content type and file extension differ.
			Response.ContentType = IsXLS ? "application/vnd.ms-excel" : "text/html";
			Response.ContentEncoding = Encoding.UTF8;
			Response.AddHeader("Content-Disposition", string.Format("attachment; filename=jobs.{0}", IsXLS ? "xls" : "html"));
			Response.Write(Html.ToString());
			// End stops the page after this write, so none of the page's own markup follows.
			Response.End();
		}
	}

	public class DOptions: DBase {
		protected override string GetReportName() {
			return GRT("main", "options");
		}
	}
}
