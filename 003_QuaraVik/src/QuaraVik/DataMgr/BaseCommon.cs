/*
 * Reads the identity value most recently generated on the caller's SQL Server Compact connection
 * by running SELECT @@IDENTITY, so it belongs right after an insert on that same connection.
 */
using System;
using System.Data;
using System.Data.SqlServerCe;
using System.Text;

namespace QuaraVik.DataMgr
{
	/// <summary>
	/// Summary description for BaseCommon.
	/// </summary>
	internal class BaseCommon
	{
		public int GetIdentity(SqlCeConnection connection)
		{
			int result=0;
		
			SqlCeCommand cmd=new SqlCeCommand();

			try
			{
				StringBuilder strBuilder=new StringBuilder();
				strBuilder.Append(@"SELECT @@IDENTITY " );

				cmd.Connection=connection;
				cmd.CommandText =strBuilder.ToString();
				cmd.CommandType = CommandType.Text;
				cmd.CommandTimeout = 0;

				// A NULL identity comes back as DBNull, which Convert.ToInt32 rejects, and the
				// catch below rethrows it with only the message.
				result=Convert.ToInt32(cmd.ExecuteScalar());
			}
			catch(Exception ex)
			{
				throw new Exception(ex.Message );
			}
			finally
			{
				// Only the command is disposed; the connection stays open and belongs to the
				// caller.
				cmd.Dispose ();
			}

			return result;
		}
	}
}
