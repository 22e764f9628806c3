using System;
using System.Web;
using FT.TradingBL;

namespace FT
{
    /// <summary>
    /// Keeps the logged-in user in the session and tells whether the session is still alive.
    /// </summary>
    public static class SessionManager
    {
        /// <summary>
        /// The user of this session, null when nobody is logged in.
        /// </summary>
        public static User GetLoggedinUser
        {
            get { return HttpContext.Current.Session["User"] as User; }
        }
        /// <summary>
        /// Keeps the user in the session and starts its idle clock.
        /// </summary>
        public static void SetLoggedinUser(User objUser)
        {
            HttpContext.Current.Session["User"] = objUser;
            HttpContext.Current.Session["LastActivity"] = DateTime.Now;
        }
        /// <summary>
        /// False when no user is logged in or the user has been idle longer than the timeout setting.
        /// blnUserActivity is true for a request that the user made (not a timer poll): only then is the idle clock reset.
        /// </summary>
        public static bool ValidateAJAXSession(bool blnUserActivity, User objUser)
        {
            if (objUser == null || HttpContext.Current.Session["LastActivity"] == null)
                return false;
            if (DateTime.Now.Subtract((DateTime)HttpContext.Current.Session["LastActivity"]).TotalMinutes > ConfigManager.SESSION_IDLE_TIMEOUT)
                return false;
            if (blnUserActivity)
                HttpContext.Current.Session["LastActivity"] = DateTime.Now;
            return true;
        }
    }
}
