using System;
using System.Collections.ObjectModel;
using System.Configuration;
using System.Data;
using System.Messaging;
using System.Security.Cryptography;
using System.Web;
using FT.GenericBL;

namespace FT.TradingBL
{
    /// <summary>
    /// Connection strings of the back-end databases and the OC queue path (web.config).
    /// </summary>
    public class UserInfo
    {
        /// <summary>
        /// Every property is read from config on each access. A missing connection string name
        /// gives a null entry, so reading .ConnectionString throws NullReferenceException.
        /// </summary>
        public string OMConString { get { return ConfigurationManager.ConnectionStrings["OM"].ConnectionString; } }
        public string OFConString { get { return ConfigurationManager.ConnectionStrings["OF"].ConnectionString; } }
        public string OCTransactionDBConString { get { return ConfigurationManager.ConnectionStrings["OCTransaction"].ConnectionString; } }
        public string OCProfileDBConString { get { return ConfigurationManager.ConnectionStrings["OCProfile"].ConnectionString; } }
        public string OCMsmqpath { get { return ConfigurationManager.AppSettings["OCMsmqpath"]; } }
    }
    /// <summary>
    /// A trading user, loaded from tblUser by user id and group.
    /// </summary>
    public class User
    {
        /// <summary>
        /// Stored hashes were made with this count; changing it makes every stored password fail.
        /// </summary>
        private const int PASSWORD_ITERATIONS = 100000;
        /// <summary>
        /// Stays empty for an unknown user. AuthenticateUserPassword returns before splitting it.
        /// </summary>
        private readonly string strPasswordHash = string.Empty;

        public UserInfo UserInfo { get; } = new UserInfo();
        public string UserId { get; private set; }
        public string GroupId { get; private set; }
        public int UserCode { get; private set; }
        public int CipherValidity { get; private set; }
        public string OCToken { get; set; }
        public DataTable ProfileList { get; set; }
        /// <summary>
        /// Only the exact text "true" enables SSO; "True" does not.
        /// </summary>
        public bool SSOEnabled { get { return ConfigurationManager.AppSettings["SSOEnabled"] == "true"; } }
        public string SSOAPPId { get { return ConfigurationManager.AppSettings["SSOAPPId"]; } }
        public string SSOInstanceId { get { return ConfigurationManager.AppSettings["SSOInstanceId"]; } }

        /// <summary>
        /// Loads the user; an unknown user has UserCode 0 and no password matches it.
        /// </summary>
        public User(string strUserId, string strGroupId)
        {
            UserId = strUserId;
            GroupId = strGroupId;
            // Id and group match case-insensitively. With several rows, the first is used.
            DataTable dtUser = SqlHelper.ExecuteDataSet(UserInfo.OCProfileDBConString,
                "SELECT nUserCode, sUserId, sPassword, nCipherValidity FROM tblUser WHERE upper(sUserId) = upper(@p0) AND upper(sGroupId) = upper(@p1)",
                strUserId, strGroupId).Tables[0];
            if (dtUser.Rows.Count > 0)
            {
                UserCode = Convert.ToInt32(dtUser.Rows[0]["nUserCode"]);
                // UserId takes the stored casing, not the casing that was typed.
                UserId = dtUser.Rows[0]["sUserId"].ToString();
                strPasswordHash = dtUser.Rows[0]["sPassword"].ToString();
                CipherValidity = Convert.ToInt32(dtUser.Rows[0]["nCipherValidity"]);
            }
        }
        /// <summary>
        /// True when the password's PBKDF2 (HMAC-SHA256, PASSWORD_ITERATIONS rounds) under the user's salt is the one
        /// stored for the user, kept as "<salt>$<hash>" in Base64.
        /// </summary>
        public bool AuthenticateUserPassword(string strPassword)
        {
            // Must come before the split: the empty hash of an unknown user has no [1] part.
            if (UserCode <= 0)
                return false;
            // A stored value without '$' throws IndexOutOfRangeException, and a bad Base64 salt
            // throws FormatException.
            string[] strArrStored = strPasswordHash.Split('$');
            byte[] byHash;
            // A null password is hashed as empty text. 32 bytes is the SHA-256 output length.
            using (Rfc2898DeriveBytes objPbkdf2 = new Rfc2898DeriveBytes(strPassword ?? string.Empty, Convert.FromBase64String(strArrStored[0]), PASSWORD_ITERATIONS, HashAlgorithmName.SHA256))
                byHash = objPbkdf2.GetBytes(32);
            return Convert.ToBase64String(byHash) == strArrStored[1];
        }
        /// <summary>
        /// The user's profiles (ProfileName, ProfileId, TemplateId, DefaultFlag) in their saved sequence.
        /// </summary>
        public DataTable GetProfileList()
        {
            // The profile id breaks ties between equal sequence numbers, so the order is stable.
            return SqlHelper.ExecuteDataSet(UserInfo.OCProfileDBConString, "SELECT sProfileName AS ProfileName, nProfileId AS ProfileId, "
                + "nTemplateId AS TemplateId, nDefault AS DefaultFlag FROM tblProfile WHERE nUserCode = @p0 ORDER BY nSequence, nProfileId", UserCode).Tables[0];
        }
        /// <summary>
        /// Stores the order of the user's profiles, given as "name#id" in the order wanted. Answers "0".
        /// </summary>
        public static string SaveProfileSequence(Collection<string> strList, string strConString, int iUserCode)
        {
            // Sequence numbers start at 1 in list order. The id is whatever follows the last '#':
            // "a#b#12" gives "12", and an item with no '#' is used whole.
            for (int iIndex = 0; iIndex < strList.Count; iIndex++)
                SqlHelper.ExecuteNonQuery(strConString, "UPDATE tblProfile SET nSequence = @p0 WHERE nUserCode = @p1 AND nProfileId = @p2",
                    iIndex + 1, iUserCode, strList[iIndex].Substring(strList[iIndex].LastIndexOf('#') + 1));
            return ((int)Constants.TradingErrorCodes.SUCCESS).ToString();
        }
        /// <summary>
        /// Puts a logout message with the user's OCToken on the OC queue and ends the session.
        /// </summary>
        public int SendLogoutRequest()
        {
            return SendLogout("504");
        }
        /// <summary>
        /// Puts a forced logout message with the user's OCToken on the OC queue and ends the session.
        /// </summary>
        public int SendForceLogoutRequest()
        {
            return SendLogout("604");
        }
        private int SendLogout(string strMessageCode)
        {
            try
            {
                // The message is sent before the session ends, so a failed send leaves the session
                // alive and returns FAILURE.
                new MessageQueue(UserInfo.OCMsmqpath).Send("64=" + strMessageCode + "|OCTOKEN=" + OCToken);
                // Outside a request HttpContext.Current is null. The exception is then logged and
                // FAILURE returned, even though the message was already queued.
                HttpContext.Current.Session.Abandon();
                return (int)Constants.TradingErrorCodes.SUCCESS;
            }
            catch (Exception ex)
            {
                ErrorLog.WriteLog("User", "SendLogout", GenericConfigManager.EXCEPTION_STACKTRACE_STATUS, ex);
                return (int)Constants.TradingErrorCodes.FAILURE;
            }
        }
    }
}
