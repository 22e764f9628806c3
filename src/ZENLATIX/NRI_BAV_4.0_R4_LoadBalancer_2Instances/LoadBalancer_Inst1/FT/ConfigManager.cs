using System;
using System.Configuration;

namespace FT
{
    /// <summary>
    /// Settings of the trading front end (web.config appSettings).
    /// </summary>
    public static class ConfigManager
    {
        /// <summary>
        /// ON when the market watch shows charts.
        /// </summary>
        public static string CHART_ACTIVE_STATUS
        {
            get { return ConfigurationManager.AppSettings["ChartActiveStatus"]; }
        }
        /// <summary>
        /// ON when second-level authentication is asked for.
        /// </summary>
        public static string CONST_SECONDLEVEL_AUTH_STATUS
        {
            get { return ConfigurationManager.AppSettings["SecondLevelAuthStatus"]; }
        }
        /// <summary>
        /// Minutes a session may stay idle before it expires.
        /// </summary>
        public static int SESSION_IDLE_TIMEOUT
        {
            get { return Convert.ToInt32(ConfigurationManager.AppSettings["SessionIdleTimeoutMinutes"]); }
        }
    }
}
