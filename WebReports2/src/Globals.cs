/*
 * Shared helpers for the report pages. They cover localized text lookup, master-page chain
 * listing, clickable DataGrid rows, column totals, temp paths and opening ODBC connections. Both
 * connection helpers return either an open connection or null, so callers must check for null and
 * close what they get.
 */
using System;
using System.Data;
using System.Globalization;
using System.Text;
using System.Web;
using System.Web.Hosting;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.Mail;
using System.Web.Services;
using System.Web.Configuration;
using System.Web.Security;
using System.Web.SessionState;
using System.Data.Odbc;
using System.Data.SqlClient;
using System.Data.Common;

namespace WebReports2 {
	public class LoginInfo {
		public string AllowedPages;
	}

	public class CAux {
		public const int SMALL_STRING_BUFFER = 2048;
		public const int NORMAL_STRING_BUFFER = 4096;
		public const int LARGE_STRING_BUFFER = 8192;

		/// <summary>
		/// Returns aDefault when the connection or language is null, the query fails or no row
		/// matches. LocalLanguage is used as a column name of res.
		/// </summary>
		public static string GRT(object Conn, object LocalLanguage, string aSection, string aRes, string aDefault) {
			// Parameters of the function are given for speed
			if (Conn == null)
				return aDefault;
			if (LocalLanguage == null)
				return aDefault;
			StringBuilder Sql = new StringBuilder(CAux.SMALL_STRING_BUFFER);
			Sql.AppendFormat("select r.{0} from section s, res r", LocalLanguage); Sql.AppendLine();
			Sql.AppendFormat("where s.recno = r.r_section"); Sql.AppendLine();
			Sql.Append("and s.name = ? and r.name = ?"); Sql.AppendLine();
			OdbcDataAdapter DA = new OdbcDataAdapter(Sql.ToString(), (OdbcConnection)Conn);
			// ODBC binds by position, so these must be added in the order of the ? markers; the
			// names are ignored.
			DA.SelectCommand.Parameters.AddWithValue("@section", aSection ?? "");
			DA.SelectCommand.Parameters.AddWithValue("@res", aRes ?? "");
			DataTable Rsl = new DataTable();
			try {
				DA.Fill(Rsl);
			} catch {
				return aDefault;
			}
			if (Rsl.Rows.Count == 0)
				return aDefault;
			// A DBNull value comes back as an empty string.
			return Rsl.Rows[0][0].ToString();
		}

		/// <summary>
		/// Walks up the Master chain and reverses it, outermost first. For example, M inside A
		/// inside B gives [B, A, M].
		/// </summary>
		public static MasterPage[] GetListMasters(MasterPage M) {
			MasterPage CM = M;
			MasterPage[] Res = new MasterPage[] { M };
			while (CM.Master != null) {
				Array.Resize<MasterPage>(ref Res, Res.Length + 1);
				Res.SetValue(CM.Master, Res.Length - 1);
				CM = CM.Master;
			}
			Array.Reverse(Res);
			return Res;
		}

		public static void BindParams(MasterPage M, DBase D) {
		}

		public static void BindData(DBase D, MasterPage M) {
		}

    public static void DoHyperLinkDataGrid(DataGrid DG) {
      // Each grid gets its handler from its own new CAux instance.
      DG.ItemDataBound += new System.Web.UI.WebControls.DataGridItemEventHandler((new CAux()).DataGrid_ItemDataBound);
    }

    protected void DataGrid_ItemDataBound(object sender, System.Web.UI.WebControls.DataGridItemEventArgs e) {
      // Header, footer and pager rows are left unchanged.
      if ((e.Item.ItemType == ListItemType.Item) || (e.Item.ItemType == ListItemType.AlternatingItem)) {
        int HyperLinkCount = 0;
        HyperLink Link = null;
        foreach (TableCell Cell in e.Item.Cells) {
          if (Cell.Controls.Count > 0) {
            Control C = Cell.Controls[0];
            if (C is HyperLink) {
              HyperLinkCount++;
              Link = (HyperLink)C;
              Cell.Attributes["onclick"] = string.Format("location.assign('{0}');", Link.NavigateUrl);
              Cell.Attributes["onmouseover"] = "this.style.cursor='hand';";
            }
          }
        }
        // With exactly one link the whole row navigates to it. With none or several, the row only
        // changes colour.
        if (HyperLinkCount == 1) {
          e.Item.Attributes["onclick"] = string.Format("location.assign('{0}');", Link.NavigateUrl);
          e.Item.Attributes["onmouseover"] = "this.style.cursor='hand';this.style.color='#CC6600';";
        } else {
          e.Item.Attributes["onmouseover"] = "this.style.color='#CC6600';";
        }

        e.Item.Attributes["onmouseout"] = "this.style.color='';";
      }
    }

		/// <summary>
		/// Sums a column, skipping Deleted rows and counting DBNull as 0. For example, 2.5, null
		/// and 4 give 6.5; an empty table gives 0.
		/// </summary>
		public static double CalcTotals(DataTable Tbl, string Fld) {
			double Res = 0;
			object O;
			foreach (DataRow R in Tbl.Rows) {
				if (R.RowState != DataRowState.Deleted) {
					O = R[Fld];
					Res += O.Equals(DBNull.Value) ? 0 : Convert.ToDouble(O);
				}
			}
			return Res;
		}

		/// <summary>
		/// With aWrite true, returns a physical path under the application's Temp folder; otherwise
		/// returns the relative "Temp\name" form.
		/// </summary>
		public static string TempFile(System.Web.UI.Page aPage, string aName, bool aWrite) {
			if(aWrite)
				return aPage.Request.PhysicalApplicationPath + "Temp\\" + aName;
			return "Temp\\" + aName;
		}

		public static DbConnection CheckTrafficDatabase() {
			DbConnection Result = new OdbcConnection(WebConfigurationManager.AppSettings["TrueCafeTrafficDatabase"]);
			try {
				Result.Open();
			} catch {
				// A connection that fails to open is disposed and null is returned.
				Result.Dispose();
				Result = null;
			}
			return Result;
		}

		public static DbConnection CheckLocalDatabase() {
			// Doubled braces print literal braces in Format. The database file is local.mdb in the
			// application root.
			DbConnection Result = new OdbcConnection(string.Format("Driver={{Microsoft Access Driver (*.mdb)}};DBQ={0}", HostingEnvironment.MapPath("~/local.mdb")));
			try {
				Result.Open();
			} catch {
				Result = null;
			}
			return Result;
		}

    public static string MapCultInfoToLocalLang(CultureInfo CultInfo) {
      // Returns the three-letter ISO code, such as "eng" for English.
      return CultInfo.ThreeLetterISOLanguageName;
    }

  }
}
