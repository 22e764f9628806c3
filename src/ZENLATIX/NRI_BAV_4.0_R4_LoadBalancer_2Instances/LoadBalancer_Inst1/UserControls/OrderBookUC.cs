/// <summary>
/// The logged-in user's orders (tblOrder).
/// </summary>
public class UserControls_OrderBookUC : UserControls_GridUC
{
    /// <summary>
    /// Makes a click on an order select it.
    /// </summary>
    public void RegisterRowEvent()
    {
        strRowEvent = "SelectOrder(this)";
    }
    /// <summary>
    /// Reads the user's orders into the grid.
    /// </summary>
    public void BindOrderBook()
    {
        BindUserRows("SELECT nOrderNo AS \"Order No\", "
            + "sSymbol AS Symbol, sBuySell AS \"Buy/Sell\", nQuantity AS Quantity, nPrice AS Price, sStatus AS Status FROM tblOrder "
            + "WHERE nUserCode = @p0 ORDER BY nOrderNo");
    }
}
