using Buisness.Core.DbContext;
using DataEntites.GeneraicRepositroy;
using DataEntites.Model;
using DataEntites.Model.Operators;
using System.Data;
using System.Data.SqlClient;
using Utilties.Genral;

namespace Buisness.Core.Operator
{
    public class OperatorService: IOperator
    {
        
        SelriRixEntities db = new SelriRixEntities();
        public object GetOperatorTripsWithStatus(long operatorId ,int statusId)
        {
            SqlParameter val = new SqlParameter("OperatorId", SqlDbType.BigInt)
            {
                Value = operatorId
            };
            SqlParameter val1 = new SqlParameter("StatusId", SqlDbType.Int)
            {
                Value = statusId
            };
                var dt = SpRepository<OperatorTripStatus>.GetListWithStoreProcedure("exec Get_Operators_Trips_BY_Operator_Id @OperatorId,@StatusId", val, val1);
            if (dt.Count > 0)
            {
                return ObjectSerilization.GetSerilizedObject("Trip Founds", true, dt);
            }
            else
            {
                return ObjectSerilization.GetSerilizedWithoutObject("Trip Not Founds", false);
            }
           
        }

        public object GetOperatorPackageInfo(long operatorId)
        {
            SqlParameter val = new SqlParameter("OperatorId", SqlDbType.BigInt)
            {
                Value = operatorId
            };
            var dt = SpRepository<OperatorPackages>.GetListWithStoreProcedure("exec Get_Operator_Packages_Info_By_UId @OperatorId", val);
            if (dt.Count>0)
            {
                OperatorPackagesInfo operatorPackagesInfo = new OperatorPackagesInfo();
                operatorPackagesInfo.PackgeName = dt[0].PackageName;
                operatorPackagesInfo.LimitedTrip = dt[0].TripLimits;
                operatorPackagesInfo.PackageDetaisl.Add(new { PackageName = dt[0].TripLimitation });
                foreach(var item in dt)
                {
                    operatorPackagesInfo.PackageDetaisl.Add(new { PackageName = item.RulsContent });
                }
                return ObjectSerilization.GetSerilizedObject("Packages Founds", true, operatorPackagesInfo);
            }
            else
            {
                return ObjectSerilization.GetSerilizedWithoutObject("No Packages Founds", false);
            }
        }
    }
}
