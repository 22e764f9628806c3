namespace FT.TradingBL
{
    /// <summary>
    /// Codes that the trading calls answer.
    /// </summary>
    public class Constants
    {
        public enum TradingErrorCodes
        {
            SUCCESS = 0,
            FAILURE = 1
        }
    }
}
