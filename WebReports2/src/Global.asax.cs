/*
 * Handles application events. At startup the LocalAccessOnly app setting is copied into
 * application state. During each request's authentication step, remote callers are then rejected
 * with HTTP 403 when that value is "true". The remaining handlers are empty.
 */
using System;
using System.Configuration;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

namespace WebReports2
{
	/// <summary>
	/// Summary description for Global.
	/// </summary>
	public class Global : System.Web.HttpApplication
	{

        /// <summary>
        /// A request counts as local when the server address it reached equals the client's
        /// address, for example when both are 127.0.0.1.
        /// </summary>
        public static bool IsLocalRequest(System.Web.HttpRequest request)
        {
            return (request.ServerVariables["LOCAL_ADDR"] == request.ServerVariables["REMOTE_ADDR"]);
        }

		protected void Application_Start(Object sender, EventArgs e)
		{
            // Keeping the value in application state lets each request read it without going back
            // to configuration.
            Application["LocalAccessOnly"] = System.Web.Configuration.WebConfigurationManager.AppSettings["LocalAccessOnly"];
		}
 
		protected void Session_Start(Object sender, EventArgs e)
		{

		}

		protected void Application_BeginRequest(Object sender, EventArgs e)
		{
        }

        protected void Application_AuthenticateRequest(Object sender, EventArgs e)
        {
            HttpApplication app = sender as HttpApplication;

            string localAccessOnly = (string)app.Application["LocalAccessOnly"];

            // The comparison ignores case, so "True" and "TRUE" both turn the check on.
            if ((localAccessOnly.ToUpper() == "TRUE") && !IsLocalRequest(app.Context.Request))
                throw new HttpException(403, "Remote access is prohibited");
        }

		protected void Application_Error(Object sender, EventArgs e)
		{

		}

		protected void Session_End(Object sender, EventArgs e)
		{

		}

		protected void Application_End(Object sender, EventArgs e)
		{

		}
	}
}
