using System;
using System.Data;
using FT.GenericBL;

namespace FT.TradingBL
{
    /// <summary>
    /// Order entry parameters.
    /// </summary>
    public class OrderEntry
    {
        /// <summary>
        /// Margin plus parameters of a scrip from its last price and its segment's settings (tblMarginPlus, product strProductType):
        /// 8 last price, MarginPercent, Margin (per unit), TriggerPrice (below the price for a buy "B", above it for a sell).
        /// Empty when the scrip has no price or the segment no settings.
        /// </summary>
        public string FetchMarginPlusParams(string strSecCode, string strMktSegId, string strInstrumentName, string strUnderlyingScripCode, string strBuySell,
            string strOptionType, string strExpDate, string strStrikePrice, string strOMConString, string strOFConString, string strUnderlyingMktSegId,
            string strProductType, bool blnIsNewOrder, string strOrderNo, bool blnIsModify)
        {
            string strFeedSegId = CommonMethods.ConvertToMappedSegmentId(strMktSegId);
            DataTable dtQuote = SqlHelper.ExecuteDataSet(strOFConString, "SELECT nLTP FROM tblQuote WHERE nMarketSegmentId = @p0 AND nToken = @p1",
                strFeedSegId, strSecCode).Tables[0];
            DataTable dtSettings = SqlHelper.ExecuteDataSet(strOMConString, "SELECT nMarginPercent, nTriggerPercent FROM tblMarginPlus "
                + "WHERE nMarketSegmentId = @p0 AND sProductType = @p1", strFeedSegId, strProductType).Tables[0];
            if (dtQuote.Rows.Count == 0 || dtSettings.Rows.Count == 0)
                return string.Empty;
            decimal dLTP = Convert.ToDecimal(dtQuote.Rows[0]["nLTP"]);
            decimal dMarginPercent = Convert.ToDecimal(dtSettings.Rows[0]["nMarginPercent"]);
            decimal dTriggerPercent = Convert.ToDecimal(dtSettings.Rows[0]["nTriggerPercent"]);
            decimal dTrigger = dLTP * (strBuySell.Trim().ToUpper() == "B" ? 100 - dTriggerPercent : 100 + dTriggerPercent) / 100;
            return "8=" + dLTP + "|MarginPercent=" + dMarginPercent + "|Margin=" + Math.Round(dLTP * dMarginPercent / 100, 2)
                + "|TriggerPrice=" + Math.Round(dTrigger, 2);
        }
    }
}
