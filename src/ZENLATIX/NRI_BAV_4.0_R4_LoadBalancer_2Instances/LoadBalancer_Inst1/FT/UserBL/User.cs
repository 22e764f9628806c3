using System;
using System.Configuration;
using System.Data;
using FT.GenericBL;

namespace FT.UserBL
{
    /// <summary>
    /// Checks for the new user registration screens (users table in the OCProfile database).
    /// </summary>
    public static class User
    {
        /// <summary>
        /// Messages[0] is "taken" when a user has the (compressed) mobile number, else "free".
        /// </summary>
        public static GenericResponse CheckNewUserMobileNoAvailability(byte[] byMobileNo)
        {
            // The decompressed text is compared to sMobileNo exactly.
            return CheckAvailability("sMobileNo = @p0", GenericMethods.Decompress(byMobileNo));
        }
        /// <summary>
        /// Messages[0] is "taken" when a user has the id, else "free".
        /// </summary>
        public static GenericResponse CheckNewUserRegsIdAvailability(string strUserId)
        {
            return CheckAvailability("upper(sUserId) = upper(@p0)", strUserId);
        }
        /// <summary>
        /// strCondition is pasted into the SQL, so only the fixed conditions of this class belong
        /// there. The value always goes as a parameter.
        /// </summary>
        private static GenericResponse CheckAvailability(string strCondition, string strValue)
        {
            GenericResponse objResponse = new GenericResponse();
            DataSet objDataSet = SqlHelper.ExecuteDataSet(ConfigurationManager.ConnectionStrings["OCProfile"].ConnectionString,
                "SELECT COUNT(*) FROM tblUser WHERE " + strCondition, strValue);
            // Status is true for both answers; the outcome is in Messages[0].
            objResponse.ResponseStatus = true;
            objResponse.Messages.Add(Convert.ToInt32(objDataSet.Tables[0].Rows[0][0]) > 0 ? "taken" : "free");
            return objResponse;
        }
    }
}
