/*
 * Base report data object that holds the hosting page and an ODBC database connection, runs SQL
 * into DataTables and looks up localized text through CAux.GRT. Lookups use the page session's
 * local-connection and language entries; without a page they return the given default. Subclasses
 * override GetReportName and GetReportIcon to describe themselves. They override Refresh to run
 * their own queries after calling the base Refresh, which sets the culture and loads the club
 * name. Connection must be assigned before Refresh or any load. FillProperties copies the
 * connection and page onto another data object so the two share them.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Data.Odbc;
using System.Web.UI;
using System.Text;
using System.Globalization;
using System.Collections;

namespace WebReports2
{
	public class DBase
	{
		private Page _Page;
		private String _ClubName;

		public Page Page
		{
			get { return _Page; }
			set { _Page = value; }
		}

		public DbConnection Connection { get; set; }
		public CultureInfo CultInfo { get; set; }

		public String ClubName
		{
			get { return _ClubName; }
		}

		/// <summary>
		/// Uses "(error)" as the default when the resource is not found.
		/// </summary>
		public String GRT(String aSection, String aRes)
		{
			return GRT(aSection, aRes, "(error)");
		}

		public String GRT(String aSection, String aRes, String aDefault)
		{
			// With no page there is no session to read the connection and language from, so the
			// caller's default is returned as is.
			if (_Page != null)
			{
				return CAux.GRT(_Page.Session["TrueCafeLocalConnection"], _Page.Session["LocalLanguage"], aSection, aRes, aDefault);
			}

			return aDefault;
		}

		protected virtual String GetReportIcon()
		{
			return "null.gif";
		}

		public String ReportIcon
		{
			get { return GetReportIcon(); }
		}

		protected virtual String GetReportName()
		{
			return ("Base");
		}

		public String ReportName
		{
			get { return GetReportName(); }
		}

		public DBase()
		{
			_Page = null;
		}

		public virtual DBase FillProperties(DBase D)
		{
			D.Connection = Connection;
			D.Page = Page;
			
			return D;
		}

		public virtual void Refresh()
		{
			// Culture is reset to en-US on every refresh, replacing any value set earlier.
			CultInfo = CultureInfo.CreateSpecificCulture("en-US");

			StringBuilder SQLStatement = new StringBuilder(CAux.SMALL_STRING_BUFFER);

			SQLStatement.AppendLine("select val from sys_options where name = 'club_name'");

			DataTable Tbl = LoadData(SQLStatement.ToString());
			
			// Cleared first so that an empty sys_options result leaves an empty name instead of
			// the one from a previous refresh.
			_ClubName = "";
			
			if (Tbl.Rows.Count > 0)
			{
				Object obj = Tbl.Rows[0]["val"];
				
				_ClubName = obj.Equals(System.DBNull.Value) ? "" : obj.ToString();
			}
		}

		/// <summary>
		/// The optional connections let a caller query another database; only the first is used,
		/// and every connection is cast to OdbcConnection, so a non-ODBC connection throws
		/// InvalidCastException.
		/// </summary>
		protected DataTable LoadData(String aSQL, params System.Data.Common.DbConnection[] Conns)
		{
			System.Data.Common.DbConnection UsedConn = Connection;

			if (Conns.Length>0)
			{
				UsedConn = Conns[0];
			}

			using (OdbcDataAdapter DA = new OdbcDataAdapter(aSQL, ((OdbcConnection)UsedConn)))
			{
				DataTable DT = new DataTable();

				try
				{
					DA.Fill(DT);
				}
				catch
				{
					throw;
				}

				return DT;
			}
		}

		/// <summary>
		/// Returns DBNull.Value both when there are no rows and when the first cell is NULL, so
		/// callers test against DBNull.Value rather than null.
		/// </summary>
		protected Object LoadScalar(String aSQL)
		{
			DataTable Tbl = LoadData(aSQL);

			if (Tbl.Rows.Count == 0)
			{
				return System.DBNull.Value;
			}

			return (Tbl.Rows[0][0]);
		}

		/// <summary>
		/// Builds year strings from the year of the earliest job start through the current year,
		/// inclusive. If the earliest job started two years ago, the list holds three entries. With
		/// no jobs, MIN yields NULL and the list holds only the current year.
		/// </summary>
		protected ArrayList BusinessYearList()
		{
			ArrayList BYList = new ArrayList();

			Object obj = LoadScalar("select min(real_start_time) from job");
			DateTime dt;

			int first_year, y;

			if (!obj.Equals(System.DBNull.Value))
			{
				dt = Convert.ToDateTime(obj);
				first_year = dt.Year;
			}
			else
			{
				first_year = DateTime.Today.Year;
			}

			for (y = first_year; y <= DateTime.Today.Year; y++)
			{
				BYList.Add(y.ToString());
			}

			return BYList;
		}
	}
}
