/*
 * Represents a reporting period as an inclusive pair of dates chosen by a keyword, and formats it
 * for SQL text and for translated UI labels. Setting SpanKeyword recomputes both dates, either
 * from today's date or from a numeric year, month or day key, and issues a new SpanGuid. DateFrom
 * and DateInto can be set directly only in custom mode. SubSpans splits the period into keys in
 * that same numeric format, so each key can be fed back into SpanKeyword to make a narrower span.
 */
using System;
using System.Data.Odbc;
using System.Web.UI;
using System.Collections;

namespace WebReports2
{
    public class DateSpan
    {
        /// <summary>
        /// Keywords accepted by SpanKeyword; numeric keys of 4, 6 or 8 digits are also accepted and
        /// become custom spans.
        /// </summary>
        public const string kwToday = "today";
        public const string kwYesterday = "yesterday";
        public const string kwThisWeek = "thisweek";
        public const string kwLastWeek = "lastweek";
        public const string kwThisMonth = "thismonth";
        public const string kwLastMonth = "lastmonth";
        public const string kwThisYear = "thisyear";
        public const string kwLastYear = "lastyear";
        public const string kwAllTime = "alltime";
        public const string kwCustom = "custom";

        /// <summary>
        /// Untranslated labels stored in _SpanUI; SpanUI returns them directly only for the year
        /// keywords, custom and unknown values.
        /// </summary>
        public const string TodayUI = "Today";
        public const string YesterdayUI = "Yesterday";
        public const string ThisWeekUI = "This week";
        public const string LastWeekUI = "Last week";
        public const string ThisMonthUI = "This month";
        public const string LastMonthUI = "Last month";
        public const string ThisYearUI = "This year";
        public const string LastYearUI = "Last year";
        public const string AllTimeUI = "All time";
        public const string CustomUI = "";


        private Page _Page;

        protected Guid _SpanGuid;
        protected string _SpanKeyword;
        protected string _SpanUI;
        protected DateTime _DateFrom;
        protected DateTime _DateInto;

        /// <summary>
        /// Message thrown when a date is set outside custom mode.
        /// </summary>
        private string sNoCustomDateSpan = "No custom date span";


        public Page Page
        {
            get { return _Page; }
            set { _Page = value; }
        }
        public string GRT(string aSection, string aRes)
        {
            return GRT(aSection, aRes, "(error)");
        }
        /// <summary>
        /// Without a page there is no session to read the connection and language from, so the
        /// default text is returned; the two-argument form uses (error) as that default.
        /// </summary>
        public string GRT(string aSection, string aRes, string aDefault)
        {
            if (_Page != null)
            {
                return CAux.GRT(_Page.Session["TrueCafeLocalConnection"], _Page.Session["LocalLanguage"], aSection, aRes, aDefault);
            }
            else
            {
                return aDefault;
            }
        }

        /// <summary>
        /// When set, it decides how dates are written for SQL, in place of FormatDateForSQL.
        /// </summary>
        public System.Globalization.CultureInfo CultInfo { get; set; }

        /// <summary>
        /// Changes on every keyword change and on every custom date change.
        /// </summary>
        public Guid SpanGuid { get { return _SpanGuid; } }
        public string SpanKeyword
        {
            get { return _SpanKeyword; }
            set { SetSpanKeyword(value); }
        }
        public string SpanUI
        {
            get
            {

                switch (_SpanKeyword)
                {
                    // Most keywords use translated labels from the shift_report section; the year
                    // keywords and custom fall back to the untranslated text.
                    case kwToday: return GRT("shift_report", "period1");
                    case kwYesterday: return GRT("shift_report", "period2");
                    case kwThisWeek: return GRT("shift_report", "period3");
                    case kwLastWeek: return GRT("shift_report", "period4");
                    case kwThisMonth: return GRT("shift_report", "period5");
                    case kwLastMonth: return GRT("shift_report", "period6");
                    case kwThisYear: return _SpanUI;
                    case kwLastYear: return _SpanUI;
                    case kwAllTime: return GRT("shift_report", "period7");
                    case kwCustom: return _SpanUI;
                    default: return _SpanUI;
                }
            }
        }
        public string SpanUISpan
        {
            get
            {
                // Single days show one date, months and years show SpanUIShort, and weeks, all
                // time and custom spans show the from...into range.
                if (_SpanKeyword == kwToday || _SpanKeyword == kwYesterday) return DateFromUI;
                else if (_SpanKeyword == kwThisMonth || _SpanKeyword == kwLastMonth) return SpanUIShort;
                else if (_SpanKeyword == kwThisYear || _SpanKeyword == kwLastYear) return SpanUIShort;
                else return string.Format("{0}...{1}", DateFromUI, DateIntoUI);
            }
        }
        public string SpanUIFull
        {
            get
            {
                // All time gives only its label and custom gives only the date range; every other
                // keyword gives both, the label followed by a comma and the dates.
                if (_SpanKeyword == kwAllTime) return SpanUI;
                else if (_SpanKeyword == kwCustom) return SpanUISpan;
                else return string.Format("{0}, {1}", SpanUI, SpanUISpan);
            }
        }
        public string SpanUIShort
        {
            get
            {
                // A span longer than a month gives the year, one longer than a day gives the full
                // month name of the start date, and otherwise the day number. A calendar month
                // gives its month name, because the 1st plus one month is not before the last day.
                if (_DateFrom.AddMonths(1) < _DateInto) return _DateFrom.Year.ToString();
                else if (_DateFrom.AddDays(1) < _DateInto) return _DateFrom.ToString("MMMM");
                else return _DateFrom.Day.ToString();
            }
        }
        public string SpanUIShortShort
        {
            get
            {
                // Same rules as SpanUIShort, but with the abbreviated month name.
                if (_DateFrom.AddMonths(1) < _DateInto) return _DateFrom.Year.ToString();
                else if (_DateFrom.AddDays(1) < _DateInto) return _DateFrom.ToString("MMM");
                else return _DateFrom.Day.ToString();
            }
        }
        public string FormatDateForSQL { get; set; }
        public string FormatDateForUI { get; set; }
        public DateTime DateFrom
        {
            get { return _DateFrom; }
            set
            {
                // Only custom spans accept direct date edits; every other keyword computes its own
                // dates, so the setter throws.
                if (_SpanKeyword == kwCustom)
                {
                    _DateFrom = value;
                    _SpanGuid = Guid.NewGuid();
                }
                else throw new Exception(sNoCustomDateSpan);
            }
        }
        public string DateFromSQL
        {
            get
            {
                // With a culture set, the date is written in that culture's general format, which
                // includes the time; otherwise FormatDateForSQL applies, which is yyyy.MM.dd by
                // default.
                if (CultInfo != null) return _DateFrom.ToString(CultInfo);
                else return _DateFrom.ToString(FormatDateForSQL);
            }
        }
        public string DateFromUI { get { return _DateFrom.ToString(FormatDateForUI); } }
        public DateTime DateInto
        {
            get { return _DateInto; }
            set {
                if (_SpanKeyword == kwCustom)
                {
                    _DateInto = value;
                    _SpanGuid = Guid.NewGuid();
                }
                else throw new Exception(sNoCustomDateSpan);
            }
        }
        public string DateIntoSQL {
            get
            {
                if (CultInfo != null) return _DateInto.ToString(CultInfo);
                else return _DateInto.ToString(FormatDateForSQL);
            }
        }
        public string DateIntoUI { get { return _DateInto.ToString(FormatDateForUI); } }
        /// <summary>
        /// Inclusive count, so a single day gives 1 and a week gives 7.
        /// </summary>
        public int Days { get { return (DateInto - DateFrom).Days + 1; } }



        /// <summary>
        /// A new span starts as today and uses the current culture's short date pattern for UI
        /// text.
        /// </summary>
        public DateSpan()
        {
            SpanKeyword = kwToday;
            FormatDateForSQL = DefaultFormatDateForSQL;
            FormatDateForUI = System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern;
        }
        public DateSpan(string aSpanKeyword)
        {
            SpanKeyword = aSpanKeyword;
            FormatDateForSQL = DefaultFormatDateForSQL;
            FormatDateForUI = System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern;
        }
        public const string DefaultFormatDateForSQL = "yyyy.MM.dd";
        public const string DefaultFormatDateForUI = "dd.MM.yyyy";
        protected void SetSpanKeyword(string aSpanKeyword)
        {
            // Numeric keys are parsed first: 4 characters as a year, 6 as year and month, 8 as
            // year, month and day; success switches the keyword to custom. A word of the same
            // length, such as custom (6) or thisweek (8), fails to parse, the error is caught, and
            // the text is kept for the switch below.
            switch (aSpanKeyword.Length)
            {
                case 4:
                    {
                        try
                        {
                            _DateFrom = new DateTime(Convert.ToInt16(aSpanKeyword), 1, 1);
                            // Covers the whole year, from 1 January to 31 December.
                            _DateInto = _DateFrom.AddYears(1).AddDays(-1);
                            aSpanKeyword = kwCustom;
                        }
                        catch { }
                    }
                    break;
                case 6:
                    {
                        try
                        {
                            _DateFrom = new DateTime(Convert.ToInt16(aSpanKeyword.Substring(0, 4)), Convert.ToInt16(aSpanKeyword.Substring(4, 2)), 1);
                            // The last day is found by going to the 1st of the next month and back
                            // one day, which handles months of 28 to 31 days.
                            _DateInto = _DateFrom.AddMonths(1).AddDays(-1);
                            aSpanKeyword = kwCustom;
                        }
                        catch { }
                    }
                    break;
                case 8:
                    {
                        try
                        {
                            _DateFrom = new DateTime(Convert.ToInt16(aSpanKeyword.Substring(0, 4)), Convert.ToInt16(aSpanKeyword.Substring(4, 2)), Convert.ToInt16(aSpanKeyword.Substring(6, 2)));
                            // An eight-digit key gives a single-day span.
                            _DateInto = _DateFrom;
                            aSpanKeyword = kwCustom;
                        }
                        catch { }
                    }
                    break;

            }

            _SpanKeyword = aSpanKeyword;
            switch (_SpanKeyword)
            {
                // Each keyword sets both dates; custom keeps the dates from the numeric key or
                // from earlier state.
                case kwToday:
                    {
                        _DateFrom = DateTime.Today;
                        _DateInto = DateFrom;
                        _SpanUI = TodayUI;
                    }
                    break;
                case kwYesterday:
                    {
                        _DateFrom = DateTime.Today.AddDays(-1);
                        _DateInto = DateFrom;
                        _SpanUI = YesterdayUI;
                    }
                    break;
                case kwThisWeek:
                    {
                        DateTime DT = DateTime.Today;
                        // Steps back to Monday: (DayOfWeek + 6) % 7 is 0 for Monday, 2 for
                        // Wednesday and 6 for Sunday (DayOfWeek 0).
                        DT = DT.AddDays(-(((int)DT.DayOfWeek + 6) % 7));
                        _DateFrom = DT;
                        _DateInto = DT.AddDays(6);
                        _SpanUI = ThisWeekUI;
                    }
                    break;
                case kwLastWeek:
                    {
                        DateTime DT = DateTime.Today;
                        // Going back seven days first lands in the previous week, whose Monday is
                        // then found the same way.
                        DT = DT.AddDays(-7);
                        DT = DT.AddDays(-(((int)DT.DayOfWeek + 6) % 7));
                        _DateFrom = DT;
                        _DateInto = DT.AddDays(6);
                        _SpanUI = LastWeekUI;
                    }
                    break;
                case kwThisMonth:
                    {
                        DateTime DT = DateTime.Today;
                        // Subtracting Day - 1 days gives the 1st, e.g. day 17 steps back 16 days.
                        DT = DT.AddDays(-DT.Day + 1);
                        _DateFrom = DT;
                        _DateInto = DT.AddMonths(1).AddDays(-1);
                        _SpanUI = ThisMonthUI;
                    }
                    break;
                case kwLastMonth:
                    {
                        DateTime DT = DateTime.Today;
                        // The day may be clamped when the previous month is shorter, which has no
                        // effect once the day is reset to the 1st.
                        DT = DT.AddMonths(-1);
                        DT = DT.AddDays(-DT.Day + 1);
                        _DateFrom = DT;
                        _DateInto = DT.AddMonths(1).AddDays(-1);
                        _SpanUI = LastMonthUI;
                    }
                    break;
                case kwThisYear:
                    {
                        DateTime DT = DateTime.Today;
                        DT = new DateTime(DT.Year, 1, 1);
                        _DateFrom = DT;
                        _DateInto = DT.AddYears(1).AddDays(-1);
                        _SpanUI = ThisYearUI;
                    }
                    break;
                case kwLastYear:
                    {
                        DateTime DT = DateTime.Today;
                        DT = new DateTime(DT.Year - 1, 1, 1);
                        _DateFrom = DT;
                        _DateInto = DT.AddYears(1).AddDays(-1);
                        _SpanUI = LastYearUI;
                    }
                    break;
                case kwAllTime:
                    {
                        // Uses the full DateTime range, so no date falls outside the span.
                        _DateFrom = DateTime.MinValue;
                        _DateInto = DateTime.MaxValue;
                        _SpanUI = AllTimeUI;
                    }
                    break;
                case kwCustom:
                    {
                        _SpanUI = CustomUI;
                    }
                    break;
                // Any other text, including a numeric key that failed to parse, throws here.
                default:
                    {
                        throw new System.Exception(string.Format("Unknown date span keyword '{0}'", _SpanKeyword));
                    }
            }
            _SpanGuid = Guid.NewGuid();
        }

        /// <summary>
        /// Splits the span into keys: over a year gives one yyyy key per year, over a month gives
        /// one yyyyMM key per month, otherwise one yyyyMMdd key per day. A calendar year is not
        /// over a year, because 1 January plus a year is not before 31 December, so it yields 12
        /// month keys. In the same way, a calendar month yields one key per day.
        /// </summary>
        public ArrayList SubSpans()
        {
            ArrayList myRes = new ArrayList();
            DateTime DT = _DateFrom;

            if (_DateFrom.AddYears(1) < _DateInto)
            {
                while (DT <= _DateInto)
                {
                    myRes.Add(string.Format("{0:d4}", DT.Year));
                    DT = DT.AddYears(1);
                }
            }
            else if (_DateFrom.AddMonths(1) < _DateInto)
            {
                while (DT <= _DateInto)
                {
                    myRes.Add(string.Format("{0:d4}{1:d2}", DT.Year, DT.Month));
                    DT = DT.AddMonths(1);
                }
            }
            else
            {
                while (DT <= _DateInto)
                {
                    myRes.Add(string.Format("{0:d4}{1:d2}{2:d2}", DT.Year, DT.Month, DT.Day));
                    DT = DT.AddDays(1);
                }
            }

            return myRes;
        }
    }
}
