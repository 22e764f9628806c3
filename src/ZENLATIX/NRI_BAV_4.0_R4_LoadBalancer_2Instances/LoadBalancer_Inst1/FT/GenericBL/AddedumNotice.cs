/*
 * Records a user's answer to an addendum notice: the caller sets the properties, then
 * SaveNoticeStatusDetails inserts them as one tblNoticeStatus row and reports the outcome in a
 * GenericResponse.
 */
using System;
using System.Configuration;

namespace FT.GenericBL
{
    /// <summary>
    /// A user's answer to an addendum notice, stored in tblNoticeStatus (OCTransaction database).
    /// </summary>
    public class AddedumNotice
    {
        public string UserId { get; set; }
        public string GroupID { get; set; }
        public int NoticeID { get; set; }
        public int AcceptOrRejectStatus { get; set; }
        public string ClientIPAddress { get; set; }
        public FT.Constant.Constants.AddendumNoticeProducts FromProduct { get; set; }

        /// <summary>
        /// Stores the status row; ResponseStatus says whether it was stored.
        /// </summary>
        public GenericResponse SaveNoticeStatusDetails()
        {
            GenericResponse objResponse = new GenericResponse();
            try
            {
                // The insert names no columns, so the values must follow the table's column order;
                // @p0 to @p5 bind by position, and FromProduct goes in as its number
                // (COMBINED_DEPTH gives 1).
                SqlHelper.ExecuteNonQuery(ConfigurationManager.ConnectionStrings["OCTransaction"].ConnectionString,
                    "INSERT INTO tblNoticeStatus VALUES(@p0, @p1, @p2, @p3, @p4, @p5, datetime('now','localtime'))",
                    UserId, GroupID, NoticeID, AcceptOrRejectStatus, ClientIPAddress, (int)FromProduct);
                // Set only when the insert did not throw; otherwise ResponseStatus keeps its
                // default, false.
                objResponse.ResponseStatus = true;
            }
            catch (Exception ex)
            {
                ErrorLog.WriteLog("AddedumNotice", "SaveNoticeStatusDetails", GenericConfigManager.EXCEPTION_STACKTRACE_STATUS, ex);
                // The caller gets the exception's message in Messages.
                objResponse.Messages.Add(ex.Message);
            }
            return objResponse;
        }
    }
}
