using System.Data;
using System.Text;
using FT.GenericBL;

namespace FT.TradingBL
{
    /// <summary>
    /// Scrip master look-ups and the user's list of indices.
    /// </summary>
    public static class ExchangeManager
    {
        /// <summary>
        /// The scrip master rows of a symbol on a segment (1 segment, 7 token, 29 instrument, 31 symbol, 33 expiry,
        /// 34 option type, 35 strike, 1001 name); instrument, expiry, option type, strike and name narrow it where given.
        /// </summary>
        public static string GetScripDetails(string strOMConString, string strMktSegId, string strInstrument, string strSymbol, string strExpDate,
            string strOptionType, string strStrikePrice, string strName)
        {
            return CommonMethods.FormatRows(SqlHelper.ExecuteDataSet(strOMConString, "SELECT \"1\", \"7\", \"29\", \"31\", \"33\", \"34\", \"35\", \"1001\" "
                + "FROM vwMarketWatch WHERE \"1\" = @p0 AND \"31\" = @p1 AND (@p2 = '' OR \"29\" = @p2) AND (@p3 = '' OR \"33\" = @p3) "
                + "AND (@p4 = '' OR \"34\" = @p4) AND (@p5 = '' OR \"35\" = @p5) AND (@p6 = '' OR upper(\"1001\") LIKE upper(@p6) || '%')",
                strMktSegId, strSymbol, strInstrument, strExpDate, strOptionType, strStrikePrice, strName).Tables[0]);
        }
        /// <summary>
        /// The market segment id and token (1, 7) of the scrip with the symbol and expiry.
        /// </summary>
        public static string GetToken(string strOMConString, string strSymbol, string strExpDate)
        {
            return CommonMethods.FormatRows(SqlHelper.ExecuteDataSet(strOMConString, "SELECT \"1\", \"7\" FROM vwMarketWatch WHERE \"31\" = @p0 AND \"33\" = @p1",
                strSymbol, strExpDate).Tables[0]);
        }
        /// <summary>
        /// The user's saved indices as "name@@token|" each.
        /// </summary>
        public static string GetIndicesData(int iUserCode, string strOCTransactionConString)
        {
            StringBuilder sbIndices = new StringBuilder();
            foreach (DataRow drIndex in SqlHelper.ExecuteDataSet(strOCTransactionConString, "SELECT sIndexName, nToken FROM tblUserIndices "
                + "WHERE nUserCode = @p0 ORDER BY nSequence", iUserCode).Tables[0].Rows)
                sbIndices.Append(drIndex["sIndexName"] + "@@" + drIndex["nToken"] + "|");
            return sbIndices.ToString();
        }
        /// <summary>
        /// Replaces the user's saved indices with the records "name@@token|"; answers "0".
        /// </summary>
        public static string InsertIndicesData(int iUserCode, string strOCTransactionConString, string strIndices)
        {
            SqlHelper.ExecuteNonQuery(strOCTransactionConString, "DELETE FROM tblUserIndices WHERE nUserCode = @p0", iUserCode);
            string[] strRecords = strIndices.Split('|');
            for (int iIndex = 0; iIndex < strRecords.Length; iIndex++)
                if (strRecords[iIndex].IndexOf("@@") > 0)
                    SqlHelper.ExecuteNonQuery(strOCTransactionConString, "INSERT INTO tblUserIndices VALUES(@p0, @p1, @p2, @p3)", iUserCode, iIndex + 1,
                        strRecords[iIndex].Substring(0, strRecords[iIndex].IndexOf("@@")), strRecords[iIndex].Substring(strRecords[iIndex].IndexOf("@@") + 2));
            return ((int)Constants.TradingErrorCodes.SUCCESS).ToString();
        }
    }
}
