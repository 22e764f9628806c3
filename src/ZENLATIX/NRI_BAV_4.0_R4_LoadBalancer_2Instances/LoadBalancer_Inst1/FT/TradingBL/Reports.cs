using System;
using FT.GenericBL;

namespace FT.TradingBL
{
    /// <summary>
    /// Reports on the user's orders.
    /// </summary>
    public static class Reports
    {
        /// <summary>
        /// The user's highest SOR order number (tblSOROrder); 0 when the user has none.
        /// </summary>
        public static long GetMaxSOROrderNo(int iUserCode, string strOCTransactionConString)
        {
            return Convert.ToInt64(SqlHelper.ExecuteDataSet(strOCTransactionConString, "SELECT IFNULL(MAX(nSOROrderNo), 0) FROM tblSOROrder WHERE nUserCode = @p0",
                iUserCode).Tables[0].Rows[0][0]);
        }
    }
}
