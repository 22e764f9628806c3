using System;
using System.Collections;
using System.Configuration;
using System.Data;
using System.Security.Cryptography;
using System.Text;
using FT.GenericBL;

namespace FT.TradingBL
{
    /// <summary>
    /// Look-ups of market data, scrips and alerts, and the helpers that the trading screens share.
    /// Formatted answers are "field id=value" pairs with '|' between fields, row after row.
    /// </summary>
    public static class CommonMethods
    {
        /// <summary>
        /// The browser's market segment id -> the feed's.
        /// </summary>
        private static readonly Hashtable htSegmentMap = new Hashtable { { 1, (int)FT.Constant.Constants.MarketSegmentIDs.EATI },
            { 2, (int)FT.Constant.Constants.MarketSegmentIDs.DATI }, { 4, (int)FT.Constant.Constants.MarketSegmentIDs.BSECM } };
        /// <summary>
        /// Index 0 is a blank entry, so real parameter ids start at 1 and 0 can mean unknown. A
        /// blank parameter also maps to 0.
        /// </summary>
        private static readonly string[] strAlertParams = { "", "LTP", "OPEN", "HIGH", "LOW", "CLOSE", "VOLUME" };
        /// <summary>
        /// Same layout as strAlertParams: the position is the operator id, and a blank operator
        /// gives 0.
        /// </summary>
        private static readonly string[] strOperators = { "", ">", "<", ">=", "<=", "=" };

        /// <summary>
        /// Returns the value of a "field=value" item of the array, empty when the field is not there.
        /// </summary>
        public static string FindValue(string[] strArr, string strField)
        {
            string strReturnValue = string.Empty;
            // Every item is checked, so a later match overwrites an earlier one. {"7=22", "7=35"}
            // asked for "7" gives "35". Items with no '=', or with '=' first, are skipped. The
            // name is trimmed and compared case-sensitively. The value is not trimmed.
            foreach (string strItem in strArr)
            {
                int iIndex = strItem.IndexOf('=');
                if (iIndex > 0 && strItem.Substring(0, iIndex).Trim() == strField)
                    strReturnValue = strItem.Substring(iIndex + 1);
            }
            return strReturnValue;
        }
        /// <summary>
        /// Writes every field of every row as "column=value", '|' between them.
        /// </summary>
        public static string FormatRows(DataTable dtRows)
        {
            StringBuilder sbResponse = new StringBuilder();
            foreach (DataRow drRow in dtRows.Rows)
                foreach (DataColumn dcColumn in dtRows.Columns)
                    sbResponse.Append((sbResponse.Length > 0 ? "|" : "") + dcColumn.ColumnName + "=" + Convert.ToString(drRow[dcColumn]));
            return sbResponse.ToString();
        }
        /// <summary>
        /// Maps the browser's market segment id to the feed's; empty when it has none.
        /// </summary>
        public static string ConvertToMappedSegmentId(string strMktSegId)
        {
            int iMktSegId;
            // Text that is not a number and numbers with no mapping both give empty. "2" gives the
            // DATI id as text.
            return int.TryParse(strMktSegId, out iMktSegId) && htSegmentMap.ContainsKey(iMktSegId) ? htSegmentMap[iMktSegId].ToString() : string.Empty;
        }
        /// <summary>
        /// Maps the browser's market segment id to the feed's; 0 when it has none.
        /// </summary>
        public static int GetMappedMarketSegmentId(int iMktSegId)
        {
            // Keys and values were stored as boxed ints, so the lookup needs an int key and the
            // unboxing cast holds.
            return htSegmentMap.ContainsKey(iMktSegId) ? (int)htSegmentMap[iMktSegId] : 0;
        }
        /// <summary>
        /// The feed's market segment id of an exchange and instrument; empty when unknown.
        /// </summary>
        public static string GetMarketSegmentID(string strExchange, string strInstrument)
        {
            // A null exchange or instrument throws here. A blank instrument counts as equity. BSE
            // with any other instrument falls through to empty.
            string strInstrumentName = strInstrument.Trim().ToUpper();
            bool blnEquity = strInstrumentName == "" || strInstrumentName == "EQUITIES" || strInstrumentName == "EQUITY";
            if (strExchange.Trim().ToUpper() == "BSE" && blnEquity)
                return ((int)FT.Constant.Constants.MarketSegmentIDs.BSECM).ToString();
            if (strExchange.Trim().ToUpper() == "NSE")
                return ((int)(blnEquity ? FT.Constant.Constants.MarketSegmentIDs.EATI : FT.Constant.Constants.MarketSegmentIDs.DATI)).ToString();
            return string.Empty;
        }
        /// <summary>
        /// The five depth levels of a scrip: 1 segment, 7 token, Level, 2 buy quantity, 3 buy price, 5 sell price, 6 sell quantity.
        /// </summary>
        public static DataSet GetBestFiveData(string strMktSegId, string strToken, string strOFConString)
        {
            // The numeric aliases are the field ids of the response format and must be quoted in
            // SQL. Rows come back level 1 first.
            return SqlHelper.ExecuteDataSet(strOFConString, "SELECT nMarketSegmentId AS \"1\", nToken AS \"7\", nLevel AS Level, nBuyQty AS \"2\", "
                + "nBuyPrice AS \"3\", nSellPrice AS \"5\", nSellQty AS \"6\" FROM tblBestFive WHERE nMarketSegmentId = @p0 AND nToken = @p1 ORDER BY nLevel",
                strMktSegId, strToken);
        }
        /// <summary>
        /// Scrips whose name (iMarketType 1) or ISIN (2) starts with the text.
        /// </summary>
        public static DataTable GetScripDetails(string strSearchText, int iMarketType, string strOMConString)
        {
            // The text is upper-cased here and the columns in SQL, so the match ignores case.
            // Appending '%' makes it a prefix match. Any iMarketType other than 1 searches the
            // ISIN.
            return SqlHelper.ExecuteDataSet(strOMConString, "SELECT sSecurityDesc, sISINCode FROM tblScripMaster WHERE "
                + (iMarketType == 1 ? "(upper(sSecurityDesc) LIKE @p0 || '%' OR upper(sSymbol) LIKE @p0 || '%')" : "upper(sISINCode) LIKE @p0 || '%'")
                + " ORDER BY sSecurityDesc", strSearchText.ToUpper()).Tables[0];
        }
        /// <summary>
        /// The database's current date and time, in column FinalDateTime.
        /// </summary>
        public static DataSet GetOCDateTime(string strProfileDBConString, string strUserCode)
        {
            // The time comes from the database's clock in its local time, not from the web
            // server's clock.
            return SqlHelper.ExecuteDataSet(strProfileDBConString, "SELECT datetime('now', 'localtime') AS FinalDateTime");
        }
        /// <summary>
        /// The load balancer's current date and time, in column FinalDateTime.
        /// </summary>
        public static DataSet GetLBSOCDateTime(string strProfileDBConString, string strUserCode)
        {
            return GetOCDateTime(strProfileDBConString, strUserCode);
        }
        /// <summary>
        /// Market status id -> status text, from tblMarketStatus.
        /// </summary>
        public static Hashtable GetMarketStatus(string strOFConString)
        {
            Hashtable htStatus = new Hashtable();
            // If a status id appears twice, the later row wins.
            foreach (DataRow drRow in SqlHelper.ExecuteDataSet(strOFConString, "SELECT nStatusId, sStatus FROM tblMarketStatus").Tables[0].Rows)
                htStatus[Convert.ToInt32(drRow["nStatusId"])] = Convert.ToString(drRow["sStatus"]);
            return htStatus;
        }
        /// <summary>
        /// Decrypts Base64 text: AES-CBC, key the SHA-256 of the EncryptionKey setting, the first 16 bytes the IV.
        /// </summary>
        public static string Decryption(string strCipherText)
        {
            // Text that is not Base64 throws FormatException.
            byte[] byData = Convert.FromBase64String(strCipherText);
            using (Aes objAes = Aes.Create())
            using (SHA256 objSha = SHA256.Create())
            {
                // SHA-256 always yields 32 bytes, so any setting length gives an AES-256 key.
                objAes.Key = objSha.ComputeHash(Encoding.UTF8.GetBytes(ConfigurationManager.AppSettings["EncryptionKey"]));
                byte[] byIV = new byte[16];
                // Data shorter than 16 bytes makes Array.Copy throw.
                Array.Copy(byData, byIV, 16);
                objAes.IV = byIV;
                using (ICryptoTransform objDecryptor = objAes.CreateDecryptor())
                    return Encoding.UTF8.GetString(objDecryptor.TransformFinalBlock(byData, 16, byData.Length - 16));
            }
        }
        /// <summary>
        /// The SOR details (sScripDetails, sScripDescription) of an underlying scrip.
        /// </summary>
        public static DataSet GetUnderlyingSORData(string strSecCode, string strMktSegId, string strExpDate, string strOMConString)
        {
            // An empty expiry matches every expiry of the token.
            return SqlHelper.ExecuteDataSet(strOMConString, "SELECT sScripDetails, sScripDescription FROM tblSOR WHERE nToken = @p0 "
                + "AND nMarketSegmentId = @p1 AND (@p2 = '' OR sExpiryDate = @p2)", strSecCode, strMktSegId, strExpDate);
        }
        /// <summary>
        /// The bhav copy of a scrip: 1 segment, 7 token, TradeDate, 73 open, 74 high, 75 low, 76 close, PrevClose, 79 volume.
        /// </summary>
        public static string GetBhavCopyData(string strOMConString, int iMktSegId, int iToken)
        {
            return FormatRows(SqlHelper.ExecuteDataSet(strOMConString, "SELECT nMarketSegmentId AS \"1\", nToken AS \"7\", sTradeDate AS TradeDate, "
                + "nOpen AS \"73\", nHigh AS \"74\", nLow AS \"75\", nClose AS \"76\", nPrevClose AS PrevClose, nVolume AS \"79\" FROM tblBhavCopy "
                + "WHERE nMarketSegmentId = @p0 AND nToken = @p1 ORDER BY sTradeDate DESC", iMktSegId, iToken).Tables[0]);
        }
        /// <summary>
        /// The id of an alert parameter (LTP, OPEN, HIGH, LOW, CLOSE, VOLUME); 0 when unknown.
        /// </summary>
        public static int GetAlertParamValue(string strParam)
        {
            // Trimmed and upper-cased, so " ltp" gives 1. IndexOf's -1 for unknown text is raised
            // to 0. A null throws.
            return Math.Max(0, Array.IndexOf(strAlertParams, strParam.Trim().ToUpper()));
        }
        /// <summary>
        /// The id of an alert operator (&gt; &lt; &gt;= &lt;= =); 0 when unknown.
        /// </summary>
        public static int GetOperatorValue(string strOperator)
        {
            // No upper-casing is done, since the operators contain no letters.
            return Math.Max(0, Array.IndexOf(strOperators, strOperator.Trim()));
        }
        /// <summary>
        /// The id of the user's plain alert with the same condition on the same scrip; 0 when none.
        /// </summary>
        public static int IsDuplicateRecord(string strOMConString, string strParamId, string strOperatorId, string strValueParamId, string strNumber,
            string strMktSegId, string strToken, string strUserId)
        {
            // nPredefinedId 0 marks plain alerts. When several match, only the first id is
            // returned.
            DataTable dtAlert = SqlHelper.ExecuteDataSet(strOMConString, "SELECT nAlertId FROM tblAlert WHERE nPredefinedId = 0 AND nParameterId = @p0 "
                + "AND nOperatorId = @p1 AND nValueParameterId = @p2 AND nNumber = @p3 AND nMarketSegmentId = @p4 AND nToken = @p5 AND sUserId = @p6",
                strParamId, strOperatorId, strValueParamId, strNumber, strMktSegId, strToken, strUserId).Tables[0];
            return dtAlert.Rows.Count > 0 ? Convert.ToInt32(dtAlert.Rows[0][0]) : 0;
        }
        /// <summary>
        /// How many of the user's alerts on the same predefined condition and scrip there are.
        /// </summary>
        public static int IsDuplicateNesperRecord(string strOMConString, string strPredefinedId, string strNumber, string strMktSegId, string strToken, string strUserId)
        {
            // Returns a count, not an id, so any value above 0 means a duplicate.
            return Convert.ToInt32(SqlHelper.ExecuteDataSet(strOMConString, "SELECT COUNT(*) FROM tblAlert WHERE nPredefinedId = @p0 AND nNumber = @p1 "
                + "AND nMarketSegmentId = @p2 AND nToken = @p3 AND sUserId = @p4", strPredefinedId, strNumber, strMktSegId, strToken, strUserId).Tables[0].Rows[0][0]);
        }
        /// <summary>
        /// True when the scrip is banned.
        /// </summary>
        public static bool CheckIfBannedScrip(int iMktSegId, int iToken, string strOMConString)
        {
            return Convert.ToInt32(SqlHelper.ExecuteDataSet(strOMConString, "SELECT COUNT(*) FROM tblScripMaster WHERE nMarketSegmentId = @p0 "
                + "AND nToken = @p1 AND nBanned = 1", iMktSegId, iToken).Tables[0].Rows[0][0]) > 0;
        }
    }
}
