/*
 * Reads and writes user names and passwords in the Users table of a SQL Server Compact database,
 * using the same connection scheme as the other data classes. The database is either opened by the
 * parameterless constructor or supplied by the caller, and the Connection property chooses between
 * them. GetAllRows returns an open reader over the whole table with optional raw WHERE and ORDER
 * BY text, while GetRow looks up one user by trimmed name through a parameter. Insert, Update and
 * Delete each build a positional-parameter command, run it once and dispose it, and Insert then
 * uses GetIdentity from BaseCommon for its return value.
 */
using System;
using System.Text;
using System.Data.SqlServerCe;

namespace QuaraVik.DataMgr
{
    class Users : BaseCommon, IDisposable
    {
        #region Inits
        StringBuilder _SQLString;
        SqlCeConnection _Connection;
        SqlCeConnection _NewConnection;
        /// <summary>
        /// Owned only when created by the parameterless constructor; Dispose releases it in that
        /// case alone.
        /// </summary>
        Database clsDatabase;
        #endregion

        #region Constructors
        public Users()
        {
            try
            {
                clsDatabase = new Database();
                clsDatabase.Open();
                _NewConnection = clsDatabase.Connection;
            }
            catch (Exception ex)
            {
                throw new Exception (ex.Message);
            }
        }

        public Users(SqlCeConnection sqlConnection)
        {
            _Connection = sqlConnection;
        }

        ~Users()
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
        /// Hands back dr open for the caller to read and close. filter and sort must be non-null
        /// and are appended as raw SQL text; an empty string skips that clause.
        /// </summary>
        internal bool GetAllRows(ref SqlCeDataReader dr, string filter, string sort)
        {
            SqlCeCommand cm = new SqlCeCommand();

            try
            {
                _SQLString = new StringBuilder();
                _SQLString.Append("SELECT * FROM Users ");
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
            finally
            {
                cm.Dispose();
            }

            return true;
        }

        /// <summary>
        /// record is replaced with a fresh UserRecord before the query, so when no user matches,
        /// the caller gets an empty record and false. Only the first matching row is read, and true
        /// is returned as soon as it is copied; the finally block still closes the reader and
        /// disposes the command.
        /// </summary>
        internal bool GetRow(ref UserRecord record, string username)
        {
            record = new UserRecord();

            SqlCeCommand cm = new SqlCeCommand();
            SqlCeDataReader dr = null;

            try
            {
                this._SQLString = new StringBuilder();
                this._SQLString.Append("SELECT * FROM Users ");
                this._SQLString.Append("WHERE UserName = ?");

                cm.Connection = this.Connection;
                cm.CommandText = this._SQLString.ToString();
                cm.CommandType = System.Data.CommandType.Text;
                cm.CommandTimeout = 0;
                // Only this lookup trims the name, while Update and Delete match the name as
                // given. For example, ' bob' is found here as 'bob', but Delete(' bob') compares
                // the untrimmed text.
                cm.Parameters.Add(new SqlCeParameter("@UserName", username.Trim()));
                dr = cm.ExecuteReader();

                if (dr.Read())
                {
                    // Direct casts assume UserName and Password are not NULL; a NULL in either
                    // column throws and the lookup fails.
                    record.UserName = (string)dr["UserName"];
                    record.Password = (string)dr["Password"];
                    return true;
                }

            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                if (dr != null)
                {
                    if (!dr.IsClosed)
                    {
                        dr.Close();
                    }
                }
                
                cm.Dispose();
            }

            return false;
        }

        /// <summary>
        /// The return value is GetIdentity's result for this connection rather than a row count,
        /// and it is read straight after the insert on the same connection.
        /// </summary>
        internal int Insert(ref UserRecord record)
        {
            SqlCeCommand cm = new SqlCeCommand();
            
            try
            {
                _SQLString = new StringBuilder();
                _SQLString.Append("INSERT INTO Users ");
                _SQLString.Append("(UserName, Password ");
                _SQLString.Append(") VALUES ( ");
                _SQLString.Append("?, ?)");

                cm.Connection = this.Connection;
                cm.CommandText = this._SQLString.ToString();
                cm.CommandType = System.Data.CommandType.Text;
                cm.CommandTimeout = 0;
                cm.Parameters.Add(new SqlCeParameter("@UserName", record.UserName));
                cm.Parameters.Add(new SqlCeParameter("@Password", record.Password));
                cm.ExecuteNonQuery();

                return this.GetIdentity(this.Connection);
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
        /// Changes only the password of the row with this user name; a user cannot be renamed here,
        /// and true is returned even if no row matched.
        /// </summary>
        internal bool Update(ref UserRecord record)
        {
            SqlCeCommand cm = new SqlCeCommand();
            try
            {
                _SQLString = new StringBuilder();
                _SQLString.Append("UPDATE Users ");
                _SQLString.Append("SET ");
                _SQLString.Append("Password = ? ");
                _SQLString.Append("WHERE ");
                _SQLString.Append("Username = ?");

                cm.Connection = this.Connection;
                cm.CommandText = this._SQLString.ToString();
                cm.CommandType = System.Data.CommandType.Text;
                cm.CommandTimeout = 0;
                // Password is added first because the ? markers are filled by position: the SET
                // value comes before the WHERE key.
                cm.Parameters.Add(new SqlCeParameter("@Password", record.Password));
                cm.Parameters.Add(new SqlCeParameter("@UserName", record.UserName));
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
        /// Removes the row whose UserName equals username exactly as passed, without trimming.
        /// </summary>
        internal bool Delete(string username)
        {
            SqlCeCommand cm = new SqlCeCommand();
            try
            {
                _SQLString = new StringBuilder();
                _SQLString.Append("DELETE Users ");
                _SQLString.Append("WHERE ");
                _SQLString.Append("UserName = ?");

                cm.Connection = this.Connection;
                cm.CommandText = this._SQLString.ToString();
                cm.CommandType = System.Data.CommandType.Text;
                cm.CommandTimeout = 0;
                cm.Parameters.Add(new SqlCeParameter("@UserName", username));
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
            // A handed-in connection stays open for its owner; only a Database this instance
            // opened is disposed.
            if (_Connection == null && clsDatabase != null)
            {
                clsDatabase.Dispose();
            }
        }
    }      

}
