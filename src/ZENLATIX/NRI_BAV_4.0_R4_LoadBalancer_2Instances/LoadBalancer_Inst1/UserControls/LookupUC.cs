using System.Web.UI;
using FT;
using FT.GenericBL;
using FT.TradingBL;

/// <summary>
/// The scrips of a market segment in the requested market watch columns, inside a &lt;lookup&gt; element.
/// </summary>
public class UserControls_LookupUC : UserControls_GridUC
{
    /// <summary>
    /// Makes a click on a scrip pick it.
    /// </summary>
    public void RegisterEvents()
    {
        strRowEvent = "SelectScrip(this)";
    }
    /// <summary>
    /// Reads the scrips of the browser's segment strMktSegId in the columns strFieldIds (field ids, ',' between them).
    /// </summary>
    public void SubmitData(string strMktSegId, string strFieldIds)
    {
        strColumns = strFieldIds.Split(',');
        dtGrid = SqlHelper.ExecuteDataSet(SessionManager.GetLoggedinUser.UserInfo.OFConString, "SELECT * FROM vwMarketWatch WHERE \"1\" = @p0 ORDER BY \"31\"",
            CommonMethods.ConvertToMappedSegmentId(strMktSegId)).Tables[0];
    }
    protected override void Render(HtmlTextWriter writer)
    {
        writer.Write("<lookup>");
        base.Render(writer);
        writer.Write("</lookup>");
    }
}
