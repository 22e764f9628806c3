using System.Configuration;
using System.Data;
using System.Web;
using FT.GenericBL;

namespace FT
{
    /// <summary>
    /// Master data kept in the application cache.
    /// </summary>
    public static class CacheManager
    {
        /// <summary>
        /// The depository participant master (sDPId, sDPName, nStatus), read from the OM database once and then cached.
        /// </summary>
        public static DataTable GetDPMasterFromCache()
        {
            DataTable dtDPMaster = HttpRuntime.Cache["DPMaster"] as DataTable;
            if (dtDPMaster == null)
            {
                dtDPMaster = SqlHelper.ExecuteDataSet(ConfigurationManager.ConnectionStrings["OM"].ConnectionString,
                    "SELECT sDPId, sDPName, nStatus FROM tblDPMaster ORDER BY sDPId").Tables[0];
                HttpRuntime.Cache["DPMaster"] = dtDPMaster;
            }
            return dtDPMaster.Copy();
        }
    }
}
