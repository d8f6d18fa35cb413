/*
 * Web service that schedules automatic mailing of reports. StartInternal is the callable entry. It
 * reads the period kind and send time from the mail configuration and works out the start of the
 * current period. It then compares that start with the stored last-sent marker. When a newer
 * period has begun (and, on the period's first day, once the send time has passed), it starts
 * mailing through TimeOfReports and stores the new period start as the marker. An optional
 * extended log records each step. Each service instance creates its own ODBC connection for the
 * configuration and mailing helpers.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Web;
using System.Web.Services;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

using System.Net.Mail;

using System.Security.Permissions;

using System.Data.Odbc;

using System.Web.Services.Protocols;
using System.Web.Configuration;

namespace WebReports2
{
	/// <summary>
	/// Сводное описание для WebServiceReports
	/// </summary>
	[WebService(Namespace = "http://tempuri.org/")]
	[WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
	[System.ComponentModel.ToolboxItem(false)]
	public class WebServiceReports : System.Web.Services.WebService
	{
		/// <summary>
		/// Set by StartInternal from the request; TimeOfReports falls back to the request's port
		/// when this is null.
		/// </summary>
		private String m_ServerPort;
		private OdbcConnection Conn;
        private CMailReportsLog m_Log;

		public WebServiceReports()
		{
			Conn = new OdbcConnection(WebConfigurationManager.AppSettings["TrueCafeDatabase"]);
		}

		/// <summary>
		/// Starts mailing asynchronously and returns true in all cases, so the result does not mean
		/// that mail was sent.
		/// </summary>
		public Boolean TimeOfReports(out String ErrorMessage)
		{
			Boolean Result = true;

			ErrorMessage = "All right!-)";

			String S = m_ServerPort;

			if (S == null) {
				S = Context.Request.ServerVariables["SERVER_PORT"];
			}

			CMailReports R = new CMailReports(null);

			R.m_ApplicationPath = Context.Request.ApplicationPath;

			if((S != null) && (R != null))
			{
				R.ServerPort = S;
				R.LoadConfMailOptions(Conn);
                R.SendingContext = "AUTO SEND";
				R.DoRunReportsAsync();
			}

			return Result;
		}
		/// <summary>
		/// Maps the stored period codes "0", "1" and "2" to lastmonth, lastweek and yesterday;
		/// other values pass through unchanged. Returns false with a message when the period or
		/// send time is empty.
		/// </summary>
		public Boolean GetPeriodInfo(out String aPeriod, out String aSendTime,
			out String aPriorPeriod, out String aPriorSendTime, out String ErrorMessage)
		{
			Boolean Result = true;

			aPeriod = "";
			aSendTime = "";
			aPriorPeriod = "";
			aPriorSendTime = "";

			ConfMailReports Conf = new ConfMailReports(Conn);

			aPeriod = Conf.LoadConfKey("period");

			if (aPeriod == "") {
				ErrorMessage = String.Format("Parameters {0} of sending mail is not defined", "period");
				return false;
			}

			switch (aPeriod)
			{
				case "0": aPeriod = "lastmonth"; break;
				case "1": aPeriod = "lastweek"; break;
				case "2": aPeriod = "yesterday"; break;
			}

			aSendTime = Conf.LoadConfKey("sendtime");

			if (aSendTime == "") {
				ErrorMessage = String.Format("Parameters {0} of sending mail is not defined", "sendtime");
				return false;
			}

			aPriorPeriod = Conf.LoadConfKey("priorperiod");
			aPriorSendTime = Conf.LoadConfKey("priorsendtime");

			ErrorMessage = "All right!-)";

			return Result;
		}
		/// <summary>
		/// Stores the period kind and marker together, so a later change of period kind can be
		/// detected; always returns true.
		/// </summary>
		public Boolean SetPriorSendTime(String aPriorPeriod, String aPriorSendTime, out String ErrorMessage)
		{
			Boolean Result = true;

			ErrorMessage = "All right!-)";

			ConfMailReports Conf = new ConfMailReports(Conn);

			Conf.SaveConfKey("priorperiod", aPriorPeriod);
			Conf.SaveConfKey("priorsendtime", aPriorSendTime);

			return Result;
		}

		[WebMethod]
		public Boolean StartInternal(out String ErrorMessage)
		{
			Boolean Result = true;

			ErrorMessage = "All right!-)";

            m_Log = null;

            ConfMailReports lConfMailReports = new ConfMailReports(Conn);
            String lExtendedLog = lConfMailReports.LoadConfKey("extendedlog");
            // The extended log is enabled only when the key is exactly "true".
            if (!String.IsNullOrEmpty(lExtendedLog) && (lExtendedLog=="true"))
            { 
                m_Log = new CMailReportsLog(); 
                m_Log.MarkEvent();
                m_Log.LogAction("Sending reports (schedule)...");
            }
            // While a mailing is running, a second call returns false without starting another.
            if (CMailReports.IsRunning)
			{
				ErrorMessage = "Mailing is running";
                if (m_Log != null) m_Log.LogNow(ErrorMessage);
				return false;
			}

			try
			{
				String OldPriorPeriod;
				String OldPriorSendTime;

				// en-US is used both to parse and to write the marker, so the stored text reads
				// back the same whatever the server culture.
				System.Globalization.CultureInfo CultInfo = System.Globalization.CultureInfo.CreateSpecificCulture("en-US");

				m_ServerPort = Context.Request.ServerVariables["SERVER_PORT"];

				String Period, SendTime, PeriodErrorMessage;

				if (!GetPeriodInfo(out Period, out SendTime, out OldPriorPeriod, out OldPriorSendTime, out PeriodErrorMessage))
				{
					ErrorMessage = PeriodErrorMessage;
					if (m_Log != null) m_Log.LogNow(ErrorMessage);
					return false;
				}

                if (m_Log!=null) m_Log.LogNow(String.Format("P:{0} T:{1} PP:{2} PST{3} E:{4}", Period, SendTime, OldPriorPeriod, OldPriorSendTime, PeriodErrorMessage));

				DateTime dtOldPriorTime;
				// A missing or unparsable marker becomes MinValue, so any period start counts as
				// newer and mailing runs.
				if (String.IsNullOrEmpty(OldPriorSendTime))
				{
					dtOldPriorTime = DateTime.MinValue;
				}
				else
				{
					try
					{
						dtOldPriorTime = Convert.ToDateTime(OldPriorSendTime, CultInfo);
					}
					catch
					{
						dtOldPriorTime = DateTime.MinValue;
					}
				}

				// For "yesterday" the period start is today.
				DateTime dtNewPriorTime = DateTime.Today;

				switch (Period)
				{
					case "lastweek":
						// Steps back to this week's Monday: on a Wednesday, DayOfWeek 3 gives
						// (3+6)%7 = 2 days back; on a Sunday, 0 gives 6 days back.
						dtNewPriorTime = dtNewPriorTime.AddDays(-((Convert.ToInt32(dtNewPriorTime.DayOfWeek) + 6) % 7));
						break;
					case "lastmonth":
						dtNewPriorTime = new DateTime(dtNewPriorTime.Year, dtNewPriorTime.Month, 1);
						break;
				}

                if (m_Log != null) m_Log.LogNow(String.Format("OldPriorTime:{0} NewPriorTime:{1}", dtOldPriorTime, dtNewPriorTime));

				// Mailing is due when the period kind changed or the current period start is later
				// than the last marker.
				if (
					(Period != OldPriorPeriod)
					||
					(DateTime.Compare(dtNewPriorTime, dtOldPriorTime) > 0)
					)
				{
					// Only on the period's first day (every day for yesterday, Mondays for
					// lastweek, day 1 for lastmonth) does it wait for the send time. On later days
					// a due mailing runs at once, because the first-day window has passed.
					if ( 
						(Period == "yesterday")
						||
						(
						(Period == "lastweek") 
						    && 
						    (DateTime.Today.DayOfWeek == DayOfWeek.Monday)
						) 
						||
						(
						(Period == "lastmonth") 
						    && 
						    (DateTime.Today.Day == 1)
						)
					)
					{
						// SendTime is parsed with the thread's current culture, not en-US.
						if (DateTime.Now.TimeOfDay < Convert.ToDateTime(SendTime).TimeOfDay)
						{
                            if (m_Log != null) m_Log.LogNow("Now still early %)");
							// Returns without moving the marker, so a later call in the same day
							// can send once the time has come.
							return Result;
						}
					}

                    if (m_Log != null) m_Log.LogNow("call TimeOfReports ...");

					if (TimeOfReports(out ErrorMessage))
					{
                        if (m_Log != null) m_Log.LogNow("return from TimeOfReports");

						// The marker is the period start, not the moment of sending, so further
						// calls within the same period find nothing newer and do not send again.
						OldPriorSendTime = dtNewPriorTime.ToString(CultInfo);
						SetPriorSendTime(Period, OldPriorSendTime, out ErrorMessage);

                        if (m_Log != null) m_Log.LogNow(String.Format("set auto-sent date {0} success", OldPriorSendTime));
					}
				}
			}
			catch (Exception E) 
            {
                // With logging on, the exception is logged and the method still returns true;
                // without logging, it is rethrown to the caller.
                if (m_Log != null) m_Log.LogException(E); else throw;
            }

			return Result;
		}

		[WebMethod]
		public string HelloWorld() {
			return "Hello World";
		}
    }
}
