/*
 * Menu master page that, just before rendering, hides the traffic link when no traffic connection
 * is in the session and disables each menu entry whose access name is missing from the logged-in
 * user's AllowedPages. With no LoginInfo in the session all entries stay enabled.
 */
namespace WebReports2
{
  using System;
  using System.Web.UI;
  using System.Web.UI.HtmlControls;

  public class MMainMenu: MasterDataUI
  {
    protected System.Web.UI.HtmlControls.HtmlAnchor MenuToday;
    protected System.Web.UI.HtmlControls.HtmlAnchor MenuCustomers;
    protected System.Web.UI.HtmlControls.HtmlAnchor MenuOverall;
    protected System.Web.UI.HtmlControls.HtmlAnchor MenuTickets;
    protected System.Web.UI.HtmlControls.HtmlAnchor MenuMail;
    protected System.Web.UI.HtmlControls.HtmlAnchor MenuTopUps;
    protected System.Web.UI.HtmlControls.HtmlAnchor MenuOptions;
    protected System.Web.UI.HtmlControls.HtmlAnchor MenuSessions;
    protected System.Web.UI.HtmlControls.HtmlAnchor MenuAccess;
    protected System.Web.UI.HtmlControls.HtmlAnchor MenuServices;
    protected System.Web.UI.HtmlControls.HtmlAnchor MenuTerminals;
    protected System.Web.UI.HtmlControls.HtmlAnchor MenuShifts;
    protected System.Web.UI.HtmlControls.HtmlAnchor MenuInventory;
    protected System.Web.UI.HtmlControls.HtmlAnchor MenuStaff;
    protected System.Web.UI.HtmlControls.HtmlAnchor MenuPayload;
    protected System.Web.UI.HtmlControls.HtmlAnchor TrafficDbInfo;
    protected System.Web.UI.HtmlControls.HtmlAnchor MenuRegisterLog;
    protected System.Web.UI.WebControls.ContentPlaceHolder BodyPlaceHolder;

    protected void Page_Load(object sender, System.EventArgs e)
    {
    }

    /// <summary>
    /// Runs late in the page cycle, after the Load events, so it sees session values set while the
    /// page was loading.
    /// </summary>
    protected void Page_PreRender(object sender, EventArgs e)
    {
      // MURLlog stores null here when the traffic database cannot be opened, which also hides the
      // link.
      if (Session["ConnectionTraffic"] == null) TrafficDbInfo.Visible = false;
      object oLoginInfo = Session["LoginInfo"];
      if (oLoginInfo != null) {
        // Each test is a case-sensitive substring search, so separators and order in AllowedPages
        // do not matter; "Today,Tickets" keeps those two entries and disables the rest.
        string AllowedPages = ((LoginInfo)oLoginInfo).AllowedPages;
        if (!AllowedPages.Contains("Today")) MBase.DisableMenu(MenuToday);
        if (!AllowedPages.Contains("Overall")) MBase.DisableMenu(MenuOverall);
        if (!AllowedPages.Contains("Customers")) MBase.DisableMenu(MenuCustomers);
        if (!AllowedPages.Contains("Tickets")) MBase.DisableMenu(MenuTickets);
        if (!AllowedPages.Contains("TopUps")) MBase.DisableMenu(MenuTopUps);
        if (!AllowedPages.Contains("Shifts")) MBase.DisableMenu(MenuShifts);
        if (!AllowedPages.Contains("Sessions")) MBase.DisableMenu(MenuSessions);
        if (!AllowedPages.Contains("Services")) MBase.DisableMenu(MenuServices);
        if (!AllowedPages.Contains("Terminals")) MBase.DisableMenu(MenuTerminals);
        if (!AllowedPages.Contains("Inventory")) MBase.DisableMenu(MenuInventory);
        if (!AllowedPages.Contains("Staff")) MBase.DisableMenu(MenuStaff);
        if (!AllowedPages.Contains("Payload")) MBase.DisableMenu(MenuPayload);
        if (!AllowedPages.Contains("RegisterLog")) MBase.DisableMenu(MenuRegisterLog);
        // The traffic link is governed by the access name "UrlLog".
        if (!AllowedPages.Contains("UrlLog")) MBase.DisableMenu(TrafficDbInfo);
        if (!AllowedPages.Contains("Mail")) MBase.DisableMenu(MenuMail);
        if (!AllowedPages.Contains("Options")) MBase.DisableMenu(MenuOptions);
        if (!AllowedPages.Contains("Access")) MBase.DisableMenu(MenuAccess);
      }
    }
  }
}
