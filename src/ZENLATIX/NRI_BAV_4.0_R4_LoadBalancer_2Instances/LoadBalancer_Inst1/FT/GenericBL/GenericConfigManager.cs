using System.Configuration;
using System.Web.Hosting;

namespace FT.GenericBL
{
    /// <summary>
    /// Settings shared by every module (web.config appSettings).
    /// </summary>
    public static class GenericConfigManager
    {
        /// <summary>
        /// True when exceptions are logged with their stack trace (ExceptionStackTraceStatus ON).
        /// </summary>
        public static bool EXCEPTION_STACKTRACE_STATUS
        {
            get { return ConfigurationManager.AppSettings["ExceptionStackTraceStatus"] == "ON"; }
        }
        /// <summary>
        /// Full path of the error log file (ErrorLogFile, a virtual path).
        /// </summary>
        public static string ERROR_LOG_FILE
        {
            get { return HostingEnvironment.MapPath(ConfigurationManager.AppSettings["ErrorLogFile"]); }
        }
    }
}
