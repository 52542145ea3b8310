/*
 * Reads and writes rows of the Account table in a SQL Server Compact database and keeps each
 * account's cleared and current balances consistent with its opening balance. Every query runs on
 * the Connection property, which is either a connection handed in by the caller or one this class
 * opens itself through Database. Lookup helpers guard the writes: Insert and Update refuse
 * duplicate names, and Delete refuses accounts that transactions or scheduled transfers still
 * reference. RecalculateBalance reads per-account totals through TxnMaster and rewrites the
 * balances with ResetAccountBalance, which alone joins the transaction set through SqlTransaction.
 * Any failure is rethrown as a plain Exception that carries only the original message.
 */
using System;
using System.Windows.Forms;
using System.Text;
using System.Data;
using System.Data.SqlServerCe;

namespace QuaraVik.DataMgr
{
	/// <summary>
	/// A class to access Account table
	/// </summary>
	internal class Account : BaseCommon, IDisposable
	{
		#region Data Members

		/// <summary>
		/// Shared buffer for the SQL text. Each method that uses it starts a new builder, so a
		/// command never carries text left over from an earlier call.
		/// </summary>
		private StringBuilder _SQLString;

		/// <summary>
		/// Connection supplied by the caller. When it is set, Dispose leaves the database alone,
		/// because this object does not own it.
		/// </summary>
		private SqlCeConnection _Connection;

		/// <summary>
		/// Connection taken from clsDatabase by the parameterless constructor. It is used only when
		/// no caller connection was given.
		/// </summary>
		private SqlCeConnection _NewConnection;

		/// <summary>
		/// Optional transaction set through SqlTransaction. Only ResetAccountBalance attaches it to
		/// its command.
		/// </summary>
		private SqlCeTransaction _SqlTransaction;

        /// <summary>
        /// Database wrapper opened by the parameterless constructor. Dispose disposes it only when
        /// no caller connection is in use.
        /// </summary>
        private Database clsDatabase;

		#endregion

		#region Constructors, Destructers

		/// <summary>
		/// Public constrctuor without paramater
		/// </summary>
        public Account()
        {
            // The Database is opened at construction, so every later query assumes Connection is
            // already open.
            try
            {
                clsDatabase = new Database();
                clsDatabase.Open();
                _NewConnection = clsDatabase.Connection;
            }
            catch (Exception e)
            {
                throw (new Exception(e.Message));
            }
        }

		/// <summary>
		/// Public constrctuor with one paramater
		/// </summary>
		/// <param name="sqlConnection">SqlCeConnection object</param>
        public Account(SqlCeConnection sqlConnection)
		{
			// A shared connection is taken as is. clsDatabase stays null, so Dispose will not
			// close it.
			_Connection = sqlConnection;
		}

		/// <summary>
		/// Destructor
		/// </summary>
		~Account()
		{
			// The finalizer calls the same Dispose as explicit disposal, so an owned Database is
			// disposed either way.
			Dispose();
		}

		#endregion

		#region Properties

		/// <summary>
		/// The caller's connection takes precedence; the owned one is the fallback. With neither
		/// constructor path setting one, it returns null.
		/// </summary>
		public SqlCeConnection Connection
		{
			get
			{
				if (_Connection != null)
				{
					return _Connection;
				}
				else
				{
					return _NewConnection;
				}
			}
		}

		/// <summary>
		/// Write-only. ResetAccountBalance enlists its command in this transaction when it is not
		/// null.
		/// </summary>
		public SqlCeTransaction SqlTransaction
		{
			set
			{
				_SqlTransaction = value;
			}
		}


		#endregion

		#region Private Methods

		/// <summary>
		/// return all the rows of Account
		/// </summary>
		/// <param name="dr">SqlCeDataReader object</param>
		/// <param name="filter">filter string follow by WHERE clause</param>
		/// <param name="sort">sort string follow by ORDER BY clause</param>
		/// <returns></returns>
		internal bool GetAllRows(ref SqlCeDataReader dr, string filter, string sort)
		{
            // Builds the account list joined to AccountGroup so each row also carries AcctGrpName.
            // The INNER JOIN drops any account whose AcctGrpID has no matching group.
            SqlCeCommand objCommand = new SqlCeCommand();

            try
            {
                _SQLString = new StringBuilder();
                _SQLString.Append("SELECT a.*, ag.AcctGrpName ");
                _SQLString.Append("FROM ");
                _SQLString.Append("Account a ");
                _SQLString.Append("INNER JOIN ");
                _SQLString.Append("AccountGroup ag ");
                _SQLString.Append("ON ");
                _SQLString.Append("ag.AcctGrpID = a.AcctGrpID ");

                // filter and sort are appended verbatim after WHERE and ORDER BY. An empty string
                // skips its clause, and a null string throws at .Length.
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

                objCommand.Connection = Connection;
                objCommand.CommandText = _SQLString.ToString();
                objCommand.CommandType = CommandType.Text;
                // A timeout of 0 lets the command wait without limit. The other commands in this
                // class use the same setting.
                objCommand.CommandTimeout = 0;

                // The open reader goes back to the caller through dr, and the caller must close
                // it. The method returns true on success and otherwise throws, so false is never
                // returned.
                dr = objCommand.ExecuteReader();
            }
            catch (Exception e)
            {
                throw (new Exception(e.Message));
            }
            finally
            {
                objCommand.Dispose();
            }

            return true;
		}

		/// <summary>
		/// Same pattern as GetAllRows, but it selects from Account alone, without the group join.
		/// </summary>
		private bool GetRow(ref SqlCeDataReader dr, string filter, string sort)
		{
            SqlCeCommand objCommand = new SqlCeCommand();

            try
            {
                _SQLString = new StringBuilder();
                _SQLString.Append("SELECT * FROM Account ");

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

                objCommand.Connection = Connection;
                objCommand.CommandText = _SQLString.ToString();
                objCommand.CommandType = CommandType.Text;
                objCommand.CommandTimeout = 0;

                dr = objCommand.ExecuteReader();
            }
            catch (Exception e)
            {
                throw (new Exception(e.Message));
            }
            finally
            {
                objCommand.Dispose();
            }

            return true;
		}

		/// <summary>
		/// return the row of Account specified by the auto_increment ID
        /// </summary>
		/// <param name="record">Account record</param>
		/// <param name="acctID">Acct ID</param>
		/// <returns></returns>
        internal bool GetRow(ref AccountRecord record, int acctID)
		{
			// record is replaced with a fresh AccountRecord before the lookup, so a miss still
			// leaves the caller with an empty record and a false return.
			record = new AccountRecord();
			SqlCeDataReader reader = null;

			try
			{
				// The ID is an int formatted into the filter, so the WHERE text contains only
				// digits and an optional minus sign.
				string filter = string.Format("AcctID = {0}", acctID);
				GetRow(ref reader, filter, "");

				if (reader.Read())
				{
					// The direct casts need non-NULL columns of the matching type; a NULL value
					// makes the cast throw, and the catch rethrows it. AcctGrpID alone goes
					// through Convert.ToInt32, so it accepts any convertible numeric type.
					record.AcctID = (int)reader["AcctID"];
					record.AcctNbr = (string)reader["AcctNbr"];
					record.AcctName = (string)reader["AcctName"];
					record.BankName = (string)reader["BankName"];
					record.AcctGrpID = Convert.ToInt32(reader["AcctGrpID"]);
					record.OpeningBal = (decimal)reader["OpeningBal"];
					record.ClearedBal = (decimal)reader["ClearedBal"];
					record.CurrentBal = (decimal)reader["CurrentBal"];
					record.CcyCode = (string)reader["CcyCode"];
                    record.IncludeInTotal = (bool)reader["IncludeInTotal"];
					record.Phone = (string)reader["Phone"];
					record.Notes = (string)reader["Notes"];
					record.Icon = (string)reader["Icon"];
                    record.ModifiedDate = reader["ModifiedDate"].ToString();
                    // Returning from inside try still runs the finally block, so the reader is
                    // closed on a hit, a miss or an error.
                    return (true);
				}
			}
			catch (Exception e)
			{
				throw (new Exception(e.Message));
			}
			finally
			{
				if (reader != null && !reader.IsClosed)
				{
					reader.Close();
				}

			}

			return (false);
		}

		private bool IsUsed(int acctID)
		{
			// Set to 1 when the query returns a row and 0 when it does not, then converted to
			// bool.
			short shtResult = 0;
            SqlCeCommand objCommand = new SqlCeCommand();

            try
            {
                StringBuilder strSQL = new StringBuilder();
                // The UNION looks for the account both as a transaction account in TxnMaster and
                // as the account of a scheduled transfer in SchedTransfer.
                strSQL.Append("SELECT TxnID ");
                strSQL.Append("FROM ");
                strSQL.Append("TxnMaster tm ");
                strSQL.Append("WHERE ");
                strSQL.Append(string.Format("tm.TxnAcctID = {0} ", acctID, acctID));
                strSQL.Append("UNION ");
                strSQL.Append("SELECT SchID ");
                strSQL.Append("FROM ");
                strSQL.Append("SchedTransfer st ");
                strSQL.Append("WHERE ");
                strSQL.Append(string.Format("st.SchAcctID = {0} ", acctID, acctID));

                objCommand.Connection = Connection;
                objCommand.CommandText = strSQL.ToString();
                objCommand.CommandType = CommandType.Text;
                objCommand.CommandTimeout = 0;

                // ExecuteScalar returns null when the UNION yields no rows, so any referencing row
                // in either table marks the account as used.
                shtResult = (objCommand.ExecuteScalar() == null) ? (short)0 : (short)1;
                return Convert.ToBoolean(shtResult);
            }
            catch (Exception e)
            {
                throw (new Exception(e.Message));
            }
            finally
            {
                objCommand.Dispose();
            }

        }

        /// <summary>
        /// Reports whether another account already has this name. Rows whose AcctID equals acctID
        /// are excluded, which lets an update keep its own name.
        /// </summary>
        private bool IsExists(int acctID, string acctName)
        {
            short shtResult = 0;
            SqlCeCommand objCommand = new SqlCeCommand();

            try
            {
                StringBuilder strSQL = new StringBuilder();
                strSQL.Append("SELECT AcctID ");
                strSQL.Append("FROM ");
                strSQL.Append("Account ");
                strSQL.Append("WHERE ");
                // The ? markers are positional: they are filled in the order the parameters are
                // added below, not by parameter name.
                strSQL.Append("AcctID != ? AND ");
                strSQL.Append("AcctName = ? ");

                objCommand.Connection = Connection;
                objCommand.CommandText = strSQL.ToString();
                objCommand.CommandType = CommandType.Text;
                objCommand.CommandTimeout = 0;
                objCommand.Parameters.Add(new SqlCeParameter("@AcctID",acctID));
                // The name is trimmed before comparison, so "Cash " is checked as "Cash".
                objCommand.Parameters.Add(new SqlCeParameter("@AcctName",acctName.Trim()));

                shtResult = (objCommand.ExecuteScalar() == null) ? (short)0 : (short)1;
                return Convert.ToBoolean(shtResult);
            }
            catch (Exception e)
            {
                throw (new Exception(e.Message));
            }
            finally
            {
                objCommand.Dispose();
            }

        }

		#endregion

		#region Public Methods

		/// <summary>
		/// Insert a row into Account
		/// </summary>
		/// <param name="record">Account record</param>
		/// <returns></returns>
        internal int Insert(ref AccountRecord record)
		{
            SqlCeCommand objCommand = new SqlCeCommand();

            try
			{
                // Passing 0 as the ID to skip means every existing row with this name counts as a
                // duplicate, unless a row has AcctID 0.
                if (IsExists(0, record.AcctName))
                {
                    throw (new Exception(string.Format("Account '{0}' already exists.", record.AcctName)));
                }

				_SQLString = new StringBuilder();
				_SQLString.Append("INSERT INTO ACCOUNT ");
				_SQLString.Append("(AcctName, AcctNbr, BankName, AcctGrpID, ");
                _SQLString.Append("OpeningBal, ClearedBal, CurrentBal, CcyCode, ");
				_SQLString.Append("IncludeInTotal, Phone, Notes, Icon, ModifiedDate) ");
				_SQLString.Append("VALUES ");
				// There are thirteen ? markers, matching the thirteen columns listed above and the
				// thirteen parameters added below, in that order.
				_SQLString.Append("(?, ?, ?, ?, ?, ?, ?, ?, ");
				_SQLString.Append("?, ?, ?, ?, ?)");

				objCommand.Connection = Connection;
                objCommand.CommandText = _SQLString.ToString();
                objCommand.CommandType = CommandType.Text;
                objCommand.CommandTimeout = 0;

				objCommand.Parameters.Add(new SqlCeParameter("@AcctName", record.AcctName));
				objCommand.Parameters.Add(new SqlCeParameter("@AcctNbr", record.AcctNbr));
				objCommand.Parameters.Add(new SqlCeParameter("@BankName", record.BankName));
                objCommand.Parameters.Add(new SqlCeParameter("@AcctGrpID", record.AcctGrpID));
                objCommand.Parameters.Add(new SqlCeParameter("@OpeningBal", record.OpeningBal));
                // ClearedBal and CurrentBal are both bound to OpeningBal, so a new account opening
                // with 100 starts with cleared 100 and current 100.
                objCommand.Parameters.Add(new SqlCeParameter("@ClearedBal", record.OpeningBal));
                objCommand.Parameters.Add(new SqlCeParameter("@CurrentBal", record.OpeningBal));
				objCommand.Parameters.Add(new SqlCeParameter("@CcyCode", record.CcyCode));
                objCommand.Parameters.Add(new SqlCeParameter("@IncludeInTotal", record.IncludeInTotal));
				objCommand.Parameters.Add(new SqlCeParameter("@Phone", record.Phone));
				objCommand.Parameters.Add(new SqlCeParameter("@Notes", record.Notes));
				objCommand.Parameters.Add(new SqlCeParameter("@Icon", record.Icon));
				objCommand.Parameters.Add(new SqlCeParameter("@ModifiedDate", record.ModifiedDate));

				objCommand.ExecuteNonQuery();

				// Returns the result of GetIdentity, read on the same connection right after the
				// insert, instead of a success flag.
				return GetIdentity(Connection);
			}
			catch (Exception e)
			{
				throw (new Exception(e.Message));
			}
			finally
			{
				objCommand.Dispose();
			}

		}

		/// <summary>
		/// Update a row in Account
		/// </summary>
		/// <param name="record">Account record</param>
		/// <returns></returns>
        internal bool Update(ref AccountRecord record)
        {
            SqlCeCommand objCommand = new SqlCeCommand();

            try
			{
                // The account's own ID is excluded, so renaming to a name unused by other accounts
                // succeeds while taking another account's name throws.
                if (IsExists(record.AcctID, record.AcctName))
                {
                    throw (new Exception(string.Format("Account '{0}' already exists.",record.AcctName)));
                }

				_SQLString = new StringBuilder();
				_SQLString.Append("UPDATE Account ");
				_SQLString.Append("SET ");
                _SQLString.Append("AcctName = ?, AcctNbr = ?, BankName = ?, AcctGrpID = ?, ");
                _SQLString.Append("OpeningBal = ?, ");
                // The old opening balance is swapped out for the new one while the transaction
                // effects stay in place. For example, cleared 150, old opening 100 and new opening
                // 120 give 150 - 100 + 120 = 170. In SQL UPDATE the right-hand OpeningBal here
                // reads the row's value before this statement.
                _SQLString.Append("ClearedBal = (ClearedBal + (OpeningBal * -1) + ?), ");
                _SQLString.Append("CurrentBal = (CurrentBal + (OpeningBal * -1) + ?), ");
                _SQLString.Append("CcyCode = ?, IncludeInTotal = ?, Phone = ?, Notes = ?, ");
				// Icon is not in the SET list, so an update leaves the stored icon unchanged even
				// when record.Icon differs.
				_SQLString.Append("ModifiedDate = ? ");
				_SQLString.Append("WHERE ");
				_SQLString.Append("AcctId = ?");

                objCommand.Connection = Connection;
                objCommand.CommandText = _SQLString.ToString();
                objCommand.CommandType = CommandType.Text;
                objCommand.CommandTimeout = 0;

                objCommand.Parameters.Add(new SqlCeParameter("@AcctName", record.AcctName));
                objCommand.Parameters.Add(new SqlCeParameter("@AcctNbr", record.AcctNbr));
                objCommand.Parameters.Add(new SqlCeParameter("@BankName", record.BankName));
                objCommand.Parameters.Add(new SqlCeParameter("@AcctGrpID", record.AcctGrpID));
                objCommand.Parameters.Add(new SqlCeParameter("@OpeningBal", record.OpeningBal));
                // Both balance markers receive the new opening balance that the formulas above add
                // back.
                objCommand.Parameters.Add(new SqlCeParameter("@ClearedBal", record.OpeningBal));
                objCommand.Parameters.Add(new SqlCeParameter("@CurrentBal", record.OpeningBal));
                objCommand.Parameters.Add(new SqlCeParameter("@CcyCode", record.CcyCode));
                objCommand.Parameters.Add(new SqlCeParameter("@IncludeInTotal", record.IncludeInTotal));
                objCommand.Parameters.Add(new SqlCeParameter("@Phone", record.Phone));
                objCommand.Parameters.Add(new SqlCeParameter("@Notes", record.Notes));
                objCommand.Parameters.Add(new SqlCeParameter("@ModifiedDate", record.ModifiedDate));
                objCommand.Parameters.Add(new SqlCeParameter("@AcctId", record.AcctID));

                objCommand.ExecuteNonQuery();
            }
            catch (Exception e)
            {
                throw (new Exception(e.Message));
            }
            finally
            {
                objCommand.Dispose();
            }


            return true;
        }

        /// <summary>
        /// Rebuilds the balances as opening balance plus transaction totals, instead of adjusting
        /// them. For example, opening 100 with cleared total 25 and current total 40 gives
        /// ClearedBal 125 and CurrentBal 140.
        /// </summary>
        internal bool ResetAccountBalance(int acctID, decimal totalClearedBal, decimal totalCurrentBal)
        {
            SqlCeCommand objCommand = new SqlCeCommand();

            try
            {
                _SQLString = new StringBuilder();
                _SQLString.Append("UPDATE Account ");
                _SQLString.Append("SET ");
                _SQLString.Append("ClearedBal = OpeningBal + ?, ");
                _SQLString.Append("CurrentBal = OpeningBal + ?, ");
                _SQLString.Append("ModifiedDate = ? ");
                _SQLString.Append("WHERE ");
                _SQLString.Append("AcctId = ?");

                objCommand.Connection = Connection;
                objCommand.CommandText = _SQLString.ToString();
                objCommand.CommandType = CommandType.Text;
                objCommand.CommandTimeout = 0;

                // Joins the caller's transaction when one was set through SqlTransaction. Without
                // it the update runs on its own.
                if (_SqlTransaction != null)
                {
                    objCommand.Transaction = _SqlTransaction;
                }

                objCommand.Parameters.Add(new SqlCeParameter("@ClearedBal", totalClearedBal));
                objCommand.Parameters.Add(new SqlCeParameter("@CurrentBal", totalCurrentBal));
                // The timestamp is DateTime.Now as text, so its format follows the current
                // culture.
                objCommand.Parameters.Add(new SqlCeParameter("@ModifiedDate", DateTime.Now.ToString()));
                objCommand.Parameters.Add(new SqlCeParameter("@AcctId", acctID));

                objCommand.ExecuteNonQuery();

                return true;
            }
            catch (Exception e)
            {
                throw (new Exception(e.Message));
            }
            finally
            {
                objCommand.Dispose();
            }
        }

        /// <summary>
        /// Delete a row in Account
        /// </summary>
        /// <param name="AcctID">column AcctID of Account</param>
        /// <returns></returns>
        internal bool Delete(int acctID)
        {
            SqlCeCommand objCommand = new SqlCeCommand();

            try
            {
                // Deletion is refused while any TxnMaster or SchedTransfer row references the
                // account.
                if (IsUsed(acctID))
                {
                    throw (new Exception("This account is being used by one or more transaction or scheduled transfer."));
                }

                _SQLString = new StringBuilder();
                // Deletes by primary key through a positional parameter. An ID with no row deletes
                // nothing, and the method still returns true.
                _SQLString.Append("DELETE Account ");
                _SQLString.Append("WHERE ");
                _SQLString.Append("AcctId = ?");

                objCommand.Connection = Connection;
                objCommand.CommandText = _SQLString.ToString();
                objCommand.CommandType = CommandType.Text;
                objCommand.CommandTimeout = 0;

                objCommand.Parameters.Add(new SqlCeParameter("@AcctId", acctID));
                objCommand.ExecuteNonQuery();
            }
            catch (Exception e)
            {
                throw (new Exception(e.Message));
            }
            finally
            {
                objCommand.Dispose();
            }

            return true;

        }

        internal bool RecalculateBalance()
        {
            SqlCeDataReader dr = null;
            TxnMaster txnMaster = null;

            int acctID = 0;
            decimal totalCurrentBal = 0;
            decimal totalClearedBal = 0;

            try
            {
                // TxnMaster shares this object's connection. The reader it returns stays open
                // while ResetAccountBalance issues its updates on that same connection.
                txnMaster = new TxnMaster(this.Connection);
                txnMaster.GetTxnTotal(ref dr, "", "");

                // One pass per row of the totals reader. Accounts that the reader does not return
                // keep their current balances.
                while (dr.Read())
                {
                    // The reader must expose AcctID, CurrentTxnBal and ClearedTxnBal. A missing
                    // column or a NULL total throws and aborts the loop, and accounts already
                    // reset keep their new values.
                    acctID = (int)dr["AcctID"];
                    totalCurrentBal = (decimal)dr["CurrentTxnBal"];
                    totalClearedBal = (decimal)dr["ClearedTxnBal"];

                    if (!ResetAccountBalance(acctID, totalClearedBal, totalCurrentBal))
                    {
                        throw (new Exception("Error in processing."));
                    }

                }

                return true;
            }
            catch (Exception e)
            {
                throw (new Exception(e.Message));
            }
            finally
            {
                // The reader is closed and the TxnMaster disposed whether the loop completes or
                // throws.
                if (dr != null && !dr.IsClosed)
                {
                    dr.Close();
                }

                if (txnMaster != null)
                {
                    txnMaster.Dispose();
                }
            }
        }

		#endregion

		#region IDisposable Members

		public void Dispose()
		{
         
            // Disposal applies only to the self-opened Database. A caller-supplied connection
            // remains the caller's to close.
            if (_Connection == null && clsDatabase != null)
            {
                // close connection
                clsDatabase.Dispose();
            }

		}

		#endregion

	}
}
