/*
 * Loads the split lines of one transaction into a list of TxnSplitRecord objects that the caller
 * supplies. GetRow builds a parameterised query that joins each split to its category, that
 * category's top-level parent and an account. It runs the query on the connection given to the
 * constructor, copies each row into a record, and closes the reader and command before it returns.
 */
using System;
using System.Text;
using System.Data.SqlServerCe;
using System.Collections;

namespace QuaraVik.DataMgr
{
    /// <summary>
    /// Reads the category splits of transactions, the twin of SchedSplit on table TxnSplit keyed
    /// by TxnID. It works on a borrowed connection, which is never released here.
    /// </summary>
    class TxnSplit : IDisposable
    {
        #region Inits
        /// <summary>
        /// Rebuilt on each GetRow call, so it only ever holds the last query text.
        /// </summary>
        StringBuilder _SQLString;
        /// <summary>
        /// GetRow runs its command on this connection as it is, so the caller must have it open
        /// first.
        /// </summary>
        SqlCeConnection _Connection;

        #endregion

        #region Constructors
        public TxnSplit(SqlCeConnection sqlConnection)
        {
            _Connection = sqlConnection;
        }
        #endregion

        #region Internal Procedures
        /// <summary>
        /// Appends every split of txnID to the caller's list without clearing it, so arr must be
        /// non-null. Amounts come back unsigned, as TxnMaster.Insert takes them.
        /// </summary>
        internal bool GetRow(ref ArrayList arr, int txnID)
        {
            TxnSplitRecord record;
            SqlCeCommand cm = new SqlCeCommand();
            SqlCeDataReader dr = null;
            try
            {
                _SQLString = new StringBuilder();
                _SQLString.Append("SELECT ts.TxnID, ts.TxnCatID, ");
                // IDs at or above StartingAcctID are account IDs, so the split is a transfer. For
                // example, TxnCatID 10003 reads as "TFR:" plus the name of account 10003, found
                // through the Account join below.
                _SQLString.Append("case when ts.TxnCatID >= " + GlobalVariable.StartingAcctID + " then ('TFR:' + a.AcctName) ");
                _SQLString.Append("     else ");
                // A category whose parent matched shows as "Parent->Child"; otherwise its own name
                // stands alone.
                _SQLString.Append("         (case\twhen pc.TxnCatName is null then c.TxnCatName ");
                _SQLString.Append("                 else pc.TxnCatName + '->' + c.TxnCatName ");
                _SQLString.Append("                 end) ");
                _SQLString.Append("end ");
                _SQLString.Append("AS TxnCatName, ");
                _SQLString.Append("ts.Notes, ts.Amount ");
                _SQLString.Append("FROM ");
                _SQLString.Append("TxnSplit ts ");
                _SQLString.Append("LEFT JOIN ");
                _SQLString.Append("TxnCategory c ");
                _SQLString.Append("ON ");
                _SQLString.Append("c.TxnCatID = ts.TxnCatID ");
                _SQLString.Append("LEFT JOIN ");
                _SQLString.Append("TxnCategory pc ");
                _SQLString.Append("ON ");
                _SQLString.Append("pc.TxnCatID = c.ParentTxnCatID AND ");
                // The parent join only matches a parent that is itself top-level, so only one
                // level of prefix is ever shown.
                _SQLString.Append("pc.ParentTxnCatID = 0 ");
                _SQLString.Append("LEFT JOIN ");
                _SQLString.Append("Account a ");
                _SQLString.Append("ON ");
                _SQLString.Append("a.AcctID = ts.TxnCatID ");
                _SQLString.Append("WHERE ");
                // The one ? placeholder is filled by the parameter added below.
                _SQLString.Append("ts.TxnID = ?");

                cm.Connection = _Connection;
                cm.CommandText = _SQLString.ToString();
                cm.CommandType = System.Data.CommandType.Text;
                cm.CommandTimeout = 0;
                cm.Parameters.Add(new SqlCeParameter("@TxnID", txnID));
                dr = cm.ExecuteReader();
                while (dr.Read())
                {
                    record = new TxnSplitRecord();
                    record.TxnID = (int)dr["TxnID"];
                    record.TxnCatID = (int)dr["TxnCatID"];
                    // Unlike Notes, this column is cast directly, so the query must give a
                    // non-null name for every split.
                    record.TxnCatName = (string)dr["TxnCatName"];
                    // The sign is dropped: a stored -25.50 comes back as 25.50.
                    record.Amount = Math.Abs(System.Convert.ToDecimal(dr["Amount"]));
                    // Convert.ToString turns a NULL note into an empty string.
                    record.Notes = System.Convert.ToString(dr["Notes"]);

                    arr.Add(record);
                }
                // True even when no row matched; the list is then left as it was.
                return true;
            }
            catch (Exception ex)
            {
                // Only the message survives the rethrow, so callers always see a plain Exception;
                // the finally block still closes the reader and disposes the command.
                throw new Exception(ex.Message);
            }
            finally
            {
                // dr is still null if the command failed before ExecuteReader returned.
                if (dr != null && !dr.IsClosed)
                {
                    dr.Close();
                }
                cm.Dispose();
            }
        }
        #endregion

        /// <summary>
        /// The connection is borrowed, so there is nothing of its own to release.
        /// </summary>
        public void Dispose()
        {
        }
    }

}
