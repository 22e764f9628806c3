/*
 * Writes an HTML page showing the buy and sell depth of each scrip named in the SD query string,
 * with one table per segment and token pair, under an HTML-encoded heading; a request without a
 * logged-in user gets only "SessionExpired".
 */
using System;
using System.Data;
using System.Web;
using FT;
using FT.TradingBL;

/// <summary>
/// Shows the best five of each scrip in SD ("1=&lt;segment&gt;|7=&lt;token&gt;|…") under ScripDescription.
/// </summary>
public class Trading_CombinedDepth : BasePage
{
    protected void Page_Load(object sender, EventArgs e)
    {
        User objUser = SessionManager.GetLoggedinUser;
        if (objUser == null)
        {
            Response.Write("SessionExpired");
            return;
        }
        string[] strArr = (Request.QueryString["SD"] ?? string.Empty).Split('|');
        Response.Write("<html><body><h3>" + HttpUtility.HtmlEncode(Request.QueryString["ScripDescription"]) + "</h3>");
        // SD items are read in pairs, segment then token, so a trailing unpaired item is skipped;
        // for example "1=1|7=22|1=2" renders one table.
        for (int iIndex = 0; iIndex + 1 < strArr.Length; iIndex += 2)
        {
            // The segment is mapped through ConvertToMappedSegmentId before the depth query; the
            // token is passed as read.
            DataTable dtDepth = CommonMethods.GetBestFiveData(CommonMethods.ConvertToMappedSegmentId(CommonMethods.FindValue(new[] { strArr[iIndex] }, "1")),
                CommonMethods.FindValue(new[] { strArr[iIndex + 1] }, "7"), objUser.UserInfo.OFConString).Tables[0];
            Response.Write("<table><tr><th>Buy Qty</th><th>Buy Price</th><th>Sell Price</th><th>Sell Qty</th></tr>");
            foreach (DataRow drLevel in dtDepth.Rows)
                Response.Write("<tr><td>" + drLevel["2"] + "</td><td>" + drLevel["3"] + "</td><td>" + drLevel["5"] + "</td><td>" + drLevel["6"] + "</td></tr>");
            Response.Write("</table>");
        }
        Response.Write("</body></html>");
    }
}
