/*
 * Reads and writes money transactions in a SQL Server CE database: rows of TxnMaster, their
 * TxnSplit lines, and the running balances kept on each Account row. Read methods build SELECT
 * text from a caller filter, the date and amount range properties and a sort, and return a DataSet
 * or an open reader. Write methods insert, delete, re-status, copy scheduled transfers and purge
 * cleared rows, and every write also adjusts Account balances through UpdateAccountBalance. All of
 * them share one connection and the _DBTxn field: a method that finds _DBTxn already set joins
 * that transaction, so Update can run Delete and Insert as one unit.
 */
using System;
using System.Collections;
using System.Text;

using System.Data;
using System.Data.SqlServerCe;	

namespace QuaraVik.DataMgr {

	/// <summary>
	/// Works either on a connection handed in by the caller or on one it opens itself through
	/// Database. The Connection property chooses between them, and Dispose closes only the one this
	/// class opened. Errors are rethrown as a plain Exception that carries only the original
	/// message.
	/// </summary>
	class TxnMaster : BaseCommon, IDisposable 
    {
        /// <summary>
        /// TxnTypeID as the device screens name it: 1 takes money out, 2 puts it in.
        /// </summary>
        internal enum TXN_TYPE
        {
            Withdrawal = TransactionType.Debit,
            Deposit = TransactionType.Credit
        }

        #region Class Variables
        //
        // class variables
        private StringBuilder _SQLString;
        /// <summary>
        /// Connection passed to the second constructor. It belongs to the caller and Dispose never
        /// closes it.
        /// </summary>
        private SqlCeConnection _Connection;
        /// <summary>
        /// Connection taken from clsDatabase by the parameterless constructor. It is used only when
        /// _Connection is null.
        /// </summary>
        private SqlCeConnection _NewConnection;
        /// <summary>
        /// Database wrapper opened by the parameterless constructor. It stays null when a
        /// connection is passed in, and Dispose releases it only in the case where it was opened
        /// here.
        /// </summary>
        private Database clsDatabase;

        /// <summary>
        /// Transaction shared by every write method. A non-null value means an outer method
        /// (Update, ClearNPurgeTxn) owns it: Insert and Delete then enlist their commands in it and
        /// leave commit, rollback and disposal to that owner. Owning methods set it back to null in
        /// their finally block, so the next call starts clean.
        /// </summary>
        private SqlCeTransaction _DBTxn;

		/// <summary>
		/// Optional filter values read by GetRowsToExport and GetAllRows. They persist across calls
		/// on the same instance, so a range set for one query also narrows later ones until it is
		/// reset.
		/// </summary>
		private DateTime _FromDate;
        private DateTime _ToDate;
        private decimal _MinAmount;
		private decimal _MaxAmount;

        #endregion

        #region Public Properties
        //
        // public properties
        public TxnMaster()
        {
            try
            {
                // Opens a database of its own, so this instance owns the connection and Dispose
                // will release it.
                clsDatabase = new Database();
                clsDatabase.Open();
                this._NewConnection = clsDatabase.Connection;

            }
            catch (Exception Ex)
            {
                throw new Exception(Ex.Message);
            }
        }

        /// <summary>
        /// Uses a connection the caller already holds. No Database object is created here, so
        /// clsDatabase stays null and Dispose leaves the connection open for the caller.
        /// </summary>
        public TxnMaster(System.Data.SqlServerCe.SqlCeConnection sqlConnection)
        {
            this._Connection = sqlConnection;
        }

        /// <summary>
        /// The finalizer reuses Dispose. Only the self-opened Database can be released through it.
        /// </summary>
        ~TxnMaster()
        {
            Dispose();
        }

        /// <summary>
        /// Resolves which connection the commands run on: the caller's if one was given, otherwise
        /// the self-opened one.
        /// </summary>
        public System.Data.SqlServerCe.SqlCeConnection Connection
        {
            get 
            {
                if (this._Connection != null)
                    return this._Connection;
                else
                    return this._NewConnection;
            }
        }

		/// <summary>
		/// No validation happens here. GetDateRange later swaps FromDate and ToDate in place when
		/// they are given in reverse order.
		/// </summary>
		internal DateTime FromDate
		{
			get{return this._FromDate;}
			set{this._FromDate = value;}
		}

		internal DateTime ToDate
		{
			get{return this._ToDate;}
			set{this._ToDate = value;}
		}

		/// <summary>
		/// A value of 0 means "no bound" for MinAmount and MaxAmount alike. GetAmountRange may swap
		/// the two values in place.
		/// </summary>
		internal decimal MinAmount
		{
			get{return this._MinAmount;}
			set{this._MinAmount = value;}
		}

		internal decimal MaxAmount
		{
			get{return this._MaxAmount;}
			set{this._MaxAmount = value;}
		}
        #endregion
		
        #region Private Functions

        /// <summary>
        /// Get From and To Dates, make sure the date range is incremental
        /// </summary>
        /// <returns></returns>
		private bool GetDateRange()
		{
			// Convert.ToDateTime(null) gives DateTime.MinValue, which is also the default of an
			// unset DateTime field. So the date filter applies only when both ends have been
			// assigned.
			if(this._FromDate.Equals(Convert.ToDateTime(null)) ||
				this._ToDate.Equals(Convert.ToDateTime(null)))
			{
				return false;
			}
			else
			{
				// Example: FromDate 10 March and ToDate 1 March are swapped, so the query uses 1
				// March to 10 March. The swap is written back to the fields, so the properties
				// stay ordered afterwards.
				DateTime dat = this._FromDate;
				if(this._FromDate > this._ToDate)
				{
					this._FromDate = this._ToDate;
					this._ToDate = dat;
				}
				return true;
			}
		}

        /// <summary>
        /// Get Min and Max Amount, make sure property are set right
        /// </summary>
        /// <returns></returns>
		private bool GetAmountRange()
		{
            // The range counts as present when either bound is positive. Negative or zero bounds
            // alone mean no amount filter.
            if (this._MinAmount > 0 || this._MaxAmount > 0)
            {
                decimal amt = this._MinAmount;
                // The swap is skipped when MaxAmount is 0, because 0 means "no upper bound".
                // Example: Min 50 and Max 20 become 20..50. Min 50 and Max 0 stay as they are and
                // give a minimum-only filter.
                if (amt > this._MaxAmount && !this._MaxAmount.Equals(0))
				{
					this._MinAmount = this._MaxAmount;
					this._MaxAmount = amt;
				}
				return true;
			}
			else
				return false ;
		}
        #endregion

        #region DataMethods
        /// <summary>
        /// Refactored Version
        /// </summary>
        /// <param name="ds"></param>
        /// <param name="filter"></param>
        /// <param name="sort"></param>
        /// <param name="limitedInfo">true limits the fields to transaction table only, flase joins all</param>
        /// <returns></returns>
     	public bool GetRowsToExport(ref DataSet ds, 
			string filter,
			string sort, 
			bool limitedInfo)
		{
			// Fills ds with either a short column set (limitedInfo) or the full joined view,
			// filtered and sorted as the caller asks. The caller's filter and sort are pasted into
			// the SQL text as given, so they must use the aliases t, p, c, pc and a that the
			// chosen query defines. The query runs on clsDatabase.Connection and not on the
			// Connection property.
			SqlCeCommand cmd = new SqlCeCommand ();
			SqlCeDataAdapter dapt = null ;

			try
			{
				// A null DataSet is replaced by a new one. Because ds is passed by ref, the caller
				// receives that new instance.
				if(ds == null)
					ds = new DataSet ();

				this._SQLString = new StringBuilder ();

				// Will be used in Backup/Export routine
				if(limitedInfo)
				{
					// The short form returns an empty TxnCatName column instead of resolving
					// categories, so it needs only the Payee join.
					this._SQLString.Append ("SELECT t.TxnRefNbr, t.TxnDate, ");
					this._SQLString.Append ("p.PayeeName, ");
					this._SQLString.Append ("t.StatusID, t.TxnAmount, '' AS TxnCatName, t.Notes ");
					
					this._SQLString.Append ("FROM ");
					this._SQLString.Append ("TxnMaster t ");
					this._SQLString.Append ("LEFT JOIN ");
					this._SQLString.Append ("Payee p ");
					this._SQLString.Append ("ON ");
					this._SQLString.Append ("p.PayeeID = t.TxnPayeeID ");
				}
				else
				{
					// The full form resolves a readable category label and splits TxnAmount into
					// separate debit and credit columns, using the same joins as GetAllRows.
					this._SQLString.Append ("SELECT t.TxnID, t.TxnAcctID,  ");
					this._SQLString.Append ("t.TxnPayeeID, p.PayeeName, ");
					this._SQLString.Append ("t.TxnCatID, ");
					
					//
					// I am using nested CASE for easy compatiblity with SQL Server CE
					//
					this._SQLString.Append (string.Format("case when t.TxnCatID >= {0} then ('TFR:' + a.AcctName) ", GlobalVariable.StartingAcctID));
					// Label rules: a TxnCatID at or above StartingAcctID is an account, shown as
					// "TFR:" plus the account name. 0 gives an empty label and -1 gives
					// '--Split--'. Any other positive value is a category. Other negative values
					// match no branch and yield NULL.
					this._SQLString.Append ("     when t.TxnCatID = 0 then '' ");
					this._SQLString.Append ("     when t.TxnCatID = -1 then '--Split--' ");
					this._SQLString.Append (string.Format("     when t.TxnCatID > 0 AND t.TxnCatID < {0} then ",GlobalVariable.StartingAcctID));
					this._SQLString.Append ("         (case	when pc.TxnCatName is null then c.TxnCatName ");
					this._SQLString.Append ("                 else pc.TxnCatName + '->' + c.TxnCatName ");
					this._SQLString.Append ("                 end) ");
					this._SQLString.Append ("end ");

					this._SQLString.Append ("AS TxnCatName, ");
					this._SQLString.Append ("t.TxnTypeId, t.StatusID, t.TxnAmount, ");
					// Withdrawal amounts are stored negative, so multiplying by -1 makes DrAmount
					// positive. Example: a stored -25 with type 1 gives DrAmount 25 and CrAmount
					// 0, and a stored 40 with type 2 gives DrAmount 0 and CrAmount 40.
					this._SQLString.Append ("(CASE t.TxnTypeId WHEN 1 THEN t.TxnAmount * -1 ELSE 0 END) AS DrAmount, ");
					this._SQLString.Append ("(CASE t.TxnTypeId WHEN 2 THEN t.TxnAmount ELSE 0 END) AS CrAmount, ");
					this._SQLString.Append ("t.Notes, t.IsChild, t.ModifiedDate ");
					
					this._SQLString.Append ("FROM ");
					this._SQLString.Append ("TxnMaster t ");
					this._SQLString.Append ("LEFT JOIN ");
					this._SQLString.Append ("Payee p ");
					this._SQLString.Append ("ON ");
					this._SQLString.Append ("p.PayeeID = t.TxnPayeeID ");
					this._SQLString.Append ("LEFT JOIN ");
					this._SQLString.Append ("TxnCategory c ");
					this._SQLString.Append ("ON ");
					this._SQLString.Append ("c.TxnCatID = t.TxnCatID ");
					this._SQLString.Append ("LEFT JOIN ");
					this._SQLString.Append ("TxnCategory pc ");
					this._SQLString.Append ("ON ");
					// The parent join matches only a top-level parent (ParentTxnCatID = 0).
					// Example: "Fuel" under top-level "Auto" becomes "Auto->Fuel". If Fuel's
					// parent has a parent of its own, pc finds no row, pc.TxnCatName is null, and
					// the label is just "Fuel".
					this._SQLString.Append ("pc.TxnCatID = c.ParentTxnCatID AND ");
					this._SQLString.Append ("pc.ParentTxnCatID = 0 ");
					this._SQLString.Append ("LEFT JOIN ");
					this._SQLString.Append ("Account a ");
					this._SQLString.Append ("ON ");
					this._SQLString.Append ("a.AcctID = t.TxnCatID ");
				}

				// The WHERE body is built in pieces: the caller's filter first, then the date and
				// amount clauses, each prefixed with AND only when something is already in front
				// of it.
				StringBuilder sbFilter = new StringBuilder ();
				if(filter.Length > 0)
					sbFilter.Append (filter);
			
				// Dates are written as text in the current culture's short date pattern ("d") and
				// compared against TxnDate as quoted literals.
				if(this.GetDateRange())
                    sbFilter.Append(string.Format("{0} (t.TxnDate >= '{1}' AND t.TxnDate <= '{2}') ",
                        sbFilter.Length > 0 ? " AND " : " ",
                        this._FromDate.ToString("d"), 
                        this._ToDate.ToString("d")));

				// Bounds compare against ABS(TxnAmount), so negative withdrawals and positive
				// deposits are measured on the same scale. Example: Min 10 and Max 100 keep both
				// -50 and 50.
				if(this.GetAmountRange())
				{
                    // Only the separator is written here, " AND " or a blank, followed by a
                    // newline. The clause itself follows in one of the three branches below.
                    sbFilter.Append(string.Format("{0}\n", sbFilter.Length > 0 ? " AND " : " "));
                    if (this._MinAmount > 0 && this._MaxAmount > 0)
                        sbFilter.Append(string.Format("(ABS(t.TxnAmount) >= {0} AND ABS(t.TxnAmount) <= {1}) \n",
                            this._MinAmount,
                            this.MaxAmount));
                    else if (this._MinAmount > 0)
                        sbFilter.Append(string.Format("(ABS(t.TxnAmount) >= {0}) \n",
                            this._MinAmount));
                    else if (this._MaxAmount > 0)
                        sbFilter.Append(string.Format("(ABS(t.TxnAmount) <= {0}) \n",
                            this._MaxAmount));
				}

				// WHERE is added only when some condition was collected. An empty filter with no
				// ranges returns every row.
				if(sbFilter.Length > 0)
				{
					this._SQLString.Append (" WHERE ");
					this._SQLString.Append (sbFilter);
				}

				// The sort text goes in verbatim after ORDER BY. An empty string leaves the row
				// order to the database.
				if(sort.Length > 0)
				{
					this._SQLString.Append (" ORDER BY ");
					this._SQLString.Append (sort);
				}

                // A CommandTimeout of 0 places no time limit on the command.
                cmd.Connection = this.clsDatabase.Connection;
				cmd.CommandText = this._SQLString.ToString ();
				cmd.CommandType = CommandType.Text;
				cmd.CommandTimeout = 0;
				dapt = new SqlCeDataAdapter (cmd);
				// Fill opens and closes the connection as needed and copies all rows into ds, so
				// no reader stays open once the method returns.
				dapt.Fill (ds);
			}
			catch(Exception Ex)
			{
				// The catch rethrows and the finally disposes the adapter and the command on every
				// path. The method returns true only after a successful fill.
				throw new Exception (Ex.Message);
			}
			finally
			{
				((IDisposable)dapt).Dispose();
				dapt = null ;
				((IDisposable)cmd).Dispose();
				cmd = null;
			}

			return true;
		}

        /// <summary>
        /// Same query building as GetRowsToExport, but it returns an open SqlCeDataReader through
        /// dr and runs on the Connection property. The short form adds TxnID and IsChild and drops
        /// the category label. The caller must close dr. Disposing the command in the finally block
        /// does not close the reader it produced.
        /// </summary>
        internal bool GetAllRows(ref SqlCeDataReader dr,
            string filter,
            string sort,
            bool limitedInfo)
        {
            SqlCeCommand cmd = new SqlCeCommand();
            try
            {
                this._SQLString = new StringBuilder();

                // Will be used in On Open
                if (limitedInfo)
                {
                    // The short form leaves out Notes and the category joins and keeps only what a
                    // list row needs, including TxnID and IsChild.
                    this._SQLString.Append("SELECT t.TxnID, t.TxnRefNbr, t.TxnDate, ");
                    this._SQLString.Append("p.PayeeName, ");
                    this._SQLString.Append("t.StatusID, t.TxnAmount, ");
                    this._SQLString.Append("t.IsChild ");
                    this._SQLString.Append("FROM ");
                    this._SQLString.Append("TxnMaster t ");
                    this._SQLString.Append("LEFT JOIN ");
                    this._SQLString.Append("Payee p ");
                    this._SQLString.Append("ON ");
                    this._SQLString.Append("p.PayeeID = t.TxnPayeeID ");
                }
                else
                {
                    // The full form adds TxnRefNbr and TxnDate to the columns of the full export
                    // query. The CASE label and the debit and credit split are otherwise the same.
                    this._SQLString.Append("SELECT t.TxnID, t.TxnAcctID, t.TxnRefNbr, t.TxnDate, ");
                    this._SQLString.Append("t.TxnPayeeID, p.PayeeName, ");
                    this._SQLString.Append("t.TxnCatID, ");

                    //
                    // I am using nested CASE for easy compatiblity with SQL Server CE
                    //
                    this._SQLString.Append(string.Format("case when t.TxnCatID >= {0} then ('TFR:' + a.AcctName) ",
                        GlobalVariable.StartingAcctID));
                    this._SQLString.Append("     when t.TxnCatID = 0 then '' ");
                    this._SQLString.Append("     when t.TxnCatID = -1 then '--Split--' ");
                    this._SQLString.Append(string.Format("     when t.TxnCatID > 0 AND t.TxnCatID < {0} then ",
                        GlobalVariable.StartingAcctID));
                    this._SQLString.Append("         (case	when pc.TxnCatName is null then c.TxnCatName ");
                    this._SQLString.Append("                 else pc.TxnCatName + '->' + c.TxnCatName ");
                    this._SQLString.Append("                 end) ");
                    this._SQLString.Append("end ");

                    this._SQLString.Append("AS TxnCatName, ");
                    this._SQLString.Append("t.TxnTypeId, t.StatusID, t.TxnAmount, ");
                    this._SQLString.Append("(CASE t.TxnTypeId WHEN 1 THEN t.TxnAmount * -1 ELSE 0 END) AS DrAmount, ");
                    this._SQLString.Append("(CASE t.TxnTypeId WHEN 2 THEN t.TxnAmount ELSE 0 END) AS CrAmount, ");
                    this._SQLString.Append("t.Notes, t.IsChild, t.ModifiedDate ");

                    this._SQLString.Append("FROM ");
                    this._SQLString.Append("TxnMaster t ");
                    this._SQLString.Append("LEFT JOIN ");
                    this._SQLString.Append("Payee p ");
                    this._SQLString.Append("ON ");
                    this._SQLString.Append("p.PayeeID = t.TxnPayeeID ");
                    this._SQLString.Append("LEFT JOIN ");
                    this._SQLString.Append("TxnCategory c ");
                    this._SQLString.Append("ON ");
                    this._SQLString.Append("c.TxnCatID = t.TxnCatID ");
                    this._SQLString.Append("LEFT JOIN ");
                    this._SQLString.Append("TxnCategory pc ");
                    this._SQLString.Append("ON ");
                    this._SQLString.Append("pc.TxnCatID = c.ParentTxnCatID AND ");
                    this._SQLString.Append("pc.ParentTxnCatID = 0 ");
                    this._SQLString.Append("LEFT JOIN ");
                    this._SQLString.Append("Account a ");
                    this._SQLString.Append("ON ");
                    this._SQLString.Append("a.AcctID = t.TxnCatID ");
                }

                // The filter is assembled exactly as in GetRowsToExport, including the in-place
                // reordering of the date and amount ranges.
                StringBuilder sbFilter = new StringBuilder();
                if (filter.Length > 0)
                    sbFilter.Append(filter);

                if (this.GetDateRange())
                    sbFilter.Append(string.Format("{0} (t.TxnDate >= '{1}' AND t.TxnDate <= '{2}') ",
                        sbFilter.Length > 0 ? " AND " : " ",
                        this._FromDate.ToString("d"),
                        this._ToDate.ToString("d")));

                if (this.GetAmountRange())
                {
                    sbFilter.Append(string.Format("{0}\n", sbFilter.Length > 0 ? " AND " : " "));
                    if (this._MinAmount > 0 && this._MaxAmount > 0)
                        sbFilter.Append(string.Format("(ABS(t.TxnAmount) >= {0} AND ABS(t.TxnAmount) <= {1}) \n",
                            this._MinAmount,
                            this.MaxAmount));
                    else if (this._MinAmount > 0)
                        sbFilter.Append(string.Format("(ABS(t.TxnAmount) >= {0}) \n",
                            this._MinAmount));
                    else if (this._MaxAmount > 0)
                        sbFilter.Append(string.Format("(ABS(t.TxnAmount) <= {0}) \n",
                            this._MaxAmount));
                }

                if (sbFilter.Length > 0)
                {
                    this._SQLString.Append(" WHERE ");
                    this._SQLString.Append(sbFilter);
                }

                if (sort.Length > 0)
                {
                    this._SQLString.Append(" ORDER BY ");
                    this._SQLString.Append(sort);
                }

                // Unlike the export query, this runs on whichever connection the Connection
                // property resolves, so it also works for an instance built on a caller's
                // connection.
                cmd.Connection = this.Connection;
                cmd.CommandText = this._SQLString.ToString();
                cmd.CommandType = CommandType.Text;
                cmd.CommandTimeout = 0;
                // The reader is handed back open, and the caller must close it. No transaction is
                // attached, so the read runs outside any pending _DBTxn.
                dr = cmd.ExecuteReader();
            }
            catch (Exception Ex)
            {
                throw new Exception(Ex.Message);
            }
            finally
            {
                ((IDisposable)cmd).Dispose();
            }

            return true;
        }

        /// <summary>
        /// Simple Version with LIKE
        /// </summary>
        /// <param name="dr"></param>
        /// <param name="filter"></param>
        /// <param name="sort"></param>
        /// <returns></returns>
        private bool GetRow(ref SqlCeDataReader dr,
            string filter,
            string sort)
        {
            SqlCeCommand cmd = new SqlCeCommand();
            try
            {
                this._SQLString = new StringBuilder();

                // Reads every column of TxnMaster with no joins. The caller's filter must name raw
                // TxnMaster columns or use the alias t.
                this._SQLString.Append("SELECT * FROM TxnMaster t ");
                if (filter.Length > 0)
                {
                    this._SQLString.Append(" WHERE ");
                    this._SQLString.Append(filter);
                }

                if (sort.Length > 0)
                {
                    this._SQLString.Append(" ORDER BY ");
                    this._SQLString.Append(sort);
                }

                cmd.Connection = this.Connection;
                cmd.CommandText = this._SQLString.ToString();
                cmd.CommandType = CommandType.Text;
                cmd.CommandTimeout = 0;

                // Returned open to the caller, which closes it. Both GetRow(record...) and
                // GetTransferInfo close it in their finally blocks.
                dr = cmd.ExecuteReader();
            }
            catch (Exception Ex)
            {
                throw new Exception(Ex.Message);
            }
            finally
            {
                ((IDisposable)cmd).Dispose();
            }

            return true;
        }

        /// <summary>
        /// Loads the first row matching the account and transaction ID into a fresh record and
        /// returns false when no row matches. The ID pair identifies one leg, because the mirror
        /// leg of a transfer shares the TxnID but sits under another account.
        /// </summary>
        internal bool GetRow(ref TxnMasterRecord record, int acctID, int txnID)
        {
            record = new TxnMasterRecord();
            SqlCeDataReader dr = null;
            string filter;

            try
            {
                // The IDs are integers formatted into the filter text and not bound as parameters.
                filter = string.Format("TxnAcctID = {0} AND TxnID = {1}",
                    acctID,
                    txnID);

                this.GetRow(ref dr, filter, "");

                // Only the first matching row is read. Any further rows stay unread and are
                // dropped when the finally block closes the reader.
                if (dr.Read())
                {
                    record.TxnID = (int)dr["TxnID"];
                    record.TxnAcctID = (int)dr["TxnAcctID"];
                    record.TxnRefNbr = (string)dr["TxnRefNbr"];
                    // The date is turned into short-date text in the current culture, the form the
                    // record carries and Insert writes back.
                    record.TxnDate = Convert.ToDateTime(dr["TxnDate"]).ToString("d");
                    record.TxnTypeID = Convert.ToInt16(dr["TxnTypeID"]);
                    record.TxnPayeeID = (int)dr["TxnPayeeID"];
                    // The stored sign is removed here: -30 becomes 30. The sign lives in
                    // TxnTypeID, and Insert applies it again, so a record can round-trip through
                    // Update without flipping direction.
                    record.TxnAmount = Math.Abs(Convert.ToDecimal(dr["TxnAmount"]));
                    record.TxnCatID = (int)dr["TxnCatID"];
                    record.StatusID = Convert.ToInt16(dr["StatusID"]);
                    record.Notes = (string)dr["Notes"];
                    record.IsChild = (bool)dr["IsChild"];
                    record.ModifiedDate = dr["ModifiedDate"].ToString();
                    return true;
                }
                else
                    return false;
            }
            catch (Exception Ex)
            {
                throw new Exception(Ex.Message);
            }
            finally
            {
                // The reader is closed on every path, including the early returns from inside the
                // try block.
                if (dr != null && !dr.IsClosed)
                    dr.Close();
            } 
        }

        /// <summary>
        /// Allocates the next transaction ID as MAX(TxnID) + 1. An empty table gives COALESCE 0 and
        /// therefore ID 1. The query runs before any transaction is begun and takes no lock, so two
        /// writers working at once could read the same maximum.
        /// </summary>
        private int GetNextTxnID()
        {
            Int32 txnID = 0;
            SqlCeCommand cmd = new SqlCeCommand();

            try
            {
                StringBuilder sqlString = new StringBuilder();
                sqlString.Append("SELECT COALESCE (MAX(TxnID), 0) ");
                sqlString.Append("FROM ");
                sqlString.Append("TxnMaster ");

                cmd.Connection = this.Connection;
                cmd.CommandText = sqlString.ToString();
                cmd.CommandType = CommandType.Text;
                cmd.CommandTimeout = 0;
                
                // ExecuteScalar returns the single aggregate value. Convert.ToInt32 turns it into
                // an int before the increment.
                txnID = Convert.ToInt32(cmd.ExecuteScalar());
                txnID++;
            }
            catch (Exception Ex)
            {
                throw new Exception(Ex.Message);
            }
            finally
            {
                ((IDisposable)cmd).Dispose();
            }
            return txnID;
        }

        /// <summary>
        /// Balances of all accounts, because account 0 means no account filter in
        /// fncGetBalanceAsOf.
        /// </summary>
        internal bool GetBalanceAsOf(string asofdate, ref SqlCeDataReader dr)
        {
            return fncGetBalanceAsOf(0, asofdate, ref dr);        
        }

        internal bool GetBalanceAsOf(int acctID, string asofdate, ref SqlCeDataReader dr)
        {
            return fncGetBalanceAsOf(acctID, asofdate, ref dr);        
        }

        /// <summary>
        /// Returns per-account balances recomputed from OpeningBal plus transactions dated up to
        /// asofdate, beside the stored CurrentBal and ClearedBal. An empty asofdate counts every
        /// transaction. acctID 0 returns all accounts ordered by name, and any positive ID returns
        /// just that account. The reader is returned open.
        /// </summary>
        private bool fncGetBalanceAsOf(int acctID, string asofdate, ref SqlCeDataReader dr)
        {
            SqlCeCommand cmd = new SqlCeCommand();
            try
            {
                this._SQLString = new StringBuilder();
                this._SQLString.Append("SELECT a.AcctID, a.AcctName, a.OpeningBal, a.CurrentBal AS CompleteCurrentBal, a.ClearedBal AS CompleteClearedBal, ");
                // COALESCE turns the NULL sum of an account with no matching transactions into 0,
                // so such an account reports its opening balance. Example: OpeningBal 100 with
                // rows -30 and 50 gives CurrentBal 120.
                this._SQLString.Append("(a.OpeningBal + COALESCE ( ");
                this._SQLString.Append("SUM( t.TxnAmount ), 0)) ");
                this._SQLString.Append(" AS CurrentBal, ");
                this._SQLString.Append("(a.OpeningBal + COALESCE ( ");
                // Only rows with StatusID 1 count toward the computed cleared balance. Example:
                // OpeningBal 100, a status-1 row of -30 and a status-0 row of 50 give ClearedBal
                // 70.
                this._SQLString.Append("SUM( case when StatusID = 1 then t.TxnAmount ELSE 0 END), 0)) ");
                this._SQLString.Append(" AS ClearedBal ");

                this._SQLString.Append("FROM ");
                this._SQLString.Append("Account a ");

                this._SQLString.Append("LEFT JOIN ");
                this._SQLString.Append("TxnMaster t ");
                this._SQLString.Append("ON ");
                this._SQLString.Append("t.TxnAcctID = a.AcctID ");
                // The date condition sits in the ON clause rather than in WHERE, so an account
                // whose transactions are all later still returns a row, with its opening balance
                // as both totals.
                if (asofdate.Length > 0)
                    this._SQLString.Append(" AND t.TxnDate <= ? ");

                if (acctID > 0)
                {
                    this._SQLString.Append(" WHERE ");
                    this._SQLString.Append(string.Format("a.AcctID = {0} ", acctID));
                }

                this._SQLString.Append(" GROUP BY ");
                this._SQLString.Append("a.AcctID, a.AcctName, a.OpeningBal, a.ClearedBal, a.CurrentBal ");

                // The ORDER BY is added only for the all-accounts case, since a single account
                // yields at most one row.
                if (acctID == 0)
                {
                    this._SQLString.Append(" ORDER BY ");
                    this._SQLString.Append("a.AcctName ");
                }

                cmd.Connection = this.Connection;
                cmd.CommandText = this._SQLString.ToString();
                cmd.CommandType = CommandType.Text;
                cmd.CommandTimeout = 0;
                // The date parameter is bound only when the ? placeholder was written into the
                // text, so placeholders and parameters stay in step.
                if (asofdate.Length > 0)
                    cmd.Parameters.Add(new SqlCeParameter("@TxnDate", asofdate));
                dr = cmd.ExecuteReader();
            }
            catch (Exception Ex)
            {
                throw new Exception(Ex.Message);
            }
            finally
            {
                ((IDisposable)cmd).Dispose();
            }

            return true;
        }

        /// <summary>
        /// Totals without a date bound: the empty asofdate means every transaction row counts.
        /// </summary>
        internal bool GetTxnTotal(ref SqlCeDataReader dr, string filter, string sort)
        {
            return this.GetTxnTotal(ref dr, filter, sort, string.Empty);
        }

        /// <summary>
        /// Per-account sums of TxnAmount (CurrentTxnBal) and of status-1 amounts (ClearedTxnBal),
        /// without the opening balance. The filter is appended after WHERE and must refer to the
        /// Account alias a, as in "a.AcctID = 5". The reader is returned open.
        /// </summary>
        private bool GetTxnTotal(ref SqlCeDataReader dr, string filter, string sort, string asofdate)
        {
            SqlCeCommand cmd = new SqlCeCommand();
            try
            {
                this._SQLString = new StringBuilder();
                this._SQLString.Append("SELECT a.AcctID, ");
                this._SQLString.Append("COALESCE ( ");
                this._SQLString.Append("SUM( TxnAmount ), 0) ");
                this._SQLString.Append(" AS CurrentTxnBal, ");
                this._SQLString.Append("COALESCE ( ");
                this._SQLString.Append("SUM( case when StatusID = 1 then TxnAmount else 0 end), 0) ");
                this._SQLString.Append(" AS ClearedTxnBal ");

                this._SQLString.Append("FROM ");
                this._SQLString.Append("Account a ");

                this._SQLString.Append("LEFT JOIN ");
                this._SQLString.Append("TxnMaster t ");
                this._SQLString.Append("ON ");
                this._SQLString.Append("t.TxnAcctID = a.AcctID ");
                // As in fncGetBalanceAsOf, the date bound sits in the join, so accounts with no
                // qualifying rows still return a zero total.
                if (asofdate.Length > 0)
                    this._SQLString.Append(" AND t.TxnDate <= ? ");

                if (filter.Length > 0)
                {
                    this._SQLString.Append(" WHERE ");
                    this._SQLString.Append(filter);
                }

                this._SQLString.Append(" GROUP BY ");
                this._SQLString.Append("a.AcctID ");

                if (sort.Length > 0)
                {
                    this._SQLString.Append(" ORDER BY ");
                    this._SQLString.Append(sort);
                }

                cmd.Connection = this.Connection;
                cmd.CommandText = this._SQLString.ToString();
                cmd.CommandType = CommandType.Text;
                cmd.CommandTimeout = 0;
                // Enlisting in the pending transaction lets PurgeClearedTxn read totals that
                // include its own uncommitted changes, such as rows already deleted.
                if (this._DBTxn != null)
                {
                    cmd.Transaction = this._DBTxn;
                }
                if (asofdate.Length > 0)
                    cmd.Parameters.Add(new SqlCeParameter("@TxnDate", asofdate));

                // The reader is returned open. The caller has to close it before running the next
                // reader into the same variable.
                dr = cmd.ExecuteReader();
            }
            catch (Exception Ex)
            {
                throw new Exception(Ex.Message);
            }
            finally
            {
                ((IDisposable)cmd).Dispose();
            }

            return true;
        }

        /// <summary>
        /// This procedure update Account balance with the latest changes.
        /// Please ensure all validation are taking care of before it gets called.
        /// </summary>
        /// <param name="acctID"></param>
        /// <param name="txnAmount"></param>
        /// <param name="newStatusID"></param>
        /// <param name="operationType"></param>
        /// <returns></returns>
        private bool UpdateAccountBalance(int acctID,
                                            decimal txnAmount,
                                            int newStatusID,
                                            OperationType operationType)
        {
            SqlCeCommand cmd = new SqlCeCommand();

            // check to see if it is new record, or not in cleared status
            decimal clearedBal = 0;
            decimal currentBal = 0;

            try
            {
                // Turns one transaction leg into increments for ClearedBal and CurrentBal.
                // txnAmount is the signed stored amount. Traces: insert status 0, -30 gives
                // current -30 and cleared 0. Insert status 1, -30 gives both -30. Delete status 1,
                // -30 gives both +30. Update to status 1 gives cleared -30 only. Update to status
                // 0 gives cleared +30 only. Any other status value leaves both at 0, so only
                // ModifiedDate changes.
                switch (newStatusID)
                {
                    // For Update the status is toggling, so the leg is already counted in
                    // CurrentBal and only ClearedBal moves: the amount is added when the leg turns
                    // status 1.
                    case 1:
                        if (operationType == OperationType.Update)
                        {
                            // This restriction allows user change transaction status in a status
                            // toggle. When a cleared status is modified to new status
                            // we need to subtract the cleared amount from the cleared status of the account
                            clearedBal = txnAmount;
                        }
                        else
                        {
                            // For other operation, we are operating in both buckets.
                            currentBal = txnAmount * ((operationType == OperationType.Delete) ? -1 : 1);
                            clearedBal = txnAmount * ((operationType == OperationType.Delete) ? -1 : 1);
                        }
                        break;
                    // Turning a status-1 leg back to 0 takes its amount out of ClearedBal. For an
                    // insert or delete at status 0, the leg touches only CurrentBal.
                    case 0:
                        if (operationType == OperationType.Update)
                        {
                            // This restriction allows user change transaction status in a status
                            //	toggle. When a cleared status is modified to new status,
                            //	we need to subtract the amount from cleared status to the account
                            clearedBal = txnAmount * -1;
                        }
                        else
                        {
                            // For other operation, we are operating in current bucket
                            currentBal = txnAmount * ((operationType == OperationType.Delete) ? -1 : 1);
                        }
                        break;
                }

                // Both balances are changed as increments on the stored values and never
                // recomputed, so each call must be matched by its reverse, as Delete does for
                // every leg Insert added.
                this._SQLString = new StringBuilder();
                this._SQLString.Append("UPDATE Account ");
                this._SQLString.Append("SET ");
                this._SQLString.Append("ClearedBal = (ClearedBal + ?), ");
                this._SQLString.Append("CurrentBal = (CurrentBal + ?), ");
                this._SQLString.Append("ModifiedDate = ? ");
                this._SQLString.Append("WHERE ");
                this._SQLString.Append("AcctId = ?");

                cmd.Connection = this.Connection;
                cmd.CommandText = this._SQLString.ToString();
                cmd.CommandType = CommandType.Text;
                cmd.CommandTimeout = 0;
                // The transaction is attached without a null check. Every caller shown runs it
                // while _DBTxn is open, so the change commits or rolls back together with the row
                // change it accounts for.
                cmd.Transaction = this._DBTxn;

                // Parameters are added in the same order as the ? markers in the text: cleared,
                // current, date, account.
                cmd.Parameters.Add(new SqlCeParameter("@ClearedBal", clearedBal));
                cmd.Parameters.Add(new SqlCeParameter("@CurrentBal", currentBal));
                // ModifiedDate is stored as the current local time converted to text.
                cmd.Parameters.Add(new SqlCeParameter("@ModifiedDate", System.DateTime.Now.ToString()));
                cmd.Parameters.Add(new SqlCeParameter("@AcctId", acctID));

                cmd.ExecuteNonQuery();
                return true;
            }
            catch (Exception Ex)
            {
                throw new Exception(Ex.Message);
            }
            finally
            {
                ((IDisposable)cmd).Dispose();
            }
        }

        /// <summary>
        /// Adds totalClearedBal to the account's OpeningBal in the pending transaction.
        /// PurgeClearedTxn calls it before deleting the cleared rows, so the rows' sum moves into
        /// the opening balance. Example: OpeningBal 100 with cleared rows summing -40 gives 60.
        /// </summary>
        private bool ResetAccountOpeningBalance(int acctID,
                                            decimal totalClearedBal,
                                            decimal totalCurrentBal)
        {
            SqlCeCommand cmd = new SqlCeCommand();

            try
            {
                this._SQLString = new StringBuilder();
                this._SQLString.Append("UPDATE Account ");
                this._SQLString.Append("SET ");
                // Three ? markers and three parameters below, bound in order: amount, date,
                // account.
                this._SQLString.Append("OpeningBal = OpeningBal + ?, ");
                this._SQLString.Append("ModifiedDate = ? ");
                this._SQLString.Append("WHERE ");
                this._SQLString.Append("AcctId = ?");

                cmd.Connection = this.Connection;
                cmd.CommandText = this._SQLString.ToString();
                cmd.CommandType = CommandType.Text;
                cmd.CommandTimeout = 0;
                cmd.Transaction = this._DBTxn;

                // The first parameter carries totalClearedBal. totalCurrentBal is not written by
                // this statement.
                cmd.Parameters.Add(new SqlCeParameter("@ClearedBal", totalClearedBal));
                cmd.Parameters.Add(new SqlCeParameter("@ModifiedDate", System.DateTime.Now.ToString()));
                cmd.Parameters.Add(new SqlCeParameter("@AcctId", acctID));

                cmd.ExecuteNonQuery();
                return true;
            }
            catch (Exception Ex)
            {
                throw new Exception(Ex.Message);
            }
            finally
            {
                ((IDisposable)cmd).Dispose();
            }
        }        
        #endregion

        #region DataManipulation
        /// <summary>
        /// Writes a transaction, its split lines and any transfer mirror rows, and moves the
        /// affected account balances. It returns the TxnID used. It runs in its own transaction
        /// unless _DBTxn is already open, in which case it joins it. Amounts in the record and in
        /// the splits are positive, and the sign comes from TxnTypeID: type 1 is stored negative.
        /// </summary>
        internal int Insert(ref TxnMasterRecord record,
							ArrayList arrayTxnSplit)
		{
			SqlCeCommand cmd = new SqlCeCommand ();
            bool splitHasXFR = false;
			int xfrCount = 0;
			decimal txnAmount = 0;
            // Under Update the caller's transaction is open: Insert joins it and leaves its end
            // to Update.
            bool ownTxn = (this._DBTxn == null);

			try
			{
                // A TxnID of 0 requests a new ID. A non-zero ID, as Update passes after its
                // Delete, is kept, so the rewritten rows keep their identity.
                if (record.TxnID.Equals(0))
                {
                    // Get new transaction ID
                    record.TxnID = this.GetNextTxnID();
                }

                // The ID is allocated before the transaction begins, so the MAX query does not run
                // inside it.
                if (ownTxn)
                    this._DBTxn = this.Connection.BeginTransaction();

				this._SQLString = new StringBuilder ();
				cmd.Connection = this.Connection;	
				cmd.CommandType = CommandType.Text;
				cmd.CommandTimeout = 0;
                cmd.Transaction = this._DBTxn;

                //
                // First, process the split transactions if there are any.
                //
                int loopvar = 0;
                // Split lines are written before the master row. Each split gets the parent's
                // TxnID and a sign matching the parent's type.
                if (arrayTxnSplit != null)
                {
                    for (loopvar = 0; loopvar < arrayTxnSplit.Count; loopvar++)
                    {
                        TxnSplitRecord spRecord = (TxnSplitRecord)arrayTxnSplit[loopvar];

                        // increment the XFR counter is this split is in fact an XFR
                        if (spRecord.TxnCatID >= GlobalVariable.StartingAcctID)
                        {
                            xfrCount++;
                            splitHasXFR = true;
                        }


                        // Example: a withdrawal (type 1) split of 40 is stored as -40, and a
                        // deposit split of 40 stays 40.
                        txnAmount = spRecord.Amount * (record.TxnTypeID == 1 ? -1 : 1);

                        // The builder and the command are reused for every statement. Setting
                        // Length to 0 and clearing the parameters keep one statement's text or
                        // values from leaking into the next.
                        this._SQLString.Length = 0;
                        this._SQLString.Append("INSERT INTO TxnSplit ");
                        this._SQLString.Append("(TxnId, TxnCatID, Amount, Notes) ");
                        this._SQLString.Append("VALUES ");
                        this._SQLString.Append("(?, ?, ?, ?)");

                        cmd.Parameters.Clear();
                        cmd.Parameters.Add(new SqlCeParameter("@TxnId", record.TxnID));
                        cmd.Parameters.Add(new SqlCeParameter("@TxnCatID", spRecord.TxnCatID));
                        cmd.Parameters.Add(new SqlCeParameter("@Amount", txnAmount));
                        cmd.Parameters.Add(new SqlCeParameter("@Notes", spRecord.Notes));

                        cmd.CommandText = this._SQLString.ToString();
                        cmd.ExecuteNonQuery();
                    }
                }

                // Signed amount of the main leg. Example: a withdrawal of 100 is stored as -100.
                // The same value then moves the account balance.
                txnAmount = record.TxnAmount * ((record.TxnTypeID == 1) ? -1 : 1);

                this._SQLString.Length = 0;
                this._SQLString.Append("INSERT INTO TxnMaster ");
				this._SQLString.Append("(TxnId, TxnAcctID, TxnRefNbr, TxnDate, ");
				this._SQLString.Append("TxnTypeId, TxnPayeeId, TxnAmount, TxnCatID, ");
				this._SQLString.Append("StatusId, Notes, IsChild, ModifiedDate) ");
				this._SQLString.Append("VALUES ");
				this._SQLString.Append("(?, ?, ?, ?, ");
				this._SQLString.Append("?, ?, ?, ?, ");
				this._SQLString.Append("?, ?, ?, ?) ");

                cmd.Parameters.Clear();
                cmd.Parameters.Add(new SqlCeParameter("@TxnId", record.TxnID));
                cmd.Parameters.Add(new SqlCeParameter("@TxnAcctID", record.TxnAcctID));
                cmd.Parameters.Add(new SqlCeParameter("@TxnRefNbr", record.TxnRefNbr));
                cmd.Parameters.Add(new SqlCeParameter("@TxnDate", record.TxnDate));
                cmd.Parameters.Add(new SqlCeParameter("@TxnTypeId", record.TxnTypeID));
                cmd.Parameters.Add(new SqlCeParameter("@TxnPayeeId", record.TxnPayeeID));
                cmd.Parameters.Add(new SqlCeParameter("@TxnAmount", txnAmount));
                cmd.Parameters.Add(new SqlCeParameter("@TxnCatID", record.TxnCatID));
                cmd.Parameters.Add(new SqlCeParameter("@StatusId", record.StatusID));
                cmd.Parameters.Add(new SqlCeParameter("@Notes", record.Notes));
                cmd.Parameters.Add(new SqlCeParameter("@IsChild", false));
                cmd.Parameters.Add(new SqlCeParameter("@ModifiedDate", record.ModifiedDate));

                cmd.CommandText = this._SQLString.ToString();
				cmd.ExecuteNonQuery();
                // Adds the main leg to its account's balances with the signed amount and the
                // record's status. See UpdateAccountBalance for which bucket moves.
                this.UpdateAccountBalance(record.TxnAcctID,
					txnAmount,
					record.StatusID,
					OperationType.Insert);

                // A category ID at or above StartingAcctID names another account, so the whole
                // transaction is a transfer and needs a mirror leg in that account.
                if (record.TxnCatID >= GlobalVariable.StartingAcctID)
                {
                    //
                    // This is a transfer transaction, transfer the amount to the other account
                    //
                    txnAmount = record.TxnAmount * ((record.TxnTypeID == 1) ? 1 : -1);

                    // The mirror row shares the TxnID, swaps account and category and flips type
                    // and sign. Example: withdraw 100 from account A to category B writes A: type
                    // 1, -100, cat B and B: type 2, +100, cat A, and the balances move -100 on A
                    // and +100 on B.
                    this._SQLString.Length = 0;
                    this._SQLString.Append("INSERT INTO TxnMaster ");
                    this._SQLString.Append("(TxnId, TxnAcctID, TxnRefNbr, TxnDate, ");
                    this._SQLString.Append("TxnTypeId, TxnPayeeId, TxnAmount, TxnCatID, ");
                    this._SQLString.Append("StatusId, Notes, IsChild, ModifiedDate) ");
                    this._SQLString.Append("VALUES ");
                    this._SQLString.Append("(?, ?, ?, ?, ");
                    this._SQLString.Append("?, ?, ?, ?, ");
                    this._SQLString.Append("?, ?, ?, ?) ");

                    cmd.Parameters.Clear();
                    cmd.Parameters.Add(new SqlCeParameter("@TxnId", record.TxnID));
                    // The target account ID comes from the record's category, and the mirror's
                    // category (bound further down) is the source account.
                    cmd.Parameters.Add(new SqlCeParameter("@TxnAcctID", record.TxnCatID));
                    cmd.Parameters.Add(new SqlCeParameter("@TxnRefNbr", record.TxnRefNbr));
                    cmd.Parameters.Add(new SqlCeParameter("@TxnDate", record.TxnDate));
                    cmd.Parameters.Add(new SqlCeParameter("@TxnTypeId", (record.TxnTypeID == 1) ? 2 : 1));
                    cmd.Parameters.Add(new SqlCeParameter("@TxnPayeeId", record.TxnPayeeID));
                    cmd.Parameters.Add(new SqlCeParameter("@TxnAmount", txnAmount));
                    cmd.Parameters.Add(new SqlCeParameter("@TxnCatID", record.TxnAcctID));
                    cmd.Parameters.Add(new SqlCeParameter("@StatusId", record.StatusID));
                    cmd.Parameters.Add(new SqlCeParameter("@Notes", record.Notes));
                    cmd.Parameters.Add(new SqlCeParameter("@IsChild", false));
                    cmd.Parameters.Add(new SqlCeParameter("@ModifiedDate", record.ModifiedDate));

                    cmd.CommandText = this._SQLString.ToString();
                    cmd.ExecuteNonQuery();

                    //
                    // Update the toAcount balance
                    //
                    UpdateAccountBalance(record.TxnCatID,
                        txnAmount,
                        record.StatusID,
                        OperationType.Insert);
                	}
				else if(splitHasXFR)
				{
					//
					// Same as above except multiple times
					//
                    this._SQLString.Length = 0;
                    // Builds one mirror row for each split line that points at an account, by
                    // selecting from the TxnSplit rows just written in this transaction, which is
                    // why the splits had to be inserted first.
                    this._SQLString.Append("INSERT INTO TxnMaster ");
                    this._SQLString.Append("(TxnId, TxnAcctID, TxnRefNbr, TxnDate, ");
                    this._SQLString.Append("TxnTypeId, TxnPayeeId, TxnAmount, TxnCatID, ");
                    this._SQLString.Append("StatusId, Notes, IsChild, ModifiedDate) ");
                    this._SQLString.Append("SELECT ");
                    this._SQLString.Append(string.Format("{0}, {1}, '{2}', '{3}', ",
                        "TxnID",
                        "TxnCatID",
                        record.TxnRefNbr.Replace("'", "''"),
                        record.TxnDate == null ? record.TxnDate : record.TxnDate.Replace("'", "''")));

                    // Each split was stored with the parent's sign, so negating it gives the
                    // mirror's sign. Example: a split of -40 from a withdrawal becomes +40 in the
                    // target account, with type 2. The category is set to the source account.
                    this._SQLString.Append(string.Format("{0}, {1}, (Amount * -1), {2}, ",
                        (record.TxnTypeID == 1 ? 2 : 1),
                        record.TxnPayeeID,
                        record.TxnAcctID));

                    // Mirror rows built from splits take Notes from the split line and IsChild 1,
                    // while the single-transfer mirror above uses the record's notes and IsChild
                    // false. The reference, date and ModifiedDate are embedded as text with single
                    // quotes doubled.
                    this._SQLString.Append(string.Format("{0}, {1}, {2}, '{3}' ",
                        record.StatusID,
                        "Notes",
                        1,
                        record.ModifiedDate == null ? record.ModifiedDate : record.ModifiedDate.Replace("'", "''")));

                    // Only splits of this TxnID whose category is an account qualify, the same
                    // test the split loop used to set splitHasXFR.
                    this._SQLString.Append("FROM ");
                    this._SQLString.Append("TxnSplit ");
                    this._SQLString.Append("WHERE ");
                    this._SQLString.Append(string.Format("TxnID = {0} AND ", record.TxnID));
                    this._SQLString.Append(string.Format("TxnCatID >= {0} ", GlobalVariable.StartingAcctID));


                    cmd.CommandText = this._SQLString.ToString();
                    cmd.ExecuteNonQuery();


                    // Update XFR accounts
                    for (loopvar = 0; loopvar < arrayTxnSplit.Count; loopvar++)
                    {
                        // Walks the same split list again to move the target accounts' balances.
                        // splitHasXFR is true only when arrayTxnSplit was non-null, so the list
                        // exists here.
                        TxnSplitRecord spRecord = (TxnSplitRecord)arrayTxnSplit[loopvar];
                        if (spRecord.TxnCatID >= GlobalVariable.StartingAcctID)
                        {
                            // Opposite sign to the parent's type, matching the mirror row.
                            // Example: withdrawal split 40 adds +40 to the target account.
                            txnAmount = spRecord.Amount * ((record.TxnTypeID == 1) ? 1 : -1);

                            this.UpdateAccountBalance(spRecord.TxnCatID,
                                txnAmount,
                                record.StatusID,
                                OperationType.Insert);
                        }
                    }
                }

                // Commits only when this call began the transaction. Under Update the commit
                // happens there, after both Delete and Insert.
                if (ownTxn)
                    this._DBTxn.Commit();

                return record.TxnID;
			}
			catch(Exception Ex)
			{
                // On failure, only a transaction this call began is rolled back. A joined one is
                // left for the owner's catch block, which the rethrown exception reaches.
                if (ownTxn && this._DBTxn != null)
                    this._DBTxn.Rollback();

                throw new Exception(Ex.Message);
			}
			finally
			{
                ((IDisposable)cmd).Dispose();
                // Cleanup mirrors ownership: an owned transaction is disposed and the field
                // cleared so later calls start fresh, while a joined one stays open for the
                // caller.
                if (ownTxn && this._DBTxn != null)
                    this._DBTxn.Dispose();
                if (ownTxn)
                    this._DBTxn = null;
			}
		}

        /// <summary>
        /// The record keeps its TxnID, so Insert reuses it rather than allocating a new one. Delete
        /// and Insert join one transaction, so a failed Insert also undoes the Delete.
        /// </summary>
        internal bool Update(ref TxnMasterRecord record, ArrayList arrayTxnSplit)
        {
            // The shared transaction is begun before Delete and Insert run, so both see _DBTxn set
            // and join it instead of committing on their own.
            try
            {
                this._DBTxn = this.Connection.BeginTransaction();

                // Process the initial update, first
                this.Delete(record.TxnID);
                // record still holds its TxnID, and record.TxnAmount is positive (GetRow strips
                // the sign), so Insert re-applies the sign from TxnTypeID exactly as for a new
                // transaction.
                this.Insert(ref record, arrayTxnSplit);

                this._DBTxn.Commit();
            }
            catch (Exception Ex)
            {
                // The rollback undoes the balance reversals Delete made as well as any partial
                // inserts, so the account totals return to their state before the call.
                if (this._DBTxn != null)
                    this._DBTxn.Rollback();

                throw new Exception(Ex.Message);
            }
            finally
            {
                // The field is cleared whether the update committed or failed, so the next write
                // on this instance does not find a stale transaction to join.
                if (this._DBTxn != null)
                    this._DBTxn.Dispose();
                this._DBTxn = null;
            }
            return true;
        }

        /// <summary>
        /// Sets newStatusID on every row of acctID dated up to tillDate, inside the pending
        /// transaction. Account balances are not touched here. recFound reports whether any such
        /// row exists, and when none does the method returns before writing anything.
        /// </summary>
        private bool UpdateStatus(int acctID, 
            int newStatusID, 
            string tillDate,
            ref bool recFound)
        {
            SqlCeCommand cmd = new SqlCeCommand();

            try
            {
                // The existence check uses the same account and date condition as the UPDATE
                // below, with MAX(TxnID) standing in for a count.
                this._SQLString = new StringBuilder();

                // check to see if there the record exist
                this._SQLString.Append("SELECT COALESCE (MAX(TxnID), 0) ");
                this._SQLString.Append("FROM ");
                this._SQLString.Append("TxnMaster ");
                this._SQLString.Append("WHERE ");
                this._SQLString.Append("TxnAcctID = ? AND ");
                this._SQLString.Append("TxnDate <= ? ");

                cmd.Connection = this.Connection;
                cmd.CommandText = this._SQLString.ToString();
                cmd.CommandType = CommandType.Text;
                cmd.CommandTimeout = 0;
                cmd.Transaction = this._DBTxn;

                cmd.Parameters.Add(new SqlCeParameter("@TxnAcctID", acctID));
                cmd.Parameters.Add(new SqlCeParameter("@TxnDate", tillDate));

                // COALESCE gives 0 when no row matches, and Convert.ToBoolean of an int is false
                // only for 0. Because GetNextTxnID starts at 1, any matching row yields true.
                recFound = Convert.ToBoolean(Convert.ToInt32(cmd.ExecuteScalar()));
                if (!recFound)
                    return true;


                // The same command object is reused: new text and a fresh parameter list keep the
                // two statements apart.
                this._SQLString.Length = 0;

                this._SQLString.Append("UPDATE TxnMaster ");
                this._SQLString.Append("SET ");
                this._SQLString.Append("StatusID = ?, ");
                this._SQLString.Append("ModifiedDate = ? ");
                this._SQLString.Append("WHERE ");
                this._SQLString.Append("TxnAcctID = ? AND ");
                this._SQLString.Append("TxnDate <= ? ");

                cmd.CommandText = this._SQLString.ToString();

                // Four ? markers, bound in order: status, modified time, account, date.
                cmd.Parameters.Clear();
                cmd.Parameters.Add(new SqlCeParameter("@Status", newStatusID));
                cmd.Parameters.Add(new SqlCeParameter("@ModifiedDate", System.DateTime.Now.ToString()));
                cmd.Parameters.Add(new SqlCeParameter("@TxnAcctID", acctID));
                cmd.Parameters.Add(new SqlCeParameter("@TxnDate", tillDate));

                cmd.ExecuteNonQuery();
                return true;
            }
            catch (Exception Ex)
            {
                throw new Exception(Ex.Message);
            }
            finally
            {
                ((IDisposable)cmd).Dispose();
            }
        }

		/// <summary>
		/// Changes the status of every leg that shares txnID, including a transfer's mirror, and
		/// then moves each leg's account ClearedBal by its signed amount. The legs are read before
		/// the transaction begins. If any leg already has the requested status the method throws,
		/// and the rollback undoes the UPDATE as well.
		/// </summary>
		public bool UpdateStatus(int txnID, int newStatusID )
		{
			SqlCeCommand cmd = new SqlCeCommand ();
            ArrayList existAccounts = new ArrayList();

			try
			{
                // Captures each leg's account, signed amount and old status before the UPDATE
                // changes them, because the balance step needs the old values.
                this.GetTransferInfo(txnID, ref existAccounts);

                // Begun unconditionally, so this method always owns _DBTxn and must not be called
                // while another method's transaction is open.
                this._DBTxn = this.Connection.BeginTransaction();

				this._SQLString = new StringBuilder ();
				this._SQLString.Append ("UPDATE TxnMaster ");
				this._SQLString.Append ("SET ");
				this._SQLString.Append ("StatusID = ?, ");
                this._SQLString.Append("ModifiedDate = ? ");
				this._SQLString.Append ("WHERE ");
                this._SQLString.Append("TxnID = ? ");

				cmd.Connection = this.Connection ;	
				cmd.CommandText = this._SQLString.ToString() ;
				cmd.CommandType = CommandType.Text ;
				cmd.CommandTimeout = 0 ;
                cmd.Transaction = this._DBTxn;

                cmd.Parameters.Add(new SqlCeParameter("@Status", newStatusID));
                cmd.Parameters.Add(new SqlCeParameter("@ModifiedDate", System.DateTime.Now.ToString()));
                cmd.Parameters.Add(new SqlCeParameter("@TxnID", txnID));

				cmd.ExecuteNonQuery ();

                // Each leg is adjusted with OperationType.Update, which moves only ClearedBal.
                // Example: a leg of -30 turning status 1 adds -30 to its account's ClearedBal.
                for (int loopvar = 0; loopvar < existAccounts.Count; loopvar++)
                {
                    TxnMasterRecord tmRecord = (TxnMasterRecord)existAccounts[loopvar];

                    // This check runs after the UPDATE. Throwing here goes to the catch block,
                    // whose rollback restores the original statuses and any balances already
                    // changed for earlier legs.
                    if (newStatusID.Equals(tmRecord.StatusID))
                        throw new Exception(string.Format("The transaction status is same as your request."));
                    else
                        UpdateAccountBalance(tmRecord.TxnAcctID,
                            tmRecord.TxnAmount,
                            newStatusID,
                            OperationType.Update);
                }

                if (this._DBTxn != null)
                    this._DBTxn.Commit();
            }
            catch (Exception Ex)
            {
                if (this._DBTxn != null)
                    this._DBTxn.Rollback();

                throw new Exception(Ex.Message);
            }
            finally
            {
                ((IDisposable)cmd).Dispose();
                if (this._DBTxn != null)
                    this._DBTxn.Dispose();
                this._DBTxn = null;
            }
            return true;
        }
        
        /// <summary>
        /// Returns an open reader over the legs of txnID whose TxnAcctID is at or above
        /// StartingAcctID, giving account, signed amount and status. It enlists in _DBTxn so it
        /// sees rows inserted earlier in the same transaction.
        /// </summary>
        private bool GetTxnAccounts(ref SqlCeDataReader dr, int txnID)
        {
            SqlCeCommand cmd = new SqlCeCommand();

            try
            {
                // The ID and threshold are integers formatted directly into the WHERE text.
                this._SQLString = new StringBuilder();
                this._SQLString.Append("SELECT t.TxnAcctID, t.TxnAmount, t.StatusID ");
                this._SQLString.Append("FROM ");
                this._SQLString.Append("TxnMaster t ");
                this._SQLString.Append("WHERE ");
                this._SQLString.Append(string.Format("t.TxnID = {0} AND t.TxnAcctID >= {1} ",
                    txnID,
                    GlobalVariable.StartingAcctID));

                cmd.Connection = this.Connection;
                cmd.CommandText = this._SQLString.ToString();
                cmd.CommandType = CommandType.Text;
                cmd.CommandTimeout = 0;
                // CopyFromScheduleTransfer calls this after inserting rows that are not yet
                // committed, so reading through the same transaction is what makes them visible.
                cmd.Transaction = this._DBTxn;

                dr = cmd.ExecuteReader();
            }
            catch (Exception Ex)
            {
                throw new Exception(Ex.Message);
            }
            finally
            {
                ((IDisposable)cmd).Dispose();
            }

            return true;
        }

        /// <summary>
        /// Turns one scheduled transfer into a real transaction: it copies the schedule's split
        /// lines and master row under a new TxnID, moves account balances for the copied legs, then
        /// advances or removes the schedule as SchedTransfer.PrepareNextTransfer decides.
        /// Everything after the ID allocation runs in one transaction, so a failure leaves both the
        /// schedule and the balances unchanged.
        /// </summary>
        internal bool CopyFromScheduleTransfer(SchedTransferRecord record)
        {
            SqlCeCommand cmd = new SqlCeCommand();
            int txnID = 0;

            try
            {
                // Get new transaction ID
                txnID = GetNextTxnID();

                // Begun unconditionally, so this method owns _DBTxn and commits or rolls it back
                // itself.
                this._DBTxn = this.Connection.BeginTransaction();

                this._SQLString = new StringBuilder();
                cmd.Connection = this.Connection;
                cmd.CommandType = CommandType.Text;
                cmd.CommandTimeout = 0;
                cmd.Transaction = this._DBTxn;

                // Split lines are copied as they are, with no sign change, under the new TxnID.
                this._SQLString.Length = 0;
                this._SQLString.Append("INSERT INTO TxnSplit ");
                this._SQLString.Append("(TxnId, TxnCatID, Amount, Notes ) ");
                this._SQLString.Append("SELECT ");
                this._SQLString.Append(string.Format("{0}, TxnCatID, Amount, Notes ", txnID));
                this._SQLString.Append("FROM ");
                this._SQLString.Append("SchedSplit ");
                this._SQLString.Append("WHERE ");
                this._SQLString.Append(string.Format("SchID = {0} ", record.SchID));

                cmd.CommandText = this._SQLString.ToString();
                cmd.ExecuteNonQuery();

                // Copies the master row straight from SchedTransfer. TxnDate takes the schedule's
                // next due date, and SchNextDate is moved forward later in the same transaction.
                this._SQLString.Length = 0;
                this._SQLString.Append("INSERT INTO TxnMaster ");
                this._SQLString.Append("(TxnId, TxnAcctID, TxnRefNbr, TxnDate, ");
                this._SQLString.Append("TxnTypeId, TxnPayeeId, TxnAmount, TxnCatID, ");
                this._SQLString.Append("StatusId, ");
                this._SQLString.Append("Notes, IsChild, ModifiedDate) ");
                this._SQLString.Append("SELECT ");
                // Columns are matched to the target list by position: SchAcctID goes to TxnAcctID,
                // SchRefNbr to TxnRefNbr, SchNextDate to TxnDate, and so on.
                this._SQLString.Append(string.Format("{0}, SchAcctID, SchRefNbr, SchNextDate, ", txnID));
                this._SQLString.Append("SchTypeId, SchPayeeId, SchAmount, TxnCatID, ");
                this._SQLString.Append(string.Format("CASE WHEN StatusID >= {0} THEN StatusID - {0} ELSE StatusID END, ",
                    GlobalVariable.TransferBit));
                this._SQLString.Append("Notes, IsChild, ModifiedDate ");

                this._SQLString.Append("FROM ");
                this._SQLString.Append("SchedTransfer ");
                this._SQLString.Append("WHERE ");
                this._SQLString.Append(string.Format("SchID = {0} ", record.SchID));

                cmd.CommandText = this._SQLString.ToString();
                cmd.ExecuteNonQuery();

                SqlCeDataReader dr = null;
                int txnAcctID = 0;
                int txnStatus = 0;
                decimal txnAmount = 0;

                // Balances are moved from the rows as inserted, with their stored sign and status.
                // Only legs whose account ID is at least StartingAcctID are returned by
                // GetTxnAccounts and so counted.
                if (this.GetTxnAccounts(ref dr, txnID))
                {
                    while (dr.Read())
                    {
                        txnAcctID = (int)dr["TxnAcctID"];
                        txnAmount = (decimal)dr["TxnAmount"];
                        txnStatus = Convert.ToInt16(dr["StatusID"]);

                        UpdateAccountBalance(txnAcctID,
                            txnAmount,
                            txnStatus,
                            OperationType.Insert);
                    }
                }
                // The reader is closed before the schedule statements run on the same connection
                // and command.
                if (dr != null && !dr.IsClosed)
                    dr.Close();

                bool bDelete = false;
                string nextdate = "";

                // PrepareNextTransfer fills bDelete and nextdate. When it returns true, the
                // schedule is either removed (bDelete) or moved to nextdate. When it returns
                // false, the schedule rows are left as they are.
                if (SchedTransfer.PrepareNextTransfer(record, ref bDelete, ref nextdate))
                {
                    this._SQLString.Length = 0;
                    // With bDelete set, the schedule row is removed here and its split lines just
                    // below, so no SchedSplit rows remain for a deleted schedule.
                    if (bDelete)
                        this._SQLString.Append("DELETE SchedTransfer ");
                    else
                    {
                        this._SQLString.Append("UPDATE SchedTransfer ");
                        this._SQLString.Append("SET ");
                        this._SQLString.Append(string.Format("SchNextDate = '{0}', ",
                            nextdate == null ? nextdate : nextdate.Replace("'", "''")));

                        // A positive SchRepeatUntil is lowered by one for each copy made. Zero or
                        // less is left unchanged.
                        if (record.SchRepeatUntil > 0)
                            this._SQLString.Append("SchRepeatUntil = SchRepeatUntil - 1, ");

                        this._SQLString.Append(string.Format("ModifiedDate = '{0}' ",
                            System.DateTime.Now.ToString()));
                    }
                    this._SQLString.Append("WHERE ");
                    this._SQLString.Append(string.Format("SchID = {0} ", record.SchID));

                    cmd.CommandText = this._SQLString.ToString();
                    cmd.ExecuteNonQuery();

                    // The split lines are deleted only together with the schedule. An advanced
                    // schedule keeps them for the next copy.
                    if (bDelete)
                    {
                        this._SQLString.Length = 0;
                        this._SQLString.Append("DELETE SchedSplit ");
                        this._SQLString.Append("WHERE ");
                        this._SQLString.Append(string.Format("SchID = {0} ", record.SchID));
                        cmd.CommandText = this._SQLString.ToString();

                        cmd.ExecuteNonQuery();
                    }
                }

                // Commit covers the new transaction rows, the balance changes and the schedule
                // change as one unit.
                if (this._DBTxn != null)
                    this._DBTxn.Commit();

                return true;
            }
            catch (Exception Ex)
            {
                // Rollback also undoes the schedule update, so a failed copy is retried from the
                // same next date.
                if (this._DBTxn != null)
                    this._DBTxn.Rollback();

                throw new Exception(Ex.Message);
            }
            finally
            {
                ((IDisposable)cmd).Dispose();

                if (this._DBTxn != null)
                    this._DBTxn.Dispose();
                this._DBTxn = null;
            }
        }

        /// <summary>
        /// This function returns the accounts, amounts and statuses of a transaction
        /// </summary>
        /// <param name="txnID"></param>
        /// <param name="arrayExistingAccounts"></param>
        /// <returns></returns>
        private bool GetTransferInfo(int txnID, ref ArrayList arrayExistingAccounts)
        {
            // Collects one record per row with this TxnID, so a transfer yields both legs. Amounts
            // keep their stored sign, unlike GetRow(record...), which strips it, because
            // UpdateAccountBalance expects signed amounts.
            SqlCeDataReader dr = null;

            try
            {
                // Runs through the private GetRow, which attaches no transaction, so the legs are
                // read as they stood before the caller's changes.
                this.GetRow(ref dr,
                    string.Format("TxnID = {0} ", txnID),
                    "");

                // A new record is created for each row, so every list entry is a separate object
                // and not one instance overwritten.
                TxnMasterRecord record = new TxnMasterRecord();
                while (dr.Read())
                {
                    record = new TxnMasterRecord();
                    record.TxnAcctID = (int)dr["TxnAcctID"];
                    record.TxnAmount = (decimal)dr["TxnAmount"];
                    record.StatusID = Convert.ToInt16(dr["StatusID"]);
                    arrayExistingAccounts.Add(record);
                }
            }
            catch (Exception Ex)
            {
                throw new Exception(Ex.Message);
            }
            finally
            {
                if (dr != null && !dr.IsClosed)
                    dr.Close();
            }
            return true;
        }

        /// <summary>
        /// Removes every split line of txnID inside the pending transaction. It returns true even
        /// when there were none.
        /// </summary>
        private bool DeleteSplit(int txnID)
        {
            SqlCeCommand cmd = new SqlCeCommand();

            try
            {
                this._SQLString = new StringBuilder();
                this._SQLString.Append("DELETE TxnSplit ");
                this._SQLString.Append("WHERE ");
                this._SQLString.Append("TxnId = ?");

                cmd.Connection = this.Connection;
                cmd.CommandText = this._SQLString.ToString();
                cmd.CommandType = CommandType.Text;
                cmd.CommandTimeout = 0;
                cmd.Transaction = this._DBTxn;
                cmd.Parameters.Add(new SqlCeParameter("@TxnId", txnID));

                cmd.ExecuteNonQuery();
            }
            catch (Exception Ex)
            {
                throw new Exception(Ex.Message);
            }
            finally
            {
                ((IDisposable)cmd).Dispose();
            }

            return true;
        }

        /// <summary>
        /// Removes every row sharing txnID, meaning both legs of a transfer and all its split
        /// lines, and reverses each leg's effect on its account's balances. It joins an open _DBTxn
        /// (as under Update) or runs in its own.
        /// </summary>
        internal bool Delete(int txnID)
        {
            SqlCeCommand cmd = new SqlCeCommand();
            SqlCeDataReader dr = null;
            ArrayList existAccounts = new ArrayList();
            // Under Update the caller's transaction is open: Delete joins it and leaves its end
            // to Update.
            bool ownTxn = (this._DBTxn == null);

            try
            {
                // The legs are read before anything is deleted, because the balance reversal needs
                // each leg's account, signed amount and status.
                this.GetTransferInfo(txnID, ref existAccounts);


                if (ownTxn)
                    this._DBTxn = this.Connection.BeginTransaction();

                // Split lines go first. Both deletes run in the same transaction, so their order
                // matters only for what is removed and not for visibility.
                this.DeleteSplit(txnID);

                this._SQLString = new StringBuilder();
                this._SQLString.Append("DELETE TxnMaster ");
                this._SQLString.Append("WHERE ");
                this._SQLString.Append("TxnId = ?");

                cmd.Connection = this.Connection;
                cmd.CommandText = this._SQLString.ToString();
                cmd.CommandType = CommandType.Text;
                cmd.CommandTimeout = 0;
                cmd.Transaction = this._DBTxn;
                cmd.Parameters.Add(new SqlCeParameter("@TxnId", txnID));

                // Deletes all TxnMaster rows with the ID, including any transfer mirror rows,
                // since they share the TxnID.
                cmd.ExecuteNonQuery();

                int loopvar = 0;
                // Each removed leg is reversed with OperationType.Delete. Example: a status-1 leg
                // of -30 adds +30 to both CurrentBal and ClearedBal of its account.
                for(loopvar = 0; loopvar < existAccounts.Count; loopvar++)
                {
				    TxnMasterRecord record = (TxnMasterRecord)existAccounts[loopvar];
				
				    // update the account balance
                    UpdateAccountBalance(record.TxnAcctID,
					    record.TxnAmount,
					    record.StatusID,
					    OperationType.Delete);
                }

                // Commits only its own transaction. Under Update, the caller commits after the
                // Insert.
                if (ownTxn)
                    this._DBTxn.Commit();
            }
            catch (Exception Ex)
            {
                if (ownTxn && this._DBTxn != null)
                    this._DBTxn.Rollback();

                throw new Exception(Ex.Message);
            }
            finally
            {
                if (dr != null && !dr.IsClosed)
                    dr.Close();

                ((IDisposable)cmd).Dispose();

                if (ownTxn && this._DBTxn != null)
                    this._DBTxn.Dispose();
                if (ownTxn)
                    this._DBTxn = null;
            }
            return true;
        }
        #endregion

        #region BusinessRules
        /// <summary>
        /// Marks the account's rows up to tillDate as cleared, then purges them into the opening
        /// balance. Both steps share one transaction, which PurgeClearedTxn commits and disposes.
        /// When no row qualifies, nothing has been written and the method returns true without
        /// calling the purge.
        /// </summary>
        internal bool ClearNPurgeTxn(int acctID, string tillDate)
        {
            bool doneCommit = false;
            bool recsFound = false;

            try
            {
                // An existing transaction is reused. Otherwise one is begun here, so UpdateStatus
                // and PurgeClearedTxn both find _DBTxn set and join it.
                if (this._DBTxn == null)
                {
                    this._DBTxn = this.Connection.BeginTransaction();
                }

                // (1) Clear all outstanding transaction
                this.UpdateStatus(acctID, 
                    (int)GlobalVariable.StatusType.Cleared,
                    tillDate, 
                    ref recsFound);


                // The purge runs only when the status step found rows. PurgeClearedTxn sees _DBTxn
                // already set and keeps using it.
                if (recsFound)
                {
                    // (2) Purge cleared transactions
                    this.PurgeClearedTxn(acctID, tillDate);
                    // doneCommit is set once the purge has returned, and the purge commits before
                    // returning. A later exception therefore skips the rollback of a transaction
                    // that is already committed and disposed.
                    doneCommit = true;
                }

                return true;
            }
            catch (Exception Ex)
            {
                // The rollback is skipped once the purge has committed. PurgeClearedTxn also sets
                // _DBTxn to null in its finally block, so after a purge this null test is false as
                // well.
                if (this._DBTxn != null && !doneCommit)
                {
                    // we may expect an error in first transaction due to the procedure
                    // did not run because there is no transaction to process,
                    // hence we want to skip the rollback before second transaction
                    this._DBTxn.Rollback();
                }

                throw new Exception(Ex.Message);
            }
            finally
            {
                // Disposes the transaction when one is still held here. In the no-rows path
                // nothing was written, so disposing it without a commit drops no changes.
                if (this._DBTxn != null)
                    this._DBTxn.Dispose();
                this._DBTxn = null;
            }
        }
        
        /// <summary>
        /// Purge without a date bound: every status-1 row of the account is folded into the opening
        /// balance and deleted.
        /// </summary>
        internal bool PurgeClearedTxn(int acctID)
        {
            return PurgeClearedTxn(acctID, string.Empty);
        }

        /// <summary>
        /// (1) Compute the total of the cleared transactions. 
        /// (2) Update the opening balance of the account value(1). 
        /// (3) Delete from transaction master all the cleared transactions(from date till now).
        /// </summary>
        /// <param name="acctID"></param>
        /// <param name="tillDate"></param>
        /// <returns></returns>
        internal bool PurgeClearedTxn(int acctID, string tillDate)
        {
            // Reader reused for both totals queries. The finally block closes whichever one is
            // still open.
            SqlCeDataReader dr = null;
            Account clsAccount = null;
            decimal totalCurrentBal = 0;
            decimal totalClearedBal = 0;

            try
            {
                // Built on this instance's connection so that ResetAccountBalance can be run
                // inside the same transaction, which is handed to it below.
                clsAccount = new Account(this.Connection);

                // Joins the transaction begun by ClearNPurgeTxn, or begins its own when called
                // directly. Either way it commits, disposes and clears _DBTxn itself.
                if (this._DBTxn == null)
                {
                    this._DBTxn = this.Connection.BeginTransaction();
                }

                // The first totals query is bounded by tillDate. Its ClearedTxnBal is the sum of
                // the status-1 rows about to be deleted, which is added to OpeningBal.
                this.GetTxnTotal(ref dr, string.Format("a.AcctID = {0}", acctID), "", tillDate);

                while (dr.Read())
                {
                    // The filter names one account, so at most one row is read. Example: cleared
                    // rows of -40 and pending rows of +10 give ClearedTxnBal -40.
                    totalCurrentBal = (decimal)dr["CurrentTxnBal"];
                    totalClearedBal = (decimal)dr["ClearedTxnBal"];

                    //
                    // reset account opening balance and update ModifiedDate
                    //  note current bal remain the same
                    //
                    if (!this.ResetAccountOpeningBalance(acctID,
                        totalClearedBal,
                        totalCurrentBal))
                    {
                        throw new Exception("Error in processing.");
                    }
                }

                // The first reader is closed before the deletes and the second totals query run on
                // the same connection.
                if (dr != null && !dr.IsClosed)
                    dr.Close();

                // Removes the status-1 rows, and their split lines, that were just moved into the
                // opening balance.
                this.DeleteAllClearedTxn(acctID, tillDate);

                // The second totals query has no date bound and counts every remaining row.
                // Continuing the example, it returns CurrentTxnBal 10 and ClearedTxnBal 0.
                this.GetTxnTotal(ref dr, string.Format("a.AcctID = {0}", acctID), "");

                while (dr.Read())
                {
                    totalCurrentBal = (decimal)dr["CurrentTxnBal"];
                    totalClearedBal = (decimal)dr["ClearedTxnBal"];

                    //
                    // reset account balance and update ModifiedDate
                    //
                    clsAccount.SqlTransaction = this._DBTxn;
                    // The transaction is handed over first so that Account's update joins the same
                    // unit as the deletes. The remaining totals are passed in, and how Account
                    // uses them is defined in Account.
                    if (!clsAccount.ResetAccountBalance(acctID,
                        totalClearedBal,
                        totalCurrentBal))
                    {
                        throw new Exception("Error in processing.");
                    }
                }

                if (dr != null && !dr.IsClosed)
                    dr.Close();

                // A single commit covers the opening balance change, the deletes and the balance
                // reset, and under ClearNPurgeTxn the status update too.
                if (this._DBTxn != null)
                {
                    this._DBTxn.Commit();
                }

                return true;
            }
            catch (Exception Ex)
            {
                if (this._DBTxn != null)
                {
                    this._DBTxn.Rollback();
                }
                throw new Exception(Ex.Message);
            }
            finally
            {
                // Whichever reader is still open is closed, the transaction is disposed and
                // cleared, and the Account helper is disposed, on success and failure alike.
                if (dr != null && !dr.IsClosed)
                    dr.Close();

                if (this._DBTxn != null)
                    this._DBTxn.Dispose();
                this._DBTxn = null;

                if (clsAccount != null)
                    clsAccount.Dispose();
            }
        }

        /// <summary>
        /// Deletes every status-1 row of the account, with no date bound.
        /// </summary>
        internal bool DeleteAllClearedTxn(int acctID)
        {
            return DeleteAllClearedTxn(acctID, string.Empty);
        }

        /// <summary>
        /// Deletes the account's status-1 rows, optionally only those dated up to tillDate,
        /// together with their split lines. It joins _DBTxn without checking it, and it does not
        /// touch balances. PurgeClearedTxn adjusts them around this call.
        /// </summary>
        internal bool DeleteAllClearedTxn(int acctID, string tillDate)
        {
            SqlCeCommand cmd = new SqlCeCommand();

            try
            {
                this._SQLString = new StringBuilder();
                // Split lines are removed first, because the subquery finds their owners through
                // the TxnMaster rows. Deleting the masters first would leave the subquery empty
                // and the splits in place.
                this._SQLString.Append("DELETE TxnSplit ");
                this._SQLString.Append("WHERE ");
                this._SQLString.Append("TxnID IN ");
                this._SQLString.Append("(SELECT DISTINCT TxnID FROM TxnMaster WHERE ");
                this._SQLString.Append(string.Format("TxnAcctID = {0} AND StatusID = 1", acctID));
                // The date bound is added only for a non-empty tillDate, and the parameter is
                // bound under the same test, so the markers and parameters stay in step.
                if (tillDate != string.Empty)
                    this._SQLString.Append(" AND TxnDate <= ? ");
                this._SQLString.Append(")");

                cmd.Connection = this.Connection;
                cmd.CommandText = this._SQLString.ToString();
                cmd.CommandType = CommandType.Text;
                cmd.CommandTimeout = 0;
                cmd.Transaction = this._DBTxn;

                if (tillDate != string.Empty)
                    cmd.Parameters.Add(new SqlCeParameter("@TxnDate", tillDate));

                cmd.ExecuteNonQuery();


                // The master delete uses the same account, status and date condition as the
                // subquery above, so it removes exactly the owners whose splits were just deleted.
                this._SQLString.Length = 0;
                this._SQLString.Append("DELETE TxnMaster ");
                this._SQLString.Append("WHERE ");
                this._SQLString.Append(string.Format("TxnAcctID = {0} AND StatusID = 1", acctID));
                if (tillDate != string.Empty)
                    this._SQLString.Append(" AND TxnDate <= ? ");

                cmd.CommandText = this._SQLString.ToString();

                // The parameter list is rebuilt because the same command now carries the second
                // statement.
                cmd.Parameters.Clear();
                if (tillDate != string.Empty)
                    cmd.Parameters.Add(new SqlCeParameter("@TxnDate", tillDate));

                cmd.ExecuteNonQuery();
            }
            catch (Exception Ex)
            {
                throw new Exception(Ex.Message);
            }
            finally
            {
                ((IDisposable)cmd).Dispose();
            }

            return true;
        }

        /// <summary>
        /// Looks up the payee's transaction with the highest TxnID and reports its type and
        /// category, for example to prefill a new entry. txnTypeID is 0 when the payee has none,
        /// and txnCatID is then left as the caller passed it.
        /// </summary>
        internal bool GetPayeeLastTxnInfo(int payeeID, ref int txnTypeID, ref int txnCatID)
        {
            SqlCeCommand cmd = new SqlCeCommand();
            SqlCeDataReader dr = null;

            try
            {
                this._SQLString = new StringBuilder();

                this._SQLString.Append("SELECT t.TxnTypeID, t.TxnCatID ");
                this._SQLString.Append("FROM ");
                this._SQLString.Append("TxnMaster t ");
                this._SQLString.Append("WHERE ");
                // The payee ID is an integer formatted directly into the query text.
                this._SQLString.Append(string.Format("t.TxnPayeeID = {0} ", payeeID));
                this._SQLString.Append("ORDER BY ");
                this._SQLString.Append("t.TxnID DESC");

                cmd.Connection = this.Connection;
                cmd.CommandText = this._SQLString.ToString();
                cmd.CommandType = CommandType.Text;
                cmd.CommandTimeout = 0;

                // Only the first row of the descending order is read, which is the payee's row
                // with the highest TxnID.
                dr = cmd.ExecuteReader();
                // Reset before the read, so a caller can test for 0 to detect a payee with no
                // transactions.
                txnTypeID = 0;
                if (dr.Read())
                {
                    txnTypeID = Convert.ToInt16(dr["TxnTypeID"]);
                    txnCatID = Convert.ToInt32(dr["TxnCatID"]);
                }
            }
            catch (Exception Ex)
            {
                throw new Exception(Ex.Message);
            }
            finally
            {
                if (dr != null && !dr.IsClosed)
                    dr.Close();

                ((IDisposable)cmd).Dispose();
            }
            return true;
        }

        #endregion

		#region IDisposable Members

		/// <summary>
		/// Releases only what this instance opened. A connection passed to the constructor stays
		/// open for its owner, and a self-opened database is disposed through clsDatabase.
		/// </summary>
		public void Dispose()
        {
            // A non-null _Connection marks a connection supplied by the caller, which this class
            // does not dispose.
            if (this._Connection == null)
            {
                if (this.clsDatabase != null)
                {
                    this.clsDatabase.Dispose();
                }
            }
        }

		#endregion
	}
}
