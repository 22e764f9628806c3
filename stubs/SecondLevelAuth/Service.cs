// STAND-IN for the second-level authentication web service (the OTP token and cipher server), a sign-in
// service that is not rebuilt here. It issues random six-digit codes, keeps them in memory per user and
// group, and checks what it is sent against them: it never accepts a code that it did not issue.
using System;
using System.Collections;
using System.Security.Cryptography;

namespace SecondLevelAuth
{
    /// <summary>
    /// Issues and checks second-level authentication codes (stand-in, see the top of this file).
    /// </summary>
    public class Service
    {
        private static readonly Hashtable htCodes = new Hashtable();
        private static readonly Hashtable htExpiry = new Hashtable();
        private static readonly Hashtable htAuthenticated = new Hashtable();

        /// <summary>
        /// Issues a new code to the user, valid for iValidityMinutes.
        /// </summary>
        public string GenerateCode(string strUserId, string strGroupId, int iValidityMinutes)
        {
            byte[] byRandom = new byte[4];
            using (RandomNumberGenerator objRandom = RandomNumberGenerator.Create())
                objRandom.GetBytes(byRandom);
            string strCode = (BitConverter.ToUInt32(byRandom, 0) % 1000000).ToString("D6");
            lock (htCodes)
            {
                if (htCodes[Key(strUserId, strGroupId)] == null)
                    htCodes[Key(strUserId, strGroupId)] = new ArrayList();
                ((ArrayList)htCodes[Key(strUserId, strGroupId)]).Add(strCode);
                htExpiry[Key(strUserId, strGroupId) + "|" + strCode] = DateTime.Now.AddMinutes(iValidityMinutes);
            }
            return strCode;
        }
        /// <summary>
        /// True when the code was issued to the user and has not expired; the user is then authenticated.
        /// </summary>
        public bool ValidateCode(string strUserId, string strGroupId, string strCode)
        {
            lock (htCodes)
            {
                object objExpiry = htExpiry[Key(strUserId, strGroupId) + "|" + strCode];
                if (objExpiry == null || (DateTime)objExpiry < DateTime.Now)
                    return false;
                htAuthenticated[Key(strUserId, strGroupId)] = true;
                return true;
            }
        }
        /// <summary>
        /// True when both codes were issued to the user, strCurrentCode right after strCode.
        /// </summary>
        public bool Synchronize(string strUserId, string strGroupId, string strCode, string strCurrentCode)
        {
            lock (htCodes)
            {
                ArrayList alCodes = htCodes[Key(strUserId, strGroupId)] as ArrayList;
                int iIndex = alCodes == null ? -1 : alCodes.IndexOf(strCode);
                return iIndex != -1 && iIndex + 1 < alCodes.Count && (string)alCodes[iIndex + 1] == strCurrentCode;
            }
        }
        /// <summary>
        /// Answers "user|1" when the user has passed second-level authentication, else "user|0".
        /// </summary>
        public string CheckTokenAndAuthStatus(string strUserId, string strGroupId, int iTokenType)
        {
            lock (htCodes)
                return strUserId + "|" + (htAuthenticated.ContainsKey(Key(strUserId, strGroupId)) ? "1" : "0");
        }
        private static string Key(string strUserId, string strGroupId)
        {
            return strUserId.ToUpper() + "|" + strGroupId.ToUpper();
        }
    }
}
