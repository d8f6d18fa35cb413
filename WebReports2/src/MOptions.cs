/*
 * Options master page. On the first request it fills the local-host-only checkbox from an
 * application-state flag, and the currency sign and printer color profile from stored system
 * options. On every request it sets the localized captions. OK writes the checkbox back to
 * application state as "TRUE" or "FALSE" and saves the currency sign and the selected profile
 * index through SysOptions on the page data's connection. Cancel returns to the main menu.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.Design;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.Common;
using System.Data.Odbc;
using System.Web.Configuration;

namespace WebReports2
{
    public class MOptions : MasterDataUI
    {
        protected System.Web.UI.WebControls.CheckBox CheckBoxEnableLocalHostAccessOnly;
        protected System.Web.UI.WebControls.Label lblCurrencySign;
        protected System.Web.UI.WebControls.TextBox editCurrencySign;
        protected System.Web.UI.WebControls.RadioButtonList RadioButtonListPrinterProfile;
        protected System.Web.UI.WebControls.Button ButtonSetOptions;
        protected System.Web.UI.WebControls.Button ButtonCancelOptions;
        protected System.Web.UI.WebControls.ContentPlaceHolder BodyPlaceHolder;

        protected void Page_Load(object sender, EventArgs e)
        {
            // Values load only on the first request, so a postback keeps what the user entered
            // instead of overwriting it with stored values.
            if (!IsPostBack)
            {
                String S = (String)Application["LocalAccessOnly"];
                // ToUpper makes the stored flag match case-insensitively; any value other than
                // "TRUE" unchecks the box.
                CheckBoxEnableLocalHostAccessOnly.Checked = (S.ToUpper() == "TRUE");

                WebReports2.SysOptions SO = new WebReports2.SysOptions((System.Data.Odbc.OdbcConnection)((this.Page as WebReports2.PageDataUI).PageData.Connection));
                S = SO.LoadOption("culture", "currency_sign");
                // A missing or empty stored sign leaves the text box at its markup default.
                if ((S != null)&&(S!="")) {
				    editCurrencySign.Text = S;
                }
                S = SO.LoadOption("printer", "colorprofile");
                if ((S != null) && (S != ""))
                {
                    // The profile is stored as the radio list index: 0 color, 1 grayscale, 2
                    // black-and-white, matching the captions set below.
                    RadioButtonListPrinterProfile.SelectedIndex = Convert.ToInt32(S);
                }
            }

            CheckBoxEnableLocalHostAccessOnly.Text = GRT("reports", "local_host_access_only");
            lblCurrencySign.Text = GRT("global", "currency");
            RadioButtonListPrinterProfile.Items[0].Text = GRT("reports", "print_color_color");
            RadioButtonListPrinterProfile.Items[1].Text = GRT("reports", "print_color_grayscale");
            RadioButtonListPrinterProfile.Items[2].Text = GRT("reports", "print_color_blackwhite");

            ButtonSetOptions.Text = GRT("global", "ok");
            ButtonCancelOptions.Text = GRT("global", "cancel");
        }

        protected void ButtonSetOptions_Click(object sender, EventArgs e)
        {
            // Application state is shared by all sessions, so this setting applies to every user
            // of the application.
            Application["LocalAccessOnly"] = (CheckBoxEnableLocalHostAccessOnly.Checked ? "TRUE" : "FALSE");

            WebReports2.SysOptions SO = new WebReports2.SysOptions((System.Data.Odbc.OdbcConnection)((this.Page as WebReports2.PageDataUI).PageData.Connection));
            SO.SaveOption("culture", "currency_sign", editCurrencySign.Text);
            // SelectedIndex is -1 when no option is selected, and that value is stored as "-1".
            SO.SaveOption("printer", "colorprofile", RadioButtonListPrinterProfile.SelectedIndex.ToString());
        }

        protected void ButtonCancelOptions_Click(object sender, EventArgs e)
        {
            // Passing true ends the current response after the redirect.
            Response.Redirect("PMainMenu.aspx", true);
        }
    }
}
