/// <summary>
/// The logged-in user's trades (tblTrade).
/// </summary>
public class UserControls_TradeBookUC : UserControls_GridUC
{
    /// <summary>
    /// Makes a click on a trade select it.
    /// </summary>
    public void RegisterEvents()
    {
        strRowEvent = "SelectTrade(this)";
    }
    /// <summary>
    /// Reads the user's trades into the grid.
    /// </summary>
    public void BindTradeBook()
    {
        BindUserRows("SELECT nTradeNo AS \"Trade No\", "
            + "nOrderNo AS \"Order No\", sSymbol AS Symbol, sBuySell AS \"Buy/Sell\", nQuantity AS Quantity, nPrice AS Price FROM tblTrade "
            + "WHERE nUserCode = @p0 ORDER BY nTradeNo");
    }
}
