/*
 * Data object for the mail options page; supplies only its localized name.
 */
using System;
using System.Web;

namespace WebReports2
{
	public class DMailOptions : DBase
	{
		protected override String GetReportName()
		{
			return GRT("reports", "mail");
		}
	}
}
