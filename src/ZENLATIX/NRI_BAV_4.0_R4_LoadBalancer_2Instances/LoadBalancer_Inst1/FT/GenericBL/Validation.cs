using System.Text.RegularExpressions;

namespace FT.GenericBL
{
    /// <summary>
    /// Checks of user input.
    /// </summary>
    public static class Validation
    {
        /// <summary>
        /// True when the text is made of digits only.
        /// </summary>
        public static bool IsNumeric(string strText)
        {
            return Regex.IsMatch(strText, "^[0-9]+$");
        }
    }
}
