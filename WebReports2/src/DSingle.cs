using System;
using System.Data.Common;
using System.Data;

namespace WebReports2
{
    public class DSingle : DReport
    {
        private DataRow _DataRecord = null;

        #region Input Properties

        public String RECNO { get; set; }

        #endregion

        public DataRow DataRecord
        {
            get { return _DataRecord; }
        }

        /// <summary>
        /// Subclasses return the query for one record. The base returns an empty string.
        /// </summary>
        protected virtual String SingleDataRecordQuery()
        {
            return "";
        }

        public override void Refresh()
        {
            base.Refresh();
            // Only the first row is kept. With no rows DataRecord is an empty row, every field
            // DBNull, so the report shows no record.
            DataTable dt = LoadData(SingleDataRecordQuery());
            if (dt.Rows.Count > 0)
            {
                _DataRecord = dt.Rows[0];
            }
            else
            {
                _DataRecord = dt.NewRow();
            }
        }
    }
}
