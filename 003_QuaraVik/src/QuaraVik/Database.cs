/*
 * Wraps a SQL Server Compact database file. It opens connections, creates and seeds a new
 * database, and runs the engine's verify, repair, shrink and compact operations. The connection
 * string fixed at construction is what Open, Shrink, Verify, Compact and Repair act on, while
 * IsValid and Create build their own string from the name passed in. Open, IsValid and Create
 * store the opened connection in _Connection, which the private SQL helper runs every command on,
 * so Create must open it before building tables and inserting seed rows. Compact and Repair write
 * a temporary file beside the database and copy it over the original; Dispose, also reached from
 * the finalizer, closes the connection.
 */
using System;
using System.Text;
using System.IO;
using System.Data.SqlServerCe;

namespace QuaraVik
{
    /// <summary>
    /// Holds one connection at a time plus the connection string chosen by the constructor. Every
    /// public operation reports failure by throwing a plain Exception carrying the original
    /// message, so callers cannot catch SqlCeException or read an inner exception.
    /// </summary>
    class Database
    {
        /// <summary>
        /// Null until Open, IsValid or Create succeeds, and set back to null by Close. Each of
        /// those three methods replaces it with a new connection object.
        /// </summary>
        SqlCeConnection _Connection;
        /// <summary>
        /// Set once by a constructor and never changed afterwards. Create and IsValid do not update
        /// it, so Compact, Shrink, Repair and Verify keep targeting the constructor's database even
        /// after Create opened a different one.
        /// </summary>
        string _ConnectionString = "";

        #region Constructor & Destructor
        /// <summary>
        /// Uses the application's default connection string. No connection is opened here; a caller
        /// must call Open before any command runs.
        /// </summary>
        public Database()
        {
            _ConnectionString = GlobalVariable.AppConnectionString;
        }

        /// <summary>
        /// Builds the connection string from the given database name. The file is not opened or
        /// checked until Open or an engine operation runs.
        /// </summary>
        public Database(String databaseName)
        {
            _ConnectionString = GlobalVariable.GetConnectionString(databaseName);
        }

        /// <summary>
        /// Runs Dispose, and so Close, when the object is collected without an explicit Dispose
        /// call. Because Close checks for a null connection, a prior Dispose call makes this a
        /// no-op.
        /// </summary>
        ~Database()
        {
            Dispose();
        }
        #endregion

        #region Public Properties
        /// <summary>
        /// Exposes the live connection for callers that run their own commands. It is null before a
        /// successful Open, IsValid or Create and after Dispose.
        /// </summary>
        public SqlCeConnection Connection
        {
            get { return _Connection; }
        }
        #endregion

        #region Public Function
        /// <summary>
        /// Probes a database by opening a connection to it. It never returns false: success returns
        /// true and any failure throws with the database name and the underlying message. On
        /// success the open connection stays in _Connection, so Connection then points at the
        /// tested database while _ConnectionString is unchanged.
        /// </summary>
        public bool IsValid(string databaseName)
        {
            try
            {
                // A fresh connection object is created on each call, so a previous connection held
                // in _Connection is no longer reachable through this class.
                _Connection = new SqlCeConnection();
                _Connection.ConnectionString = GlobalVariable.GetConnectionString(databaseName);
                _Connection.Open();
                return true;
            }
            catch (Exception e)
            {
                throw new Exception(String.Format("Please make sure that the selected database '{0}' is valid.\nDetail: {1}", databaseName, e.Message));
            }
        }

        /// <summary>
        /// Opens the database named by the constructor's connection string and keeps the connection
        /// in _Connection for later commands. It returns true on success and otherwise throws; both
        /// catch blocks rethrow only the message text.
        /// </summary>
        public bool Open()
        {
            try
            {
                _Connection = new SqlCeConnection();
                _Connection.ConnectionString = _ConnectionString;
                _Connection.Open();
                return true;
            }
            catch (SqlCeException e)
            {
                throw new Exception(e.Message);
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
        }
        #endregion

        #region Private Function
        /// <summary>
        /// Shared runner for every DDL and seed statement. It binds the caller's command to the
        /// current _Connection, so _Connection must already be open, and it reuses the same command
        /// object across calls by overwriting its text each time. It returns true or throws; the
        /// return value is not checked by its callers.
        /// </summary>
        bool fncExecuteNonQuery(SqlCeCommand commObj, StringBuilder sqlString)
        {
            try
            {
                commObj.Connection = _Connection;
                commObj.CommandText = sqlString.ToString();
                commObj.CommandType = System.Data.CommandType.Text;
                // A timeout of 0 means no time limit under ADO.NET's convention for
                // CommandTimeout.
                commObj.CommandTimeout = 0;
                commObj.ExecuteNonQuery();
                return true;
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Builds the full schema in order: Users, AccountGroup, Account, TxnCategory, Payee,
        /// TxnMaster with two indexes, TxnSplit, SchedTransfer with two indexes, then SchedSplit.
        /// One command and one StringBuilder are reused; setting Length to 0 before each statement
        /// clears the previous SQL. The first failing statement throws, and tables created before
        /// it stay in the file.
        /// </summary>
        bool CreateTables()
        {
            SqlCeCommand commObj = new SqlCeCommand();
            StringBuilder sqlString = new StringBuilder();

            try
            {
                // Users
                sqlString.Append("CREATE TABLE Users ");
                sqlString.Append("( ");
                // The whitespace and tab characters inside these fragments only pad the SQL text
                // and have no effect on the statement.
                sqlString.Append("	    UserName		NVARCHAR(20), ");
                sqlString.Append("     Password		NVARCHAR(20), ");
                // Every primary key in this schema is declared NONCLUSTERED, and no foreign keys
                // are declared, so links such as Account.AcctGrpID or TxnMaster.TxnCatID are not
                // enforced by the database.
                sqlString.Append("     CONSTRAINT [PK_Users] PRIMARY KEY NONCLUSTERED ");
                sqlString.Append("     ( ");
                sqlString.Append("         UserName ");
                sqlString.Append("     ) ");
                sqlString.Append(") ");
                this.fncExecuteNonQuery(commObj, sqlString);

                // AccountGroup
                sqlString.Length = 0;
                sqlString.Append("CREATE TABLE AccountGroup ");
                sqlString.Append("( ");
                // AcctGrpID is a TINYINT supplied by the inserts in CreateData, not generated, so
                // it is limited to 0 through 255.
                sqlString.Append("	    AcctGrpID		TINYINT, ");
                sqlString.Append("     AcctGrpName		NVARCHAR(20), ");
                sqlString.Append("	    AcctBalType		TINYINT, ");
                sqlString.Append("     ModifiedDate	DATETIME, ");
                sqlString.Append("     CONSTRAINT [PK_AccountGroup] PRIMARY KEY NONCLUSTERED ");
                sqlString.Append("     ( ");
                sqlString.Append("         AcctGrpID ");
                sqlString.Append("     ) ");
                sqlString.Append(") ");
                this.fncExecuteNonQuery(commObj, sqlString);

                // Account
                sqlString.Length = 0;
                sqlString.Append("CREATE TABLE Account ");
                sqlString.Append("( ");
                // Account IDs are generated starting at 10000 and rising by 1, so the first
                // account inserted gets 10000 and the second 10001.
                sqlString.Append("	    AcctID			INT IDENTITY (10000, 1), ");
                sqlString.Append("     AcctNbr			NVARCHAR(20), ");
                sqlString.Append("	    AcctName		NVARCHAR(100), ");
                sqlString.Append("	    BankName		NVARCHAR(50), ");
                sqlString.Append("	    AcctGrpID		TINYINT, ");
                sqlString.Append("	    OpeningBal		MONEY, ");
                sqlString.Append("	    ClearedBal		MONEY, ");
                sqlString.Append("	    CurrentBal		MONEY, ");
                sqlString.Append("	    CcyCode			NVARCHAR(3), ");
                sqlString.Append("	    IncludeInTotal	BIT, ");
                sqlString.Append("	    Phone			NVARCHAR(50), ");
                sqlString.Append("	    Notes			NVARCHAR(100), ");
                sqlString.Append("	    Icon			NVARCHAR(50), ");
                sqlString.Append("     ModifiedDate	DATETIME, ");
                sqlString.Append("     CONSTRAINT [PK_Account] PRIMARY KEY NONCLUSTERED ");
                sqlString.Append("     ( ");
                sqlString.Append("         AcctID ");
                sqlString.Append("     ) ");
                sqlString.Append(") ");
                this.fncExecuteNonQuery(commObj, sqlString);

                // TxnCategory
                sqlString.Length = 0;
                sqlString.Append("CREATE TABLE TxnCategory ");
                sqlString.Append("( ");
                // IDENTITY with no seed starts at 1 and steps by 1. CreateData depends on this,
                // because its ParentTxnCatID values refer to rows by the position in which they
                // were inserted.
                sqlString.Append("	    TxnCatID		INT IDENTITY, ");
                sqlString.Append("	    TxnCatName		NVARCHAR(100), ");
                sqlString.Append("	    ParentTxnCatID	INT, ");
                sqlString.Append("	    BudgetAmount	MONEY, ");
                sqlString.Append("	    BudgetType		TINYINT, ");
                sqlString.Append("	    BudgetPeriod	TINYINT, ");
                sqlString.Append("	    Notes			NVARCHAR(100), ");
                sqlString.Append("     ModifiedDate	DATETIME, ");
                sqlString.Append("     CONSTRAINT [PK_TxnCategory] PRIMARY KEY NONCLUSTERED ");
                sqlString.Append("     ( ");
                sqlString.Append("         TxnCatID ");
                sqlString.Append("     ) ");
                sqlString.Append(") ");
                this.fncExecuteNonQuery(commObj, sqlString);

                // Payee
                sqlString.Length = 0;
                sqlString.Append("CREATE TABLE Payee ");
                sqlString.Append("( ");
                sqlString.Append("	    PayeeID			INT IDENTITY, ");
                sqlString.Append("	    PayeeName		NVARCHAR(100), ");
                sqlString.Append("	    Notes			NVARCHAR(100), ");
                sqlString.Append("     ModifiedDate	DATETIME, ");
                sqlString.Append("     CONSTRAINT [PK_Payee] PRIMARY KEY NONCLUSTERED ");
                sqlString.Append("     ( ");
                sqlString.Append("         PayeeID ");
                sqlString.Append("     ) ");
                sqlString.Append(") ");
                this.fncExecuteNonQuery(commObj, sqlString);

                // TxnMaster
                sqlString.Length = 0;
                sqlString.Append("CREATE TABLE TxnMaster ");
                sqlString.Append("( ");
                // TxnID is not an identity column, so whoever inserts transactions must supply it.
                // The key is the pair (TxnAcctID, TxnID), so the same TxnID may occur under
                // different accounts.
                sqlString.Append("	    TxnID			INT, ");
                sqlString.Append("	    TxnAcctID		INT, ");
                sqlString.Append("	    TxnRefNbr		NVARCHAR(10), ");
                sqlString.Append("	    TxnDate			DATETIME, ");
                sqlString.Append("	    TxnTypeID		TINYINT, ");
                sqlString.Append("	    TxnPayeeID		INT, ");
                sqlString.Append("	    TxnAmount		MONEY, ");
                sqlString.Append("	    TxnCatID		INT, ");
                sqlString.Append("	    StatusID		TINYINT, ");
                sqlString.Append("	    Notes			NVARCHAR(100), ");
                sqlString.Append("	    IsChild			BIT, ");
                sqlString.Append("     ModifiedDate	DATETIME, ");
                sqlString.Append("     CONSTRAINT [PK_TxnMaster] PRIMARY KEY NONCLUSTERED ");
                sqlString.Append("     ( ");
                sqlString.Append("         TxnAcctID, TxnID ");
                sqlString.Append("     ) ");
                sqlString.Append(") ");
                this.fncExecuteNonQuery(commObj, sqlString);

                sqlString.Length = 0;
                // Secondary indexes on the payee and category columns, which are not part of the
                // primary key.
                sqlString.Append("CREATE INDEX IDX_TxnMaster_1 ON TxnMaster ");
                sqlString.Append("( ");
                sqlString.Append("	    TxnPayeeID ");
                sqlString.Append(") ");
                this.fncExecuteNonQuery(commObj, sqlString);

                sqlString.Length = 0;
                sqlString.Append("CREATE INDEX IDX_TxnMaster_2 ON TxnMaster ");
                sqlString.Append("( ");
                sqlString.Append("	    TxnCatID ");
                sqlString.Append(") ");
                this.fncExecuteNonQuery(commObj, sqlString);

                // TxnSplit
                sqlString.Length = 0;
                // Split rows are keyed by (TxnID, TxnCatID), so one transaction can hold at most
                // one split line per category. TxnAcctID is not stored here, so a split row is
                // matched by TxnID alone.
                sqlString.Append("CREATE TABLE TxnSplit ");
                sqlString.Append("( ");
                sqlString.Append("	    TxnID			INT, ");
                sqlString.Append("	    TxnCatID		INT, ");
                sqlString.Append("	    Amount			MONEY, ");
                sqlString.Append("	    Notes			NVARCHAR(100), ");
                sqlString.Append("     CONSTRAINT [PK_TxnSplit] PRIMARY KEY NONCLUSTERED ");
                sqlString.Append("     ( ");
                sqlString.Append("         TxnID, TxnCatID ");
                sqlString.Append("     ) ");
                sqlString.Append(") ");
                this.fncExecuteNonQuery(commObj, sqlString);

                // SchedTransfer
                sqlString.Length = 0;
                sqlString.Append("CREATE TABLE SchedTransfer ");
                sqlString.Append("( ");
                // SchedTransfer repeats TxnMaster's columns with a Sch prefix, adds the schedule
                // fields SchFrequency, SchNextDate, SchRepeatUntil and IsAutomatic, and uses the
                // same two-part key layout (SchAcctID, SchID).
                sqlString.Append("	    SchID			INT, ");
                sqlString.Append("	    SchAcctID		INT, ");
                sqlString.Append("	    SchRefNbr		NVARCHAR(10), ");
                sqlString.Append("	    SchDate			DATETIME, ");
                sqlString.Append("	    SchTypeID		TINYINT, ");
                sqlString.Append("	    SchPayeeID		INT, ");
                sqlString.Append("	    SchAmount		MONEY, ");
                sqlString.Append("	    TxnCatID		INT, ");
                sqlString.Append("	    StatusID		TINYINT, ");
                sqlString.Append("	    Notes			NVARCHAR(100), ");
                sqlString.Append("	    IsChild			BIT, ");
                sqlString.Append("	    SchFrequency	TINYINT, ");
                sqlString.Append("	    SchNextDate		DATETIME, ");
                sqlString.Append("	    SchRepeatUntil	INT, ");
                sqlString.Append("	    IsAutomatic		BIT, ");
                sqlString.Append("     ModifiedDate	DATETIME, ");
                sqlString.Append("     CONSTRAINT [PK_SchedTransfer] PRIMARY KEY NONCLUSTERED ");
                sqlString.Append("     ( ");
                sqlString.Append("         SchAcctID, SchID ");
                sqlString.Append("     ) ");
                sqlString.Append(") ");
                this.fncExecuteNonQuery(commObj, sqlString);

                sqlString.Length = 0;
                // These mirror the two TxnMaster indexes on payee and category.
                sqlString.Append("CREATE INDEX IDX_SchedTransfer_1 ON SchedTransfer ");
                sqlString.Append("( ");
                sqlString.Append("	    SchPayeeID ");
                sqlString.Append(") ");
                this.fncExecuteNonQuery(commObj, sqlString);

                sqlString.Length = 0;
                sqlString.Append("CREATE INDEX IDX_SchedTransfer_2 ON SchedTransfer ");
                sqlString.Append("( ");
                sqlString.Append("	    TxnCatID ");
                sqlString.Append(") ");
                this.fncExecuteNonQuery(commObj, sqlString);

                // SchedSplit
                sqlString.Length = 0;
                sqlString.Append("CREATE TABLE SchedSplit ");
                sqlString.Append("( ");
                // Mirrors TxnSplit for scheduled entries, keyed by (SchID, TxnCatID).
                sqlString.Append("	    SchID			INT, ");
                sqlString.Append("	    TxnCatID		INT, ");
                sqlString.Append("	    Amount			MONEY, ");
                sqlString.Append("	    Notes			NVARCHAR(100), ");
                sqlString.Append("     CONSTRAINT [PK_SchedSplit] PRIMARY KEY NONCLUSTERED ");
                sqlString.Append("     ( ");
                sqlString.Append("         SchID, TxnCatID ");
                sqlString.Append("     ) ");
                sqlString.Append(") ");
                this.fncExecuteNonQuery(commObj, sqlString);
                
                return true;
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
            finally
            {
                // commObj is assigned before the try block and never reset, so this check is
                // always true here. The command is disposed whether or not a statement failed.
                if (commObj != null)
                {
                    commObj.Dispose();
                }
            }
        }

        /// <summary>
        /// Inserts the starting rows and must run after CreateTables on the same open connection:
        /// one Users row, six account groups and 41 transaction categories. Each insert is its own
        /// statement with no surrounding transaction, so a failure partway leaves the earlier rows
        /// in place and throws.
        /// </summary>
        bool CreateData()
        {
            SqlCeCommand commObj = new SqlCeCommand();
            StringBuilder sqlString = new StringBuilder();

            try
            {
                // Users
                sqlString.Length = 0;
                // With no column list, the values must follow the table's column order, here
                // UserName then Password.
                sqlString.Append("INSERT INTO Users ");
                sqlString.Append("VALUES ( ");
                sqlString.Append("'admin', ''");
                sqlString.Append(") ");
                this.fncExecuteNonQuery(commObj, sqlString);

                // AccountGroup
                sqlString.Length = 0;
                // Values map by column position to AcctGrpID, AcctGrpName, AcctBalType and
                // ModifiedDate. AcctBalType is 1 for 'Credit Card' and 'Liability' and 2 for the
                // other four groups. GETDATE() stamps the insert time.
                sqlString.Append("INSERT INTO AccountGroup ");
                sqlString.Append("VALUES ( ");
                sqlString.Append("1, 'Bank', 2, GETDATE() ");
                sqlString.Append(") ");
                this.fncExecuteNonQuery(commObj, sqlString);

                sqlString.Length = 0;
                sqlString.Append("INSERT INTO AccountGroup ");
                sqlString.Append("VALUES ( ");
                sqlString.Append("2, 'Credit Card', 1, GETDATE() ");
                sqlString.Append(") ");
                this.fncExecuteNonQuery(commObj, sqlString);

                sqlString.Length = 0;
                sqlString.Append("INSERT INTO AccountGroup ");
                sqlString.Append("VALUES ( ");
                sqlString.Append("3, 'Cash', 2, GETDATE() ");
                sqlString.Append(") ");
                this.fncExecuteNonQuery(commObj, sqlString);

                sqlString.Length = 0;
                sqlString.Append("INSERT INTO AccountGroup ");
                sqlString.Append("VALUES ( ");
                sqlString.Append("4, 'Asset', 2, GETDATE() ");
                sqlString.Append(") ");
                this.fncExecuteNonQuery(commObj, sqlString);

                sqlString.Length = 0;
                sqlString.Append("INSERT INTO AccountGroup ");
                sqlString.Append("VALUES ( ");
                sqlString.Append("5, 'Liability', 1, GETDATE() ");
                sqlString.Append(") ");
                this.fncExecuteNonQuery(commObj, sqlString);

                sqlString.Length = 0;
                sqlString.Append("INSERT INTO AccountGroup ");
                sqlString.Append("VALUES ( ");
                sqlString.Append("6, 'Investment', 2, GETDATE() ");
                sqlString.Append(") ");
                this.fncExecuteNonQuery(commObj, sqlString);

                // TxnCategory
                sqlString.Length = 0;
                // The column list leaves out TxnCatID so the identity column assigns it.
                // ParentTxnCatID 0 marks a category with no parent row, since identity values
                // start at 1.
                sqlString.Append("INSERT INTO TxnCategory ");
                sqlString.Append("(TxnCatName, ParentTxnCatID, BudgetAmount, BudgetType, BudgetPeriod, Notes, ModifiedDate) ");
                sqlString.Append("VALUES ( ");
                sqlString.Append("'Auto', 0, 0, 1, '', '', GETDATE() ");
                sqlString.Append(") ");
                this.fncExecuteNonQuery(commObj, sqlString);

                sqlString.Length = 0;
                sqlString.Append("INSERT INTO TxnCategory ");
                sqlString.Append("(TxnCatName, ParentTxnCatID, BudgetAmount, BudgetType, BudgetPeriod, Notes, ModifiedDate) ");
                sqlString.Append("VALUES ( ");
                // Parent 1 is the first category inserted, 'Auto', so the next four rows (IDs 2 to
                // 5) become its children. Inserting, removing or reordering any category above a
                // parent changes that parent's ID and breaks every later parent reference.
                sqlString.Append("'Car payment', 1, 0, 1, '', '', GETDATE() ");
                sqlString.Append(") ");
                this.fncExecuteNonQuery(commObj, sqlString);

                sqlString.Length = 0;
                sqlString.Append("INSERT INTO TxnCategory ");
                sqlString.Append("(TxnCatName, ParentTxnCatID, BudgetAmount, BudgetType, BudgetPeriod, Notes, ModifiedDate) ");
                sqlString.Append("VALUES ( ");
                sqlString.Append("'Fuel', 1, 0, 1, '', '', GETDATE() ");
                sqlString.Append(") ");
                this.fncExecuteNonQuery(commObj, sqlString);

                sqlString.Length = 0;
                sqlString.Append("INSERT INTO TxnCategory ");
                sqlString.Append("(TxnCatName, ParentTxnCatID, BudgetAmount, BudgetType, BudgetPeriod, Notes, ModifiedDate) ");
                sqlString.Append("VALUES ( ");
                sqlString.Append("'Maintenance', 1, 0, 1, '', '', GETDATE() ");
                sqlString.Append(") ");
                this.fncExecuteNonQuery(commObj, sqlString);

                sqlString.Length = 0;
                sqlString.Append("INSERT INTO TxnCategory ");
                sqlString.Append("(TxnCatName, ParentTxnCatID, BudgetAmount, BudgetType, BudgetPeriod, Notes, ModifiedDate) ");
                sqlString.Append("VALUES ( ");
                sqlString.Append("'Parking', 1, 0, 1, '', '', GETDATE() ");
                sqlString.Append(") ");
                this.fncExecuteNonQuery(commObj, sqlString);

                sqlString.Length = 0;
                sqlString.Append("INSERT INTO TxnCategory ");
                sqlString.Append("(TxnCatName, ParentTxnCatID, BudgetAmount, BudgetType, BudgetPeriod, Notes, ModifiedDate) ");
                sqlString.Append("VALUES ( ");
                // 'Insurance' is the sixth insert, so it gets TxnCatID 6, which the next four rows
                // name as their parent.
                sqlString.Append("'Insurance', 0, 0, 1, '', '', GETDATE() ");
                sqlString.Append(") ");
                this.fncExecuteNonQuery(commObj, sqlString);

                sqlString.Length = 0;
                sqlString.Append("INSERT INTO TxnCategory ");
                sqlString.Append("(TxnCatName, ParentTxnCatID, BudgetAmount, BudgetType, BudgetPeriod, Notes, ModifiedDate) ");
                sqlString.Append("VALUES ( ");
                // This second 'Auto' is a child of 'Insurance'. Category names are not unique;
                // only the ID tells it apart from the top-level 'Auto' with ID 1.
                sqlString.Append("'Auto', 6, 0, 1, '', '', GETDATE() ");
                sqlString.Append(") ");
                this.fncExecuteNonQuery(commObj, sqlString);

                sqlString.Length = 0;
                sqlString.Append("INSERT INTO TxnCategory ");
                sqlString.Append("(TxnCatName, ParentTxnCatID, BudgetAmount, BudgetType, BudgetPeriod, Notes, ModifiedDate) ");
                sqlString.Append("VALUES ( ");
                sqlString.Append("'Dental', 6, 0, 1, '', '', GETDATE() ");
                sqlString.Append(") ");
                this.fncExecuteNonQuery(commObj, sqlString);

                sqlString.Length = 0;
                sqlString.Append("INSERT INTO TxnCategory ");
                sqlString.Append("(TxnCatName, ParentTxnCatID, BudgetAmount, BudgetType, BudgetPeriod, Notes, ModifiedDate) ");
                sqlString.Append("VALUES ( ");
                sqlString.Append("'Health', 6, 0, 1, '', '', GETDATE() ");
                sqlString.Append(") ");
                this.fncExecuteNonQuery(commObj, sqlString);

                sqlString.Length = 0;
                sqlString.Append("INSERT INTO TxnCategory ");
                sqlString.Append("(TxnCatName, ParentTxnCatID, BudgetAmount, BudgetType, BudgetPeriod, Notes, ModifiedDate) ");
                sqlString.Append("VALUES ( ");
                sqlString.Append("'Homeowners', 6, 0, 1, '', '', GETDATE() ");
                sqlString.Append(") ");
                this.fncExecuteNonQuery(commObj, sqlString);

                sqlString.Length = 0;
                sqlString.Append("INSERT INTO TxnCategory ");
                sqlString.Append("(TxnCatName, ParentTxnCatID, BudgetAmount, BudgetType, BudgetPeriod, Notes, ModifiedDate) ");
                sqlString.Append("VALUES ( ");
                sqlString.Append("'Bank Charge', 0, 0, 1, '', '', GETDATE() ");
                sqlString.Append(") ");
                this.fncExecuteNonQuery(commObj, sqlString);

                sqlString.Length = 0;
                sqlString.Append("INSERT INTO TxnCategory ");
                sqlString.Append("(TxnCatName, ParentTxnCatID, BudgetAmount, BudgetType, BudgetPeriod, Notes, ModifiedDate) ");
                sqlString.Append("VALUES ( ");
                // 'Utility' becomes TxnCatID 12: 1 Auto, 2 to 5 its children, 6 Insurance, 7 to 10
                // its children, 11 Bank Charge, 12 Utility. The next five rows use 12 as their
                // parent.
                sqlString.Append("'Utility', 0, 0, 1, '', '', GETDATE() ");
                sqlString.Append(") ");
                this.fncExecuteNonQuery(commObj, sqlString);

                sqlString.Length = 0;
                sqlString.Append("INSERT INTO TxnCategory ");
                sqlString.Append("(TxnCatName, ParentTxnCatID, BudgetAmount, BudgetType, BudgetPeriod, Notes, ModifiedDate) ");
                sqlString.Append("VALUES ( ");
                sqlString.Append("'Cable', 12, 0, 1, '', '', GETDATE() ");
                sqlString.Append(") ");
                this.fncExecuteNonQuery(commObj, sqlString);

                sqlString.Length = 0;
                sqlString.Append("INSERT INTO TxnCategory ");
                sqlString.Append("(TxnCatName, ParentTxnCatID, BudgetAmount, BudgetType, BudgetPeriod, Notes, ModifiedDate) ");
                sqlString.Append("VALUES ( ");
                sqlString.Append("'Electricity', 12, 0, 1, '', '', GETDATE() ");
                sqlString.Append(") ");
                this.fncExecuteNonQuery(commObj, sqlString);

                sqlString.Length = 0;
                sqlString.Append("INSERT INTO TxnCategory ");
                sqlString.Append("(TxnCatName, ParentTxnCatID, BudgetAmount, BudgetType, BudgetPeriod, Notes, ModifiedDate) ");
                sqlString.Append("VALUES ( ");
                sqlString.Append("'Gas', 12, 0, 1, '', '', GETDATE() ");
                sqlString.Append(") ");
                this.fncExecuteNonQuery(commObj, sqlString);

                sqlString.Length = 0;
                sqlString.Append("INSERT INTO TxnCategory ");
                sqlString.Append("(TxnCatName, ParentTxnCatID, BudgetAmount, BudgetType, BudgetPeriod, Notes, ModifiedDate) ");
                sqlString.Append("VALUES ( ");
                sqlString.Append("'Water', 12, 0, 1, '', '', GETDATE() ");
                sqlString.Append(") ");
                this.fncExecuteNonQuery(commObj, sqlString);

                sqlString.Length = 0;
                sqlString.Append("INSERT INTO TxnCategory ");
                sqlString.Append("(TxnCatName, ParentTxnCatID, BudgetAmount, BudgetType, BudgetPeriod, Notes, ModifiedDate) ");
                sqlString.Append("VALUES ( ");
                sqlString.Append("'Telephone', 12, 0, 1, '', '', GETDATE() ");
                sqlString.Append(") ");
                this.fncExecuteNonQuery(commObj, sqlString);

                sqlString.Length = 0;
                sqlString.Append("INSERT INTO TxnCategory ");
                sqlString.Append("(TxnCatName, ParentTxnCatID, BudgetAmount, BudgetType, BudgetPeriod, Notes, ModifiedDate) ");
                sqlString.Append("VALUES ( ");
                sqlString.Append("'Clothing', 0, 0, 1, '', '', GETDATE() ");
                sqlString.Append(") ");
                this.fncExecuteNonQuery(commObj, sqlString);

                sqlString.Length = 0;
                sqlString.Append("INSERT INTO TxnCategory ");
                sqlString.Append("(TxnCatName, ParentTxnCatID, BudgetAmount, BudgetType, BudgetPeriod, Notes, ModifiedDate) ");
                sqlString.Append("VALUES ( ");
                sqlString.Append("'Charity', 0, 0, 1, '', '', GETDATE() ");
                sqlString.Append(") ");
                this.fncExecuteNonQuery(commObj, sqlString);

                sqlString.Length = 0;
                sqlString.Append("INSERT INTO TxnCategory ");
                sqlString.Append("(TxnCatName, ParentTxnCatID, BudgetAmount, BudgetType, BudgetPeriod, Notes, ModifiedDate) ");
                sqlString.Append("VALUES ( ");
                sqlString.Append("'Education', 0, 0, 1, '', '', GETDATE() ");
                sqlString.Append(") ");
                this.fncExecuteNonQuery(commObj, sqlString);

                sqlString.Length = 0;
                sqlString.Append("INSERT INTO TxnCategory ");
                sqlString.Append("(TxnCatName, ParentTxnCatID, BudgetAmount, BudgetType, BudgetPeriod, Notes, ModifiedDate) ");
                sqlString.Append("VALUES ( ");
                sqlString.Append("'Electronics', 0, 0, 1, '', '', GETDATE() ");
                sqlString.Append(") ");
                this.fncExecuteNonQuery(commObj, sqlString);

                sqlString.Length = 0;
                sqlString.Append("INSERT INTO TxnCategory ");
                sqlString.Append("(TxnCatName, ParentTxnCatID, BudgetAmount, BudgetType, BudgetPeriod, Notes, ModifiedDate) ");
                sqlString.Append("VALUES ( ");
                // 'Food' is the 22nd insert, so 'Dining' and 'Grocery' refer to parent 22.
                sqlString.Append("'Food', 0, 0, 1, '', '', GETDATE() ");
                sqlString.Append(") ");
                this.fncExecuteNonQuery(commObj, sqlString);

                sqlString.Length = 0;
                sqlString.Append("INSERT INTO TxnCategory ");
                sqlString.Append("(TxnCatName, ParentTxnCatID, BudgetAmount, BudgetType, BudgetPeriod, Notes, ModifiedDate) ");
                sqlString.Append("VALUES ( ");
                sqlString.Append("'Dining', 22, 0, 1, '', '', GETDATE() ");
                sqlString.Append(") ");
                this.fncExecuteNonQuery(commObj, sqlString);

                sqlString.Length = 0;
                sqlString.Append("INSERT INTO TxnCategory ");
                sqlString.Append("(TxnCatName, ParentTxnCatID, BudgetAmount, BudgetType, BudgetPeriod, Notes, ModifiedDate) ");
                sqlString.Append("VALUES ( ");
                sqlString.Append("'Grocery', 22, 0, 1, '', '', GETDATE() ");
                sqlString.Append(") ");
                this.fncExecuteNonQuery(commObj, sqlString);

                sqlString.Length = 0;
                sqlString.Append("INSERT INTO TxnCategory ");
                sqlString.Append("(TxnCatName, ParentTxnCatID, BudgetAmount, BudgetType, BudgetPeriod, Notes, ModifiedDate) ");
                sqlString.Append("VALUES ( ");
                sqlString.Append("'Gifts', 0, 0, 1, '', '', GETDATE() ");
                sqlString.Append(") ");
                this.fncExecuteNonQuery(commObj, sqlString);

                sqlString.Length = 0;
                sqlString.Append("INSERT INTO TxnCategory ");
                sqlString.Append("(TxnCatName, ParentTxnCatID, BudgetAmount, BudgetType, BudgetPeriod, Notes, ModifiedDate) ");
                sqlString.Append("VALUES ( ");
                // 'Income' (ID 26) and its child 'Interest' use BudgetType 2. The 'Wages' group
                // later does the same; every other category uses 1.
                sqlString.Append("'Income', 0, 0, 2, '', '', GETDATE() ");
                sqlString.Append(") ");
                this.fncExecuteNonQuery(commObj, sqlString);

                sqlString.Length = 0;
                sqlString.Append("INSERT INTO TxnCategory ");
                sqlString.Append("(TxnCatName, ParentTxnCatID, BudgetAmount, BudgetType, BudgetPeriod, Notes, ModifiedDate) ");
                sqlString.Append("VALUES ( ");
                sqlString.Append("'Interest', 26, 0, 2, '', '', GETDATE() ");
                sqlString.Append(") ");
                this.fncExecuteNonQuery(commObj, sqlString);

                sqlString.Length = 0;
                sqlString.Append("INSERT INTO TxnCategory ");
                sqlString.Append("(TxnCatName, ParentTxnCatID, BudgetAmount, BudgetType, BudgetPeriod, Notes, ModifiedDate) ");
                sqlString.Append("VALUES ( ");
                // 'Expense' gets ID 28, after 'Interest' took 27, so the second 'Interest' below
                // is a child of 'Expense'.
                sqlString.Append("'Expense', 0, 0, 1, '', '', GETDATE() ");
                sqlString.Append(") ");
                this.fncExecuteNonQuery(commObj, sqlString);

                sqlString.Length = 0;
                sqlString.Append("INSERT INTO TxnCategory ");
                sqlString.Append("(TxnCatName, ParentTxnCatID, BudgetAmount, BudgetType, BudgetPeriod, Notes, ModifiedDate) ");
                sqlString.Append("VALUES ( ");
                sqlString.Append("'Interest', 28, 0, 1, '', '', GETDATE() ");
                sqlString.Append(") ");
                this.fncExecuteNonQuery(commObj, sqlString);

                sqlString.Length = 0;
                sqlString.Append("INSERT INTO TxnCategory ");
                sqlString.Append("(TxnCatName, ParentTxnCatID, BudgetAmount, BudgetType, BudgetPeriod, Notes, ModifiedDate) ");
                sqlString.Append("VALUES ( ");
                // 'Tax' gets ID 30 and is the parent of the four rows that follow (IDs 31 to 34).
                sqlString.Append("'Tax', 0, 0, 1, '', '', GETDATE() ");
                sqlString.Append(") ");
                this.fncExecuteNonQuery(commObj, sqlString);

                sqlString.Length = 0;
                sqlString.Append("INSERT INTO TxnCategory ");
                sqlString.Append("(TxnCatName, ParentTxnCatID, BudgetAmount, BudgetType, BudgetPeriod, Notes, ModifiedDate) ");
                sqlString.Append("VALUES ( ");
                sqlString.Append("'Federal', 30, 0, 1, '', '', GETDATE() ");
                sqlString.Append(") ");
                this.fncExecuteNonQuery(commObj, sqlString);

                sqlString.Length = 0;
                sqlString.Append("INSERT INTO TxnCategory ");
                sqlString.Append("(TxnCatName, ParentTxnCatID, BudgetAmount, BudgetType, BudgetPeriod, Notes, ModifiedDate) ");
                sqlString.Append("VALUES ( ");
                sqlString.Append("'Medicare', 30, 0, 1, '', '', GETDATE() ");
                sqlString.Append(") ");
                this.fncExecuteNonQuery(commObj, sqlString);

                sqlString.Length = 0;
                sqlString.Append("INSERT INTO TxnCategory ");
                sqlString.Append("(TxnCatName, ParentTxnCatID, BudgetAmount, BudgetType, BudgetPeriod, Notes, ModifiedDate) ");
                sqlString.Append("VALUES ( ");
                sqlString.Append("'State', 30, 0, 1, '', '', GETDATE() ");
                sqlString.Append(") ");
                this.fncExecuteNonQuery(commObj, sqlString);

                sqlString.Length = 0;
                sqlString.Append("INSERT INTO TxnCategory ");
                sqlString.Append("(TxnCatName, ParentTxnCatID, BudgetAmount, BudgetType, BudgetPeriod, Notes, ModifiedDate) ");
                sqlString.Append("VALUES ( ");
                sqlString.Append("'Social Security', 30, 0, 1, '', '', GETDATE() ");
                sqlString.Append(") ");
                this.fncExecuteNonQuery(commObj, sqlString);

                sqlString.Length = 0;
                sqlString.Append("INSERT INTO TxnCategory ");
                sqlString.Append("(TxnCatName, ParentTxnCatID, BudgetAmount, BudgetType, BudgetPeriod, Notes, ModifiedDate) ");
                sqlString.Append("VALUES ( ");
                // 'Vacation' gets ID 35 and is the parent of 'Lodging' and 'Travel'.
                sqlString.Append("'Vacation', 0, 0, 1, '', '', GETDATE() ");
                sqlString.Append(") ");
                this.fncExecuteNonQuery(commObj, sqlString);

                sqlString.Length = 0;
                sqlString.Append("INSERT INTO TxnCategory ");
                sqlString.Append("(TxnCatName, ParentTxnCatID, BudgetAmount, BudgetType, BudgetPeriod, Notes, ModifiedDate) ");
                sqlString.Append("VALUES ( ");
                sqlString.Append("'Lodging', 35, 0, 1, '', '', GETDATE() ");
                sqlString.Append(") ");
                this.fncExecuteNonQuery(commObj, sqlString);

                sqlString.Length = 0;
                sqlString.Append("INSERT INTO TxnCategory ");
                sqlString.Append("(TxnCatName, ParentTxnCatID, BudgetAmount, BudgetType, BudgetPeriod, Notes, ModifiedDate) ");
                sqlString.Append("VALUES ( ");
                sqlString.Append("'Travel', 35, 0, 1, '', '', GETDATE() ");
                sqlString.Append(") ");
                this.fncExecuteNonQuery(commObj, sqlString);

                sqlString.Length = 0;
                sqlString.Append("INSERT INTO TxnCategory ");
                sqlString.Append("(TxnCatName, ParentTxnCatID, BudgetAmount, BudgetType, BudgetPeriod, Notes, ModifiedDate) ");
                sqlString.Append("VALUES ( ");
                // 'Wages' gets ID 38; 'Salary' and 'Bonus' below name it as parent and share its
                // BudgetType of 2.
                sqlString.Append("'Wages', 0, 0, 2, '', '', GETDATE() ");
                sqlString.Append(") ");
                this.fncExecuteNonQuery(commObj, sqlString);

                sqlString.Length = 0;
                sqlString.Append("INSERT INTO TxnCategory ");
                sqlString.Append("(TxnCatName, ParentTxnCatID, BudgetAmount, BudgetType, BudgetPeriod, Notes, ModifiedDate) ");
                sqlString.Append("VALUES ( ");
                sqlString.Append("'Salary', 38, 0, 2, '', '', GETDATE() ");
                sqlString.Append(") ");
                this.fncExecuteNonQuery(commObj, sqlString);

                sqlString.Length = 0;
                sqlString.Append("INSERT INTO TxnCategory ");
                sqlString.Append("(TxnCatName, ParentTxnCatID, BudgetAmount, BudgetType, BudgetPeriod, Notes, ModifiedDate) ");
                sqlString.Append("VALUES ( ");
                sqlString.Append("'Bonus', 38, 0, 2, '', '', GETDATE() ");
                sqlString.Append(") ");
                this.fncExecuteNonQuery(commObj, sqlString);

                sqlString.Length = 0;
                sqlString.Append("INSERT INTO TxnCategory ");
                sqlString.Append("(TxnCatName, ParentTxnCatID, BudgetAmount, BudgetType, BudgetPeriod, Notes, ModifiedDate) ");
                sqlString.Append("VALUES ( ");
                // 'Other' is the last row and gets TxnCatID 41.
                sqlString.Append("'Other', 0, 0, 1, '', '', GETDATE() ");
                sqlString.Append(") ");
                this.fncExecuteNonQuery(commObj, sqlString);

                return true;
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
            finally
            {
                if (commObj != null)
                {
                    commObj.Dispose();
                }
            }
        }
        #endregion

        #region Public Function
        /// <summary>
        /// Creates a new database file for the given name, opens a connection to it, builds the
        /// schema and seeds it. The connection must be open before CreateTables, since
        /// fncExecuteNonQuery runs on _Connection, and CreateData must follow CreateTables because
        /// it inserts into those tables. The connection stays open in _Connection afterwards, but
        /// _ConnectionString keeps whatever the constructor set.
        /// </summary>
        public bool Create(string databaseName)
        {
            SqlCeEngine engine = null;
            try
            {
                engine = new SqlCeEngine();

                engine.LocalConnectionString = GlobalVariable.GetConnectionString(databaseName);
                engine.CreateDatabase();

                _Connection = new SqlCeConnection();
                // Reuses the engine's string so the connection targets exactly the file
                // CreateDatabase just made.
                _Connection.ConnectionString = engine.LocalConnectionString;
                _Connection.Open();

                CreateTables();
                CreateData();
                return true;
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
            finally
            {
                // Only the engine is disposed here; the connection opened above stays open for the
                // caller even if schema or seed creation threw.
                if (engine != null)
                {
                    engine.Dispose();
                }
            }
        }

        /// <summary>
        /// Closes and disposes the connection if it exists and is not already closed, then drops
        /// the reference. It returns true on every path, and an exception from Close or Dispose is
        /// swallowed. A connection object that exists but is already closed is left assigned.
        /// </summary>
        bool Close()
        {
            if (_Connection != null && _Connection.State != System.Data.ConnectionState.Closed)
            {
                try
                {
                    _Connection.Close();
                    _Connection.Dispose();
                }
                catch
                {
                    return true;
                }
                finally
                {
                    // Runs whether or not closing threw, so a failed close still leaves
                    // _Connection null and later Open calls start fresh.
                    _Connection = null;
                }
            }

            return true;
        }
        #endregion

        #region Dispose

        /// <summary>
        /// Public entry to Close. Because Close tolerates a null or closed connection, calling this
        /// more than once, or again from the finalizer, has no further effect.
        /// </summary>
        public void Dispose()
        {
            Close();
        }
        #endregion

        /// <summary>
        /// Compacts the constructor's database into a temporary file in the same folder and then
        /// copies it over the original. Most SQL Server Compact engine operations need exclusive
        /// access to the file, so the connection held in _Connection is best closed first.
        /// </summary>
        public void Compact()
        {
            SqlCeEngine engine = null;
            // The file paths use GlobalVariable.DatabaseFullname, whichever constructor was used.
            // The connection string, however, comes from the constructor.
            string arcDatabaseName = GlobalVariable.DatabaseName;
            // Cuts the file name off the full path to leave its folder. For example, a
            // DatabaseFullname of "D:\Books\Main.sdf" with a DatabaseName of "Main.sdf" gives
            // "D:\Books\". DatabaseFullname must end with DatabaseName; if DatabaseName were
            // longer, Substring would throw.
            string databasePath = GlobalVariable.DatabaseFullname.Substring(0, GlobalVariable.DatabaseFullname.Length - arcDatabaseName.Length);
            string compactDatabaseName = "QuaraVik_Compact.dat";
            try
            {
                // databasePath is the open database's folder, ending with its separator, and is
                // joined to file names by plain concatenation.
                if (File.Exists(databasePath + compactDatabaseName))
                {
                    // Compact writes a brand-new database at its target, so any leftover compact
                    // file from an earlier run is removed first.
                    File.Delete(databasePath + compactDatabaseName);
                }

                // The target connection string is built by text replacement. It only points at the
                // compact file if _ConnectionString contains DatabaseName, and every match is
                // replaced. For example, a source of "Data Source=<path>\<DatabaseName>" becomes
                // "Data Source=<path>\QuaraVik_Compact.dat".
                string compactConnectionString = _ConnectionString.Replace(arcDatabaseName, compactDatabaseName);
                engine = new SqlCeEngine(_ConnectionString);
                // The source file is left untouched by this call; the compacted copy is written to
                // the file named by compactConnectionString.
                engine.Compact(compactConnectionString);

                // Overwrites the original with the compacted copy. If this copy fails, the
                // temporary file is kept and the original stays as it was.
                File.Copy(databasePath + compactDatabaseName, databasePath + arcDatabaseName, true);
                File.Delete(databasePath + compactDatabaseName);
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
            finally
            {
                if (engine != null)
                {
                    engine.Dispose();
                }
            }
        }

        /// <summary>
        /// Reclaims unused pages inside the constructor's database file, in place. No temporary
        /// file or copy is involved, unlike Compact.
        /// </summary>
        public void Shrink()
        {
            SqlCeEngine engine = null;
            try
            {
                engine = new SqlCeEngine(_ConnectionString);
                engine.Shrink();
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
            finally
            {
                if (engine != null)
                {
                    engine.Dispose();
                }
            }
        }

        /// <summary>
        /// Checks the constructor's database and repairs it only if Verify reports a problem. The
        /// first repair keeps recoverable corrupted rows and copies the result over the original.
        /// If deleteCorruptedRows is set, a second repair runs on that copy and drops rows it still
        /// finds corrupted. It returns true whether or not a repair was needed and throws on any
        /// failure.
        /// </summary>
        public bool Repair(bool deleteCorruptedRows)
        {
            SqlCeEngine engine = null;
            string arcDatabaseName = GlobalVariable.DatabaseName;
            string databasePath = GlobalVariable.DatabaseFullname.Substring(0, GlobalVariable.DatabaseFullname.Length - arcDatabaseName.Length);
            string repairDatabaseName = "QuaraVik_Repair.dat";
            try
            {
                engine = new SqlCeEngine(_ConnectionString);

                // When the file verifies, nothing is written and the method falls through to
                // return true.
                if (engine.Verify() == false)
                {
                    if (File.Exists(databasePath + repairDatabaseName))
                    {
                        File.Delete(databasePath + repairDatabaseName);
                    }

                    // Like Compact, the target string comes from text replacement of DatabaseName
                    // in the constructor's string. An example is given in the comments on Compact.
                    string repairConnectionString = _ConnectionString.Replace(arcDatabaseName, repairDatabaseName);
                    engine = new SqlCeEngine(_ConnectionString);
                    // Repair writes a new database at the target, which is why any leftover repair
                    // file was deleted above.
                    engine.Repair(repairConnectionString, RepairOption.RecoverCorruptedRows);

                    // Overwrites the original with the recovered copy. The temporary file is
                    // removed afterwards so the second repair below can write to the same name
                    // again.
                    File.Copy(databasePath + repairDatabaseName, databasePath + arcDatabaseName, true);
                    if (File.Exists(databasePath + repairDatabaseName))
                    {
                        File.Delete(databasePath + repairDatabaseName);
                    }

                    if (deleteCorruptedRows)
                    {
                        // This engine still points at the original path, which now holds the
                        // recovered copy. The second pass therefore repairs that copy into the
                        // repair file again, this time removing corrupted rows, and the result
                        // replaces the original in the same way.
                        engine.Repair(repairConnectionString, RepairOption.DeleteCorruptedRows);

                        File.Copy(databasePath + repairDatabaseName, databasePath + arcDatabaseName, true);
                        if (File.Exists(databasePath + repairDatabaseName))
                        {
                            File.Delete(databasePath + repairDatabaseName);
                        }
                    }
                }
                return true;
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
            finally
            {
                if (engine != null)
                {
                    engine.Dispose();
                }
            }
        }

        /// <summary>
        /// Runs the engine's consistency check on the constructor's database and returns its
        /// result. A false result is returned rather than thrown; only an engine error throws.
        /// </summary>
        public bool Verify()
        {
            SqlCeEngine engine = null;
            try
            {
                engine = new SqlCeEngine(_ConnectionString);
                return engine.Verify();
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
            finally
            {
                if (engine != null)
                {
                    engine.Dispose();
                }
            }
        }
    }
}
