using System;
using System.Text;
using System.Data.SqlClient;
using System.Data.SqlServerCe;


namespace QuaraVik.DataMgr
{
    /// <summary>
    /// Holds a connection and transaction supplied by the sender. This class never opens, commits
    /// or closes them.
    /// </summary>
    internal class DBProcess
    {
        #region PRIVATE
        private StringBuilder _SQLString = null;
        private SqlCeConnection _Connection;
        private SqlCeTransaction _SQLTransaction = null;

        #endregion

        /// <summary>
        /// This method represent constructor of DBProcess Class.
        /// Sender class should pass an existing SqlCeConnection and SqlCeTransaction.
        /// </summary>
        public DBProcess(SqlCeConnection sqlConnection, SqlCeTransaction sqlTransaction)
        {
            _Connection = sqlConnection;
            _SQLTransaction = sqlTransaction;
        }

        /// <summary>
        /// This method represent desstructor of DBProcess Class.
        /// </summary>
        ~DBProcess()
        {
            Dispose();
        }


        #region IDisposable Members

        public void Dispose()
        {
        }

        #endregion
    }
}
