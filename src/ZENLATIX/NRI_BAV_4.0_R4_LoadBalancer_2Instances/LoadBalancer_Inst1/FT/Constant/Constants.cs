namespace FT.Constant
{
    /// <summary>
    /// Action flags that the market watch sends in field 230.
    /// </summary>
    public enum ActionFlag
    {
        TIMER_REFRESH = 1
    }
    /// <summary>
    /// Ids shared by the trading screens.
    /// </summary>
    public class Constants
    {
        /// <summary>
        /// The feed's market segment ids: NSE equities, NSE derivatives, BSE equities.
        /// </summary>
        public enum MarketSegmentIDs
        {
            EATI = 1,
            DATI = 2,
            BSECM = 3
        }
        /// <summary>
        /// The products from which an addendum notice is answered.
        /// </summary>
        public enum AddendumNoticeProducts
        {
            COMBINED_DEPTH = 1
        }
    }
}
