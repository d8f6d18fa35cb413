/*
 * Base for report pages that drives a data object through the page life cycle. OnInit requires
 * login and refresh by default. OnPreLoad enforces page access. OnLoad opens a new ODBC connection
 * and stores the local database, UI culture and language in the session. It also applies the
 * stored currency symbol and hands the connection to the data object. OnLoadComplete either
 * redirects to the login page or runs Refresh, then closes the connection. Refresh binds
 * parameters through the chain of master pages and, if IsRefresh is still set, reloads the data
 * and binds it.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using System.Data.Common;
using System.Data.Odbc;
using System.DirectoryServices.Protocols;
using System.Resources;
using System.Configuration;

namespace WebReports2
{
	public class PageDataUI : System.Web.UI.Page
	{
		protected DBase _PageData;

		public bool IsDatePeriod = true;
		protected bool IsDemandLogin;
		protected bool IsUserAccess;
		/// <summary>
		/// Refresh sets this to true; a master page's BindParams can clear it to skip reloading and
		/// data binding.
		/// </summary>
		public bool IsRefresh;

		public DBase PageData
		{
			get
			{
				return _PageData;
			}
		}

		protected override void OnInit(EventArgs e)
		{
			base.OnInit(e);
			
			IsDemandLogin = true;
			IsUserAccess = false;
			IsRefresh = true;
		}

		protected virtual String GetAccessID()
		{
			return null;
		}
		
		protected override void OnPreLoad(EventArgs e)
		{
			Object obj = Session["LoginInfo"];
			// Access is granted when access checks are off, when the login info lists this page's
			// access ID, or when the request carries the mail-report access GUID. The GUID case
			// lets scheduled mailing fetch pages without a login.
			if ( !IsUserAccess
			||
			((obj != null) && (((WebReports2.LoginInfo)obj).AllowedPages.Contains(GetAccessID()))) 
            ||
            (Request["AccessGuid"] == WebReports2.CMailReports.AccessGuid.ToString())
			)
			{
                base.OnPreLoad(e);
			}
			else
			{
                // Passing true ends the request, so the rest of the life cycle does not run.
                Response.Redirect("PAccessDenied.aspx", true);
			}
		}

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);

			// A CultureInfo created from an LCID is writable, unlike some cultures already on the
			// thread, so the currency symbol can be changed below.
			System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo(System.Threading.Thread.CurrentThread.CurrentCulture.LCID);

			if (_PageData != null)
			{
				System.Data.Common.DbConnection Conn = null;

				if (Conn == null)
				{
					Conn = new OdbcConnection(System.Web.Configuration.WebConfigurationManager.AppSettings["TrueCafeDatabase"]);
					Conn.Open();

					Session["TrueCafeLocalConnection"] = CAux.CheckLocalDatabase();

					System.Globalization.CultureInfo ci = new System.Globalization.CultureInfo(System.Web.Configuration.WebConfigurationManager.AppSettings["DefaultCultureForUI"]);
					Session["CultureForUI"] = ci;
					Session["LocalLanguage"] = CAux.MapCultInfoToLocalLang(ci);
                    SysOptions SO = new SysOptions((OdbcConnection)Conn);

                    // A stored language option overrides the one mapped from the default UI
                    // culture; when none is stored, "eng" is used.
                    String lLocalLanguage = SO.LoadOption("local_language", "global");
                    lLocalLanguage = (lLocalLanguage == null) ? "eng" : lLocalLanguage;
					if (lLocalLanguage != null) 
					{
						Session["LocalLanguage"] = lLocalLanguage;
					}

                    String val = SO.LoadOption("culture", "currency_sign");
					if ((val != null) && (val!=""))
					{
						// Applied to the thread culture so that "c" formatting, such as the grid
						// footers, shows this sign.
						System.Threading.Thread.CurrentThread.CurrentCulture.NumberFormat.CurrencySymbol = val;
					}
				}

				_PageData.Connection = Conn;
			}
		}

		protected override void OnLoadComplete(EventArgs e)
		{
			base.OnLoadComplete(e);

			Object obj = Session["LoginInfo"];
			try
			{
				// A request carrying the mail-report access GUID skips the login redirect, just as
				// in OnPreLoad.
				if (
	                IsDemandLogin 
	                &&
	                (obj == null) 
	                &&
	                (Request["AccessGuid"] != WebReports2.CMailReports.AccessGuid.ToString())
	                )
				{
					Response.Redirect("Default.aspx", true);
				}
				else
				{
					Refresh();
				}
			}
			finally
			{
				// Also when the redirect ends the request or Refresh throws.
				_PageData.Connection.Close();
			}
		}

		/// <summary>
		/// The recursion binds the outermost master first and then each inner one. For a page
		/// master nested in another master, the outer master's BindParams runs before the inner
		/// one's. Only masters that implement IFlowDataProperties take part.
		/// </summary>
		public void BindParams(System.Web.UI.MasterPage M)
		{
			if (M != null)
			{
				BindParams(M.Master);

				if (M is WebReports2.IFlowDataProperties)
				{
					((WebReports2.IFlowDataProperties)M).BindParams();
				}
			}
		}

		public void BindData(System.Web.UI.MasterPage M)
		{
			if (M != null)
			{
				BindData(M.Master);

				if (M is WebReports2.IFlowDataProperties)
				{
					((WebReports2.IFlowDataProperties)M).BindData();
				}
			}
		}
		public void Refresh()
		{
			IsRefresh = true;
			BindParams(this.Master);

			if (IsRefresh)
			{
				PageData.Refresh();
				BindData(this.Master);
			}
		}

		public String GRT(String aSection, String aRes)
		{
			return GRT(aSection, aRes, "(error)");
		}

		public String GRT(String aSection, String aRes, String aDefault)
		{
			return CAux.GRT(Session["TrueCafeLocalConnection"], Session["LocalLanguage"], aSection, aRes, aDefault);
		}

	}
}
