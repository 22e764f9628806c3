using System.Collections;
using System.Data;
using FT.TradingBL;

/// <summary>
/// A profile's market watch: the template's columns, one row a scrip.
/// </summary>
public class UserControls_MarketWatchUC : UserControls_GridUC
{
    private readonly Hashtable htColumnWidths = new Hashtable();
    private User objUser;
    private string strOCXFlag = string.Empty;
    private int iSortColumnId;

    public string strActionFlag;
    public string[] strIdArr;
    public string[] strNamesArr;
    public string strTemplateName;

    public void SetUserObject(User objLoggedinUser)
    {
        objUser = objLoggedinUser;
    }
    /// <summary>
    /// ON when the market watch offers charts.
    /// </summary>
    public void SetOCXFlag(string strFlag)
    {
        strOCXFlag = strFlag;
    }
    /// <summary>
    /// Column widths in pixels, "column id=width|…".
    /// </summary>
    public void MarketWatchColumnsWidth(string strWidths)
    {
        foreach (string strWidth in strWidths.Split('|'))
            htColumnWidths[strWidth.Split('=')[0]] = strWidth.Split('=')[1];
    }
    public void SetInitialSortCol(int iColumnId)
    {
        iSortColumnId = iColumnId;
    }
    /// <summary>
    /// Shows the rows, sorted on the initial sort column when blnSort is set.
    /// </summary>
    public void BindDataGrid(DataTable dtMktWatch, bool blnSort)
    {
        if (blnSort)
            dtMktWatch.DefaultView.Sort = "[" + iSortColumnId + "]";
        dtGrid = blnSort ? dtMktWatch.DefaultView.ToTable() : dtMktWatch;
        strColumns = strIdArr;
        strHeadings = strNamesArr;
        strTableAttributes = " template=\"" + System.Web.HttpUtility.HtmlAttributeEncode(strTemplateName) + "\" sortcol=\"" + iSortColumnId
            + "\" actionflag=\"" + strActionFlag + "\" chart=\"" + strOCXFlag + "\" user=\"" + System.Web.HttpUtility.HtmlAttributeEncode(objUser.UserId) + "\"";
    }
    protected override string HeadingAttributes(int iColumn)
    {
        return htColumnWidths.ContainsKey(strIdArr[iColumn]) ? " style=\"width:" + htColumnWidths[strIdArr[iColumn]] + "px\"" : string.Empty;
    }
}
