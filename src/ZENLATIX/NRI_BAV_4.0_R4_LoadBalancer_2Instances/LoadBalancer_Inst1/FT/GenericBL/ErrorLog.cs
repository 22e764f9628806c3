using System;
using System.IO;

namespace FT.GenericBL
{
    /// <summary>
    /// Appends errors to the error log file that the ErrorLogFile setting names,
    /// one line each: time | class | function | message.
    /// </summary>
    public static class ErrorLog
    {
        private static readonly object objLock = new object();

        /// <summary>
        /// Writes a message that a class and function report.
        /// </summary>
        public static void WriteLog(string strClass, string strFunction, string strMessage)
        {
            try
            {
                lock (objLock)
                    File.AppendAllText(GenericConfigManager.ERROR_LOG_FILE, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " | "
                        + strClass + " | " + strFunction + " | " + strMessage + Environment.NewLine);
            }
            catch (Exception)
            {
                // the log itself can not be written: nothing more to do
            }
        }
        /// <summary>
        /// Writes an exception, with its stack trace when blnStackTrace is set.
        /// </summary>
        public static void WriteLog(string strClass, string strFunction, bool blnStackTrace, Exception ex)
        {
            WriteLog(strClass, strFunction, blnStackTrace ? ex.ToString() : ex.Message);
        }
    }
}
