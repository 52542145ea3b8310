/*
 * Reads and writes rows of the TxnCategory table in a SQL Server Compact database, where a
 * category has ParentTxnCatID 0 when it is top level or otherwise holds its parent's TxnCatID. The
 * query methods build SQL text in a StringBuilder, run it on the Connection property and hand back
 * an open SqlCeDataReader through a ref parameter, which the caller then reads and closes. Insert,
 * Update and Delete first call the checks IsExists, HasChild and IsUsed on the same connection,
 * and throw an Exception with a user-facing message when a rule is broken. Only after those checks
 * pass do they run parameterized statements. An instance either borrows a caller's connection or
 * opens its own through Database, and Dispose releases only the one it opened itself.
 */
using System;
using System.Data;
using System.Text;
using System.Data.SqlServerCe;

namespace QuaraVik.DataMgr
{
	internal class TxnCategory : BaseCommon, IDisposable
	{
		/// <summary>
		/// Buffer rebuilt from scratch by each query or update method; HasChild, IsUsed and
		/// IsExists declare a local with the same name that hides this field.
		/// </summary>
		private StringBuilder _SQLString = null;
		/// <summary>
		/// Connection handed in by the caller; while it is set, Dispose leaves clsDatabase alone.
		/// </summary>
		private SqlCeConnection _Connection = null;
		/// <summary>
		/// Connection opened by the parameterless constructor through clsDatabase.
		/// </summary>
		private SqlCeConnection _NewConnection = null;
		private Database clsDatabase = null;

		#region Constructors
		// Constructors
		public TxnCategory()
		{
			try
			{
				// The database is opened here so that Connection can be used as soon as the object
				// exists; any failure is rethrown as a plain Exception carrying only the message.
				clsDatabase = new Database();
				clsDatabase.Open();
				_NewConnection = clsDatabase.Connection;
			}
			catch(Exception Ex)
			{
				throw new Exception(Ex.Message);
			}
		}

		/// <summary>
		/// Uses the given connection as is; it is neither opened nor closed by this class.
		/// </summary>
		public TxnCategory(SqlCeConnection sqlConnection)
		{
			_Connection = sqlConnection;
		}

		// Destructor
		~TxnCategory()
		{
			// The finalizer goes through Dispose, so an instance that opened its own Database
			// still releases it when collected.
			this.Dispose();
		}
		#endregion

		#region Properties
		// Properties
		public SqlCeConnection Connection
		{
			get
			{
				// A connection passed to the constructor takes precedence over the one opened
				// here.
				if (_Connection != null) {return _Connection;}
				else {return _NewConnection;}
			}
		}
		#endregion

		#region Data Getter Methods
		/// <summary>
		/// The filter text is placed after WHERE and the sort text after ORDER BY; an empty string
		/// skips that clause, and a null would throw at Length. For example, filter "TxnCatID = 5"
		/// and sort "" give "SELECT * FROM TxnCategory  WHERE TxnCatID = 5".
		/// </summary>
		internal bool GetAllRows(ref SqlCeDataReader dr, string filter, string sort)
		{
			SqlCeCommand cmd = new SqlCeCommand();
			
			try
			{
				_SQLString = new StringBuilder();

				_SQLString.Append("SELECT * FROM TxnCategory ");				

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

				cmd.Connection = this.Connection;
				cmd.CommandText = _SQLString.ToString();
				cmd.CommandType = CommandType.Text;
				// A timeout of 0 makes the command wait with no time limit.
				cmd.CommandTimeout = 0;
				// GetRow reads from this reader after the finally block has disposed the command,
				// so the reader handed back belongs to the caller, who must close it.
				dr = cmd.ExecuteReader();
			}
			catch(Exception Ex)
			{
				throw new Exception(Ex.Message);
			}
			finally
			{
				cmd.Dispose();
			}

			// True only means no exception occurred; it does not say whether any rows matched.
			return true;
		}

		/// <summary>
		/// Section puts every category row (1) before every account row (2), and SortOrder groups
		/// children with their parent inside section 1.
		/// </summary>
		internal bool GetCategoryNAccounts(ref SqlCeDataReader dr, string filter)
		{
			return this.GetCategoryNAccounts(ref dr, filter, "Section, SortOrder ");
		}
		/// <summary>
		/// Three SELECTs are joined by UNION: top-level categories, child categories named
		/// "Parent-&gt;Child", and accounts named with a "TFR:" prefix so that they can appear in
		/// the same list as the categories.
		/// </summary>
		private bool GetCategoryNAccounts(ref SqlCeDataReader dr, string filter, string sort)
		{
			SqlCeCommand cmd = new SqlCeCommand();
			try
			{
				_SQLString = new StringBuilder();

				// TxnCategory Parent
				_SQLString.Append("SELECT ");
				_SQLString.Append("1 AS Section, ");
				// SortOrder is the name followed by the id, so a parent "Food" with id 3 gives
				// "Food3".
				_SQLString.Append("a.TxnCatName + convert(nvarchar, a.TxnCatID) AS SortOrder, ");
				_SQLString.Append("a.TxnCatID, a.TxnCatName, ");
				_SQLString.Append("a.TxnCatName AS TxnCatName1, ");
				_SQLString.Append("a.ParentTxnCatID ");
				_SQLString.Append("FROM ");
				_SQLString.Append("TxnCategory a ");
				_SQLString.Append("WHERE ");
				_SQLString.Append("ParentTxnCatID = 0 ");
				_SQLString.Append("UNION ");
				// TxnCategory Child
				_SQLString.Append("SELECT ");
				_SQLString.Append("1 AS Section, ");
				// A child takes its parent's name plus ParentTxnCatID, so a child "Groceries"
				// under "Food" (id 3) also gives "Food3" and sorts into the same group as its
				// parent.
				_SQLString.Append("a.TxnCatName + convert(nvarchar, b.ParentTxnCatID) AS SortOrder, ");
				_SQLString.Append("b.TxnCatID, (a.TxnCatName + '->' + b.TxnCatName) TxnCatName, ");
				_SQLString.Append("b.TxnCatName AS TxnCatName1, ");
				_SQLString.Append("b.ParentTxnCatID ");
				_SQLString.Append("FROM ");
				_SQLString.Append("TxnCategory a ");
				_SQLString.Append("INNER JOIN ");
				_SQLString.Append("TxnCategory b ");
				_SQLString.Append("ON ");
				_SQLString.Append("b.ParentTxnCatID = a.TxnCatID ");
				_SQLString.Append("UNION ");
				// Account
				_SQLString.Append("SELECT ");
				_SQLString.Append("2 AS Section, ");
				_SQLString.Append("AcctName AS SortOrder, ");
				_SQLString.Append("AcctID, ('TFR:' + AcctName) TxnCatName, ");
				_SQLString.Append("('TFR:' + AcctName) TxnCatName1, ");
				// The literal 0 fills the ParentTxnCatID position so that the account rows have
				// the same column count as the category rows in the UNION.
				_SQLString.Append("0 ");
				_SQLString.Append("FROM ");
				_SQLString.Append("Account ");

				// The filter follows the last SELECT only, so it is a condition on Account columns
				// and leaves the category rows untouched.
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

				cmd.Connection = this.Connection;
				cmd.CommandText = _SQLString.ToString();
				cmd.CommandType = CommandType.Text;
				cmd.CommandTimeout = 0;
				dr = cmd.ExecuteReader();
			}
			catch(Exception Ex)
			{
				throw new Exception(Ex.Message);
			}
			finally
			{
				cmd.Dispose();
			}

			return true;
		}

		/// <summary>
		/// Returns top-level categories only; any filter is joined to the ParentTxnCatID = 0 test
		/// with AND.
		/// </summary>
		internal bool GetParentCategory(ref SqlCeDataReader dr, string filter, string sort)
		{
			SqlCeCommand cmd = new SqlCeCommand();
			try
			{
				_SQLString = new StringBuilder();

				// TxnCategory Parent
				_SQLString.Append("SELECT ");
				_SQLString.Append("a.TxnCatID, a.TxnCatName, a.ParentTxnCatID, a.BudgetType ");
				_SQLString.Append("FROM ");
				_SQLString.Append("TxnCategory a ");
				_SQLString.Append("WHERE ");
				_SQLString.Append("ParentTxnCatID = 0 ");
				if (filter.Length > 0)
				{
					_SQLString.Append(" AND ");
					_SQLString.Append(filter);
				}
				if (sort.Length > 0)
				{
					_SQLString.Append(" ORDER BY ");
					_SQLString.Append(sort);
				}

				cmd.Connection = this.Connection;
				cmd.CommandText = _SQLString.ToString();
				cmd.CommandType = CommandType.Text;
				cmd.CommandTimeout = 0;
				dr = cmd.ExecuteReader();
			}
			catch(Exception Ex)
			{
				throw new Exception(Ex.Message);
			}
			finally
			{
				cmd.Dispose();
			}

			return true;
		}

		/// <summary>
		/// Rows are ordered by SortOrder, then ParentTxnCatID, then TxnCatName1. In the Food
		/// example, "Food" (parent 0) comes first, followed by its children in order of their own
		/// names.
		/// </summary>
		internal bool GetCategoryTree(ref SqlCeDataReader dr, string filter)
		{
			return this.GetCategoryTree(ref dr, filter, "SortOrder, ParentTxnCatID, TxnCatName1 ");
		}
		private bool GetCategoryTree(ref SqlCeDataReader dr, string filter, string sort)
		{
			SqlCeCommand cmd = new SqlCeCommand();
			try
			{
				_SQLString = new StringBuilder();

				// TxnCategory Parent
				_SQLString.Append("SELECT ");
				_SQLString.Append("a.TxnCatName + convert(nvarchar, a.TxnCatID) AS SortOrder, ");
				_SQLString.Append("a.TxnCatID, a.TxnCatName, a.ParentTxnCatID, ");
				_SQLString.Append("a.TxnCatName AS TxnCatName1, ");
				_SQLString.Append("a.BudgetAmount, a.BudgetType, a.BudgetPeriod, ");
				_SQLString.Append("a.Notes, a.ModifiedDate ");
				_SQLString.Append("FROM ");
				_SQLString.Append("TxnCategory a ");
				_SQLString.Append("WHERE ");
				_SQLString.Append("ParentTxnCatID = 0 ");
				// The same filter text is added to both halves of the UNION: after AND in this one
				// and after WHERE in the child half. It must therefore be valid in each, and in
				// the child half alias a is the parent row and b is the child.
				if (filter.Length > 0)
				{
					_SQLString.Append("AND ");
					_SQLString.Append(filter);
				}
				_SQLString.Append(" UNION ");
				// TxnCategory Child
				_SQLString.Append("SELECT ");
				_SQLString.Append("a.TxnCatName + convert(nvarchar, b.ParentTxnCatID) AS SortOrder, ");
				_SQLString.Append("b.TxnCatID, (a.TxnCatName + '->' + b.TxnCatName) AS TxnCatName, b.ParentTxnCatID, ");
				_SQLString.Append("b.TxnCatName AS TxnCatName1, ");
				_SQLString.Append("b.BudgetAmount, b.BudgetType, b.BudgetPeriod, ");
				_SQLString.Append("b.Notes, b.ModifiedDate ");
				_SQLString.Append("FROM ");
				_SQLString.Append("TxnCategory a ");
				_SQLString.Append("INNER JOIN ");
				_SQLString.Append("TxnCategory b ");
				_SQLString.Append("ON ");
				_SQLString.Append("b.ParentTxnCatID = a.TxnCatID ");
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

				cmd.Connection = this.Connection;
				cmd.CommandText = _SQLString.ToString();
				cmd.CommandType = CommandType.Text;
				cmd.CommandTimeout = 0;
				dr = cmd.ExecuteReader();
			}
			catch(Exception Ex)
			{
				throw new Exception(Ex.Message);
			}
			finally
			{
				cmd.Dispose();
			}

			return true;
		}

		/// <summary>
		/// A new record is assigned before the lookup, so when no row is found the caller gets an
		/// empty record together with false.
		/// </summary>
		internal bool GetRow(ref TxnCategoryRecord record, int TxnCatID)
		{
			SqlCeDataReader dr = null;
			record = new TxnCategoryRecord();
			
			try
			{
				string filter = string.Format("TxnCatID = {0}", TxnCatID);
				this.GetAllRows(ref dr, filter, string.Empty);
				if (dr.Read())
				{
					// The direct casts need each column to hold a non-null value of exactly that
					// type.
					record.TxnCatID = (int)dr["TxnCatID"];
					record.TxnCatName = (string)dr["TxnCatName"];
					record.ParentTxnCatID = (int)dr["ParentTxnCatID"];
					record.BudgetAmount = (decimal)dr["BudgetAmount"];
					// Convert.ToInt16 accepts whatever integer type the column returns.
					record.BudgetType = Convert.ToInt16(dr["BudgetType"]);
					record.BudgetPeriod = Convert.ToInt16(dr["BudgetPeriod"]);
					record.Notes = (string)dr["Notes"];
					// ModifiedDate is kept as text through ToString, which uses the current
					// culture's format.
					record.ModifiedDate = dr["ModifiedDate"].ToString();
					return true;
				}
			}
			catch(Exception Ex)
			{
				throw new Exception(Ex.Message);
			}
			finally
			{
				// Runs on every exit path, including the early return true, so the reader opened
				// by GetAllRows is always closed here.
				if (dr != null)
				{
					if (!dr.IsClosed)
					{dr.Close();}
				}
			}

			return false;
		}

		/// <summary>
		/// Returns whether any category names TxnCatID as its parent.
		/// </summary>
		internal bool HasChild(int TxnCatID)
		{
			int count = 0;
			SqlCeCommand cmd = new SqlCeCommand();
			
			try			
			{
				StringBuilder _SQLString = new StringBuilder();

				// MAX yields the largest child id, and COALESCE turns the NULL for no children
				// into 0. Children 7 and 9 give 9, which is true; no children gives 0, which is
				// false.
				_SQLString.Append("SELECT COALESCE (MAX(TxnCatID), 0) ");
				_SQLString.Append("FROM TxnCategory ");
				_SQLString.Append("WHERE ");
				_SQLString.Append(string.Format("ParentTxnCatID = {0}", TxnCatID));

				cmd.Connection = this.Connection;
				cmd.CommandText = _SQLString.ToString();
				cmd.CommandType = CommandType.Text;
				cmd.CommandTimeout = 0;
				count = Convert.ToInt32(cmd.ExecuteScalar());
				
				return Convert.ToBoolean(count);
			}
			catch(Exception Ex)
			{
				throw new Exception(Ex.Message);
			}
			finally
			{
				cmd.Dispose();
			}
		}

		/// <summary>
		/// Reports whether the category is referenced by TxnMaster, TxnSplit, SchedTransfer or
		/// SchedSplit.
		/// </summary>
		private bool IsUsed(int TxnCatID)
		{
			int count = 0;
			SqlCeCommand cmd = new SqlCeCommand();
			
			try			
			{
				StringBuilder _SQLString = new StringBuilder();
				_SQLString.Append("SELECT TxnID ");
				_SQLString.Append("FROM ");
				_SQLString.Append("TxnMaster tm ");
				_SQLString.Append("WHERE ");
				_SQLString.Append(string.Format("tm.TxnCatID = {0} ", TxnCatID));
				_SQLString.Append("UNION ");
				_SQLString.Append("SELECT TxnID ");
				_SQLString.Append("FROM ");
				_SQLString.Append("TxnSplit ts ");
				_SQLString.Append("WHERE ");
				_SQLString.Append(string.Format("ts.TxnCatID = {0} ", TxnCatID));
				_SQLString.Append("UNION ");
				_SQLString.Append("SELECT SchID ");
				_SQLString.Append("FROM ");
				_SQLString.Append("SchedTransfer st ");
				_SQLString.Append("WHERE ");
				_SQLString.Append(string.Format("st.TxnCatID = {0} ", TxnCatID));
				_SQLString.Append("UNION ");
				_SQLString.Append("SELECT SchID ");
				_SQLString.Append("FROM ");
				_SQLString.Append("SchedSplit ss ");
				_SQLString.Append("WHERE ");
				_SQLString.Append(string.Format("ss.TxnCatID = {0} ", TxnCatID));

				cmd.Connection = this.Connection;
				cmd.CommandText = _SQLString.ToString();
				cmd.CommandType = CommandType.Text;
				cmd.CommandTimeout = 0;
				// ExecuteScalar returns null when the UNION yields no rows, so a single reference
				// in any of the four tables makes the result true.
				count = (cmd.ExecuteScalar() == null) ? 0 : 1;
				
				return Convert.ToBoolean(count);
			}
			catch(Exception Ex)
			{
				throw new Exception(Ex.Message);
			}
			finally
			{
				cmd.Dispose();
			}
		}

		/// <summary>
		/// Looks for a different category with the same parent and the trimmed name. catID is
		/// excluded from the match and is then overwritten with the id found, or with 0 when there
		/// is none.
		/// </summary>
		private bool IsExists(ref int catID, int parentCatID, string catName)
		{
			object val = null;
			SqlCeCommand cmd = new SqlCeCommand();
			
			try			
			{
				StringBuilder _SQLString = new StringBuilder();				
				
				_SQLString.Append("SELECT TxnCatID ");
				_SQLString.Append("FROM ");
				_SQLString.Append("TxnCategory ");
				_SQLString.Append("WHERE ");
				_SQLString.Append("TxnCatID != ? AND ");
				_SQLString.Append("ParentTxnCatID = ? AND ");
				_SQLString.Append("TxnCatName = ? ");

				cmd.Connection = this.Connection;
				cmd.CommandText = _SQLString.ToString();
				cmd.CommandType = CommandType.Text;
				cmd.CommandTimeout = 0;
				// The ? markers are positional, so these parameters must be added in the same
				// order as the markers in the SQL.
				cmd.Parameters.Add(new SqlCeParameter("@TxnCatID", catID));
				cmd.Parameters.Add(new SqlCeParameter("@ParentTxnCatID", parentCatID));
				cmd.Parameters.Add(new SqlCeParameter("@TxnCatName", catName.Trim()));
				val = cmd.ExecuteScalar();

				catID = (val == null) ? 0 : Convert.ToInt32(val);
				return Convert.ToBoolean(catID);
			}
			catch(Exception Ex)
			{
				throw new Exception(Ex.Message);
			}
			finally
			{
				cmd.Dispose();
			}
		}
		#endregion

		#region Update Methods
		/// <summary>
		/// Returns the new TxnCatID, which GetIdentity reads on the same connection just after the
		/// insert.
		/// </summary>
		internal int Insert(ref TxnCategoryRecord record)
		{
			SqlCeCommand cmd = new SqlCeCommand();
			int currCatID = 0;

			try
			{
				// currCatID is 0 here, so the check compares the record against every other
				// category that has the same parent.
				if (IsExists(ref currCatID, record.ParentTxnCatID, record.TxnCatName))
				{
					// The existing id is written into the ref record before the throw, so the
					// caller can see which category caused the clash.
					record.TxnCatID = currCatID;
					throw new Exception(string.Format("Category '{0}' already exists at the same level.", record.TxnCatName));
				}

				_SQLString = new StringBuilder();

				_SQLString.Append("INSERT INTO TxnCategory ");
				_SQLString.Append("(TxnCatName, ParentTxnCatID, ");
				_SQLString.Append("BudgetAmount, BudgetType, BudgetPeriod, Notes, ModifiedDate ");
				_SQLString.Append(") VALUES ( ");
				_SQLString.Append("?, ?, ");
				_SQLString.Append("?, ?, ?, ?, ?)");

				cmd.Connection = this.Connection;
				cmd.CommandText = _SQLString.ToString();
				cmd.CommandType = CommandType.Text;
				cmd.CommandTimeout = 0;
				cmd.Parameters.Add(new SqlCeParameter("@TxnCatName", record.TxnCatName));
				cmd.Parameters.Add(new SqlCeParameter("@ParentTxnCatID", record.ParentTxnCatID));
				cmd.Parameters.Add(new SqlCeParameter("@BudgetAmount", record.BudgetAmount));
				cmd.Parameters.Add(new SqlCeParameter("@BudgetType", record.BudgetType));
				cmd.Parameters.Add(new SqlCeParameter("@BudgetPeriod", record.BudgetPeriod));
				cmd.Parameters.Add(new SqlCeParameter("@Notes", record.Notes));
				cmd.Parameters.Add(new SqlCeParameter("@ModifiedDate", record.ModifiedDate));
				cmd.ExecuteNonQuery();

				return this.GetIdentity(this.Connection);
			}
			catch(Exception Ex)
			{
				throw new Exception(Ex.Message);
			}
			finally
			{
				cmd.Dispose();
			}
		}

		internal bool Update(ref TxnCategoryRecord record)
		{
			SqlCeCommand cmd = new SqlCeCommand();
			// Starting from the record's own id excludes that row from the duplicate check, so
			// saving a category under its unchanged name passes.
			int currCatID = record.TxnCatID;

			try
			{
				if (IsExists(ref currCatID, record.ParentTxnCatID, record.TxnCatName))
				{
					throw new Exception(string.Format("Category '{0}' already exists at the same level.", record.TxnCatName));
				}
				// A category that has children cannot be given a parent.
				if (HasChild(record.TxnCatID) && record.ParentTxnCatID > 0)
				{
					throw new Exception("This is a parent category and can not be a sub category.");
				}

				_SQLString = new StringBuilder();

				_SQLString.Append("UPDATE TxnCategory ");
				_SQLString.Append("SET ");
				_SQLString.Append("TxnCatName = ?, ParentTxnCatID = ?, ");
				_SQLString.Append("BudgetAmount = ?, BudgetType = ?, BudgetPeriod = ?, Notes = ?, ModifiedDate = ? ");
				_SQLString.Append("WHERE ");
				_SQLString.Append("TxnCatID = ?");

				cmd.Connection = this.Connection;
				cmd.CommandText = _SQLString.ToString();
				cmd.CommandType = CommandType.Text;
				cmd.CommandTimeout = 0;
				cmd.Parameters.Add(new SqlCeParameter("@TxnCatName", record.TxnCatName));
				cmd.Parameters.Add(new SqlCeParameter("@ParentTxnCatID", record.ParentTxnCatID));
				cmd.Parameters.Add(new SqlCeParameter("@BudgetAmount", record.BudgetAmount));
				cmd.Parameters.Add(new SqlCeParameter("@BudgetType", record.BudgetType));
				cmd.Parameters.Add(new SqlCeParameter("@BudgetPeriod", record.BudgetPeriod));
				cmd.Parameters.Add(new SqlCeParameter("@Notes", record.Notes));
				cmd.Parameters.Add(new SqlCeParameter("@ModifiedDate", record.ModifiedDate));
				cmd.Parameters.Add(new SqlCeParameter("@TxnCatID", record.TxnCatID));
				cmd.ExecuteNonQuery();

				// Only a category saved as top level pushes its BudgetType and ModifiedDate down
				// to its children.
				if (record.ParentTxnCatID == 0)
				{
					// Automatically update their sub categories.
					_SQLString.Length = 0;
					_SQLString.Append("UPDATE TxnCategory ");
					_SQLString.Append("SET ");
					_SQLString.Append("BudgetType = ?, ModifiedDate = ? ");
					_SQLString.Append("WHERE ");
					_SQLString.Append(string.Format("ParentTxnCatID = {0}", record.TxnCatID));
					cmd.CommandText = _SQLString.ToString();
					cmd.CommandType = CommandType.Text;
					// The command is reused, so the eight earlier parameters are cleared first;
					// otherwise they would stay bound to the ? markers ahead of the two new ones.
					cmd.Parameters.Clear();
					cmd.Parameters.Add(new SqlCeParameter("@BudgetType", record.BudgetType));
					cmd.Parameters.Add(new SqlCeParameter("@ModifiedDate", record.ModifiedDate));
					cmd.ExecuteNonQuery();
				}
			}
			catch(Exception Ex)
			{
				throw new Exception(Ex.Message);
			}
			finally
			{
				cmd.Dispose();
			}

			return true;
		}

		/// <summary>
		/// The caller's ParentTxnCatID decides whether the category is treated as top level.
		/// Deletion is refused for a top-level category with children, and for any category that is
		/// still used by a transaction or schedule.
		/// </summary>
		internal bool Delete(int TxnCatID, int ParentTxnCatID)
		{
			SqlCeCommand cmd = new SqlCeCommand();			

			try
			{
				if (HasChild(TxnCatID) && ParentTxnCatID.Equals(0))
				{
					throw new Exception("This category has some sub categories.");
				}
				if (IsUsed(TxnCatID))
				{
					throw new Exception("This category is being used by one or more transaction or scheduled transfer.");
				}

				_SQLString = new StringBuilder();

				_SQLString.Append("DELETE TxnCategory ");
				_SQLString.Append("WHERE ");
				_SQLString.Append("TxnCatID = ?");

				cmd.Connection = this.Connection;
				cmd.CommandText = _SQLString.ToString();
				cmd.CommandType = CommandType.Text;
				cmd.CommandTimeout = 0;
				cmd.Parameters.Add(new SqlCeParameter("@TxnCatID", TxnCatID));
				cmd.ExecuteNonQuery();

				if (ParentTxnCatID == 0)
				{
					// Automatically delete their sub categories.
					_SQLString.Length = 0;
					_SQLString.Append("DELETE TxnCategory ");
					_SQLString.Append("WHERE ");
					// Also removes every row whose ParentTxnCatID is the deleted id.
					_SQLString.Append(string.Format("ParentTxnCatID = {0}", TxnCatID));
					cmd.CommandText = _SQLString.ToString();
					cmd.CommandType = CommandType.Text;
					cmd.ExecuteNonQuery();
				}
			}
			catch(Exception Ex)
			{
				throw new Exception(Ex.Message);
			}
			finally
			{
				cmd.Dispose();
			}

			return true;
		}
		#endregion

		#region IDisposable Members
		// Implement IDisposable.
		public void Dispose()
		{
			// The Database is disposed only when this instance opened it; a borrowed connection is
			// left for its owner to close.
			if (_Connection == null && clsDatabase != null) {clsDatabase.Dispose();}
		}
		#endregion
	}
}
