/*
 * Reads and writes the SchedSplit table in a SQL Server Compact database, where each row is one
 * category or transfer share of a schedule keyed by SchID. An instance either opens its own
 * Database in the parameterless constructor or works on a connection handed in by the caller, and
 * the Connection property prefers the handed-in one, so every command runs on whichever exists.
 * GetAllRows builds the joined SELECT and hands back an open reader, and GetRow calls it with a
 * SchID filter and turns each row into a TxnSplitRecord in the caller's list. Insert, Update and
 * Delete each build a positional-parameter command, run it once and dispose it, while Dispose
 * releases only a Database this instance opened itself.
 */
using System;
using System.Text;
using System.Data.SqlServerCe;
using System.Collections;

namespace QuaraVik.DataMgr
{
    class SchedSplit : BaseCommon, IDisposable
    {
        #region Inits
        /// <summary>
        /// Rebuilt from a new StringBuilder at the start of every method, so no text from one
        /// command carries into the next.
        /// </summary>
        StringBuilder _SQLString;
        /// <summary>
        /// Connection supplied by the caller; when set, this instance uses it but does not own it,
        /// and Dispose leaves it open.
        /// </summary>
        SqlCeConnection _Connection;
        /// <summary>
        /// Connection taken from clsDatabase when this instance opened its own; used only while
        /// _Connection is null.
        /// </summary>
        SqlCeConnection _NewConnection;
        Database clsDatabase;

        #endregion

        #region Constructors
        public SchedSplit()
        {
            try
            {
                clsDatabase = new Database();
                clsDatabase.Open();
                _NewConnection = clsDatabase.Connection;
            }
            catch (Exception ex)
            {
                // Rethrows with only the message, so callers see a plain Exception rather than the
                // original exception type or stack.
                throw new Exception(ex.Message);
            }
        }

        public SchedSplit(SqlCeConnection sqlConnection)
        {
            _Connection = sqlConnection;
        }

        ~SchedSplit()
        {
            this.Dispose();
        }
        #endregion

        #region Properties
        public SqlCeConnection Connection
        {
            get
            {
                if (_Connection != null)
                    return _Connection;
                else
                    return _NewConnection;
            }
        }

        #endregion

        #region Internal Procedures
        /// <summary>
        /// Returns true and leaves dr open on the chosen connection for the caller to read and
        /// close. filter and sort are pasted unchanged after WHERE and ORDER BY, so both must be
        /// non-null and may refer to the aliases ts, c, pc and a; an empty string leaves that
        /// clause out.
        /// </summary>
        internal bool GetAllRows(ref SqlCeDataReader dr, string filter, string sort)
        {
            SqlCeCommand cm = new SqlCeCommand();

            try
            {
                _SQLString = new StringBuilder();
                _SQLString.Append("SELECT ts.SchID, ts.TxnCatID, ");
                // TxnCatID values at or above StartingAcctID are account IDs, meaning a transfer.
                // Example: with StartingAcctID at 10000, TxnCatID 10003 with account "Savings" shows
                // "TFR:Savings".
                _SQLString.Append("case when ts.TxnCatID >= " + GlobalVariable.StartingAcctID + " then ('TFR:' + a.AcctName) ");
                _SQLString.Append("     else ");
                // A category shows as Parent->Child only when the parent join below found a row;
                // otherwise it shows just its own name.
                _SQLString.Append("         (case\twhen pc.TxnCatName is null then c.TxnCatName ");
                _SQLString.Append("                 else pc.TxnCatName + '->' + c.TxnCatName ");
                _SQLString.Append("                 end) ");
                _SQLString.Append("end ");
                _SQLString.Append("AS TxnCatName, ");
                _SQLString.Append("ts.Notes, ts.Amount ");
                _SQLString.Append("FROM ");
                _SQLString.Append("SchedSplit ts ");
                _SQLString.Append("LEFT JOIN ");
                _SQLString.Append("TxnCategory c ");
                _SQLString.Append("ON ");
                _SQLString.Append("c.TxnCatID = ts.TxnCatID ");
                _SQLString.Append("LEFT JOIN ");
                _SQLString.Append("TxnCategory pc ");
                _SQLString.Append("ON ");
                // The parent join matches only top-level parents (ParentTxnCatID 0). Example: Fuel
                // under top-level Car shows as Car->Fuel, but if Car itself sat under another
                // category, pc stays null and only Fuel is shown.
                _SQLString.Append("pc.TxnCatID = c.ParentTxnCatID AND ");
                _SQLString.Append("pc.ParentTxnCatID = 0 ");

                _SQLString.Append("LEFT JOIN ");
                _SQLString.Append("Account a ");
                _SQLString.Append("ON ");
                // Joining Account on TxnCatID supplies the account name that the case expression
                // uses for transfer rows; for ordinary categories the case expression ignores this
                // join.
                _SQLString.Append("a.AcctID = ts.TxnCatID ");
                if (filter.Length > 0)
                {
                    _SQLString.Append(" WHERE ");
                    _SQLString.Append(filter);
                }
                
                if (sort.Length > 0)
                {
                    _SQLString.Append(" ORDER BY ");
                    _SQLString.Append(sort);
                }

                cm.Connection = this.Connection;
                cm.CommandText = _SQLString.ToString();
                cm.CommandType = System.Data.CommandType.Text;
                cm.CommandTimeout = 0;
                dr = cm.ExecuteReader();
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }

            return true;
        }

        /// <summary>
        /// Appends one TxnSplitRecord per split of the schedule to arr, which must already exist,
        /// and returns true even when no rows match. SchID goes into the record's TxnID field,
        /// which Insert and Update read back as SchID.
        /// </summary>
        internal bool GetRow(ref ArrayList arr, int SchID)
        {
            TxnSplitRecord record;
            SqlCeDataReader dr = null;
            try
            {
                string filter = string.Format("SchID = {0}", SchID);
                this.GetAllRows(ref dr, filter, "");
                while (dr.Read())
                {
                    record = new TxnSplitRecord();
                    record.TxnID = (int)dr["SchID"];
                    record.TxnCatID = (int)dr["TxnCatID"];
                    // These casts throw on NULL. A missing category or account makes the whole
                    // read fail.
                    record.TxnCatName = (string)dr["TxnCatName"];
                    // The stored sign is dropped on read: an Amount of -25.50 comes back as 25.50,
                    // while Insert and Update write record.Amount exactly as given.
                    record.Amount = Math.Abs(System.Convert.ToDecimal(dr["Amount"]));
                    record.Notes = System.Convert.ToString(dr["Notes"]);

                    arr.Add(record);
                }
                return true;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                // Closes the reader that GetAllRows opened, whether the loop finished or threw
                // partway through.
                if (dr != null)
                {
                    if (!dr.IsClosed)
                    {
                        dr.Close();
                    }
                }
            }
        }

        /// <summary>
        /// Returns 1 after the insert succeeds, not a generated key; the caller supplies the SchID
        /// in record.TxnID.
        /// </summary>
        internal int Insert(ref TxnSplitRecord record)
        {
            SqlCeCommand cm = new SqlCeCommand();

            try
            {
                _SQLString = new StringBuilder();
                _SQLString.Append("INSERT INTO SchedSplit ");
                _SQLString.Append("(SchID, TxnCatID, Notes, Amount ");
                _SQLString.Append(") VALUES ( ");
                _SQLString.Append("?, ?, ?, ?)");

                cm.Connection = this.Connection;
                cm.CommandText = this._SQLString.ToString();
                cm.CommandType = System.Data.CommandType.Text;
                cm.CommandTimeout = 0;
                // SQL Server Compact fills the ? markers by position, so the parameters must be
                // added in the same order as the column list above.
                cm.Parameters.Add(new SqlCeParameter("@SchID", record.TxnID));
                cm.Parameters.Add(new SqlCeParameter("@TxnCatID", record.TxnCatID));
                cm.Parameters.Add(new SqlCeParameter("@Notes", record.Notes));
                cm.Parameters.Add(new SqlCeParameter("@Amount", record.Amount));
                cm.ExecuteNonQuery();                

                return 1;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                cm.Dispose();
            }
        }

        /// <summary>
        /// Changes Notes and Amount of the single split identified by the pair SchID and TxnCatID.
        /// The category of an existing split cannot be changed here, and a pair that matches no row
        /// updates nothing yet still returns true.
        /// </summary>
        internal bool Update(ref TxnSplitRecord record)
        {
            SqlCeCommand cm = new SqlCeCommand();
            try
            {
                _SQLString = new StringBuilder();
                _SQLString.Append("UPDATE SchedSplit ");
                _SQLString.Append("SET ");
                _SQLString.Append("Notes = ?, Amount = ? ");
                _SQLString.Append("WHERE ");
                _SQLString.Append("SchID = ? AND ");
                _SQLString.Append("TxnCatID = ?");

                cm.Connection = this.Connection;
                cm.CommandText = this._SQLString.ToString();
                cm.CommandType = System.Data.CommandType.Text;
                cm.CommandTimeout = 0;
                // Added in ? order: the two SET values first, then the two WHERE keys.
                cm.Parameters.Add(new SqlCeParameter("@Notes", record.Notes));
                cm.Parameters.Add(new SqlCeParameter("@Amount", record.Amount));
                cm.Parameters.Add(new SqlCeParameter("@SchID", record.TxnID));
                cm.Parameters.Add(new SqlCeParameter("@TxnCatID", record.TxnCatID));
                cm.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                cm.Dispose();
            }

            return true;
        }

        /// <summary>
        /// Removes every split of the schedule in one statement, and returns true whether or not
        /// any rows existed.
        /// </summary>
        internal bool Delete(int SchID)
        {
            SqlCeCommand cm = new SqlCeCommand();
            try
            {
                _SQLString = new StringBuilder();
                _SQLString.Append("DELETE SchedSplit ");
                _SQLString.Append("WHERE ");
                _SQLString.Append("SchID = ?");

                cm.Connection = this.Connection;
                cm.CommandText = this._SQLString.ToString();
                cm.CommandType = System.Data.CommandType.Text;
                cm.CommandTimeout = 0;
                cm.Parameters.Add(new SqlCeParameter("@SchID", SchID));
                cm.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                cm.Dispose();
            }

            return true;
        }
        #endregion

        public void Dispose()
        {
            // A handed-in connection belongs to the caller and is left alone; only the Database
            // opened by the parameterless constructor is disposed.
            if (_Connection == null && clsDatabase != null)
            {
                clsDatabase.Dispose();
            }
        }
    }

}
