using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using FT.GenericBL;

namespace FT.TradingBL
{
    /// <summary>
    /// Builds market watch data: scrip records "1=&lt;segment&gt;$7=&lt;token&gt;" between '|' are read from
    /// vwMarketWatch, whose columns are the market watch field ids.
    /// </summary>
    public class MWProcess
    {
        private TemplateHnd objTemplate;

        /// <summary>
        /// The action flag with which the browser refreshes the market watch built here.
        /// </summary>
        public string ActionFlag { get; private set; }

        /// <summary>
        /// Answers the request's scrip records with the browser's segment ids mapped to the feed's, each followed by '|'.
        /// </summary>
        public static string ProcessRequestString(string strRequest)
        {
            StringBuilder sbRecords = new StringBuilder();
            foreach (string[] strScrip in GetScripRecords(strRequest))
                sbRecords.Append("1=" + CommonMethods.ConvertToMappedSegmentId(strScrip[0]) + "$7=" + strScrip[1] + "|");
            return sbRecords.ToString();
        }
        /// <summary>
        /// The segment and token of each scrip record "1=&lt;segment&gt;$7=&lt;token&gt;" between the '|'s of the request.
        /// </summary>
        public static List<string[]> GetScripRecords(string strRequest)
        {
            List<string[]> lstScrips = new List<string[]>();
            foreach (string strRecord in strRequest.Split('|'))
                if (strRecord.IndexOf('$') != -1)
                {
                    string[] strFields = strRecord.Split('$');
                    lstScrips.Add(new[] { CommonMethods.FindValue(strFields, "1"), CommonMethods.FindValue(strFields, "7") });
                }
            return lstScrips;
        }
        /// <summary>
        /// The market watch row of each scrip record.
        /// </summary>
        public static DataSet GetMWDataSet(string strRequest, string strOFConString)
        {
            return GetScripRows(strRequest, strOFConString, "SELECT * FROM vwMarketWatch WHERE \"1\" = @p0 AND \"7\" = @p1");
        }
        /// <summary>
        /// The reference rate (1 segment, 7 token, RefRate) of each scrip record.
        /// </summary>
        public static DataSet GetReferenceRateDataSet(string strRequest, string strOMConString)
        {
            return GetScripRows(strRequest, strOMConString, "SELECT nMarketSegmentId AS \"1\", nToken AS \"7\", nReferenceRate AS RefRate "
                + "FROM tblReferenceRate WHERE nMarketSegmentId = @p0 AND nToken = @p1");
        }
        private static DataSet GetScripRows(string strRequest, string strConString, string strQuery)
        {
            DataSet objDataSet = new DataSet();
            foreach (string[] strScrip in GetScripRecords(strRequest))
                objDataSet.Merge(SqlHelper.ExecuteDataSet(strConString, strQuery, strScrip[0], strScrip[1]));
            return objDataSet;
        }
        /// <summary>
        /// An empty market watch table: 1 segment, 7 token, then the template's columns.
        /// </summary>
        public DataTable CreateMktWatchTable(TemplateHnd objTemplateHnd, bool blnIsLookup, bool blnIsRefresh)
        {
            objTemplate = objTemplateHnd;
            ActionFlag = ((int)FT.Constant.ActionFlag.TIMER_REFRESH).ToString();
            DataTable dtMktWatch = new DataTable();
            dtMktWatch.Columns.Add("1");
            dtMktWatch.Columns.Add("7");
            foreach (string strColumnId in objTemplate.ColumnIds)
                if (!dtMktWatch.Columns.Contains(strColumnId))
                    dtMktWatch.Columns.Add(strColumnId);
            return dtMktWatch;
        }
        /// <summary>
        /// The template's column ids.
        /// </summary>
        public string[] ColsArr()
        {
            return objTemplate.ColumnIds;
        }
        /// <summary>
        /// The template's column names.
        /// </summary>
        public string[] ColNameArr()
        {
            return objTemplate.ColumnNames;
        }
        /// <summary>
        /// Fills the table with the quote of each of the profile's scrips, in the profile's order.
        /// </summary>
        public int PopulateMktWatch(Profile objProfile, DataTable dtMktWatch)
        {
            try
            {
                StringBuilder sbRecords = new StringBuilder();
                foreach (DataRow drScrip in objProfile.Scrips.Rows)
                    sbRecords.Append("1=" + drScrip["nMarketSegmentId"] + "$7=" + drScrip["nToken"] + "|");
                DataSet objDataSet = GetMWDataSet(sbRecords.ToString(), SessionManager.GetLoggedinUser.UserInfo.OFConString);
                if (objDataSet.Tables.Count > 0)
                    foreach (DataRow drQuote in objDataSet.Tables[0].Rows)
                    {
                        DataRow drRow = dtMktWatch.NewRow();
                        foreach (DataColumn dcColumn in dtMktWatch.Columns)
                            if (drQuote.Table.Columns.Contains(dcColumn.ColumnName))
                                drRow[dcColumn] = Convert.ToString(drQuote[dcColumn.ColumnName]);
                        dtMktWatch.Rows.Add(drRow);
                    }
                return (int)Constants.TradingErrorCodes.SUCCESS;
            }
            catch (Exception ex)
            {
                ErrorLog.WriteLog("MWProcess", "PopulateMktWatch", GenericConfigManager.EXCEPTION_STACKTRACE_STATUS, ex);
                return (int)Constants.TradingErrorCodes.FAILURE;
            }
        }
    }
}
