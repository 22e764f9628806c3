using System.Data;
using Mono.Data.Sqlite;

namespace FT.GenericBL
{
    /// <summary>
    /// Runs SQL against the SQLite database that a connection string names.
    /// Parameters are written @p0, @p1, ... and take the values in their order.
    /// </summary>
    public static class SqlHelper
    {
        /// <summary>
        /// Returns the rows of the query in a DataSet (one table).
        /// </summary>
        public static DataSet ExecuteDataSet(string strConString, string strQuery, params object[] objParams)
        {
            DataSet objDataSet = new DataSet();
            using (SqliteConnection objConnection = new SqliteConnection(strConString))
            using (SqliteDataAdapter objAdapter = new SqliteDataAdapter(CreateCommand(objConnection, strQuery, objParams)))
                objAdapter.Fill(objDataSet);
            return objDataSet;
        }
        /// <summary>
        /// Runs the statement(s) and returns the number of rows changed.
        /// </summary>
        public static int ExecuteNonQuery(string strConString, string strQuery, params object[] objParams)
        {
            using (SqliteConnection objConnection = new SqliteConnection(strConString))
                return CreateCommand(objConnection, strQuery, objParams).ExecuteNonQuery();
        }
        private static SqliteCommand CreateCommand(SqliteConnection objConnection, string strQuery, object[] objParams)
        {
            objConnection.Open();
            SqliteCommand objCommand = new SqliteCommand(strQuery, objConnection);
            for (int iIndex = 0; iIndex < objParams.Length; iIndex++)
                objCommand.Parameters.AddWithValue("@p" + iIndex, objParams[iIndex]);
            return objCommand;
        }
    }
}
