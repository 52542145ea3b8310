/*
 * Data access for the AccountGroup table on a SQL Server Compact database: reading rows, checking
 * for duplicate names and for accounts that still use a group, and inserting, updating and
 * deleting groups. Each instance works on one connection, either one the caller passes in or one
 * it opens itself through Database, and the Connection property picks between them. The reads hand
 * an open reader back to the caller, while the writes run their checks (IsExists, IsUsed) on that
 * same connection before changing anything. Every failure is rethrown as a plain Exception
 * carrying only the original message.
 */
using System;
using System.Data;
using System.Text;
using System.Data.Common;
using System.Data.SqlServerCe;

namespace QuaraVik.DataMgr
{
    /// <summary>
    /// Data access for account groups.
    /// </summary>
    internal class AccountGroup : BaseCommon, IDisposable
    {
        #region Fields...
        /// <summary>
        /// Shared builder for the SQL text, rebuilt from scratch at the start of each method that
        /// uses it.
        /// </summary>
        private StringBuilder _SQLString;
        /// <summary>
        /// Connection supplied by the caller; when set, this instance neither opened it nor
        /// disposes it.
        /// </summary>
        private SqlCeConnection _Connection;

        /// <summary>
        /// Connection opened by the parameterless constructor through clsDatabase; used only when
        /// no caller connection was given.
        /// </summary>
        private SqlCeConnection _NewConnection;
        private Database clsDatabase;

        #endregion

        #region CreateInstance...
        /// <summary>
        /// Opens a private database connection that this instance owns and releases in Dispose.
        /// </summary>
        public AccountGroup()
        {
            try
            {
                clsDatabase = new Database();
                clsDatabase.Open();
                _NewConnection = clsDatabase.Connection;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Borrows the caller's connection; Dispose then leaves it open, so the caller stays
        /// responsible for closing it.
        /// </summary>
        public AccountGroup(SqlCeConnection sqlConnection)
        {
            _Connection = sqlConnection;
        }

        ~AccountGroup()
        {
            Dispose();
        }

        #endregion

        #region Properties...
        /// <summary>
        /// The caller's connection wins whenever one was supplied; otherwise the self-opened one is
        /// returned.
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
        #endregion

        #region Methods...

        /// <summary>
        /// Builds the query text and returns a live reader through dr, which the caller must close;
        /// filter and sort must not be null, since their Length is read. For example, filter
        /// "AcctGrpID = 5" with an empty sort yields "SELECT * FROM AccountGroup  WHERE AcctGrpID =
        /// 5". It returns true whenever no exception is thrown.
        /// </summary>
        internal bool GetAllRows(ref SqlCeDataReader dr, string filter, string sort)
        {
            SqlCeCommand sqlCommand = new SqlCeCommand();
            try
            {
                _SQLString = new StringBuilder();
                _SQLString.Append("SELECT * FROM AccountGroup ");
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

                sqlCommand.Connection = Connection;	// internal connection
                sqlCommand.CommandText = _SQLString.ToString();
                sqlCommand.CommandType = CommandType.Text;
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
        /// record is replaced with a fresh instance before the lookup, so on a false return (no
        /// matching ID) the caller gets an empty record rather than the old one.
        /// </summary>
        internal bool GetRow(ref AccountGroupRecord record, int acctGrpID)
        {
            record = new AccountGroupRecord();
            SqlCeDataReader dr = null;
            try
            {
                string strFilter = string.Format("AcctGrpID = {0}", acctGrpID);
                GetAllRows(ref dr, strFilter, string.Empty);
                // Only the first matching row is read.
                if (dr.Read())
                {
                    record.AcctGrpID = (int)dr["AcctGrpID"];
                    record.AcctGrpName = (string)dr["AcctGrpName"];
                    record.AcctBalType = Convert.ToInt16(dr["AcctBalType"]);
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
                if (dr != null && !dr.IsClosed)
                {
                    dr.Close();
                }
            }
            return false;
        }

        /// <summary>
        /// A group counts as used when at least one Account row references it.
        /// </summary>
        private bool IsUsed(int acctGrpID)
        {
            int result = 0;
            SqlCeCommand sqlCommand = new SqlCeCommand();

            try
            {
                StringBuilder sqlSelect = new StringBuilder();
                sqlSelect.Append("SELECT AcctID ");
                sqlSelect.Append("FROM ");
                sqlSelect.Append("Account ");
                sqlSelect.Append("WHERE ");
                sqlSelect.Append(string.Format("AcctGrpID = {0} ", acctGrpID));

                sqlCommand.Connection = Connection;
                sqlCommand.CommandText = sqlSelect.ToString();
                sqlCommand.CommandType = CommandType.Text;
                sqlCommand.CommandTimeout = 0;

                // ExecuteScalar yields null when no row matches, which maps to 0 and then false;
                // any matching Account row gives 1 and true.
                result = (sqlCommand.ExecuteScalar() == null) ? 0 : 1;
                return Convert.ToBoolean(result);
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
        /// Looks for another group with the same trimmed name, excluding the group with acctGrpID
        /// so a record is never compared with itself.
        /// </summary>
        private bool IsExists(int acctGrpID, string acctGrpName)
        {
            int result = 0;
            SqlCeCommand sqlCommand = new SqlCeCommand();
            acctGrpName.Trim();

            try
            {
                StringBuilder sqlSelect = new StringBuilder();
                sqlSelect.Append("SELECT AcctGrpID ");
                sqlSelect.Append("FROM ");
                sqlSelect.Append("AccountGroup ");
                sqlSelect.Append("WHERE ");
                sqlSelect.Append("AcctGrpID != ? AND ");
                sqlSelect.Append("AcctGrpName = ? ");

                sqlCommand.Connection = Connection;
                sqlCommand.CommandText = sqlSelect.ToString();
                sqlCommand.CommandType = CommandType.Text;
                sqlCommand.CommandTimeout = 0;
                // The ? placeholders are bound by position, so the parameters must be added in the
                // order the placeholders appear; their names do not matter for matching.
                sqlCommand.Parameters.Add(new SqlCeParameter("@AcctGrpID", acctGrpID));
                sqlCommand.Parameters.Add(new SqlCeParameter("@AcctGrpName", acctGrpName.Trim()));

                result = (sqlCommand.ExecuteScalar() == null) ? 0 : 1;
                return Convert.ToBoolean(result);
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
        /// Rejects a duplicate name, inserts the row and returns the ID that GetIdentity reports
        /// for the same connection.
        /// </summary>
        internal int Insert(ref AccountGroupRecord record)
        {
            SqlCeCommand sqlCommand = new SqlCeCommand();
            try
            {
                // ID 0 is passed so the check compares the new name against every group that does
                // not have ID 0.
                if (IsExists(0, record.AcctGrpName))
                {
                    throw new Exception(string.Format("Account group '{0}' already exists.", record.AcctGrpName));
                }

                _SQLString = new StringBuilder();
                _SQLString.Append("INSERT INTO AccountGroup ");
                _SQLString.Append("(AcctGrpName, AcctBalType, ModifiedDate ");
                _SQLString.Append(") VALUES ( ");
                _SQLString.Append("?, ?, ?)");

                sqlCommand.Connection = Connection;
                sqlCommand.CommandText = _SQLString.ToString();
                sqlCommand.CommandType = CommandType.Text;
                sqlCommand.CommandTimeout = 0;
                // The three parameters must stay in the same order as the column list above, since
                // binding is positional.
                sqlCommand.Parameters.Add(new SqlCeParameter("@AcctGrpName", record.AcctGrpName));
                sqlCommand.Parameters.Add(new SqlCeParameter("@AcctType", record.AcctBalType));
                sqlCommand.Parameters.Add(new SqlCeParameter("@ModifiedDate", record.ModifiedDate));

                sqlCommand.ExecuteNonQuery();

                return GetIdentity(Connection); 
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
		/// Passing the record's own ID lets a group keep its current name without matching itself
		/// as a duplicate. Returns true whenever no exception occurs, including when no row has
		/// that ID.
		/// </summary>
		internal bool Update(ref AccountGroupRecord record)
        {
            SqlCeCommand sqlCommand = new SqlCeCommand();
            try
            {
                if (IsExists(record.AcctGrpID, record.AcctGrpName))
                {
                    throw new Exception(string.Format("Account group '{0}' already exists.", record.AcctGrpName));
                }
                _SQLString = new StringBuilder();
                _SQLString.Append("UPDATE AccountGroup ");
                _SQLString.Append("SET ");
                _SQLString.Append("AcctGrpName = ?, AcctBalType = ?, ModifiedDate = ? ");
                _SQLString.Append("WHERE ");
                _SQLString.Append("AcctGrpID = ?");

                sqlCommand.Connection = Connection;
                sqlCommand.CommandText = _SQLString.ToString();
                sqlCommand.CommandType = CommandType.Text;
                sqlCommand.CommandTimeout = 0;
                sqlCommand.Parameters.Add(new SqlCeParameter("@AcctGrpName", record.AcctGrpName));
                sqlCommand.Parameters.Add(new SqlCeParameter("@AcctType", record.AcctBalType));
                sqlCommand.Parameters.Add(new SqlCeParameter("@ModifiedDate", record.ModifiedDate));
                sqlCommand.Parameters.Add(new SqlCeParameter("@AcctGrpId", record.AcctGrpID));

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

        /// <summary>
        /// Refuses to delete a group that any account still references; otherwise removes the row
        /// and returns true.
        /// </summary>
        internal bool Delete(int acctGrpID)
		{
            SqlCeCommand sqlCommand = new SqlCeCommand();
            try
            {
                if (IsUsed(acctGrpID))
                {
                    throw new Exception("This account group is being used by one or more account.");
                }
                _SQLString = new StringBuilder();
                _SQLString.Append("DELETE AccountGroup ");
                _SQLString.Append("WHERE ");
                _SQLString.Append("AcctGrpId = ?");

                sqlCommand.Connection = Connection;
                sqlCommand.CommandText = _SQLString.ToString();
                sqlCommand.CommandType = CommandType.Text;
                sqlCommand.CommandTimeout = 0;
                sqlCommand.Parameters.Add(new SqlCeParameter("@AcctGrpId", acctGrpID));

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
        /// Releases the database only when this instance opened it itself; a borrowed connection is
        /// left to its owner.
        /// </summary>
        public void Dispose()
        {
            if (_Connection == null)
            {
                if (clsDatabase != null)
                {
                    clsDatabase.Dispose();
                }
            }
        }

        #endregion
    }
}
