/*
 * Report data that adds an optional WHERE filter string, null by default.
 */
using System;
using System.Web;

namespace WebReports2
{
	public class DGroup : DReport
	{
		public String WhereFilter { get; set; }

		public DGroup()
			: base()
		{
			WhereFilter = null;
		}
	}
}
