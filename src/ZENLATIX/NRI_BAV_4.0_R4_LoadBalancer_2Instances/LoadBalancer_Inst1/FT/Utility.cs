using System.Text.RegularExpressions;
using System.Web;
using SecondLevelAuth;
using FT.TradingBL;

namespace FT
{
    /// <summary>
    /// Device check and the second-level authentication calls to the authentication service.
    /// Results are TradingErrorCodes SUCCESS or FAILURE as text.
    /// </summary>
    public static class Utility
    {
        private const int DEFAULT_CIPHER_VALIDITY = 5;

        /// <summary>
        /// True when the browser's User-Agent is a tablet's.
        /// </summary>
        public static bool IsTabletDevice()
        {
            return Regex.IsMatch(HttpContext.Current.Request.UserAgent ?? string.Empty, "iPad|Tablet|Android(?!.*Mobile)", RegexOptions.IgnoreCase);
        }
        /// <summary>
        /// Checks an OTP or cipher code with the authentication service.
        /// </summary>
        public static string Authenticate(string strUserId, string strGroupId, string strOtp, bool blnIsSSOLogin, bool blnSSOEnabled, string strSSOAppId, string strSSOInstanceId)
        {
            return ToResult(new Service().ValidateCode(strUserId, strGroupId, strOtp));
        }
        /// <summary>
        /// Has the service issue a new cipher code for the screen and answers it.
        /// </summary>
        public static string ReGenerateCipherCode(string strUserId, string strGroupId, string strScreenId)
        {
            return new Service().GenerateCode(strUserId, strGroupId, DEFAULT_CIPHER_VALIDITY);
        }
        /// <summary>
        /// Has the service issue a cipher code valid for iValidityMinutes and answers it.
        /// </summary>
        public static string GenerateValidCipher(string strUserId, string strGroupId, int iValidityMinutes)
        {
            return new Service().GenerateCode(strUserId, strGroupId, iValidityMinutes);
        }
        /// <summary>
        /// True when the user needs no second-level authentication (setting off and no RMS check asked)
        /// or the service says the user has passed it.
        /// </summary>
        public static bool CheckSeconLevelAuthStatus(string strUserId, string strGroupId, bool blnRmsCheck)
        {
            if (ConfigManager.CONST_SECONDLEVEL_AUTH_STATUS != "ON" && !blnRmsCheck)
                return true;
            return new Service().CheckTokenAndAuthStatus(strUserId, strGroupId, 1).Split('|')[1] == "1";
        }
        /// <summary>
        /// Synchronises the OTP token: SUCCESS when the service issued both codes, one after the other.
        /// </summary>
        public static string Synchronize(string strUserId, string strGroupId, string strOtp, string strCurrentCode)
        {
            return ToResult(new Service().Synchronize(strUserId, strGroupId, strOtp, strCurrentCode));
        }
        private static string ToResult(bool blnSuccess)
        {
            return ((int)(blnSuccess ? Constants.TradingErrorCodes.SUCCESS : Constants.TradingErrorCodes.FAILURE)).ToString();
        }
    }
}
