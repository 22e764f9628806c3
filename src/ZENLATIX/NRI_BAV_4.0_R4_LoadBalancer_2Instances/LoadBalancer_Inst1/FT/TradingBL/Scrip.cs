using FT.GenericBL;

namespace FT.TradingBL
{
    /// <summary>
    /// Status of a scrip in the scrip master.
    /// </summary>
    public static class Scrip
    {
        /// <summary>
        /// The scrip's MSX, SPOS and PREOPEN flags (1 on, 0 off) after 1 segment and 7 token.
        /// </summary>
        public static string GetMSXSPOS_PREOPENStatus(string strSecurityCode, string strMktSegId, string strOMConString, string strOCConString)
        {
            return CommonMethods.FormatRows(SqlHelper.ExecuteDataSet(strOMConString, "SELECT nMarketSegmentId AS \"1\", nToken AS \"7\", nMSX AS MSX, "
                + "nSPOS AS SPOS, nPreOpen AS PREOPEN FROM tblScripMaster WHERE nMarketSegmentId = @p0 AND nToken = @p1", strMktSegId, strSecurityCode).Tables[0]);
        }
    }
}
