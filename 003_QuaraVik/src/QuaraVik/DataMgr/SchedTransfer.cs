/*
 * Stores scheduled transactions and transfers and moves due ones on. It lists schedules with
 * filters, reads one schedule for editing, and writes a schedule together with its transfer
 * counterpart, transfer child rows and split lines. Due schedules are either posted through
 * TxnMaster or skipped to their next date. An instance works either on a connection passed in or
 * on one from a Database it opens itself, and the Connection property picks between them. Insert
 * and Delete each run in their own transaction unless _DBTxn is already open, which is how Update
 * turns its delete-then-insert into one unit. Filter properties set on an instance stay in force
 * for every later listing, the pending one included.
 */
using System;
using System.Collections;
using System.Text;

using System.Data;
using System.Data.SqlServerCe;

namespace QuaraVik.DataMgr {

	/// <summary>
	/// Reads and writes SchedTransfer and SchedSplit, and posts due schedules into TxnMaster. Rows
	/// are stored as TxnMaster stores them: signed amounts, both sides of a transfer and one child
	/// row per transfer split under one SchID. The far side and the child rows carry
	/// GlobalVariable.TransferBit on StatusID, so the pending queries see each schedule once.
	/// </summary>
	class SchedTransfer : BaseCommon, IDisposable
    {
        #region Class Variables
        //
        // class variables
        private StringBuilder _SQLString;
        /// <summary>
        /// Set only by the constructor that takes a connection; when non-null it wins in
        /// Connection, and Dispose leaves it alone.
        /// </summary>
        private SqlCeConnection _Connection;
        /// <summary>
        /// Connection of the Database opened by the parameterless constructor; used only while
        /// _Connection is null.
        /// </summary>
        private SqlCeConnection _NewConnection;
        private Database clsDatabase;

        /// <summary>
        /// Non-null only while a transaction is open. Insert and Delete test it to decide whether
        /// to start and end their own transaction or join the one Update opened, so it must go back
        /// to null whenever that transaction ends.
        /// </summary>
        private SqlCeTransaction _DBTxn;

		/// <summary>
		/// Listing filter on SchNextDate; left at its default, DateTime.MinValue, it is ignored
		/// (see GetDateRange).
		/// </summary>
		private DateTime _FromDate;
        private DateTime _ToDate;
        /// <summary>
        /// Listing filter on the absolute amount; a value of zero or less turns that bound off.
        /// </summary>
        private decimal _MinAmount;
		private decimal _MaxAmount;

        #endregion

        #region Public Properties
        //
        // public properties
        public SchedTransfer()
        {
            // Any failure while opening is rethrown as a plain Exception carrying only the
            // message, as every method here does, so callers lose the original exception type.
            try
            {
                // This Database stays open for the life of the instance and is handed back only
                // through Dispose or the finalizer.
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
        /// The caller keeps ownership of sqlConnection: no Database is opened, and Dispose does
        /// nothing to it.
        /// </summary>
        public SchedTransfer(System.Data.SqlServerCe.SqlCeConnection sqlConnection)
        {
            this._Connection = sqlConnection;
        }

        /// <summary>
        /// Calls Dispose from the finalizer, so Database.Dispose is reached even when the owner
        /// never calls Dispose.
        /// </summary>
        ~SchedTransfer()
        {
            Dispose();
        }

        /// <summary>
        /// Every command in this class takes its connection from here, so a passed-in connection
        /// takes priority over one this instance opened.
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
		/// Setting these narrows every later GetAllRows listing, including the pending list that
		/// ProcessPendingSchedules works from; GetDateRange may swap the two.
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
		/// Zero or a negative value turns the bound off; GetAmountRange may swap Min and Max.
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
		private bool GetDateRange()
		{
			// Convert.ToDateTime(null) is DateTime.MinValue, the default of an unset field, so the
			// range applies only when both ends have been set.
			if(this._FromDate.Equals(Convert.ToDateTime(null)) ||
				this._ToDate.Equals(Convert.ToDateTime(null)))
			{
				return false;
			}
			else
			{
				DateTime dat = this._FromDate;
				// A reversed range is swapped in the fields themselves: From 31 Mar and To 1 Mar
				// become From 1 Mar and To 31 Mar, for this query and every later one.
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
		private bool GetAmountRange()
		{
            // True when either bound is positive; a negative value counts as unset.
            if (this._MinAmount > 0 || this._MaxAmount > 0)
            {
                decimal amt = this._MinAmount;
                // Swapped only when both bounds are set: Min 50 with Max 20 becomes Min 20 with
                // Max 50, but Min 50 with Max 0 stays a lower bound alone.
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

        /// <summary>
        /// Due on or before the date bound to its marker, one row per schedule; automaticOnly 1
        /// keeps the automatic ones only.
        /// </summary>
        private string GetPendingFilter(int automaticOnly)
        {
            // The date marker is the first ? in this clause, so it has to be bound before any
            // other parameter. Rows stored with TransferBit added to StatusID fail the < test as
            // long as their base status is below TransferBit.
            return string.Format("t.SchNextDate <= ? AND t.StatusID < {0} {1}",
                GlobalVariable.TransferBit,
                (automaticOnly == 1) ? "AND t.IsAutomatic = 1 " : "");
        }
        #endregion

        #region DataMethods
        /// <summary>
        /// Both shapes (limitedInfo or not) return the same columns.
        /// </summary>
        internal bool GetAllRows(ref SqlCeDataReader dr,
            string filter,
            string sort,
            bool limitedInfo)
        {
            // Passes an empty filterValue, so a filter given here must carry no ? marker of its
            // own; the date and amount properties still apply.
            return this.GetAllRows(ref dr, filter, sort, string.Empty);
        }

        /// <summary>
        /// filterValue, when given, is bound to the one marker in filter.
        /// </summary>
        private bool GetAllRows(ref SqlCeDataReader dr,
            string filter,
            string sort,
            string filterValue)
        {
            SqlCeCommand cmd = new SqlCeCommand();
            try
            {
                // The reader is returned open, and the caller must close it.
                this._SQLString = new StringBuilder();
                // SchAcctID is joined to Account a2 for the owning account's name. TxnCatID is
                // joined both to TxnCategory and to Account a, because the one column holds either
                // a category ID or, for transfers, an account ID.
                this._SQLString.Append("SELECT t.SchID, t.SchAcctID, a2.AcctName, t.SchRefNbr, t.SchNextDate, ");
                this._SQLString.Append("t.SchPayeeID, p.PayeeName, t.TxnCatID, ");
                // A TxnCatID at or above StartingAcctID is an account, so the row is a transfer
                // and shows as 'TFR:' plus that account's name. A TxnCatID of 0 shows blank and -1
                // shows as a split.
                this._SQLString.Append(string.Format("case when t.TxnCatID >= {0} then ('TFR:' + a.AcctName) ",
                    GlobalVariable.StartingAcctID));
                this._SQLString.Append("     when t.TxnCatID = 0 then '' ");
                this._SQLString.Append("     when t.TxnCatID = -1 then '--Split--' ");
                this._SQLString.Append(string.Format("     when t.TxnCatID > 0 AND t.TxnCatID < {0} then ",
                    GlobalVariable.StartingAcctID));
                // A category whose parent is top-level (the pc join requires ParentTxnCatID = 0)
                // shows as 'Parent->Child'; any other category shows its own name only.
                this._SQLString.Append("         (case	when pc.TxnCatName is null then c.TxnCatName ");
                this._SQLString.Append("                 else pc.TxnCatName + '->' + c.TxnCatName ");
                this._SQLString.Append("                 end) ");
                this._SQLString.Append("end ");
                this._SQLString.Append("AS TxnCatName, ");
                this._SQLString.Append("t.SchTypeID, t.StatusID, t.SchAmount, ");
                // Amounts are stored signed, with withdrawals (SchTypeID 1) negative: a stored
                // -100 gives DrAmount 100 and CrAmount 0, while a type 2 row of 100 gives CrAmount
                // 100.
                this._SQLString.Append("(CASE t.SchTypeID WHEN 1 THEN t.SchAmount * -1 ELSE 0 END) AS DrAmount, ");
                this._SQLString.Append("(CASE t.SchTypeID WHEN 2 THEN t.SchAmount ELSE 0 END) AS CrAmount, ");
                this._SQLString.Append("t.SchFrequency, t.SchRepeatUntil, t.IsAutomatic, ");
                this._SQLString.Append("(CASE WHEN t.IsAutomatic = 1 THEN 'Automatic' ELSE 'Manual' END) AS PostingType, ");
                this._SQLString.Append("t.Notes, t.IsChild, t.ModifiedDate ");

                this._SQLString.Append("FROM ");
                this._SQLString.Append("SchedTransfer t ");
                this._SQLString.Append("LEFT JOIN ");
                this._SQLString.Append("Account a2 ");
                this._SQLString.Append("ON ");
                this._SQLString.Append("a2.AcctID = t.SchAcctID ");
                this._SQLString.Append("LEFT JOIN ");
                this._SQLString.Append("Payee p ");
                this._SQLString.Append("ON ");
                this._SQLString.Append("p.PayeeID = t.SchPayeeID ");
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

                StringBuilder sbFilter = new StringBuilder();
                // The caller's filter comes first so that its marker precedes the date and amount
                // markers, in the same order the parameters are added below; ? markers bind by
                // position, not by name.
                if (filter.Length > 0)
                    sbFilter.Append(filter);
                if (filterValue.Length > 0)
                    cmd.Parameters.Add(new SqlCeParameter("@FilterValue", filterValue));

                if (this.GetDateRange())
                {
                    // Both bounds are inclusive and are bound as short-date strings in the current
                    // culture, From before To.
                    sbFilter.Append(string.Format("{0} (t.SchNextDate >= ? AND t.SchNextDate <= ?) ",
                        sbFilter.Length > 0 ? " AND " : " "));
                    cmd.Parameters.Add(new SqlCeParameter("@FromDate", this._FromDate.ToString("d")));
                    cmd.Parameters.Add(new SqlCeParameter("@ToDate", this._ToDate.ToString("d")));
                }

                if (this.GetAmountRange())
                {
                    // Each bound tests ABS(SchAmount) because rows are stored signed: with Min 20
                    // and Max 50, both a -30 withdrawal and a +30 deposit match.
                    sbFilter.Append(string.Format("{0}\n", sbFilter.Length > 0 ? " AND " : " "));
                    if (this._MinAmount > 0)
                    {
                        sbFilter.Append("(ABS(t.SchAmount) >= ?) ");
                        cmd.Parameters.Add(new SqlCeParameter("@MinAmount", this._MinAmount));
                    }
                    if (this._MinAmount > 0 && this._MaxAmount > 0)
                        sbFilter.Append("AND ");
                    if (this._MaxAmount > 0)
                    {
                        sbFilter.Append("(ABS(t.SchAmount) <= ?) ");
                        cmd.Parameters.Add(new SqlCeParameter("@MaxAmount", this._MaxAmount));
                    }
                }

                // WHERE is added only when some filter applied. The filter text goes in as is, so
                // it has to use this query's aliases, such as t.
                if (sbFilter.Length > 0)
                {
                    this._SQLString.Append(" WHERE ");
                    this._SQLString.Append(sbFilter);
                }

                // sort is appended as raw SQL text, for example "SchNextDate" from
                // ProcessPendingSchedules.
                if (sort.Length > 0)
                {
                    this._SQLString.Append(" ORDER BY ");
                    this._SQLString.Append(sort);
                }

                cmd.Connection = this.Connection;
                cmd.CommandText = this._SQLString.ToString();
                cmd.CommandType = CommandType.Text;
                cmd.CommandTimeout = 0;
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
        /// Schedules due today or earlier, one row per schedule (not the far side of a transfer).
        /// </summary>
        internal bool GetPendingScheduleTransfers(ref SqlCeDataReader dr,
            int automaticOnly,
            string sort,
            bool limitedInfo)
        {
            // Today is bound to the filter's single marker through filterValue. limitedInfo is not
            // passed on, and the instance's date and amount properties still narrow the result.
            return this.GetAllRows(ref dr, this.GetPendingFilter(automaticOnly), sort, DateTime.Today.ToString("d"));
        }

        /// <summary>
        /// Uses the same due filter as the listing but not the date and amount properties, so the
        /// count can exceed the listed rows when those properties are set.
        /// </summary>
        internal int GetPendingScheduleTransfersCount(int automaticOnly)
        {
            SqlCeCommand cmd = new SqlCeCommand();

            try
            {
                this._SQLString = new StringBuilder();
                this._SQLString.Append("SELECT COUNT(*) ");
                this._SQLString.Append("FROM ");
                this._SQLString.Append("SchedTransfer t ");
                this._SQLString.Append("WHERE ");
                this._SQLString.Append(this.GetPendingFilter(automaticOnly));

                cmd.Connection = this.Connection;
                cmd.CommandText = this._SQLString.ToString();
                cmd.CommandType = CommandType.Text;
                cmd.CommandTimeout = 0;
                // The only marker is the date in GetPendingFilter, bound to today as a short-date
                // string.
                cmd.Parameters.Add(new SqlCeParameter("@SchNextDate", DateTime.Today.ToString("d")));

                return Convert.ToInt32(cmd.ExecuteScalar());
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
        /// Reads the row of acctID: the amount comes back unsigned and StatusID without the
        /// TransferBit, as the detail form shows them.
        /// </summary>
        internal bool GetRow(ref SchedTransferRecord record, int acctID, int schID)
        {
            // record is replaced before reading, so on a false result the caller holds an empty
            // record, not the one passed in.
            record = new SchedTransferRecord();
            SqlCeCommand cmd = new SqlCeCommand();
            SqlCeDataReader dr = null;

            try
            {
                cmd.Connection = this.Connection;
                // Both keys are needed to pick one row, because the two sides of a transfer share
                // SchID and differ only by SchAcctID.
                cmd.CommandText = "SELECT * FROM SchedTransfer WHERE SchAcctID = ? AND SchID = ?";
                cmd.CommandType = CommandType.Text;
                cmd.CommandTimeout = 0;
                cmd.Parameters.Add(new SqlCeParameter("@SchAcctID", acctID));
                cmd.Parameters.Add(new SqlCeParameter("@SchID", schID));
                dr = cmd.ExecuteReader();

                if (dr.Read())
                {
                    record.SchID = (int)dr["SchID"];
                    record.SchAcctID = (int)dr["SchAcctID"];
                    record.SchRefNbr = dr["SchRefNbr"].ToString();
                    record.SchDate = dr["SchDate"].ToString();
                    record.SchTypeID = Convert.ToInt16(dr["SchTypeID"]);
                    record.SchPayeeID = (int)dr["SchPayeeID"];
                    // The form takes the unsigned amount and reads its direction from SchTypeID;
                    // Insert turns that direction back into a sign.
                    record.SchAmount = Math.Abs(Convert.ToDecimal(dr["SchAmount"]));
                    record.TxnCatID = (int)dr["TxnCatID"];
                    // Far-side and child rows store base status plus TransferBit, and the
                    // remainder gives back the base status for any base below TransferBit.
                    record.StatusID = Convert.ToInt16(dr["StatusID"]) % GlobalVariable.TransferBit;
                    record.Notes = dr["Notes"].ToString();
                    record.IsChild = (bool)dr["IsChild"];
                    record.SchFrequency = Convert.ToInt16(dr["SchFrequency"]);
                    // Written as a short-date string in the current culture, the form that
                    // PrepareNextTransfer parses with Convert.ToDateTime.
                    record.SchNextDate = Convert.ToDateTime(dr["SchNextDate"]).ToString("d");
                    record.SchRepeatUntil = (int)dr["SchRepeatUntil"];
                    record.IsAutomatic = (bool)dr["IsAutomatic"];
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
                // Closed on every path, including both returns above, so no reader stays open on
                // the shared connection.
                if (dr != null && !dr.IsClosed)
                    dr.Close();
                ((IDisposable)cmd).Dispose();
            } 
        }

        /// <summary>
        /// An empty table yields 1. Both sides of a transfer share one ID, so MAX covers them.
        /// </summary>
        private int GetNextSchID()
        {
            SqlCeCommand cmd = new SqlCeCommand();

            try
            {
                cmd.Connection = this.Connection;
                // Runs outside any transaction and before Insert begins its own; with IDs 1 to 7
                // present, the next ID is 8.
                cmd.CommandText = "SELECT COALESCE (MAX(SchID), 0) FROM SchedTransfer";
                cmd.CommandType = CommandType.Text;
                cmd.CommandTimeout = 0;
                
                return Convert.ToInt32(cmd.ExecuteScalar()) + 1;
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
        /// Inserts one SchedTransfer row under _DBTxn; the scheduling columns come from record.
        /// </summary>
        private void InsertRow(SqlCeCommand cmd, SchedTransferRecord record, int acctID, int typeID,
            decimal amount, int txnCatID, int statusID, string notes, bool isChild)
        {
            // Works on the caller's command. Its parameters are cleared first, because the same
            // command runs every row and every SchedSplit insert in turn.
            this._SQLString = new StringBuilder();
            this._SQLString.Append("INSERT INTO SchedTransfer ");
            this._SQLString.Append("(SchID, SchAcctID, SchRefNbr, SchDate, ");
            this._SQLString.Append("SchTypeID, SchPayeeID, SchAmount, TxnCatID, ");
            this._SQLString.Append("StatusID, Notes, IsChild, SchFrequency, ");
            this._SQLString.Append("SchNextDate, SchRepeatUntil, IsAutomatic, ModifiedDate) ");
            this._SQLString.Append("VALUES ");
            this._SQLString.Append("(?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?) ");

            cmd.Parameters.Clear();
            // The sixteen parameters follow the order of the column list, since each ? binds by
            // position.
            cmd.Parameters.Add(new SqlCeParameter("@SchID", record.SchID));
            cmd.Parameters.Add(new SqlCeParameter("@SchAcctID", acctID));
            cmd.Parameters.Add(new SqlCeParameter("@SchRefNbr", record.SchRefNbr));
            cmd.Parameters.Add(new SqlCeParameter("@SchDate", record.SchDate));
            cmd.Parameters.Add(new SqlCeParameter("@SchTypeID", typeID));
            cmd.Parameters.Add(new SqlCeParameter("@SchPayeeID", record.SchPayeeID));
            cmd.Parameters.Add(new SqlCeParameter("@SchAmount", amount));
            cmd.Parameters.Add(new SqlCeParameter("@TxnCatID", txnCatID));
            cmd.Parameters.Add(new SqlCeParameter("@StatusID", statusID));
            cmd.Parameters.Add(new SqlCeParameter("@Notes", notes));
            cmd.Parameters.Add(new SqlCeParameter("@IsChild", isChild));
            cmd.Parameters.Add(new SqlCeParameter("@SchFrequency", record.SchFrequency));
            cmd.Parameters.Add(new SqlCeParameter("@SchNextDate", record.SchNextDate));
            cmd.Parameters.Add(new SqlCeParameter("@SchRepeatUntil", record.SchRepeatUntil));
            cmd.Parameters.Add(new SqlCeParameter("@IsAutomatic", record.IsAutomatic));
            cmd.Parameters.Add(new SqlCeParameter("@ModifiedDate", record.ModifiedDate));

            cmd.CommandText = this._SQLString.ToString();
            cmd.ExecuteNonQuery();
        }
        #endregion

        #region DataManipulation
        internal int Insert(ref SchedTransferRecord record, ArrayList arrayTxnSplit)
        {
            SqlCeCommand cmd = new SqlCeCommand();
            // Type 1 is stored negative: an amount of 100 becomes -100 on this account and +100 on
            // the far side.
            decimal sign = (record.SchTypeID == 1) ? -1 : 1;
            // Under Update the caller's transaction is open: Insert joins it and leaves its end
            // to Update.
            bool ownTxn = (this._DBTxn == null);

            try
            {
                // A new record gets the next ID. A record coming from Update keeps its SchID, so
                // the rewritten rows replace the deleted ones under the same ID.
                if (record.SchID.Equals(0))
                    record.SchID = this.GetNextSchID();

                // cmd.Transaction is then set from _DBTxn whether owned or joined, so every row of
                // the schedule lands in one transaction.
                if (ownTxn)
                    this._DBTxn = this.Connection.BeginTransaction();

                cmd.Connection = this.Connection;
                cmd.CommandType = CommandType.Text;
                cmd.CommandTimeout = 0;
                cmd.Transaction = this._DBTxn;

                // Writes the main row in its own account with IsChild false. When TxnCatID is an
                // account, a second row follows in that account with the opposite type and sign,
                // TxnCatID pointing back to SchAcctID, and StatusID raised by TransferBit: a 100
                // withdrawal from A to B gives A -100 type 1 and B +100 type 2.
                this.InsertRow(cmd, record, record.SchAcctID, record.SchTypeID, record.SchAmount * sign,
                    record.TxnCatID, record.StatusID, record.Notes, false);

                // The far side of a transfer, as TxnMaster.Insert stores it.
                if (record.TxnCatID >= GlobalVariable.StartingAcctID)
                    this.InsertRow(cmd, record, record.TxnCatID, (record.SchTypeID == 1) ? 2 : 1, record.SchAmount * -sign,
                        record.SchAcctID, record.StatusID + GlobalVariable.TransferBit, record.Notes, false);

                // Split lines are stored signed like the total; each transfer split gets a child row
                // in its account.
                if (arrayTxnSplit != null)
                {
                    // Each element is cast to TxnSplitRecord, whose Amount runs in the parent's
                    // direction like record.SchAmount. An element of any other type throws, and
                    // the whole insert is rolled back when it owns the transaction.
                    foreach (TxnSplitRecord spRecord in arrayTxnSplit)
                    {
                        // A transfer split adds a child row in the split's account with the
                        // opposite sign, IsChild true and the split's notes: a 30 share of a 100
                        // withdrawal going to account C gives C +30.
                        if (spRecord.TxnCatID >= GlobalVariable.StartingAcctID)
                            this.InsertRow(cmd, record, spRecord.TxnCatID, (record.SchTypeID == 1) ? 2 : 1, spRecord.Amount * -sign,
                                record.SchAcctID, record.StatusID + GlobalVariable.TransferBit, spRecord.Notes, true);

                        // Every split, transfer or not, also gets a SchedSplit row with the
                        // parent's sign, so that 30 share is stored as -30 under the parent's
                        // SchID.
                        cmd.CommandText = "INSERT INTO SchedSplit (SchID, TxnCatID, Amount, Notes) VALUES (?, ?, ?, ?)";
                        cmd.Parameters.Clear();
                        cmd.Parameters.Add(new SqlCeParameter("@SchID", record.SchID));
                        cmd.Parameters.Add(new SqlCeParameter("@TxnCatID", spRecord.TxnCatID));
                        cmd.Parameters.Add(new SqlCeParameter("@Amount", spRecord.Amount * sign));
                        cmd.Parameters.Add(new SqlCeParameter("@Notes", spRecord.Notes));
                        cmd.ExecuteNonQuery();
                    }
                }

                // Commits only a transaction this call began; under Update the commit is left to
                // Update.
                if (ownTxn)
                    this._DBTxn.Commit();
                return record.SchID;
            }
            catch (Exception Ex)
            {
                // Rolled back only when owned. Under Update the exception goes up to Update, whose
                // rollback also undoes the Delete.
                if (ownTxn && this._DBTxn != null)
                    this._DBTxn.Rollback();

                throw new Exception(Ex.Message);
            }
            finally
            {
                ((IDisposable)cmd).Dispose();
                if (ownTxn && this._DBTxn != null)
                    this._DBTxn.Dispose();
                // Reset so the next call on this instance starts its own transaction instead of
                // joining one that has ended.
                if (ownTxn)
                    this._DBTxn = null;
            }
        }

        /// <summary>
        /// The record keeps its SchID, so Insert reuses it. Delete and Insert join one transaction,
        /// as in TxnMaster.Update, so a failed Insert also undoes the Delete.
        /// </summary>
        internal bool Update(ref SchedTransferRecord record, ArrayList arrayTxnSplit)
        {
            try
            {
                // Opened before Delete and Insert run, so both find a non-null _DBTxn and join it.
                this._DBTxn = this.Connection.BeginTransaction();
                // Deleting by SchID removes every side and child row, so Insert can write the new
                // set, including a changed far-side account, without leaving old rows behind.
                this.Delete(record.SchID);
                this.Insert(ref record, arrayTxnSplit);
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
                if (this._DBTxn != null)
                    this._DBTxn.Dispose();
                // Cleared even on failure, so later Insert and Delete calls open their own
                // transaction.
                this._DBTxn = null;
            }
            return true;
        }

        /// <summary>
        /// Removes every row of the schedule (both transfer sides and child rows) and its splits.
        /// No account balance moves: a schedule is not posted.
        /// </summary>
        internal bool Delete(int schID)
        {
            SqlCeCommand cmd = new SqlCeCommand();
            // Under Update the caller's transaction is open: Delete joins it and leaves its end
            // to Update.
            bool ownTxn = (this._DBTxn == null);

            try
            {
                if (ownTxn)
                    this._DBTxn = this.Connection.BeginTransaction();

                cmd.Connection = this.Connection;
                cmd.CommandType = CommandType.Text;
                cmd.CommandTimeout = 0;
                cmd.Transaction = this._DBTxn;
                // One parameter serves both statements, since each has a single marker.
                cmd.Parameters.Add(new SqlCeParameter("@SchID", schID));

                // Splits go first, then every SchedTransfer row with that ID. An ID that is not
                // there deletes nothing, and the method still returns true.
                cmd.CommandText = "DELETE SchedSplit WHERE SchID = ?";
                cmd.ExecuteNonQuery();
                cmd.CommandText = "DELETE SchedTransfer WHERE SchID = ?";
                cmd.ExecuteNonQuery();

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
        /// Works out what follows the occurrence on record.SchNextDate: the schedule ends after a
        /// Once or after the last of its SchRepeatUntil repeats (0 repeats for ever); otherwise
        /// nextDate is the next due date by SchFrequency.
        /// </summary>
        internal static bool PrepareNextTransfer(SchedTransferRecord record, ref bool delete, ref string nextDate)
        {
            // SchNextDate is parsed in the current culture, the form GetRow writes it in.
            DateTime date = Convert.ToDateTime(record.SchNextDate);

            // SchRepeatUntil counts the occurrences still to come, so 1 means this one is the
            // last. A value of 0 never equals 1, and Skip never lowers it, so such a schedule runs
            // on.
            delete = (record.SchRepeatUntil == 1);
            switch ((ScheduleFrequency)record.SchFrequency)
            {
                case ScheduleFrequency.Every_day: date = date.AddDays(1); break;
                case ScheduleFrequency.Every_week: date = date.AddDays(7); break;
                case ScheduleFrequency.Every_2_weeks: date = date.AddDays(14); break;
                // The 1st-15th half steps 15 days on, the 16th-31st half back to the same early day
                // of the next month: 1 Jan, 16 Jan, 1 Feb, 16 Feb.
                case ScheduleFrequency.Twice_a_month:
                    // From a day past the 15th the half stays offset: 20 Jan gives 20 Feb minus 15
                    // days, which is 5 Feb, and 5 Feb then gives 20 Feb.
                    date = (date.Day <= 15) ? date.AddDays(15) : date.AddMonths(1).AddDays(-15); break;
                case ScheduleFrequency.Every_4_weeks: date = date.AddDays(28); break;
                // AddMonths clamps to the end of the month: 31 Jan gives 28 or 29 Feb, and the
                // next step starts from that shorter day.
                case ScheduleFrequency.Monthly: date = date.AddMonths(1); break;
                case ScheduleFrequency.End_of_month:
                    // Lands on the last day of the month after the current one, whatever the day:
                    // both 15 Jan and 31 Jan go to 1 Jan, then 1 Mar, then 28 or 29 Feb.
                    date = new DateTime(date.Year, date.Month, 1).AddMonths(2).AddDays(-1); break;
                case ScheduleFrequency.Every_2_months: date = date.AddMonths(2); break;
                case ScheduleFrequency.Quarterly: date = date.AddMonths(3); break;
                case ScheduleFrequency.Twice_a_year: date = date.AddMonths(6); break;
                case ScheduleFrequency.Yearly: date = date.AddYears(1); break;
                // Any other frequency value ends the schedule, and nextDate carries the date
                // unchanged.
                default: delete = true; break;
            }
            nextDate = date.ToString("d");
            // Always true; the outcome travels in delete and nextDate.
            return true;
        }

        /// <summary>
        /// Posts the occurrence due on SchNextDate into the registers (TxnMaster moves the
        /// balances) and moves the schedule on or ends it.
        /// </summary>
        internal bool Process(int acctID, int schID)
        {
            SchedTransferRecord record = new SchedTransferRecord();
            TxnMaster clsTxnMaster = null;

            try
            {
                // acctID picks which side of a transfer is read and posted. An unknown pair
                // returns false without posting anything.
                if (!this.GetRow(ref record, acctID, schID))
                    return false;

                // TxnMaster receives this instance's connection, so the posting runs against the
                // same database; it is disposed in finally.
                clsTxnMaster = new TxnMaster(this.Connection);
                return clsTxnMaster.CopyFromScheduleTransfer(record);
            }
            catch (Exception Ex)
            {
                throw new Exception(Ex.Message);
            }
            finally
            {
                if (clsTxnMaster != null)
                    clsTxnMaster.Dispose();
            }
        }

        /// <summary>
        /// Moves the schedule to its next date without posting; a skipped occurrence counts as one
        /// of its repeats.
        /// </summary>
        internal bool Skip(int acctID, int schID)
        {
            SchedTransferRecord record = new SchedTransferRecord();
            SqlCeCommand cmd = new SqlCeCommand();
            bool bDelete = false;
            string nextDate = "";

            try
            {
                if (!this.GetRow(ref record, acctID, schID))
                    return false;

                // When this was the last occurrence, or the frequency ends the schedule, the whole
                // schedule is deleted instead of moved on.
                PrepareNextTransfer(record, ref bDelete, ref nextDate);
                if (bDelete)
                    return this.Delete(schID);

                this._SQLString = new StringBuilder();
                // The WHERE uses SchID alone, so both transfer sides and every child row move to
                // the same date and keep the same count.
                this._SQLString.Append("UPDATE SchedTransfer ");
                this._SQLString.Append("SET ");
                this._SQLString.Append("SchNextDate = ?, ");
                // Lowered only when limited: 3 becomes 2, while 0 stays 0 and keeps the schedule
                // going. A value of 1 never gets here, because that schedule was deleted above.
                if (record.SchRepeatUntil > 0)
                    this._SQLString.Append("SchRepeatUntil = SchRepeatUntil - 1, ");
                this._SQLString.Append("ModifiedDate = ? ");
                this._SQLString.Append("WHERE ");
                this._SQLString.Append("SchID = ?");

                cmd.Connection = this.Connection;
                cmd.CommandText = this._SQLString.ToString();
                cmd.CommandType = CommandType.Text;
                cmd.CommandTimeout = 0;
                cmd.Parameters.Add(new SqlCeParameter("@SchNextDate", nextDate));
                // ModifiedDate is written as the current time in the current culture's default
                // string form.
                cmd.Parameters.Add(new SqlCeParameter("@ModifiedDate", System.DateTime.Now.ToString()));
                cmd.Parameters.Add(new SqlCeParameter("@SchID", schID));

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

        internal bool ProcessPendingSchedules()
        {
            // 0 means every due schedule, the manual ones included.
            return this.ProcessPendingSchedules(0);
        }

        /// <summary>
        /// Posts each due schedule once (automaticOnly 1: the automatic ones only). A schedule
        /// several steps behind stays due for the next call.
        /// </summary>
        internal bool ProcessPendingSchedules(int automaticOnly)
        {
            SqlCeDataReader dr = null;
            ArrayList arrayDue = new ArrayList();

            try
            {
                // The list is read first: the reader is closed before posting on the same
                // connection.
                this.GetPendingScheduleTransfers(ref dr, automaticOnly, "SchNextDate", true);
                // Collects [SchAcctID, SchID] pairs in SchNextDate order. Only rows below
                // TransferBit come back, so each schedule appears once, under its own account.
                while (dr.Read())
                    arrayDue.Add(new int[] { (int)dr["SchAcctID"], (int)dr["SchID"] });
                dr.Close();

                // Posts the schedules in SchNextDate order. A false result from Process is
                // ignored, but an exception stops the loop, and the rest of the list is not
                // reached.
                foreach (int[] due in arrayDue)
                    this.Process(due[0], due[1]);
            }
            catch (Exception Ex)
            {
                throw new Exception(Ex.Message);
            }
            finally
            {
                // Reached with an open reader only when reading failed before the explicit Close.
                if (dr != null && !dr.IsClosed)
                    dr.Close();
            }
            return true;
        }
        #endregion

		#region IDisposable Members

		/// <summary>
		/// Only a Database this instance opened itself is disposed. A connection passed in is left
		/// to its owner.
		/// </summary>
		public void Dispose()
        {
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
