/*
 * Login master. On load it focuses the login box and, on the first request, selects the stored
 * interface language. BindParams passes the entered credentials to DLogin.DoLogin. BindData then
 * either stores a LoginInfo holding the allowed pages in the session and redirects to the main
 * menu, or shows the failure message. Changing the language saves the choice to the session and to
 * the stored options.
 */
using System;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Data.Odbc;
using System.Data.Common;
using System.Net.Mail;
using ICSharpCode.SharpZipLib.Zip;

namespace WebReports2
{
    public class MLogin : MasterDataUI, IFlowDataProperties
    {
        protected HtmlGenericControl loginFailed;
        protected TextBox login;
        protected TextBox password;
        protected DropDownList ddlLanguage;
        protected Button ok;
        protected ContentPlaceHolder BodyPlaceHolder;

        /// <summary>
        /// Set only by the OK button's click handler; unless it is true, BindData clears LoginInfo
        /// from the session instead of acting on the login result.
        /// </summary>
        private bool IsClickLogin;

        public DLogin PageData
        {
            get { return (DLogin)((PageDataUI)Page).PageData; }
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            StringBuilder SB = new StringBuilder(1024);
            SB.AppendFormat("document.getElementById('{0}').focus();", login.ClientID);
            Page.ClientScript.RegisterStartupScript(GetType(), "focus_to_login", SB.ToString(), true);

            if (!IsPostBack)
            {
                SysOptions SO = new SysOptions((OdbcConnection)PageData.Connection);
                String local_language = SO.LoadOption("local_language", "global");
                // A missing option falls back to "eng"; the value is then kept in the session and
                // selected in the drop-down.
                local_language = local_language == null ? "eng" : local_language;

                if (local_language != null)
                {
                    Session["LocalLanguage"] = local_language;
                    ddlLanguage.SelectedValue = local_language;
                }
            }
        }
        

        public void BindParams()
        {
            PageData.DoLogin(login.Text, password.Text);
        }

        public void BindData()
        {
            ok.Text = GRT("CLIENTmain", "enter");
            if (IsPostBack && IsClickLogin)
            {
                if (PageData.IsLogin)
                {
                    LoginInfo instance = new LoginInfo();
                    instance.AllowedPages = PageData.AllowedPages;
                    Session["LoginInfo"] = instance;
                    Session["ConnectionTraffic"] = CAux.CheckTrafficDatabase();
                    // With endResponse set to true, the redirect ends the response, so nothing
                    // after it runs for this request.
                    Response.Redirect("PMainMenu.aspx", true);
                }
                else
                {
                    loginFailed.Visible = true;
                }
            }
            else
            {
                // Any request that is not a login click removes the stored login from the session.
                Session["LoginInfo"] = null;
            }
        }

        protected void ddlLanguage_SelectedIndexChanged(object sender, EventArgs e)
        {
            Session["LocalLanguage"] = ddlLanguage.SelectedValue;
            SysOptions SO = new SysOptions((OdbcConnection)PageData.Connection);
            // Saves the choice as the global local_language option, which the first-request branch
            // in Page_Load reads back.
            SO.SaveOption("local_language", "global", ddlLanguage.SelectedValue);
        }

        protected void ok_Click(object sender, EventArgs e)
        {
            IsClickLogin = true;
        }
    }
}
