/*
 * Builds and runs SQL Server Compact report queries over the TxnMaster transaction table,
 * returning rows through a data reader. A caller sets the date, amount, account, payee and
 * category filter properties, then calls one of the three GetTxnBy* methods. Each method assembles
 * a SELECT, a WHERE clause from whichever filters are set, and optional GROUP BY and ORDER BY
 * text, then executes it on the connection opened in the constructor. The summary flag chooses
 * between grouped totals and one row per transaction or split line. GetDateRange and
 * GetAmountRange reorder the stored bounds in place, so property values can change after a query
 * runs.
 */
using System;
using System.Collections.Generic;
using System.Text;
using WeltaDor.WM.Utility;
using System.Data.SqlServerCe;

namespace QuaraVik.DataMgr
{
    /// <summary>
    /// Keeps filter values in fields between calls, so one instance can run several reports with
    /// the same criteria; every query runs over the single Database held in clsDatabase.
    /// </summary>
    class ReportDriver : BaseCommon, IDisposable
    {
        /// <summary>
        /// Encapsulates Reports queries
        /// </summary>
        #region "Data Members"
        private StringBuilder _SQLString;
        /// <summary>
        /// Collects the WHERE predicates for the current query; each helper checks its Length to
        /// decide whether to prefix " AND ", and the final assembly emits WHERE only when it is
        /// non-empty.
        /// </summary>
        private StringBuilder _SQLFilter;
        /// <summary>
        /// Created and opened in the constructor, supplies the Connection for every query, and is
        /// released in Dispose.
        /// </summary>
        private Database clsDatabase;

        // Report Filter Criteria
        private DateTime _FromDate;
        /// <summary>
        /// Left at DateTime.MinValue, either date disables the date filter, because GetDateRange
        /// requires both bounds to be set.
        /// </summary>
        private DateTime _ToDate;
        /// <summary>
        /// Zero or a negative value means no bound; the bounds are compared with ABS(tm.TxnAmount),
        /// so the sign of a stored amount does not matter.
        /// </summary>
        private decimal _MinAmount;
        private decimal _MaxAmount;
        /// <summary>
        /// A null or empty list disables the filter; the IDs are written as text into an IN list
        /// when a query is built.
        /// </summary>
        private List<int> _Account;
        private List<int> _Category;
        private List<int> _Payee;
        #endregion

        #region "Constructor/Destructor"
        /// <summary>
        /// Opens the database right away, so a missing or unreadable database shows up when the
        /// object is created rather than at the first report.
        /// </summary>
        public ReportDriver()
        {
            try
            {
                clsDatabase = new Database();
                clsDatabase.Open();
            }
            catch (Exception ex)
            {
                // Callers get a plain Exception with only the original message; the original
                // exception type does not reach them.
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Routes finalization to the same Dispose, so the Database is also released when an
        /// instance is collected without an explicit Dispose call.
        /// </summary>
        ~ReportDriver()
        {
            this.Dispose();
        }
        #endregion "Constructor/Destructor"

        #region "Properties"
        /// <summary>
        /// Defaults to DateTime.MinValue, which counts as unset; a query may swap it with ToDate
        /// when it is the later of the two.
        /// </summary>
        internal DateTime FromDate
        {
            get { return _FromDate; }
            set { _FromDate = value; }
        }

        /// <summary>
        /// Must be set together with FromDate for any date filtering to happen.
        /// </summary>
        internal DateTime ToDate
        {
            get { return _ToDate; }
            set { _ToDate = value; }
        }

        /// <summary>
        /// Zero means no lower bound; GetAmountRange may swap it with MaxAmount when both are set
        /// and out of order.
        /// </summary>
        internal decimal MinAmount
        {
            get { return _MinAmount; }
            set { _MinAmount = value; }
        }

        /// <summary>
        /// Zero means no upper bound; a positive MaxAmount alone filters on ABS(TxnAmount) being at
        /// most this value.
        /// </summary>
        internal decimal MaxAmount
        {
            get { return _MaxAmount; }
            set { _MaxAmount = value; }
        }

        /// <summary>
        /// The list reference itself is stored and read when a query is built, so items added to it
        /// after assignment still affect the next report.
        /// </summary>
        internal List<int> Account
        {
            get { return _Account; }
            set { _Account = value; }
        }

        internal List<int> Category
        {
            get { return _Category; }
            set { _Category = value; }
        }

        internal List<int> Payee
        {
            get { return _Payee; }
            set { _Payee = value; }
        }
        #endregion "Properties"

        #region "Private Methods"
        /// <summary>
        /// Returns false when either bound is unset. Otherwise it puts the bounds in order by
        /// swapping the fields themselves, so the swap persists. Example: From = T+9 days, To = T
        /// becomes From = T, To = T+9 days, and the result is true.
        /// </summary>
        private bool GetDateRange()
        {
            // From Date has not been assigned
            if (_FromDate.Equals(DateTime.MinValue) || _ToDate.Equals(DateTime.MinValue))
                return false;

            // From Date is greater than To Date, then assume user wants to 
            // get values between the 2 dates.
            DateTime tmp;
            // Equal dates are left alone and give a single-day range.
            if (_FromDate > _ToDate)
            {
                tmp = _FromDate;
                _FromDate = _ToDate;
                _ToDate = tmp;
            }

            return true;
        }

        /// <summary>
        /// Returns true when at least one bound is positive. It swaps the bounds only when both are
        /// non-zero and out of order. Example: Min 50, Max 20 becomes Min 20, Max 50. Min 50, Max 0
        /// stays unchanged and acts as a lower bound only. Min -5, Max 20 returns true, and the
        /// caller then applies just the upper bound.
        /// </summary>
        private bool GetAmountRange()
        {
            if (_MinAmount > 0 || _MaxAmount > 0)
            {
                decimal tmpMin = _MinAmount;
                // The _MaxAmount != 0 test keeps a lone minimum from being swapped into a zero
                // maximum, which would turn "at least 50" into "at most 50".
                if (tmpMin > _MaxAmount && _MaxAmount != 0)
                {
                    _MinAmount = _MaxAmount;
                    _MaxAmount = tmpMin;
                }

                return true;
            }
            else
                return false;
        }

        /// <summary>
        /// Clears inClause first, so text left from a previous helper call cannot leak into this
        /// filter. Returns false for a null or empty list. Example: [3, 7] builds "3, 7, ", and the
        /// trailing separator is then cut to leave "3, 7".
        /// </summary>
        private bool GetAccountList(ref string inClause)
        {
            inClause = "";
            if (_Account == null)
                return false;

            if (_Account.Count.Equals(0))
                return false;

            foreach (int i in _Account)
                inClause += string.Format("{0}, ", i); 
            // The null and empty checks above guarantee at least one entry, so the string holds at
            // least three characters before the last two (", ") are removed.
            inClause = inClause.Remove(inClause.Length - 2);
            
            return true;
        }

        /// <summary>
        /// Same pattern over _Payee. Duplicates are kept, so [4, 4] yields "4, 4", which an IN list
        /// accepts.
        /// </summary>
        private bool GetPayeeList(ref string inClause)
        {
            inClause = "";
            if (_Payee == null)
                return false;

            if (_Payee.Count.Equals(0))
                return false;

            foreach (int i in _Payee)
                inClause += string.Format("{0}, ", i); ;
            inClause = inClause.Remove(inClause.Length - 2);
           
            return true;
        }

        /// <summary>
        /// Same pattern over _Category; the result is used against the master category and, in the
        /// payee and category reports, against the split line's category as well.
        /// </summary>
        private bool GetCategoryList(ref string inClause)
        {
            inClause = "";
            if (_Category == null)
                return false;

            if (_Category.Count.Equals(0))
                return false;

            foreach (int i in _Category)
                inClause += string.Format("{0}, ", i); ;
            inClause = inClause.Remove(inClause.Length - 2);
            
            return true;
        }
        #endregion "Private Methods"

        #region "Public Methods"
        /// <summary>
        /// Get report by Account
        ///  Table(s): TxnMaster, Account
        /// </summary>
        /// <param name="dr">Reader data returned</param>
        /// <param name="summary">Summary</param>
        /// <returns></returns>
        internal bool GetTxnByAccount(ref SqlCeDataReader dr, bool summary)
        {
            // Builds the account report. The SELECT text depends on summary, then the shared
            // filter steps add predicates, and the SQL is executed into dr. A failure is thrown as
            // an exception, so the returned value is true whenever the method returns.
            using (SqlCeCommand cmd = new SqlCeCommand())
            {
                // Stays empty in detail mode, so no GROUP BY clause is added.
                string sqlGroupBy = "";
                string sqlOrderBy = "";

                try
                {
                    // Transaction Detail String
                    _SQLString = new StringBuilder();
                    // Summary mode gives one row per account, with a transaction count and debit,
                    // credit and net totals.
                    if (summary)
                    {
                        _SQLString.Append("SELECT tm.TxnAcctID, a.AcctName, \n");
                        _SQLString.Append("COUNT(tm.TxnID) AS TxnCount, \n");
                        // Type 1 amounts are negated into DrAmount and type 2 amounts go into
                        // CrAmount, while TxnAmount sums the raw values of all types. Example: a
                        // type 1 row storing -40 adds 40 to DrAmount, a type 2 row storing 100
                        // adds 100 to CrAmount, and TxnAmount is 60.
                        _SQLString.Append("SUM(CASE tm.TxnTypeId WHEN 1 THEN (tm.TxnAmount * -1) ELSE 0 END) AS DrAmount, \n");
                        _SQLString.Append("SUM(CASE tm.TxnTypeId WHEN 2 THEN (tm.TxnAmount) ELSE 0 END) AS CrAmount, \n");
                        _SQLString.Append("SUM(TxnAmount) AS TxnAmount \n");
                        _SQLString.Append("FROM \n");
                        _SQLString.Append("TxnMaster tm \n");
                        _SQLString.Append("INNER JOIN \n");
                        _SQLString.Append("Account a \n");
                        _SQLString.Append("ON \n");
                        _SQLString.Append("a.AcctID = tm.TxnAcctID \n");
                    }
                    else
                    {
                        // Detail mode gives one row per transaction, with payee and category names
                        // resolved through left joins.
                        _SQLString.Append("SELECT tm.TxnID, tm.TxnAcctID, a.AcctName, tm.TxnRefNbr, tm.TxnDate, \n");
                        _SQLString.Append("tm.TxnPayeeID, p.PayeeName, \n");
                        _SQLString.Append("tm.TxnCatID, \n");
                        // TxnCatID is read in ranges. A value at or above StartingAcctID is an
                        // AcctID, shown as 'TFR:' plus the name from the ac join. Zero gives an
                        // empty name, -1 gives '--Split--', and values in between are ordinary
                        // categories. StartingAcctID is written into the SQL text as a literal.
                        _SQLString.Append("case when tm.TxnCatID >= " + GlobalVariable.StartingAcctID + 
                            " then ('TFR:' + ac.AcctName) \n");
                        _SQLString.Append("     when tm.TxnCatID = 0 then '' \n");
                        _SQLString.Append("     when tm.TxnCatID = -1 then '--Split--' \n");
                        _SQLString.Append("     when tm.TxnCatID > 0 AND tm.TxnCatID < " + 
                            GlobalVariable.StartingAcctID + " then \n");
                        // Prefixes the parent category name when pc joined, for example
                        // "Food->Dining"; when there is no qualifying parent, only the child's
                        // name is shown.
                        _SQLString.Append("         (case\twhen pc.TxnCatName is null then c.TxnCatName \n");
                        _SQLString.Append("                 else pc.TxnCatName + '->' + c.TxnCatName \n");
                        _SQLString.Append("                 end) \n");
                        _SQLString.Append("end \n");
                        _SQLString.Append("AS TxnCatName, \n");
                        _SQLString.Append("tm.TxnTypeId, tm.StatusID, tm.TxnAmount, \n");
                        _SQLString.Append("(CASE tm.TxnTypeId WHEN 1 THEN tm.TxnAmount * -1 ELSE 0 END) AS DrAmount, \n");
                        _SQLString.Append("(CASE tm.TxnTypeId WHEN 2 THEN tm.TxnAmount ELSE 0 END) AS CrAmount, \n");
                        _SQLString.Append("tm.Notes, tm.IsChild, tm.ModifiedDate \n");
                        _SQLString.Append("FROM \n");
                        _SQLString.Append("TxnMaster tm \n");
                        _SQLString.Append("INNER JOIN \n");
                        _SQLString.Append("Account a \n");
                        _SQLString.Append("ON \n");
                        _SQLString.Append("a.AcctID = tm.TxnAcctID \n");
                        // The inner join on Account drops transactions whose account row is
                        // missing, while the left joins keep transactions with no payee, category
                        // or transfer account.
                        _SQLString.Append("LEFT JOIN \n");
                        _SQLString.Append("Payee p \n");
                        _SQLString.Append("ON \n");
                        _SQLString.Append("p.PayeeID = tm.TxnPayeeID \n");
                        _SQLString.Append("LEFT JOIN \n");
                        _SQLString.Append("TxnCategory c \n");
                        _SQLString.Append("ON \n");
                        _SQLString.Append("c.TxnCatID = tm.TxnCatID \n");
                        _SQLString.Append("LEFT JOIN \n");
                        _SQLString.Append("TxnCategory pc \n");
                        _SQLString.Append("ON \n");
                        // Parent names come only from top-level parents (ParentTxnCatID = 0), so a
                        // category nested deeper shows just its own name.
                        _SQLString.Append("pc.TxnCatID = c.ParentTxnCatID AND \n");
                        _SQLString.Append("pc.ParentTxnCatID = 0 \n");
                        _SQLString.Append("LEFT JOIN \n");
                        _SQLString.Append("Account ac \n");
                        _SQLString.Append("ON \n");
                        // Joins Account a second time, on the category column, to name the other
                        // side of a transfer.
                        _SQLString.Append("ac.AcctID = tm.TxnCatID \n");
                    }

                    // Condition String
                    _SQLFilter = new StringBuilder();
                    // Shared by the three list helpers; each one resets it, so a false result
                    // leaves it empty.
                    string inClause = "";
                    // Must run before the amount and list predicates, because those predicates use
                    // _SQLFilter.Length to decide whether they need an AND prefix.
                    if (GetDateRange())
                    {
                        _SQLFilter.Append("(tm.TxnDate >= @FromDate AND tm.TxnDate <= @ToDate) ");
                        // .Date drops the time of day from both bounds before they are passed as
                        // parameters.
                        cmd.Parameters.AddWithValue("@FromDate", _FromDate.Date);
                        cmd.Parameters.AddWithValue("@ToDate", _ToDate.Date);
                    }

                    // GetAmountRange may reorder the bounds before the branches below read them.
                    if (GetAmountRange())
                    {
                        // Adds " AND " after a date predicate, or a single space when this is the
                        // first predicate, followed by a line break.
                        _SQLFilter.Append(string.Format("{0}\n", (_SQLFilter.Length > 0 ? " AND " : " ")));
                        if (_MinAmount > 0 && _MaxAmount > 0)
                        {
                            // Compares magnitudes: with Min 20 and Max 50, both -30 and 30 pass
                            // and -60 fails.
                            _SQLFilter.Append("(ABS(tm.TxnAmount) >= @MinAmount AND ABS(tm.TxnAmount) <= @MaxAmount) \n");
                            cmd.Parameters.AddWithValue("@MinAmount", _MinAmount);
                            cmd.Parameters.AddWithValue("@MaxAmount", _MaxAmount);
                        }
                        else if (_MinAmount > 0)
                        {
                            _SQLFilter.Append("(ABS(tm.TxnAmount) >= @MinAmount) \n");
                            cmd.Parameters.AddWithValue("@MinAmount", _MinAmount);
                        }
                        else if (_MaxAmount > 0)
                        {
                            _SQLFilter.Append("(ABS(tm.TxnAmount) <= @MaxAmount) \n");
                            cmd.Parameters.AddWithValue("@MaxAmount", _MaxAmount);
                        }
                    }

                    // Each list helper returns false for a null or empty list, so unset lists add
                    // no predicate.
                    if (GetAccountList(ref inClause))
                        _SQLFilter.Append(string.Format("{0} (tm.TxnAcctID IN ({1})) \n", (_SQLFilter.Length > 0 ? " AND " : " "), inClause));

                    if (GetPayeeList(ref inClause))
                        _SQLFilter.Append(string.Format("{0} (tm.TxnPayeeID IN ({1})) \n", (_SQLFilter.Length > 0 ? " AND " : " "), inClause));

                    if (GetCategoryList(ref inClause))
                        _SQLFilter.Append(string.Format("{0} (tm.TxnCatID IN ({1})) \n", (_SQLFilter.Length > 0 ? " AND " : " "), inClause));

                    // Summary rows are grouped by account ID and name, and detail rows are sorted
                    // by account name and then date.
                    if (summary)
                    {
                        sqlGroupBy = string.Format("tm.TxnAcctID, a.AcctName \n");
                        sqlOrderBy = string.Format("a.AcctName \n");
                    }
                    else
                        sqlOrderBy = string.Format("a.AcctName, tm.TxnDate \n");

                    // Assemble Final SQL String
                    if (_SQLFilter.Length > 0)
                    {
                        // Without any filter the query has no WHERE and returns every transaction
                        // that has a matching account.
                        _SQLString.Append(" WHERE ");
                        _SQLString.Append(_SQLFilter);
                    }
                    if (sqlGroupBy.Length > 0)
                    {
                        _SQLString.Append(" GROUP BY ");
                        _SQLString.Append(sqlGroupBy);
                    }
                    if (sqlOrderBy.Length > 0)
                    {
                        _SQLString.Append(" ORDER BY ");
                        _SQLString.Append(sqlOrderBy);
                    }

                    // Execute Database Query
                    cmd.Connection = clsDatabase.Connection;
                    cmd.CommandText = _SQLString.ToString();
                    cmd.CommandType = System.Data.CommandType.Text;
                    cmd.CommandTimeout = 0;
                    // The reader reads through clsDatabase.Connection; the caller receives it
                    // through dr and is responsible for reading and closing it.
                    dr = cmd.ExecuteReader();
                }
                catch (Exception ex)
                {
                    throw new Exception(ex.Message);
                }
                finally
                {
                    cmd.Dispose();
                }
            }

            return true;
        }

        /// <summary>
        /// Get report by Payee
        /// </summary>
        /// <param name="dr">Reader data returned</param>
        /// <param name="summary">Summary</param>
        /// <returns></returns>
        internal bool GetTxnByPayee(ref SqlCeDataReader dr, bool summary)
        {
            // Builds the payee report. A split transaction (TxnCatID -1) is joined to its TxnSplit
            // lines whose category is below StartingAcctID, and each matching line becomes its own
            // row with its own amount and category. A transfer predicate is always appended, so
            // this query always has a WHERE clause.
            using (SqlCeCommand cmd = new SqlCeCommand())
            {
                string sqlGroupBy = "";
                string sqlOrderBy = "";

                try
                {
                    // Transaction Detail String
                    _SQLString = new StringBuilder();
                    if (summary)
                    {
                        // A transaction with no payee has a NULL name, which is shown as
                        // 'Unassigned'.
                        _SQLString.Append("SELECT tm.TxnPayeeID, (CASE WHEN p.PayeeName IS NULL THEN 'Unassigned' " +
                            "ELSE p.PayeeName END) as PayeeName, \n");
                        _SQLString.Append("COUNT(tm.TxnID) AS TxnCount, \n");
                        // For splits, the line amount replaces the master amount in every total,
                        // so the totals are built from split lines rather than from the whole
                        // transaction.
                        _SQLString.Append(" SUM (CASE tm.TxnTypeId WHEN 1 THEN (CASE WHEN tm.TxnCatID = - 1 THEN " +
                            "ts.Amount * - 1 ELSE tm.TxnAmount * - 1 END) ELSE 0 END) AS DrAmount, ");
                        _SQLString.Append(" SUM (CASE tm.TxnTypeId WHEN 2 THEN (CASE WHEN tm.TxnCatID = - 1 THEN ts.Amount ELSE tm.TxnAmount END) ELSE 0 END) AS CrAmount, ");
                        _SQLString.Append(" SUM (CASE WHEN tm.TxnCatID = - 1 THEN ts.Amount ELSE tm.TxnAmount END) AS TxnAmount ");
                        _SQLString.Append("FROM \n");
                        _SQLString.Append("TxnMaster tm \n");
                        _SQLString.Append("INNER JOIN \n");
                        _SQLString.Append("Account a \n");
                        _SQLString.Append("ON \n");
                        _SQLString.Append("a.AcctID = tm.TxnAcctID LEFT JOIN ");
                        // The join also requires tm.TxnCatID = -1, so non-split transactions never
                        // pick up TxnSplit rows and stay as a single row.
                        _SQLString.Append("TxnSplit ts ON tm.TxnID = ts.TxnID AND tm.TxnCatID = - 1 AND ts.TxnCatID < " + GlobalVariable.StartingAcctID + " LEFT JOIN ");
                        _SQLString.Append("Payee p \n");
                        _SQLString.Append("ON \n");
                        _SQLString.Append("p.PayeeID = tm.TxnPayeeID \n");
                    }
                    else
                    {
                        // Detail mode uses the same split expansion, giving one row per non-split
                        // transaction or per qualifying split line.
                        _SQLString.Append("SELECT tm.TxnID, tm.TxnAcctID, a.AcctName, tm.TxnDate, tm.TxnTypeID, tm.TxnPayeeID, ");
                        _SQLString.Append("      (CASE WHEN tm.TxnCatID = - 1 THEN ts.Amount ELSE tm.TxnAmount END) AS TxnAmount, ");
                        _SQLString.Append("      (CASE tm.TxnTypeId WHEN 1 THEN (CASE WHEN tm.TxnCatID = - 1 THEN ts.Amount * -1 ELSE tm.TxnAmount * - 1 END) ELSE 0 END) AS DrAmount, ");
                        _SQLString.Append("      (CASE tm.TxnTypeId WHEN 2 THEN (CASE WHEN tm.TxnCatID = - 1 THEN ts.Amount  ELSE tm.TxnAmount END) ELSE 0 END) AS CrAmount, ");
                        // The reported category ID is the split line's for splits and the master's
                        // otherwise; the transfer predicate is applied to this same expression.
                        _SQLString.Append("      (CASE WHEN tm.TxnCatID = - 1 THEN ts .TxnCatId ELSE tm.TxnCatId END) AS TxnCatId, ");
                        _SQLString.Append("      (CASE WHEN p.PayeeName IS NULL THEN 'Unassigned' ELSE p.PayeeName END) AS PayeeName, ");
                        // Zero gives 'Unassigned'. A split takes its name from the line's category
                        // (tsc) and that category's top-level parent (tspc). Any other value uses
                        // the master's category (tc) and its parent (pc), shown as
                        // "Parent->Child".
                        _SQLString.Append("      (CASE WHEN tm.TxnCatID = 0 THEN 'Unassigned' ");
                        _SQLString.Append("         WHEN tm.TxnCatID = - 1 THEN ");
                        _SQLString.Append("           (CASE WHEN tspc.TxnCatName IS NULL THEN tsc.TxnCatName ELSE tspc.TxnCatName + '->' + tsc.TxnCatName END) ");
                        _SQLString.Append("         ELSE ");
                        _SQLString.Append("            (CASE WHEN pc.TxnCatName IS NULL THEN tc.TxnCatName ELSE pc.TxnCatName + '->' + tc.TxnCatName END) ");
                        _SQLString.Append("      END) AS TxnCatName, tm.TxnRefNbr, tm.StatusID, tm.Notes, tm.IsChild, tm.ModifiedDate ");
                        _SQLString.Append("FROM  TxnMaster tm INNER JOIN ");
                        _SQLString.Append("      Account a ON a.AcctID = tm.TxnAcctID LEFT JOIN ");
                        _SQLString.Append("      Payee p ON tm.TxnPayeeID = p.PayeeID LEFT JOIN ");
                        _SQLString.Append("      TxnCategory tc ON tm.TxnCatID = tc.TxnCatID LEFT JOIN ");
                        _SQLString.Append("      TxnCategory pc ON pc.TxnCatID = tc.ParentTxnCatID AND pc.ParentTxnCatID = 0 LEFT JOIN ");
                        _SQLString.Append("      TxnSplit ts ON tm.TxnID = ts.TxnID AND tm.TxnCatID = - 1 AND ts.TxnCatID < " + GlobalVariable.StartingAcctID + " LEFT JOIN ");
                        _SQLString.Append("      TxnCategory tsc ON ts.TxnCatID = tsc.TxnCatID LEFT JOIN ");
                        _SQLString.Append("      TxnCategory tspc ON tspc.TxnCatID = tsc.ParentTxnCatID AND tspc.ParentTxnCatID = 0 ");
                    }

                    // Condition String
                    _SQLFilter = new StringBuilder();
                    string inClause = "";
                    // The date, amount, account and payee predicates match those in
                    // GetTxnByAccount and always test master columns. The amount bounds therefore
                    // use the master amount even when a row carries a split line's amount.
                    if (GetDateRange())
                    {
                        _SQLFilter.Append("(tm.TxnDate >= @FromDate AND tm.TxnDate <= @ToDate) ");
                        cmd.Parameters.AddWithValue("@FromDate", _FromDate.Date);
                        cmd.Parameters.AddWithValue("@ToDate", _ToDate.Date);
                    }

                    // The amount filter uses the same AND-prefix rule and the same three branches
                    // as in the account report.
                    if (GetAmountRange())
                    {
                        _SQLFilter.Append(string.Format("{0}\n", (_SQLFilter.Length > 0 ? " AND " : " ")));
                        if (_MinAmount > 0 && _MaxAmount > 0)
                        {
                            _SQLFilter.Append("(ABS(tm.TxnAmount) >= @MinAmount AND ABS(tm.TxnAmount) <= @MaxAmount) \n");
                            cmd.Parameters.AddWithValue("@MinAmount", _MinAmount);
                            cmd.Parameters.AddWithValue("@MaxAmount", _MaxAmount);
                        }
                        else if (_MinAmount > 0)
                        {
                            _SQLFilter.Append("(ABS(tm.TxnAmount) >= @MinAmount) \n");
                            cmd.Parameters.AddWithValue("@MinAmount", _MinAmount);
                        }
                        else if (_MaxAmount > 0)
                        {
                            _SQLFilter.Append("(ABS(tm.TxnAmount) <= @MaxAmount) \n");
                            cmd.Parameters.AddWithValue("@MaxAmount", _MaxAmount);
                        }
                    }

                    // The account list filters on the master's account column, so every line of a
                    // split shares its master's account.
                    if (GetAccountList(ref inClause))
                        _SQLFilter.Append(string.Format("{0} (tm.TxnAcctID IN ({1})) \n", (_SQLFilter.Length > 0 ? " AND " : " "), inClause));

                    // The payee list filters on the master's payee column; split lines have no
                    // payee of their own here.
                    if (GetPayeeList(ref inClause))
                        _SQLFilter.Append(string.Format("{0} (tm.TxnPayeeID IN ({1})) \n", (_SQLFilter.Length > 0 ? " AND " : " "), inClause));

                    // Matches a category on the transaction itself or on the joined split line.
                    // The transfer clause appended next keeps rows whose effective category (the
                    // line's, for splits) lies from 0 to StartingAcctID - 1. A split whose lines
                    // are all transfers has no joined line, so its category is null and the row is
                    // dropped.
                    if (GetCategoryList(ref inClause))
                        _SQLFilter.Append(string.Format("{0} (tm.TxnCatID IN ({1}) OR ts.TxnCatID IN ({1})) \n", (_SQLFilter.Length > 0 ? " AND " : " "), inClause));

                    // Remove Transfer transactions
                    _SQLFilter.Append(string.Format("{0} ((CASE WHEN tm.TxnCatID = - 1 THEN ts .TxnCatId ELSE tm.TxnCatId END) BETWEEN 0 AND {1}) \n", (_SQLFilter.Length > 0 ? " AND " : " "), GlobalVariable.StartingAcctID - 1));

                    // Transactions with no payee share a NULL TxnPayeeID and are grouped into one
                    // row labelled 'Unassigned'.
                    if (summary)
                    {
                        sqlGroupBy = string.Format("tm.TxnPayeeID, p.PayeeName \n");
                        sqlOrderBy = string.Format("PayeeName \n");
                    }
                    else
                        sqlOrderBy = string.Format("PayeeName, tm.TxnDate \n");

                    // Assemble Final SQL String
                    if (_SQLFilter.Length > 0)
                    {
                        // The transfer predicate is always present at this point, so WHERE is
                        // always added here.
                        _SQLString.Append(" WHERE ");
                        _SQLString.Append(_SQLFilter);
                    }
                    if (sqlGroupBy.Length > 0)
                    {
                        _SQLString.Append(" GROUP BY ");
                        _SQLString.Append(sqlGroupBy);
                    }
                    if (sqlOrderBy.Length > 0)
                    {
                        _SQLString.Append(" ORDER BY ");
                        _SQLString.Append(sqlOrderBy);
                    }

                    // Execute Database Query
                    cmd.Connection = clsDatabase.Connection;
                    cmd.CommandText = _SQLString.ToString();
                    cmd.CommandType = System.Data.CommandType.Text;
                    cmd.CommandTimeout = 0;
                    // The reader reads through clsDatabase.Connection and is returned through dr
                    // for the caller to read and close.
                    dr = cmd.ExecuteReader();
                }
                catch (Exception ex)
                {
                    throw new Exception(ex.Message);
                }
                finally
                {
                    cmd.Dispose();
                }
            }

            return true;
        }

        /// <summary>
        /// Get report by Category
        /// </summary>
        /// <param name="dr">Reader data returned</param>
        /// <param name="summary">Summary</param>
        /// <returns></returns>
        internal bool GetTxnByCategory(ref SqlCeDataReader dr, bool summary)
        {
            // Builds the category report. Unlike the payee report, the TxnSplit join does not test
            // tm.TxnCatID, so any transaction with non-transfer split lines gets one row per line.
            // Category names come from whichever of the master or line category matches. The
            // transfer predicate is always appended.
            using (SqlCeCommand cmd = new SqlCeCommand())
            {
                string sqlGroupBy = "";
                string sqlOrderBy = "";

                try
                {
                    // Transaction Detail String
                    _SQLString = new StringBuilder();
                    if (summary)
                    {
                        _SQLString.Append("SELECT \n");
                        // The group key includes this same CASE expression, so every row in a
                        // group has the same value, and AVG returns that value as the group's
                        // category ID.
                        _SQLString.Append("AVG(case when tm.TxnCatID = -1 then ts.TxnCatID else tm.TxnCatID end) \n");
                        _SQLString.Append("AS TxnCatID, \n");
                        _SQLString.Append("(case \n");
                        // Shows 'Unassigned' when no category joined, the child name alone when
                        // there is no top-level parent, and "Parent->Child" otherwise.
                        _SQLString.Append("\twhen pc.TxnCatName is null then (CASE WHEN c.TxnCatName IS NULL THEN 'Unassigned' ELSE c.TxnCatName END) \n");
                        _SQLString.Append("\telse pc.TxnCatName + '->' + c.TxnCatName \n");
                        _SQLString.Append("end) \n");
                        _SQLString.Append("AS TxnCatName, \n");
                        _SQLString.Append("COUNT(tm.TxnID) AS TxnCount, \n");
                        // Both branches pick the same value, so TxnAmount is the line amount for
                        // splits and the master amount otherwise, whatever the transaction type.
                        _SQLString.Append("SUM((case tm.TxnTypeID when 1 \n");
                        _SQLString.Append("\tthen (case tm.TxnCatID when -1 then ts.Amount else tm.TxnAmount end) \n");
                        _SQLString.Append("\telse (case tm.TxnCatID when -1 then ts.Amount else tm.TxnAmount end) \n");
                        _SQLString.Append("end)) \n");
                        _SQLString.Append("AS TxnAmount, \n");
                        // Only type 1 rows add to DrAmount, negated. Example: a type 1 split line
                        // storing -25 adds 25.
                        _SQLString.Append("SUM((case tm.TxnTypeID when 1 \n");
                        _SQLString.Append("\tthen (case tm.TxnCatID when -1 then (ts.Amount * -1) else (tm.TxnAmount * -1) end) \n");
                        _SQLString.Append("\telse 0 \n");
                        _SQLString.Append("end)) \n");
                        _SQLString.Append("AS DrAmount, \n");
                        // Only type 2 rows add to CrAmount, unchanged.
                        _SQLString.Append("SUM((case tm.TxnTypeID when 2 \n");
                        _SQLString.Append("\tthen (case tm.TxnCatID when -1 then ts.Amount else tm.TxnAmount end) \n");
                        _SQLString.Append("\telse 0 \n");
                        _SQLString.Append("end)) \n");
                        _SQLString.Append("AS CrAmount \n");
                        _SQLString.Append("FROM \n");
                        _SQLString.Append("TxnMaster tm \n");
                        _SQLString.Append("LEFT JOIN \n");
                        _SQLString.Append("\tTxnSplit ts \n");
                        _SQLString.Append("ON \n");
                        // Lines with a category at or above StartingAcctID are left out of the
                        // join, so the transfer part of a split contributes no row.
                        _SQLString.Append("\tts.TxnID = tm.TxnID AND \n");
                        _SQLString.Append("\tts.TxnCatID < " + GlobalVariable.StartingAcctID + " \n");
                        _SQLString.Append("LEFT JOIN \n");
                        _SQLString.Append("\tTxnCategory c \n");
                        _SQLString.Append("ON \n");
                        // Matches either the master's category or the line's; for a split, the
                        // line's category supplies the name through the second condition.
                        _SQLString.Append("\tc.TxnCatID = tm.TxnCatID OR \n");
                        _SQLString.Append("\tc.TxnCatID = ts.TxnCatID \n");
                        _SQLString.Append("LEFT JOIN \n");
                        _SQLString.Append("\tTxnCategory pc \n");
                        _SQLString.Append("ON \n");
                        _SQLString.Append("\tpc.TxnCatID = c.ParentTxnCatID AND \n");
                        _SQLString.Append("\tpc.ParentTxnCatID = 0 \n");
                        // The inner join on Account drops any row whose transaction has no
                        // matching account, after the left joins have expanded the splits.
                        _SQLString.Append("INNER JOIN \n");
                        _SQLString.Append(" Account a \n");
                        _SQLString.Append("ON \n");
                        _SQLString.Append(" a.AcctID = tm.TxnAcctID \n");
                        _SQLString.Append("LEFT JOIN \n");
                        _SQLString.Append(" Payee p \n");
                        _SQLString.Append("ON \n");
                        _SQLString.Append(" p.PayeeID = tm.TxnPayeeID \n");
                    }
                    else
                    {
                        // Detail mode gives one row per non-split transaction or per qualifying
                        // split line, with the same category and amount expressions as summary
                        // mode but without aggregation.
                        _SQLString.Append("SELECT tm.TxnID, tm.TxnAcctID, a.AcctName, tm.TxnRefNbr, tm.TxnDate, \n");
                        // A missing payee becomes an empty string here, unlike the 'Unassigned'
                        // used in the payee report.
                        _SQLString.Append("tm.TxnPayeeID, COALESCE(p.PayeeName, '') PayeeName, \n");
                        // The effective category ID for the row: the split line's for splits and
                        // the master's otherwise.
                        _SQLString.Append("(case when tm.TxnCatID = -1 then ts.TxnCatID else tm.TxnCatID end) TxnCatID, \n");
                        _SQLString.Append("(case \n");
                        _SQLString.Append("\twhen pc.TxnCatName is null then (CASE WHEN c.TxnCatName IS NULL THEN 'Unassigned' ELSE c.TxnCatName END) \n");
                        _SQLString.Append("\telse pc.TxnCatName + '->' + c.TxnCatName \n");
                        _SQLString.Append("end) \n");
                        _SQLString.Append("AS TxnCatName, \n");
                        _SQLString.Append("tm.TxnTypeId, tm.StatusID, \n");
                        _SQLString.Append("(case tm.TxnTypeID when 1 \n");
                        _SQLString.Append("\tthen (case tm.TxnCatID when -1 then ts.Amount else tm.TxnAmount end) \n");
                        _SQLString.Append("\telse (case tm.TxnCatID when -1 then ts.Amount else tm.TxnAmount end) \n");
                        _SQLString.Append("end) \n");
                        _SQLString.Append("AS TxnAmount, \n");
                        _SQLString.Append("(case tm.TxnTypeID when 1 \n");
                        _SQLString.Append("\tthen (case tm.TxnCatID when -1 then (ts.Amount * -1) else (tm.TxnAmount * -1) end) \n");
                        _SQLString.Append("\telse 0 \n");
                        _SQLString.Append("end) \n");
                        _SQLString.Append("AS DrAmount, \n");
                        _SQLString.Append("(case tm.TxnTypeID when 2 \n");
                        _SQLString.Append("\tthen (case tm.TxnCatID when -1 then ts.Amount else tm.TxnAmount end) \n");
                        _SQLString.Append("\telse 0 \n");
                        _SQLString.Append("end) \n");
                        _SQLString.Append("AS CrAmount, \n");
                        _SQLString.Append("tm.Notes, tm.IsChild, tm.ModifiedDate \n");
                        _SQLString.Append("FROM \n");
                        _SQLString.Append("TxnMaster tm \n");
                        _SQLString.Append("LEFT JOIN \n");
                        _SQLString.Append("\tTxnSplit ts \n");
                        _SQLString.Append("ON \n");
                        _SQLString.Append("\tts.TxnID = tm.TxnID AND \n");
                        _SQLString.Append("\tts.TxnCatID < " + GlobalVariable.StartingAcctID + " \n");
                        _SQLString.Append("LEFT JOIN \n");
                        _SQLString.Append("\tTxnCategory c \n");
                        _SQLString.Append("ON \n");
                        _SQLString.Append("\tc.TxnCatID = tm.TxnCatID OR \n");
                        _SQLString.Append("\tc.TxnCatID = ts.TxnCatID \n");
                        _SQLString.Append("LEFT JOIN \n");
                        _SQLString.Append("\tTxnCategory pc \n");
                        _SQLString.Append("ON \n");
                        _SQLString.Append("\tpc.TxnCatID = c.ParentTxnCatID AND \n");
                        _SQLString.Append("\tpc.ParentTxnCatID = 0 \n");
                        _SQLString.Append("INNER JOIN \n");
                        _SQLString.Append(" Account a \n");
                        _SQLString.Append("ON \n");
                        _SQLString.Append(" a.AcctID = tm.TxnAcctID \n");
                        _SQLString.Append("LEFT JOIN \n");
                        _SQLString.Append(" Payee p \n");
                        _SQLString.Append("ON \n");
                        _SQLString.Append(" p.PayeeID = tm.TxnPayeeID \n");
                    }

                    // Condition String
                    _SQLFilter = new StringBuilder();
                    string inClause = "";
                    // Date, amount, account and payee predicates follow the same order and
                    // AND-prefix rule as the other two reports and test master columns.
                    if (GetDateRange())
                    {
                        _SQLFilter.Append("(tm.TxnDate >= @FromDate AND tm.TxnDate <= @ToDate) ");
                        cmd.Parameters.AddWithValue("@FromDate", _FromDate.Date);
                        cmd.Parameters.AddWithValue("@ToDate", _ToDate.Date);
                    }

                    if (GetAmountRange())
                    {
                        _SQLFilter.Append(string.Format("{0}\n", (_SQLFilter.Length > 0 ? " AND " : " ")));
                        if (_MinAmount > 0 && _MaxAmount > 0)
                        {
                            _SQLFilter.Append("(ABS(tm.TxnAmount) >= @MinAmount AND ABS(tm.TxnAmount) <= @MaxAmount) \n");
                            cmd.Parameters.AddWithValue("@MinAmount", _MinAmount);
                            cmd.Parameters.AddWithValue("@MaxAmount", _MaxAmount);
                        }
                        else if (_MinAmount > 0)
                        {
                            _SQLFilter.Append("(ABS(tm.TxnAmount) >= @MinAmount) \n");
                            cmd.Parameters.AddWithValue("@MinAmount", _MinAmount);
                        }
                        else if (_MaxAmount > 0)
                        {
                            _SQLFilter.Append("(ABS(tm.TxnAmount) <= @MaxAmount) \n");
                            cmd.Parameters.AddWithValue("@MaxAmount", _MaxAmount);
                        }
                    }

                    // Filters on the master's account, so every line of a split shares its
                    // master's account.
                    if (GetAccountList(ref inClause))
                        _SQLFilter.Append(string.Format("{0} (tm.TxnAcctID IN ({1})) \n", (_SQLFilter.Length > 0 ? " AND " : " "), inClause));

                    if (GetPayeeList(ref inClause))
                        _SQLFilter.Append(string.Format("{0} (tm.TxnPayeeID IN ({1})) \n", (_SQLFilter.Length > 0 ? " AND " : " "), inClause));

                    // A category ID matches either the master or a split line, so selecting one
                    // category keeps just those split lines whose category matches, plus non-split
                    // transactions with that category.
                    if (GetCategoryList(ref inClause))
                        _SQLFilter.Append(string.Format("{0} (tm.TxnCatID IN ({1}) OR ts.TxnCatID IN ({1})) \n", (_SQLFilter.Length > 0 ? " AND " : " "), inClause));

                    // Remove Transfer transactions
                    _SQLFilter.Append(string.Format("{0} ((tm.TxnCatID = -1 AND ts.TxnCatID < {1}) OR (tm.TxnCatID >= 0 AND tm.TxnCatID < {1})) \n", (_SQLFilter.Length > 0 ? " AND " : " "), GlobalVariable.StartingAcctID));

                    // Groups by parent name, child name and effective category ID, so two
                    // categories with the same names but different IDs stay in separate rows.
                    if (summary)
                    {
                        sqlGroupBy = "pc.TxnCatName, c.TxnCatName, ";
                        sqlGroupBy += "\t(case when tm.TxnCatID = -1 then ts.TxnCatID else tm.TxnCatID end) \n";
                        // Sorts by the combined TxnCatName output, so "Parent->Child" names sort
                        // by parent first.
                        sqlOrderBy = string.Format("TxnCatName \n");
                    }
                    else
                        sqlOrderBy = string.Format("TxnCatName, tm.TxnDate \n");

                    // Assemble Final SQL String
                    if (_SQLFilter.Length > 0)
                    {
                        // The transfer predicate guarantees a non-empty filter, so this WHERE is
                        // always added.
                        _SQLString.Append(" WHERE ");
                        _SQLString.Append(_SQLFilter);
                    }
                    if (sqlGroupBy.Length > 0)
                    {
                        _SQLString.Append(" GROUP BY ");
                        _SQLString.Append(sqlGroupBy);
                    }
                    if (sqlOrderBy.Length > 0)
                    {
                        _SQLString.Append(" ORDER BY ");
                        _SQLString.Append(sqlOrderBy);
                    }

                    // Execute Database Query
                    cmd.Connection = clsDatabase.Connection;
                    cmd.CommandText = _SQLString.ToString();
                    cmd.CommandType = System.Data.CommandType.Text;
                    cmd.CommandTimeout = 0;
                    // The reader reads through clsDatabase.Connection and is handed back through
                    // dr; the caller reads and closes it.
                    dr = cmd.ExecuteReader();
                }
                catch (Exception ex)
                {
                    throw new Exception(ex.Message);
                }
                finally
                {
                    cmd.Dispose();
                }
            }

            return true;
        }
        #endregion "Public Methods"

        #region IDispose Members
        /// <summary>
        /// Releases the Database opened in the constructor. The null check covers an instance
        /// finalized after new Database() threw, which leaves clsDatabase unassigned.
        /// </summary>
        public void Dispose()
        {
            if (this.clsDatabase != null)
                this.clsDatabase.Dispose();
        }
        #endregion
    }
}
