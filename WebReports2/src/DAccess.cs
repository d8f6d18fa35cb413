/*
 * Loads client rows for an access grid and stores one client's reports_access value at a time.
 * Refresh runs the base refresh and then fills dtUsers with a single query. UpdateReportsAccessFor
 * writes one client row, found by record number, over the ODBC connection.
 */
using System;
using System.Data;
using System.Data.Odbc;
using System.Text;

namespace WebReports2
{
    public class DAccess : DBase
    {
        #region Report data

        private DataTable _dtUsers;

        #endregion

        #region Properties

        // Report data properties

        public DataTable dtUsers
        {
            get { return _dtUsers; }
        }

        #endregion

        protected override string GetReportName()
        {
            return (GRT("client", "tab3"));
        }

        public override void Refresh()
        {   
            base.Refresh();
            
            System.Text.StringBuilder sql = new System.Text.StringBuilder(CAux.SMALL_STRING_BUFFER);

            sql.AppendLine("select c.*");
            sql.AppendLine("from client c");

            // Keeps rows with recno above 3, customer_type 1, no mdate, and a '1' as the sixth
            // character of access_vector (each of the five underscores matches exactly one
            // character).
            sql.AppendLine("where (c.recno > 3) and (c.customer_type = 1) and mdate is null and access_vector like '_____1%'");
            
            sql.AppendLine("order by c.nick");

            _dtUsers = LoadData(sql.ToString());
        }

        public void UpdateReportsAccessFor(string ID, string AllowedPages)
        {
            // Any exception, from the Connection cast or from the update itself, is caught and
            // dropped, so callers get no signal of failure.
            try
            {
                int recordID;
                // A non-numeric ID returns without touching the database.
                if (!Int32.TryParse(ID, out recordID))
                    return;

                // ODBC binds "?" placeholders by position, so parameters must be added in
                // placeholder order; the "@" names are not matched against anything.
                using (OdbcCommand qry = new OdbcCommand("update client set reports_access = ? where recno = ?", (OdbcConnection)Connection))
                {
                    qry.Parameters.AddWithValue("@reports_access", AllowedPages);
                    qry.Parameters.AddWithValue("@recno", recordID);
                    qry.ExecuteNonQuery();
                }
            }
            catch // Don't need
            {
            }
        }
    }
}
