/*
 * Reads and writes the Payee table over a SQL Server Compact connection: listing rows with a
 * caller-supplied filter and sort, finding an ID by name, loading one record, and inserting,
 * updating or deleting. Every command runs on the Connection property, which prefers a connection
 * handed in by the caller and otherwise uses the one opened through Database by the parameterless
 * constructor. Insert and Update first call IsExists to reject a name already held by another
 * payee, and Delete first calls IsUsed to refuse a payee still referenced by TxnMaster or
 * SchedTransfer. Every failure is rethrown as a plain Exception carrying only the original
 * message.
 */
using System;
using System.Text;
using System.Data.SqlServerCe;

namespace QuaraVik.DataMgr
{
    internal class Payee : BaseCommon, IDisposable
    {
        #region PRIVATE
        /// <summary>
        /// Shared by the CRUD methods; each one assigns a fresh builder before appending, so no
        /// text from an earlier call is carried over.
        /// </summary>
        private StringBuilder _SQLString = null;
        /// <summary>
        /// Set only by the constructor that takes a caller's connection; when non-null, the caller
        /// owns it and Dispose leaves it alone.
        /// </summary>
        private SqlCeConnection _Connection;
        /// <summary>
        /// Set only by the parameterless constructor, from the Database object it opens.
        /// </summary>
        private SqlCeConnection _NewConnection;
        /// <summary>
        /// Non-null only when this instance opened its own connection, which is what Dispose checks
        /// before disposing it.
        /// </summary>
        private Database clsDatabase = null;

        #endregion

        #region CONSTRUCTOR/DESTRUCTOR
        /// <summary>
        /// This method represent constructor of Payee Class. Call this constructor if we work without transaction.
        /// It will automatically create new database connection.
        /// </summary>
        public Payee()
        {
            try
            {
                clsDatabase = new Database();
                clsDatabase.Open();
                _NewConnection = clsDatabase.Connection;
            }
            catch (Exception ex)
            {
                // Only the message survives the rethrow; the original exception type and stack
                // trace are lost, as in every catch in this class.
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// This method represent constructor of Payee Class. Call this constructor if we work with an existing connection.
        /// Sender class should pass the SqlCeConnection parameter with an existing connection.
        /// </summary>
        /// <param name="sqlConnection">This parameter represent existing SqlCeConnection from sender class.</param>
        public Payee(SqlCeConnection sqlConnection)
        {
            // Payee neither opens nor closes this connection; the caller must keep it open while
            // the object is used.
            _Connection = sqlConnection;
        }

        /// <summary>
        /// This method represent desstructor of Payee Class.
        /// </summary>
        ~Payee()
        {
            Dispose();
        }

        #endregion

        public SqlCeConnection Connection
        {
            get
            {
                // A caller's connection wins; if neither constructor set one, this returns null
                // and any command built on it will fail.
                if (_Connection != null)
                    return _Connection;
                else
                    return _NewConnection;
            }
        }

        #region CRUD MEHODS
        /// <summary>
        /// Returns the open reader through dr and always returns true; failures throw instead. The
        /// caller must close the reader. filter and sort are appended as raw SQL text, so they must
        /// be valid SQL fragments; an empty string skips the clause, and null throws on Length.
        /// </summary>
        internal bool GetAllRows(ref SqlCeDataReader dr, string filter, string sort)
        {
            SqlCeCommand sqlCommand = new SqlCeCommand();

            try
            {
                _SQLString = new StringBuilder();
                _SQLString.Append("SELECT * FROM Payee ");

                // Example: filter "PayeeID = 5" and sort "PayeeName" give "SELECT * FROM Payee
                // WHERE PayeeID = 5 ORDER BY PayeeName".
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

                sqlCommand.Connection = this.Connection;
                sqlCommand.CommandText = _SQLString.ToString();
                sqlCommand.CommandType = System.Data.CommandType.Text;
                sqlCommand.CommandTimeout = 0;

                dr = sqlCommand.ExecuteReader();
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                sqlCommand.Dispose();
            }

            return true;
        }

        /// <summary>
        /// The name is trimmed before matching, and the ? placeholder is bound by position to the
        /// single parameter added below.
        /// </summary>
        internal int GetPayeeID(string payeeName)
        {
            int payeeID = 0;
            SqlCeCommand sqlCommand = new SqlCeCommand();

            try
            {
                _SQLString = new StringBuilder();
                _SQLString.Append("SELECT PayeeID FROM Payee ");
                _SQLString.Append("WHERE PayeeName = ?");

                sqlCommand.Connection = Connection;
                sqlCommand.CommandText = _SQLString.ToString();
                sqlCommand.CommandType = System.Data.CommandType.Text;
                sqlCommand.CommandTimeout = 0;

                sqlCommand.Parameters.Add(new SqlCeParameter("@PayeeName", payeeName.Trim()));

                object val = sqlCommand.ExecuteScalar();
                // ExecuteScalar returns null when no row matches, so 0 doubles as "not found";
                // with duplicate names only the first row's ID comes back.
                payeeID = val != null ? Convert.ToInt32(val) : 0;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                sqlCommand.Dispose();
            }

            return payeeID;
        }

        /// <summary>
        /// record is always replaced with a new PayeeRecord, so when no row matches the caller gets
        /// false and an empty record rather than its old values.
        /// </summary>
        internal bool GetRow(ref PayeeRecord record, int PayeeID)
        {
            record = new PayeeRecord();
            SqlCeDataReader dr = null;

            try
            {
                // PayeeID is an int, so the filter text holds only a number, e.g. "PayeeID = 12".
                string filter = string.Format(@"PayeeID = {0}", PayeeID);
                GetAllRows(ref dr, filter, "");

                if (dr.Read())
                {
                    // The direct casts need non-NULL values in PayeeID, PayeeName and Notes; a
                    // DBNull there throws. ModifiedDate goes through ToString, so a NULL becomes
                    // an empty string.
                    record.PayeeID = (int)dr["PayeeID"];
                    record.PayeeName = (string)dr["PayeeName"];
                    record.Notes = (string)dr["Notes"];
                    record.ModifiedDate = dr["ModifiedDate"].ToString();

                    return true;
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                // Runs on the early return true as well as on an exception, so the reader
                // GetAllRows opened is closed either way.
                if (dr != null && !dr.IsClosed)
                    dr.Close();
            }

            return false;
        }

        /// <summary>
        /// True when at least one transaction or scheduled transfer points at this payee.
        /// ExecuteScalar reads only the first column of the first row of the UNION, so any single
        /// row is enough.
        /// </summary>
        private bool IsUsed(int payeeID)
        {
            int used = 0;
            SqlCeCommand sqlCommand = new SqlCeCommand();

            try
            {
                StringBuilder sqlString = new StringBuilder();

                sqlString.Append("SELECT TxnID ");
                sqlString.Append("FROM ");
                sqlString.Append("TxnMaster ");
                sqlString.Append("WHERE ");
                sqlString.Append(string.Format("TxnPayeeID = {0} ", payeeID));
                sqlString.Append("UNION ");
                sqlString.Append("SELECT SchID ");
                sqlString.Append("FROM ");
                sqlString.Append("SchedTransfer st ");
                sqlString.Append("WHERE ");
                sqlString.Append(string.Format("st.SchPayeeID = {0} ", payeeID));

                sqlCommand.Connection = this.Connection;
                sqlCommand.CommandText = sqlString.ToString();
                sqlCommand.CommandType = System.Data.CommandType.Text;
                sqlCommand.CommandTimeout = 0;

                // A non-null scalar means some row matched, giving 1 and therefore true.
                used = sqlCommand.ExecuteScalar() != null ? 1 : 0;

                return Convert.ToBoolean(used);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                sqlCommand.Dispose();
            }
        }

        /// <summary>
        /// Looks for a different payee with the same trimmed name. On return, payeeID holds the
        /// clashing ID, or 0 if there is none. Example: Update of payee 7 to "Rent" while payee 3
        /// is "Rent" sets payeeID to 3 and returns true.
        /// </summary>
        private bool IsExists(ref int payeeID, string payeeName)
        {
            object val = null;
            SqlCeCommand sqlCommand = new SqlCeCommand();

            try
            {
                StringBuilder sqlString = new StringBuilder();

                sqlString.Append("SELECT PayeeID ");
                sqlString.Append("FROM ");
                sqlString.Append("Payee ");
                sqlString.Append("WHERE ");
                // Excluding the given ID lets Update keep a record's own name without clashing
                // with itself; Insert passes 0, so it compares against every row whose ID is not
                // 0.
                sqlString.Append("PayeeID != ? AND ");
                sqlString.Append("PayeeName = ? ");

                sqlCommand.Connection = this.Connection;
                sqlCommand.CommandText = sqlString.ToString();
                sqlCommand.CommandType = System.Data.CommandType.Text;
                sqlCommand.CommandTimeout = 0;

                sqlCommand.Parameters.Add(new SqlCeParameter("@PayeeID", payeeID));
                sqlCommand.Parameters.Add(new SqlCeParameter("@PayeeName", payeeName.Trim()));

                val = sqlCommand.ExecuteScalar();
                payeeID = val != null ? Convert.ToInt32(val) : 0;

                // Any non-zero ID converts to true; 0 (no row found) converts to false.
                return Convert.ToBoolean(payeeID);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                sqlCommand.Dispose();
            }
        }

        internal int Insert(ref PayeeRecord record)
        {
            SqlCeCommand sqlCommand = new SqlCeCommand();
            int payeeID = 0;

            try
            {
                // On a clash, the existing payee's ID is written into record before throwing.
                // Because record is passed by ref, the caller can still read that ID after
                // catching the exception.
                if (IsExists(ref payeeID, record.PayeeName))
                {
                    record.PayeeID = payeeID;
                    throw new Exception(string.Format("Payee '{0}' already exists.", record.PayeeName));
                }

                _SQLString = new StringBuilder();
                _SQLString.Append("INSERT INTO Payee ");
                _SQLString.Append("(PayeeName, Notes, ModifiedDate ");
                _SQLString.Append(") VALUES ( ");
                _SQLString.Append("?, ?, ?)");

                sqlCommand.Connection = this.Connection;
                sqlCommand.CommandText = _SQLString.ToString();
                sqlCommand.CommandType = System.Data.CommandType.Text;
                sqlCommand.CommandTimeout = 0;

                // The name is stored as given, while the duplicate check compares its trimmed
                // form.
                sqlCommand.Parameters.Add(new SqlCeParameter("@PayeeName", record.PayeeName));
                sqlCommand.Parameters.Add(new SqlCeParameter("@Notes", record.Notes));
                sqlCommand.Parameters.Add(new SqlCeParameter("@ModifiedDate", record.ModifiedDate));

                sqlCommand.ExecuteNonQuery();

                // The result of GetIdentity, called on the same connection right after the insert,
                // is returned as the new payee's ID.
                return GetIdentity(this.Connection);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                sqlCommand.Dispose();
            }
        }

        internal bool Update(ref PayeeRecord record)
        {
            SqlCeCommand sqlCommand = new SqlCeCommand();
            // A local copy is passed to IsExists, so its overwrite of the ID leaves record.PayeeID
            // intact for the WHERE clause.
            int payeeID = record.PayeeID;

            try
            {
                if (IsExists(ref payeeID, record.PayeeName))
                {
                    throw new Exception(string.Format("Payee '{0}' already exists.", record.PayeeName));
                }

                _SQLString = new StringBuilder();
                _SQLString.Append("UPDATE Payee ");
                _SQLString.Append("SET ");
                _SQLString.Append("PayeeName = ?, Notes = ?, ModifiedDate = ? ");
                _SQLString.Append("WHERE ");
                _SQLString.Append("PayeeID = ?");

                sqlCommand.Connection = this.Connection;
                sqlCommand.CommandText = _SQLString.ToString();
                sqlCommand.CommandType = System.Data.CommandType.Text;
                sqlCommand.CommandTimeout = 0;

                sqlCommand.Parameters.Add(new SqlCeParameter("@PayeeName", record.PayeeName));
                sqlCommand.Parameters.Add(new SqlCeParameter("@Notes", record.Notes));
                sqlCommand.Parameters.Add(new SqlCeParameter("@ModifiedDate", record.ModifiedDate));

                // Added last because the ? placeholders are bound in the order parameters are
                // added, and PayeeID fills the WHERE placeholder.
                sqlCommand.Parameters.Add(new SqlCeParameter("@PayeeID", record.PayeeID));

                sqlCommand.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                sqlCommand.Dispose();
            }

            return true;
        }

        internal bool Delete(int PayeeID)
        {
            SqlCeCommand sqlCommand = new SqlCeCommand();

            try
            {
                // The usage check runs before the delete, so a referenced payee is never removed;
                // the message is what reaches the caller.
                if (IsUsed(PayeeID))
                {
                    throw new Exception("This payee is being used by one or more transaction or scheduled transfer.");
                }

                _SQLString = new StringBuilder();
                _SQLString.Append("DELETE Payee ");
                _SQLString.Append("WHERE ");
                _SQLString.Append("PayeeID = ?");

                sqlCommand.Connection = Connection;
                sqlCommand.CommandText = _SQLString.ToString();
                sqlCommand.CommandType = System.Data.CommandType.Text;
                sqlCommand.CommandTimeout = 0;
                sqlCommand.Parameters.Add(new SqlCeParameter("@PayeeID", PayeeID));

                sqlCommand.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                sqlCommand.Dispose();
            }

            return true;
        }

        #endregion

        #region IDisposable Members
        /// <summary>
        /// Disposes the Database only when this instance opened it (no caller connection). A
        /// connection passed in by the caller is never touched.
        /// </summary>
        public void Dispose()
        {
            if (_Connection == null && clsDatabase != null)
                clsDatabase.Dispose();
        }
        #endregion
    }
}
