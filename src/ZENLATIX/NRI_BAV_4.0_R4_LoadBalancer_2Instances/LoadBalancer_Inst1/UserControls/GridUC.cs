using System;
using System.Data;
using System.Web;
using System.Web.UI;
using FT;
using FT.GenericBL;

/// <summary>
/// Base of the grid user controls: renders dtGrid as well-formed XHTML, one row a record, with the
/// headings strHeadings over the columns strColumns (all of dtGrid's when none are set).
/// </summary>
public class UserControls_GridUC : System.Web.UI.UserControl
{
    protected DataTable dtGrid;
    protected string[] strColumns;
    protected string[] strHeadings;
    protected string strRowEvent = string.Empty;
    protected string strTableAttributes = string.Empty;
    protected string strTableTag = "table";
    protected string strRowTag = "tr";
    protected string strCellTag = "td";

    /// <summary>
    /// Reads the logged-in user's rows (@p0 is the user code) from the OCTransaction database into the grid.
    /// </summary>
    protected void BindUserRows(string strQuery)
    {
        dtGrid = SqlHelper.ExecuteDataSet(SessionManager.GetLoggedinUser.UserInfo.OCTransactionDBConString, strQuery,
            SessionManager.GetLoggedinUser.UserCode).Tables[0];
    }
    /// <summary>
    /// Attributes of the heading of column iColumn.
    /// </summary>
    protected virtual string HeadingAttributes(int iColumn)
    {
        return string.Empty;
    }
    protected override void Render(HtmlTextWriter writer)
    {
        if (strColumns == null)
        {
            strColumns = new string[dtGrid.Columns.Count];
            for (int iColumn = 0; iColumn < strColumns.Length; iColumn++)
                strColumns[iColumn] = dtGrid.Columns[iColumn].ColumnName;
        }
        writer.Write("<" + strTableTag + " id=\"" + ID + "\"" + strTableAttributes + "><" + strRowTag + ">");
        for (int iColumn = 0; iColumn < strColumns.Length; iColumn++)
            writer.Write("<" + strCellTag + " id=\"" + strColumns[iColumn] + "\"" + HeadingAttributes(iColumn) + ">"
                + HttpUtility.HtmlEncode(strHeadings == null ? strColumns[iColumn] : strHeadings[iColumn]) + "</" + strCellTag + ">");
        writer.Write("</" + strRowTag + ">");
        foreach (DataRow drRow in dtGrid.Rows)
        {
            writer.Write("<" + strRowTag + (strRowEvent.Length > 0 ? " onclick=\"" + strRowEvent + "\"" : "") + ">");
            foreach (string strColumn in strColumns)
                writer.Write("<" + strCellTag + ">" + HttpUtility.HtmlEncode(dtGrid.Columns.Contains(strColumn) ? Convert.ToString(drRow[strColumn]) : "")
                    + "</" + strCellTag + ">");
            writer.Write("</" + strRowTag + ">");
        }
        writer.Write("</" + strTableTag + ">");
    }
}
