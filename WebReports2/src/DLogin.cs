/*
 * Checks a user name and password against the client table and, on success, builds the
 * comma-separated list of report pages that user may open. DoLogin only stores the escaped name
 * and the password hash. Refresh must be called afterwards to run the queries and set IsLogin and
 * AllowedPages.
 */
using System;
using System.Data.SqlClient;
using System.Data.Common;
using System.Data.OleDb;
using System.Data.Odbc;
using System.Text;
using System.Security.Cryptography;


namespace WebReports2
{
    public class DLogin: DBase
    {
        /// <summary>
        /// Each list begins with a comma, so two lists joined by plain concatenation still read as
        /// comma-separated names.
        /// </summary>
        private const string AllowedReportPages = ",Today,Overall,Customers,Tickets,TopUps,Shifts,Sessions,Services,Terminals,Inventory,Staff,Payload,RegisterLog";
        private const string AllowedAdmPages = ",UrlLog,Mail,Options,Access";
        private const string AllowedNoPages = "";


        private string _User;
        private string _PasswordHash;
        protected bool _IsLogin;
        public string AllowedPages;

        public bool IsLogin { get { return _IsLogin; } }

        protected override string GetReportName()
        {
            return string.Format("{1} ({0})", ClubName, GRT("CLIENTmain", "enter"));
        }

        public void DoLogin(string aUser, string aPassword)
        {
            // Single quotes are doubled because the name is later placed inside quoted SQL
            // literals.
            _User = aUser == null ? null : aUser.Replace("'", "''");
            _PasswordHash = MD5(aPassword);
        }

        public override void Refresh()
        {
            base.Refresh();


            // Matches nick and hash, and also requires either recno 3 or a '1' as the sixth
            // character of access_vector (each of the five underscores matches one character).
            object tObject = LoadScalar(string.Format("select count(*) from client where nick = '{0}' and a_password = '{1}' and ((recno = 3) or (access_vector like '_____1%'))", _User, _PasswordHash));
            int tInt = tObject.Equals(DBNull.Value) ? 0 : Convert.ToInt32(tObject);
            _IsLogin = tInt > 0;
            if (_IsLogin)
            {
                AllowedPages = AllowedNoPages;
                //first, check our user - maybe it is an administrator? then he may have access to everything
                object tAccessId = LoadScalar(string.Format("select recno from client where nick = '{0}'", _User));
                // The recno 3 account receives both page lists and skips the per-user settings
                // below.
                if ((int)tAccessId == 3)
                {
                    AllowedPages = AllowedReportPages + AllowedAdmPages;
                }
                else
                {
                    try
                    {
                        // A stored reports_access value replaces the default report list rather
                        // than adding to it; NULL falls back to the defaults, and so does any
                        // failure of this query.
                        using (OdbcCommand cmSelect = new OdbcCommand(string.Format("select reports_access from client where nick = '{0}'", _User), (OdbcConnection)Connection))
                        {
                            object tObject2 = cmSelect.ExecuteScalar();
                            if (tObject2 != DBNull.Value)
                            {
                                AllowedPages = (string)tObject2;
                            }
                            else
                            {
                                AllowedPages = AllowedReportPages;
                            }
                        }
                    }
                    catch
                    {
                        AllowedPages = AllowedReportPages;
                    }

                    object oAccessRights = LoadScalar(string.Format("select access_vector from client where nick = '{0}'", _User));
                    // A '1' as the tenth character of access_vector appends the administrative
                    // pages to whichever list was chosen above.
                    if (((string)oAccessRights)[9] == '1')
                    {
                        AllowedPages += AllowedAdmPages;
                    }
                }
            }
        }
        /// <summary>
        /// Returns MD5 hash for the string in capital letters
        /// </summary>
        /// <param name="text"></param>
        /// <returns></returns>
        private string MD5(string text)
        {
            MD5CryptoServiceProvider x = new MD5CryptoServiceProvider();
            byte[] bs = System.Text.Encoding.UTF8.GetBytes(text);
            bs = x.ComputeHash(bs);
            System.Text.StringBuilder s = new System.Text.StringBuilder();
            foreach (byte b in bs)
            {
                // Each byte becomes two hex digits, e.g. 10 gives 0A, so the 16-byte hash yields a
                // 32-character string that is compared with a_password.
                s.Append(b.ToString("x2").ToUpper());
            }
            return s.ToString();
        }
    }
}
