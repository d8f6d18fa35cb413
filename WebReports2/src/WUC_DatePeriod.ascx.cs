/*
 * User control for choosing the report period, either as a predefined span from a drop-down or as
 * custom from/to dates. Page_Load first wires browser scripts that switch which inputs are
 * enabled, then restores the choice. On a postback it saves the posted choice in Session; on a
 * first request it takes the choice from the span, datefrom and dateinto query values, or failing
 * that from Session. Finally the date boxes and enabled states are brought in line with the radio
 * buttons, and the Session keys DateSpan, DateFrom and DateInto carry the choice to later
 * requests.
 */
using System;
using System.Data;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

namespace WebReports2
{
	/// <summary>
    /// Summary description for WUC_DatePeriod.
	/// </summary>
	public class WUC_DatePeriod : UserControlUI
	{
		#region Designer generated code

        protected System.Web.UI.WebControls.DropDownList Spans;
        protected System.Web.UI.WebControls.TextBox DateFrom;
        protected System.Web.UI.WebControls.TextBox DateInto;
        protected System.Web.UI.WebControls.Button DateRefresh;
        protected System.Web.UI.WebControls.RadioButton SpanPredef;
        protected System.Web.UI.WebControls.RadioButton SpanCustom;
		#endregion

        /// <summary>
        /// Set to true on every Page_Init.
        /// </summary>
        private bool _IsRefresh;

        #region Properties

        public DropDownList SpansList
        {
            get { return Spans; }
        }

        public RadioButton SpanCustomCheck
        {
            get { return SpanCustom; }
        }

        public TextBox DateFromBox
        {
            get { return DateFrom; }
        }

        public TextBox DateIntoBox
        {
            get { return DateInto; }
        }

        public bool IsRefresh
        {
            get { return _IsRefresh; }
            set { _IsRefresh = value; }
        }
        #endregion


        protected void Page_Init(object sender, System.EventArgs e)
        {
            IsRefresh = true;
        }

		protected void Page_Load(object sender, System.EventArgs e)
		{
            // Put user code to initialize the page here

            DateRefresh.Text = GRT("visit", "refresh");

            System.Text.StringBuilder jscript = new System.Text.StringBuilder(1024);

            // Clicking the predefined radio enables the drop-down and disables both date boxes in
            // the browser. The custom radio below does the reverse, matching the server-side
            // settings at the end of Page_Load.
            jscript.AppendFormat("document.getElementById('{0}').disabled = false;", Spans.ClientID);
            jscript.AppendFormat("document.getElementById('{0}').disabled = true;", DateFrom.ClientID);
            jscript.AppendFormat("document.getElementById('{0}').disabled = true;", DateInto.ClientID);
            SpanPredef.Attributes.Add("onclick", jscript.ToString());

            // Setting Length to 0 empties the builder so it can be reused for the second script.
            jscript.Length = 0; // Clear

            jscript.AppendFormat("document.getElementById('{0}').disabled = true;", Spans.ClientID);
            jscript.AppendFormat("document.getElementById('{0}').disabled = false;", DateFrom.ClientID);
            jscript.AppendFormat("document.getElementById('{0}').disabled = false;", DateInto.ClientID);
            SpanCustom.Attributes.Add("onclick", jscript.ToString());

            // Clicking either date box opens the date picker with 'ymd' formatting for that box.
            DateFrom.Attributes.Add("onclick", String.Format("displayDatePicker('{0}', false, 'ymd', '');", DateFrom.ClientID));
            DateInto.Attributes.Add("onclick", String.Format("displayDatePicker('{0}', false, 'ymd', '');", DateInto.ClientID));

            // The drop-down markup must hold at least nine items; the last three take the period8,
            // period9 and period7 texts, in that order.
            Spans.Items[0].Text = GRT("shift_report", "period1");
            Spans.Items[1].Text = GRT("shift_report", "period2");
            Spans.Items[2].Text = GRT("shift_report", "period3");
            Spans.Items[3].Text = GRT("shift_report", "period4");
            Spans.Items[4].Text = GRT("shift_report", "period5");
            Spans.Items[5].Text = GRT("shift_report", "period6");
            Spans.Items[6].Text = GRT("shift_report", "period8");
            Spans.Items[7].Text = GRT("shift_report", "period9");
            Spans.Items[8].Text = GRT("shift_report", "period7");

            // Starts from the drop-down's current value; on a first request this is replaced below
            // when a span is found in the query string or in Session.
            DateSpan dspan = new DateSpan(Spans.SelectedValue);
            dspan.Page = this.Page;

            if (this.IsPostBack)
            {
                // Saving the posted choice lets a later non-postback request that has no span
                // parameter restore it.
                if (SpanCustom.Checked)
                    Session["DateSpan"] = "custom";
                else
                    Session["DateSpan"] = Spans.SelectedValue;
                
                Session["DateFrom"] = DateFrom.Text;
                Session["DateInto"] = DateInto.Text;
            }
            else
            {
                string selSpan = Request["span"];
                string selDateFrom = Request["datefrom"];
                string selDateInto = Request["dateinto"];

                // Without a span parameter, all three values come from Session, even when datefrom
                // or dateinto were given in the query string.
                if (selSpan == null)
                {
                    selSpan = (string)Session["DateSpan"];
                    selDateFrom = (string)Session["DateFrom"];
                    selDateInto = (string)Session["DateInto"];
                }


                // With nothing in the query string or Session, the drop-down's default selection
                // stands.
                if (selSpan != null)
                {
                    dspan = new DateSpan(selSpan);
                    dspan.Page = this.Page;

                    if (dspan.SpanKeyword == "custom")
                    {
                        SpanCustom.Checked = true;
                        
                        // Custom dates are taken only when both are present; otherwise the span's
                        // own SQL dates fill the boxes.
                        if ((selDateFrom != null) && (selDateInto != null))
                        {
                            DateFrom.Text = selDateFrom;
                            DateInto.Text = selDateInto;
                        }
                        else
                        {
                            DateFrom.Text = dspan.DateFromSQL;
                            DateInto.Text = dspan.DateIntoSQL;
                        }
                    }
                    else
                    {
                        SpanPredef.Checked = true;
                        Spans.SelectedValue = dspan.SpanKeyword;

                        // The "alltime" span leaves both boxes blank.
                        DateFrom.Text = (dspan.SpanKeyword == "alltime") ? "" : dspan.DateFromSQL;
                        DateInto.Text = (dspan.SpanKeyword == "alltime") ? "" : dspan.DateIntoSQL;
                    }
                }
            }

            // With a predefined span, the boxes always show that span's dates, so on postback they
            // follow the newly chosen drop-down value; for example, switching to "alltime" blanks
            // them.
            if (!SpanCustom.Checked)
            {
                DateFrom.Text = (dspan.SpanKeyword == "alltime") ? "" : dspan.DateFromSQL;
                DateInto.Text = (dspan.SpanKeyword == "alltime") ? "" : dspan.DateIntoSQL;
            }

            // The server-side enabled states mirror the browser scripts, so the rendered page
            // matches whichever radio is checked.
            if (SpanCustom.Checked)
            {
                Spans.Enabled = false;
                DateFrom.Enabled = true;
                DateInto.Enabled = true;
            }
                else
            {
                Spans.Enabled = true;
                DateFrom.Enabled = false;
                DateInto.Enabled = false;
            }
		}

        public void Refresh(DataTable Tbl)
        {
        }

        /// <summary>
        /// The button's postback does all the work: Page_Load, which runs before click handlers,
        /// has already saved the selection to Session.
        /// </summary>
        protected void DateRefresh_Click(object sender, EventArgs e)
        {
        }
	}
}
