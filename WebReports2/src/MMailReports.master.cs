/*
 * Settings page for scheduled mail reports. On the first load it fills the form from
 * ConfMailReports keys, and on every request it sets the labels and the client-side preset
 * buttons. The OK button writes every field back as a key. The send-now button saves first, then
 * starts an asynchronous CMailReports run unless one is already running. A flag set by the
 * password box's TextChanged event decides whether the stored password is overwritten. Other
 * buttons clear the last auto-send record or reveal the stored password.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
 
namespace WebReports2
{
  public partial class MMailReports : MasterDataUI
  {
    /// <summary>
    /// This is reset on every request in Page_Load. ASP.NET raises TextChanged after Page_Load and
    /// before the button click handler, so the flag is true during a click only if the password was
    /// edited in this postback.
    /// </summary>
    private bool m_CredentialPasswordTextChanged;
    //
    // Events
    //
    protected void Page_Load(object sender, EventArgs e)
    {
      // miscellaneous
      System.Text.StringBuilder ButtonClickScript = new System.Text.StringBuilder(1024);
      // Each preset button fills the SMTP server, port and SSL fields in the browser, without a
      // postback.
      ButtonClickScript.AppendFormat("document.getElementById('{0}').value = 'smtp.gmail.com';", TextBoxSMTPServerName.ClientID);
      ButtonClickScript.AppendFormat("document.getElementById('{0}').value = '587';", TextBoxSMTPServerPort.ClientID);
      ButtonClickScript.AppendFormat("document.getElementById('{0}').checked = true;", CheckBoxEnableSSL.ClientID);
      GmailPreset.Attributes.Add("onclick", ButtonClickScript.ToString());
      // Setting the length to 0 clears the builder so it can be reused for the second preset
      // script.
      ButtonClickScript.Length = 0;
      ButtonClickScript.AppendFormat("document.getElementById('{0}').value = 'smtp.live.com';", TextBoxSMTPServerName.ClientID);
      ButtonClickScript.AppendFormat("document.getElementById('{0}').value = '25';", TextBoxSMTPServerPort.ClientID);
      ButtonClickScript.AppendFormat("document.getElementById('{0}').checked = true;", CheckBoxEnableSSL.ClientID);
      HotmailPreset.Attributes.Add("onclick", ButtonClickScript.ToString());
      m_CredentialPasswordTextChanged = false;
      // The notice stays visible whenever a run is in progress.
      if (CMailReports.IsRunning)
        divReportIsRUN.Visible = true;
      // Stored values load only on the first request, so edits posted back are not replaced before
      // the click handlers read them.
      if (!IsPostBack)
      {
        LoadConfMailOptions();
        LoadPriorSendTime();
      }
      // Labels are set on every request. Each index must match the item order defined in the page
      // markup.
      ButtonClearAutoSentDate.Text = GRT("main", "clear");
      CheckBoxListReports.Items[0].Text = GRT("reports", "overall");
      CheckBoxListReports.Items[1].Text = GRT("client", "client");
      CheckBoxListReports.Items[2].Text = GRT("tickets", "tickets");
      CheckBoxListReports.Items[3].Text = GRT("reports", "topups");
      CheckBoxListReports.Items[4].Text = GRT("shift", "shifts");
      CheckBoxListReports.Items[5].Text = GRT("REPclient", "visits");
      CheckBoxListReports.Items[6].Text = GRT("client", "service");
      CheckBoxListReports.Items[7].Text = GRT("client", "station");
      CheckBoxListReports.Items[8].Text = GRT("inventory", "inventory");
      CheckBoxListReports.Items[9].Text = GRT("reports", "staff");
      RadioButtonListPeriod.Items[0].Text = GRT("reports", "period_last_month");
      RadioButtonListPeriod.Items[1].Text = GRT("reports", "period_last_week");
      RadioButtonListPeriod.Items[2].Text = GRT("reports", "period_yesterday");
      RadioButtonListFormat.Items[1].Text = GRT("reports", "attachements");
      CheckBoxShowPassword.Text = GRT("global", "show");
      ButtonSetMailOptions.Text = GRT("global", "ok");
      ButtonCancelEditMailOptions.Text = GRT("global", "cancel");
      ButtonSendReports.Text = GRT("reports", "send_now");
      IsExtendedLog.Text = GRT("reports", "extended_log");
    }

    protected void LoadConfMailOptions()
    {
      ConfMailReports Conf = new ConfMailReports(null);
      string Value = Conf.LoadConfKey("reports");
      // Report values are split on spaces, commas, periods and colons, and each matching list item
      // is checked. For example, ",a,c" splits into "", "a" and "c", and the empty part matches no
      // item.
      if (Value != "")
      {
        string[] Reports = Value.Split(new char[] { ' ', ',', '.', ':' });
        foreach (string Report in Reports)
          foreach (ListItem cbItem in CheckBoxListReports.Items)
            if (cbItem.Value == Report)
              cbItem.Selected = true;
      }
      Value = Conf.LoadConfKey("period");
      if (!String.IsNullOrEmpty(Value))
        RadioButtonListPeriod.SelectedIndex = Convert.ToInt32(Value);
      Value = Conf.LoadConfKey("format");
      if (!String.IsNullOrEmpty(Value))
        RadioButtonListFormat.SelectedIndex = Convert.ToInt32(Value);
      Value = Conf.LoadConfKey("sendto");
      if (!String.IsNullOrEmpty(Value))
        TextBoxSendTo.Text = Value;
      Value = Conf.LoadConfKey("smtpservername");
      if (!String.IsNullOrEmpty(Value))
        TextBoxSMTPServerName.Text = Value;
      Value = Conf.LoadConfKey("smtpserverport");
      if (!String.IsNullOrEmpty(Value))
        TextBoxSMTPServerPort.Text = Value;
      Value = Conf.LoadConfKey("credentialuser");
      if (!String.IsNullOrEmpty(Value))
        TextBoxCredentialUser.Text = Value;
      Value = Conf.LoadConfKey("credentialpassword");
      if (!String.IsNullOrEmpty(Value))
        TextBoxCredentialPassword.Text = Value;
      Value = Conf.LoadConfKey("enableSSL");
      // A value that does not convert to bool is ignored and leaves the checkbox as it is.
      if (!String.IsNullOrEmpty(Value))
        try { CheckBoxEnableSSL.Checked = Convert.ToBoolean(Value); }
        catch { }
      Value = Conf.LoadConfKey("sendtime");
      if (!String.IsNullOrEmpty(Value))
        TextBoxSendTime.Text = Value;
      Value = Conf.LoadConfKey("extendedlog");
      // Only the exact strings "true" and "false" change the checkbox.
      if (Value != null)
        switch (Value)
        {
          case "true": IsExtendedLog.Checked = true; break;
          case "false": IsExtendedLog.Checked = false; break;
        }
    }

    /// <summary>
    /// Saves every form field under its own key. Selected reports are joined with a leading comma,
    /// for example ",a,c", which LoadConfMailOptions splits back apart.
    /// </summary>
    protected void ButtonSetMailOptions_Click(object sender, EventArgs e)
    {
      ConfMailReports Conf = new ConfMailReports(null);
      string Reports = "";
      foreach (ListItem cbItem in CheckBoxListReports.Items)
        if (cbItem.Selected)
          Reports += (String.Format(",{0}", cbItem.Value));
      Conf.SaveConfKey("reports", Reports);
      Conf.SaveConfKey("period", RadioButtonListPeriod.SelectedIndex.ToString());
      Conf.SaveConfKey("format", RadioButtonListFormat.SelectedIndex.ToString());
      Conf.SaveConfKey("sendto", TextBoxSendTo.Text);
      Conf.SaveConfKey("smtpservername", TextBoxSMTPServerName.Text);
      Conf.SaveConfKey("smtpserverport", TextBoxSMTPServerPort.Text);
      Conf.SaveConfKey("credentialuser", TextBoxCredentialUser.Text);
      // The password is written only when it was edited in this postback, so leaving the field
      // alone keeps the stored password.
      if (m_CredentialPasswordTextChanged)
        Conf.SaveConfKey("credentialpassword", TextBoxCredentialPassword.Text);
      Conf.SaveConfKey("enableSSL", CheckBoxEnableSSL.Checked.ToString());
      Conf.SaveConfKey("sendtime", TextBoxSendTime.Text);
      // extendedlog is always saved as the literal "true" or "false", which is what the loader's
      // switch expects.
      if (IsExtendedLog.Checked)
        Conf.SaveConfKey("extendedlog", "true");
      else
        Conf.SaveConfKey("extendedlog", "false");
    }

    protected void ButtonSendReports_Click(object sender, EventArgs e)
    {
      // The options are saved first, so a run uses what is currently on screen.
      ButtonSetMailOptions_Click(sender, e);
      // If a run is already active, the user gets an alert and no second run is started.
      if (CMailReports.IsRunning)
      {
        Page.ClientScript.RegisterStartupScript(GetType(), "messageScript", String.Format("alert('{0}');", "The reports have been RUN. See mail log later for result."), true);
        return;
      }
      CMailReports Rep = new CMailReports(null);
      Rep.m_ApplicationPath = Request.ApplicationPath;
      string ServerPort = Request.ServerVariables["SERVER_PORT"];
      if ((ServerPort != null) && (Rep != null))
      {
        Rep.ServerPort = ServerPort;
        // The new instance reads the options just saved before starting the asynchronous run.
        Rep.LoadConfMailOptions(null);
        Rep.SendingContext = "SEND NOW";
        Rep.DoRunReportsAsync();
        // The redirect reloads this settings page and ends the current response.
        Response.Redirect("PMailReports.aspx", true);
      }
    }

    protected void TextBoxCredentialPassword_TextChanged(object sender, EventArgs e)
    {
      m_CredentialPasswordTextChanged = true;
    }

    /// <summary>
    /// Clears both keys, then refreshes the label, which now shows "Never".
    /// </summary>
    protected void ButtonClearAutoSentDate_Click(object sender, EventArgs e)
    {
      ConfMailReports Conf = new ConfMailReports(null);
      Conf.SaveConfKey("priorperiod", "");
      Conf.SaveConfKey("priorsendtime", "");
      LoadPriorSendTime();
    }

    protected void LoadPriorSendTime()
    {
      ConfMailReports Conf = new ConfMailReports(null);
      string Value = Conf.LoadConfKey("priorsendtime");
      if (!String.IsNullOrEmpty(Value))
      {
        try
        {
          // The stored time is parsed with the en-US culture and only its date part is shown. Text
          // that fails to parse shows "Never", just as a missing value does.
          DateTime MDate = Convert.ToDateTime(Value, System.Globalization.CultureInfo.CreateSpecificCulture("en-US"));
          LastAutoSent.InnerText = MDate.Date.ToString();
        }
        catch
        {
          LastAutoSent.InnerText = "Never";
        }
      }
      else
      {
        LastAutoSent.InnerText = "Never";
      }
    }

    /// <summary>
    /// Checking the box shows the stored password in plain text, but only if one is stored.
    /// Unchecking it switches the box back to password mode.
    /// </summary>
    protected void CheckBoxShowPassword_CheckedChanged(object sender, EventArgs e)
    {
      if (CheckBoxShowPassword.Checked)
      {
        ConfMailReports Conf = new ConfMailReports(null);
        string Value = Conf.LoadConfKey("credentialpassword");
        if (!String.IsNullOrEmpty(Value))
        {
          TextBoxCredentialPassword.TextMode = TextBoxMode.SingleLine;
          TextBoxCredentialPassword.Text = Value;
        }
      }
      else
      {
        TextBoxCredentialPassword.TextMode = TextBoxMode.Password;
      }
    }

    /// <summary>
    /// Same reveal as the checkbox path, but there is no way back to password mode here.
    /// </summary>
    protected void ButtonShowPassword_Click(object sender, EventArgs e)
    {
      ConfMailReports Conf = new ConfMailReports(null);
      string Value = Conf.LoadConfKey("credentialpassword");
      if (!String.IsNullOrEmpty(Value))
      {
        TextBoxCredentialPassword.TextMode = TextBoxMode.SingleLine;
        TextBoxCredentialPassword.Text = Value;
      }
    }

    protected void ButtonCancelEditMailOptions_Click(object sender, EventArgs e)
    {
      // Leaves without saving anything.
      Response.Redirect("PMainMenu.aspx", true);
    }
  }
}
