/*
 * Common master page for the report pages. On load it switches to a bare "solid" view when
 * pageview=solid is requested, and it picks the print stylesheet from the stored printer colour
 * profile. Before render it hides the menu for anonymous users and on the main menu page, and it
 * greys out the menu links that the logged-in user's AllowedPages string does not name. BindData
 * sets the browser title and the club name from the hosting page's data object.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data;
using System.IO;

namespace WebReports2
{
    public class MBase : MasterDataUI, IFlowDataProperties
    {
        protected HtmlLink StyleUI;
        protected HtmlLink StyleSolid;
        protected HtmlLink StyleForPrintColor;
        protected HtmlLink StyleForPrintGrayscale;
        protected HtmlLink StyleForPrintBlackAndWhite;
        protected HtmlGenericControl StyleSolidPageView;
        protected ContentPlaceHolder HeadPlaceHolder;
        protected HtmlForm bodyform;
        protected ScriptManager ScriptManagerWebReports;
        protected Panel TalvaFenPageHeader;
        protected HtmlTableCell imgLogo;
        protected HtmlGenericControl clubName;
        protected HtmlGenericControl printpage;
        protected HtmlGenericControl MainMenu;
        protected HtmlAnchor MenuToday;
        protected HtmlAnchor MenuOverall;
        protected HtmlAnchor MenuCustomers;
        protected HtmlAnchor MenuTickets;
        protected HtmlAnchor MenuTopUps;
        protected HtmlAnchor MenuShifts;
        protected HtmlAnchor MenuSessions;
        protected HtmlAnchor MenuServices;
        protected HtmlAnchor MenuTerminals;
        protected HtmlAnchor MenuInventory;
        protected HtmlAnchor MenuMail;
        protected HtmlAnchor MenuStaff;
        protected HtmlAnchor MenuPayload;
        protected HtmlAnchor TrafficDbInfo;
        protected HtmlAnchor MenuRegisterLog;
        protected HtmlAnchor MenuOptions;
        protected HtmlAnchor MenuAccess;
        protected ContentPlaceHolder BodyPlaceHolder;
        protected Panel TalvaFenPageFooter;

        /// <summary>
        /// Casts the hosting page to PageDataUI, so this master works only on pages derived from
        /// it.
        /// </summary>
        public DBase PageData
        {
            get { return ((PageDataUI)Page).PageData; }
        }

        protected void Page_Init(object sender, EventArgs e)
        {

        }


        protected void Page_Load(object sender, EventArgs e)
        {
            StreamReader SR;
            String Content;
            String pageview = Request["pageview"];
            // In solid view the menu, the normal stylesheets, the logo and the print link are
            // hidden, and the solid stylesheet's text is written inline into the page instead of
            // being linked.
            if ((pageview != null) && (pageview == "solid"))
            {
                MainMenu.Visible = false;
                StyleUI.Visible = false;
                StyleSolid.Visible = false;
                imgLogo.Visible = false;
                printpage.Visible = false;
                SR = new StreamReader(MapPath("~/WebReports2Solid.css"));
                Content = SR.ReadToEnd();
                SR.Close();
                StyleSolidPageView.Visible = true;
                StyleSolidPageView.InnerText = Content;
            }
            // The option is read through the page data's connection, which must be an ODBC
            // connection for the cast to succeed.
            SysOptions SO = new SysOptions((System.Data.Odbc.OdbcConnection)((PageDataUI)Page).PageData.Connection);
            String printer_colorprofile = SO.LoadOption("printer", "colorprofile");
            // Option "0" selects colour, "1" grayscale and "2" black and white; any other value,
            // null included, falls back to grayscale.
            switch (printer_colorprofile)
            {
                case "0":
                    StyleForPrintColor.Visible = true;
                    break;
                case "1":
                    StyleForPrintGrayscale.Visible = true;
                    break;
                case "2":
                    StyleForPrintBlackAndWhite.Visible = true;
                    break;
                default:
                    StyleForPrintGrayscale.Visible = true;
                    break;
            }
        }


        //Метод ставит доступ к страницам в соответсвии с сессией
        protected void Page_PreRender(object sender, EventArgs e)
        {

            // The menu and the print link are hidden when no one is logged in and on the main menu
            // page itself.
            if ((Session["LoginInfo"] == null) || (Page is PMainMenu))
            {
                MainMenu.Visible = false;
                printpage.Visible = false;
            }

            // The traffic log link is shown only when the login stored a non-null
            // ConnectionTraffic value in the session.
            if (Session["ConnectionTraffic"] == null)
            {
                TrafficDbInfo.Visible = false;
            }

            object obj = Session["LoginInfo"];
            if (obj != null)
            {
                LoginInfo loginInfo = (LoginInfo)obj;
                // Each check below is a plain substring test on AllowedPages; a link whose page
                // name is absent stays visible but is disabled through DisableMenu.
                String allowedPages = loginInfo.AllowedPages;
                if (!allowedPages.Contains("Today"))
                {
                    DisableMenu(MenuToday);
                }
                if (!allowedPages.Contains("Overall"))
                {
                    DisableMenu(MenuOverall);
                }
                if (!allowedPages.Contains("Customers"))
                {
                    DisableMenu(MenuCustomers);
                }
                if (!allowedPages.Contains("Tickets"))
                {
                    DisableMenu(MenuTickets);
                }
                if (!allowedPages.Contains("TopUps"))
                {
                    DisableMenu(MenuTopUps);
                }
                if (!allowedPages.Contains("Shifts"))
                {
                    DisableMenu(MenuShifts);
                }
                if (!allowedPages.Contains("Sessions"))
                {
                    DisableMenu(MenuSessions);
                }
                if (!allowedPages.Contains("Services"))
                {
                    DisableMenu(MenuServices);
                }
                if (!allowedPages.Contains("Terminals"))
                {
                    DisableMenu(MenuTerminals);
                }
                if (!allowedPages.Contains("Inventory"))
                {
                    DisableMenu(MenuInventory);
                }
                if (!allowedPages.Contains("Staff"))
                {
                    DisableMenu(MenuStaff);
                }
                if (!allowedPages.Contains("Payload"))
                {
                    DisableMenu(MenuPayload);
                }
                if (!allowedPages.Contains("RegisterLog"))
                {
                    DisableMenu(MenuRegisterLog);
                }
                // The traffic link is governed by the "UrlLog" entry, not by a name matching the
                // link itself.
                if (!allowedPages.Contains("UrlLog"))
                {
                    DisableMenu(TrafficDbInfo);
                }
                if (!allowedPages.Contains("Mail"))
                {
                    DisableMenu(MenuMail);
                }
                if (!allowedPages.Contains("Options"))
                {
                    DisableMenu(MenuOptions);
                }
                if (!allowedPages.Contains("Access"))
                {
                    DisableMenu(MenuAccess);
                }
            }
        }

        /// <summary>
        /// Empties the link's href and colours its text silver; the anchor stays on the page.
        /// </summary>
        public static void DisableMenu(HtmlAnchor menu)
        {
            menu.HRef = "";
            menu.Style["color"] = "silver";
        }

        public void BindParams()
        {
        }

        /// <summary>
        /// Needs the page's data object to provide ReportName and ClubName; BindParams above is
        /// empty because this master reads no input.
        /// </summary>
        public void BindData()
        {
            Page.Title = String.Format("TalvaFen. {0}", PageData.ReportName);
            clubName.InnerText = PageData.ClubName;
        }
    }
}
