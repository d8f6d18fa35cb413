/*
 * Reads and writes name/value rows in sys_options for any section, on a connection the caller
 * supplies. The caller must have opened that connection, since neither method opens or closes it.
 * SaveOption reads first and then updates or inserts, so each section and name keeps a single row.
 */
using System;
using System.Linq;
using System.Data.Odbc;

namespace WebReports2
{
    public class SysOptions
    {
        /// <summary>
        /// Placeholders: {0} is the section, {1} the name and {2} the value; SqlText doubles the
        /// quotes in each before formatting.
        /// </summary>
        private const string cSQLInsertOption = "insert into [sys_options] ([section], [name], [val]) values ('{0}', '{1}', '{2}')";
        private const string cSQLSelectOption = "select o.[val] from [sys_options] o where o.[section] = '{0}' and o.[name] = '{1}'";
        private const string cSQLUpdateOption = "update [sys_options] set [val] = '{2}' where [section] = '{0}' and [name] = '{1}'";

        private OdbcConnection m_Odbc;

        public SysOptions(OdbcConnection Odbc)
        {
            m_Odbc = Odbc;
        }

        private static string SqlText(string aText)
        {
            return aText == null ? null : aText.Replace("'", "''");
        }

        public void SaveOption(string aSection, string aName, string aValue)
        {
            string Val = LoadOption(aSection, aName);
            // LoadOption returns null only when no row exists; a stored NULL reads back as an
            // empty string and takes the update path.
            if (Val != null)
            {
                // update
                OdbcCommand cmUpdate = m_Odbc.CreateCommand();
                cmUpdate.CommandText = string.Format(cSQLUpdateOption, SqlText(aSection), SqlText(aName), SqlText(aValue));
                cmUpdate.ExecuteNonQuery();
            }
            else
            {
                // insert
                OdbcCommand cmInsert = m_Odbc.CreateCommand();
                cmInsert.CommandText = string.Format(cSQLInsertOption, SqlText(aSection), SqlText(aName), SqlText(aValue));
                cmInsert.ExecuteNonQuery();
            }
        }

        public string LoadOption(string aSection, string aName)
        {
            // Null, not an empty string, marks a missing row here.
            string myVal = null;
            OdbcCommand cmSelect = m_Odbc.CreateCommand();
            cmSelect.CommandText = string.Format(cSQLSelectOption, SqlText(aSection), SqlText(aName));
            object oTemp = cmSelect.ExecuteScalar();
            if (oTemp != null)
            {
                myVal = System.Convert.ToString(oTemp);
            }
            return myVal;
        }
    }
}
