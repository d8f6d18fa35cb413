/*
 * Adds a report period to the base data object and keeps the period's page and culture in step
 * with the report.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Data.Common;
using System.Data.Odbc;

namespace WebReports2
{
	public class DReport : DBase
	{
		private DateSpan _Period;

		public DateSpan Period
		{
			get
			{
				return _Period;
			}
			set
			{
				_Period = value;
				_Period.Page = Page;
			}
		}

		public Dictionary<String, String> Recnos = new Dictionary<String,String>();

		public DReport()
			: base()
		{
			// Every report starts with the "today" period until a caller assigns another.
			Period = new DateSpan("today");
		}

		public override DBase FillProperties(DBase D)
		{
			base.FillProperties(D);
			
			if (D is DReport)
			{
				((DReport)D).Period = Period;
				Period.Page = Page;
			}

			return D;
		}

		/// <summary>
		/// Builds a filter that includes the whole end day; for a span ending on day 3 the field
		/// must be below day 3 + 1, which is day 4.
		/// </summary>
		public String WhereDateBetween(String DateField)
		{
			return String.Format("{0} >= #{1}# and {0} < #{2}# + 1", DateField, Period.DateFromSQL, Period.DateIntoSQL);
		}

		public override void Refresh()
		{
			base.Refresh();

			if (Period != null)
			{
				Period.CultInfo = CultInfo;
				Period.Page = Page;
			}
		}
	}
}
