using System;
using System.Data;
using FT.GenericBL;

namespace FT.TradingBL
{
    /// <summary>
    /// A market watch template (tblTemplate): name, column ids and names, sort column.
    /// </summary>
    public class TemplateHnd
    {
        public string TemplateName { get; private set; }
        public int SortColumnId { get; private set; }
        public string[] ColumnIds { get; private set; }
        public string[] ColumnNames { get; private set; }

        public TemplateHnd(string strConString, string strTemplateId)
        {
            DataRow drTemplate = SqlHelper.ExecuteDataSet(strConString, "SELECT * FROM tblTemplate WHERE nTemplateId = @p0", strTemplateId).Tables[0].Rows[0];
            TemplateName = drTemplate["sTemplateName"].ToString();
            SortColumnId = Convert.ToInt32(drTemplate["nSortColumnId"]);
            ColumnIds = drTemplate["sColumnIds"].ToString().Split(',');
            ColumnNames = drTemplate["sColumnNames"].ToString().Split(',');
        }
    }
    /// <summary>
    /// A market watch profile (tblProfile) with its template and scrips (tblProfileScrip).
    /// </summary>
    public class Profile
    {
        public TemplateHnd TemplateHnd { get; private set; }
        /// <summary>
        /// The profile's scrips (nMarketSegmentId, nToken) in their order.
        /// </summary>
        public DataTable Scrips { get; private set; }

        public Profile()
        {
        }
        /// <summary>
        /// A profile on the shared template, whoever owns it.
        /// </summary>
        public Profile(string strConString, string strTemplateId, string strProfileId) : this(strConString, strTemplateId, strProfileId, 0)
        {
        }
        /// <summary>
        /// A profile of the user (any user's when iUserCode is 0).
        /// </summary>
        public Profile(string strConString, string strTemplateId, string strProfileId, int iUserCode)
        {
            TemplateHnd = new TemplateHnd(strConString, strTemplateId);
            Scrips = SqlHelper.ExecuteDataSet(strConString, "SELECT s.nMarketSegmentId, s.nToken FROM tblProfileScrip s JOIN tblProfile p "
                + "ON p.nProfileId = s.nProfileId WHERE s.nProfileId = @p0 AND (@p1 = 0 OR p.nUserCode = @p1) ORDER BY s.nSequence",
                strProfileId, iUserCode).Tables[0];
        }
        /// <summary>
        /// Renames the user's profile; SUCCESS when it was renamed.
        /// </summary>
        public int ProfileRename(int iUserCode, string strTemplateId, string strProfileName, int iProfileId, string strConString)
        {
            return SqlHelper.ExecuteNonQuery(strConString, "UPDATE tblProfile SET sProfileName = @p0 WHERE nProfileId = @p1 AND nUserCode = @p2 "
                + "AND nTemplateId = @p3", strProfileName, iProfileId, iUserCode, strTemplateId) > 0
                ? (int)Constants.TradingErrorCodes.SUCCESS : (int)Constants.TradingErrorCodes.FAILURE;
        }
    }
}
