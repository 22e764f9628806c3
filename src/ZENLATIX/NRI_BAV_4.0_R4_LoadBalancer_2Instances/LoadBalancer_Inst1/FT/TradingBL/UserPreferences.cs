using System;
using FT.GenericBL;

namespace FT.TradingBL
{
    /// <summary>
    /// A user's settings in tblUser.
    /// </summary>
    public class UserPreferences
    {
        /// <summary>
        /// True when the user has the banned scrip check on.
        /// </summary>
        public bool GetBannedScripUserConfig(User objUser)
        {
            return Convert.ToInt32(SqlHelper.ExecuteDataSet(objUser.UserInfo.OCProfileDBConString, "SELECT nBannedScripCheck FROM tblUser WHERE nUserCode = @p0",
                objUser.UserCode).Tables[0].Rows[0][0]) == 1;
        }
    }
}
