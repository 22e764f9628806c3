using System.Collections.Generic;
using System.Data;
using System.Messaging;
using System.Text;
using FT.GenericBL;

namespace FT.TradingBL
{
    /// <summary>
    /// Formats market data for the browser, saves profiles and hands messages to the OC gateway's queue.
    /// Answers are "field id=value" pairs with '|' between fields (CommonMethods.FormatRows).
    /// </summary>
    public static class GatewayManager
    {
        /// <summary>
        /// The depth levels: Level, 2 buy quantity, 3 buy price, 5 sell price, 6 sell quantity, after 1 segment and 7 token.
        /// </summary>
        public static string ProcessBestFiveResponse(DataSet objDataSet)
        {
            return CommonMethods.FormatRows(objDataSet.Tables[0]);
        }
        /// <summary>
        /// "Module=&lt;module&gt;" then each scrip's market watch fields (vwMarketWatch).
        /// </summary>
        public static string ProcessMktWatchResponse(DataSet objDataSet, string strModule)
        {
            string strRows = objDataSet.Tables.Count > 0 ? CommonMethods.FormatRows(objDataSet.Tables[0]) : string.Empty;
            return strRows.Length > 0 ? "Module=" + strModule + "|" + strRows : string.Empty;
        }
        /// <summary>
        /// Each scrip's 1 segment, 7 token and RefRate.
        /// </summary>
        public static string ProcessReferenceRateResponse(DataSet objDataSet)
        {
            return objDataSet.Tables.Count > 0 ? CommonMethods.FormatRows(objDataSet.Tables[0]) : string.Empty;
        }
        /// <summary>
        /// For each index token of "t1$t2$": 7 token, 1001 name, 8 value, 76 previous close.
        /// </summary>
        public static string GetIndexSubscriptionResponse(string strTokens, string strOFConString)
        {
            StringBuilder sbResponse = new StringBuilder();
            foreach (string strToken in strTokens.Split('$'))
                if (strToken.Trim().Length > 0)
                {
                    string strIndex = CommonMethods.FormatRows(SqlHelper.ExecuteDataSet(strOFConString, "SELECT nToken AS \"7\", sIndexName AS \"1001\", "
                        + "nIndexValue AS \"8\", nPrevClose AS \"76\" FROM tblIndex WHERE nToken = @p0", strToken).Tables[0]);
                    if (strIndex.Length > 0)
                        sbResponse.Append((sbResponse.Length > 0 ? "|" : "") + strIndex);
                }
            return sbResponse.ToString();
        }
        /// <summary>
        /// Saves a profile of the user from "83=&lt;profile id&gt;|480=&lt;name&gt;|84=&lt;template id&gt;|87=&lt;1 when default&gt;|1=&lt;segment&gt;$7=&lt;token&gt;|…".
        /// Answers "0" when saved, "1" when the user has no such profile.
        /// </summary>
        public static string ParseModifyProfileRequest(string strRequest, int iUserCode, string strOCProfileConString)
        {
            string[] strArr = strRequest.Split('|');
            string strProfileId = CommonMethods.FindValue(strArr, "83");
            string strDefault = CommonMethods.FindValue(strArr, "87") == "1" ? "1" : "0";
            if (strDefault == "1")
                SqlHelper.ExecuteNonQuery(strOCProfileConString, "UPDATE tblProfile SET nDefault = 0 WHERE nUserCode = @p0", iUserCode);
            if (SqlHelper.ExecuteNonQuery(strOCProfileConString, "UPDATE tblProfile SET sProfileName = @p0, nTemplateId = @p1, nDefault = @p2 "
                + "WHERE nProfileId = @p3 AND nUserCode = @p4", CommonMethods.FindValue(strArr, "480"), CommonMethods.FindValue(strArr, "84"),
                strDefault, strProfileId, iUserCode) == 0)
                return ((int)Constants.TradingErrorCodes.FAILURE).ToString();
            SqlHelper.ExecuteNonQuery(strOCProfileConString, "DELETE FROM tblProfileScrip WHERE nProfileId = @p0", strProfileId);
            List<string[]> lstScrips = MWProcess.GetScripRecords(strRequest);
            for (int iIndex = 0; iIndex < lstScrips.Count; iIndex++)
                SqlHelper.ExecuteNonQuery(strOCProfileConString, "INSERT INTO tblProfileScrip VALUES(@p0, @p1, @p2, @p3)", strProfileId, iIndex + 1,
                    CommonMethods.ConvertToMappedSegmentId(lstScrips[iIndex][0]), lstScrips[iIndex][1]);
            return ((int)Constants.TradingErrorCodes.SUCCESS).ToString();
        }
        /// <summary>
        /// Puts an order message on the OC queue.
        /// </summary>
        public static void SubmitOrderForCancellation(string strMessage, string strQueuePath)
        {
            new MessageQueue(strQueuePath).Send(strMessage);
        }
        /// <summary>
        /// Puts an SOR depth log message on the OC queue.
        /// </summary>
        public static void SubmitSORLogDepth(string strMessage, string strQueuePath)
        {
            new MessageQueue(strQueuePath).Send(strMessage);
        }
    }
}
