using System.Data;
using FT.GenericBL;

namespace FT.TradingBL
{
    /// <summary>
    /// Alert conditions.
    /// </summary>
    public class SetAlerts
    {
        /// <summary>
        /// The predefined conditions (nPredefinedId) on a parameter, a value parameter and an operator.
        /// </summary>
        public DataTable GetPreDefinedIds(string strOMConString, int iParamId, int iValueParamId, int iOperatorId)
        {
            return SqlHelper.ExecuteDataSet(strOMConString, "SELECT nPredefinedId FROM tblPredefinedAlert WHERE nParameterId = @p0 AND nValueParameterId = @p1 "
                + "AND nOperatorId = @p2", iParamId, iValueParamId, iOperatorId).Tables[0];
        }
    }
}
