using System.Data;
using System.Text;
using FT.GenericBL;

namespace FT.TradingBL
{
    /// <summary>
    /// Intraday chart points of scrips (tblChart in the OF database).
    /// </summary>
    public class Charts
    {
        private readonly string strOFConString;

        public Charts(string strConString)
        {
            strOFConString = strConString;
        }
        /// <summary>
        /// The chart points of the scrip "1=&lt;segment&gt;|7=&lt;token&gt;" as UTF-8 text: the heading line "time,price,volume",
        /// then one "time,price,volume" line a point in time order. A scrip without points gives the heading line alone.
        /// </summary>
        public byte[] GetHTMLChartData(string strParam)
        {
            string[] strArr = strParam.Split('|');
            StringBuilder sbPoints = new StringBuilder("time,price,volume\n");
            foreach (DataRow drPoint in SqlHelper.ExecuteDataSet(strOFConString, "SELECT sTime, nPrice, nVolume FROM tblChart WHERE nMarketSegmentId = @p0 "
                + "AND nToken = @p1 ORDER BY sTime", CommonMethods.ConvertToMappedSegmentId(CommonMethods.FindValue(strArr, "1")),
                CommonMethods.FindValue(strArr, "7")).Tables[0].Rows)
                sbPoints.Append(drPoint["sTime"] + "," + drPoint["nPrice"] + "," + drPoint["nVolume"] + "\n");
            return Encoding.UTF8.GetBytes(sbPoints.ToString());
        }
    }
}
