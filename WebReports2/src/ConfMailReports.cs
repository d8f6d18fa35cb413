/*
 * Stores and reads mail-report settings as name/value rows in the sys_options table, always under
 * the fixed section 'mailoptions'. Each SQL statement is built from a format string after single
 * quotes are doubled. Each public call opens the ODBC connection, runs its statements and closes
 * it in a finally block, so the connection must be closed when a call begins. SaveConfKey first
 * reads the key and then updates or inserts, which keeps one row per name.
 */
using System;
using System.Data.Odbc;
using System.Configuration;

namespace WebReports2
{
    public class ConfMailReports
    {
        /// <summary>
        /// In all three statements {0} is the option name and {1} the value; both pass through
        /// SqlText before formatting.
        /// </summary>
        public const string cSQLInsertMailOption = "insert into [sys_options] ([section], [name], [val]) values ('mailoptions', '{0}', '{1}')";
        public const string cSQLSelectMailOption = "select o.[val] from [sys_options] o where o.[section] = 'mailoptions' and o.[name] = '{0}'";
        public const string cSQLUpdateMailOption = "update [sys_options] set [val] = '{1}' where [section] = 'mailoptions' and [name] = '{0}'";

        /// <summary>
        /// Option names that go into {0} of the statements above.
        /// </summary>
        public const string cMailOptionsReports = "reports";
        public const string cMailOptionsPeriod = "period";
        public const string cMailOptionsFormat = "format";
        public const string cMailOptionsSendTo = "sendto";
        public const string cMailOptionsSMTPServerName = "smtpservername";
        public const string cMailOptionsSMTPServerPort = "smtpserverport";
        public const string cMailOptionsCredentialUser = "credentialuser";
        public const string cMailOptionsCredentialPassword = "credentialpassword";
        public const string cMailOptionsEnableSSL = "enableSSL";
        public const string cMailOptionsSendTime = "sendtime";
        public const string cMailOptionsPriorPeriod = "priorperiod";
        public const string cMailOptionsPriorSendTime = "priorsendtime";
        public const string cMailOptionsExtendedLog = "extendedlog";

        /// <summary>
        /// Message template whose {0} takes the name of a setting that has no value.
        /// </summary>
        public const string cParamNotDefined = "Parameters {0} of sending mail is not defined";

        private OdbcConnection m_Odbc;

        /// <summary>
        /// A null argument is replaced by a new connection built from a connection string in the
        /// application settings; a given connection is kept as it is.
        /// </summary>
        public ConfMailReports(OdbcConnection Odbc)
        {
            if (Odbc != null)
            {
                m_Odbc = Odbc;
            }
            else
            {
                m_Odbc = new OdbcConnection(System.Web.Configuration.WebConfigurationManager.AppSettings["TrueCafeDatabase"]);
            }
        }

        /// <summary>
        /// Doubles each single quote so the text stays inside the quoted SQL literal, e.g. it's
        /// becomes it''s; null stays null.
        /// </summary>
        private static string SqlText(string aText)
        {
            return aText == null ? null : aText.Replace("'", "''");
        }

        public void SaveConfKey(string ConfKey, string ConfVal)
        {
            m_Odbc.Open();
            try
            {
                OdbcCommand cmSelect = m_Odbc.CreateCommand();
                cmSelect.CommandText = string.Format(cSQLSelectMailOption, SqlText(ConfKey));

                // ExecuteScalar gives null when no row matches, so an existing row is updated and
                // a missing one is inserted.
                if (cmSelect.ExecuteScalar() != null) // value is available
                {
                    OdbcCommand cmUpdate = m_Odbc.CreateCommand();
                    cmUpdate.CommandText = string.Format(cSQLUpdateMailOption, SqlText(ConfKey), SqlText(ConfVal));
                    cmUpdate.ExecuteNonQuery();
                }
                else
                {
                    OdbcCommand cmInsert = m_Odbc.CreateCommand();
                    cmInsert.CommandText = string.Format(cSQLInsertMailOption , SqlText(ConfKey), SqlText(ConfVal));
                    cmInsert.ExecuteNonQuery();
                }
            }
            finally
            {
                m_Odbc.Close();
            }
        }


        public string LoadConfKey(string ConfKey)
        {
            // Stays empty when the key has no row; a stored NULL also converts to an empty string,
            // so callers cannot tell the two cases apart.
            string myVal = "";
            m_Odbc.Open();
            try
            {
                OdbcCommand cmSelect = m_Odbc.CreateCommand();
                cmSelect.CommandText = string.Format(cSQLSelectMailOption,  SqlText(ConfKey));
                object oTemp = cmSelect.ExecuteScalar();
                if (oTemp != null)
                {
                    myVal = System.Convert.ToString(oTemp);
                }
            }
            finally
            {
                m_Odbc.Close();
            }
            return myVal;
        }

    }
}
