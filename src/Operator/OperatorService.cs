/*
 * Fetches an operator's trips and package details through stored procedures and wraps each result
 * in an ObjectSerilization envelope that carries a message and a success flag. Each method binds
 * its arguments as typed SqlParameter objects whose names match the placeholders in the exec text.
 * It runs the query through SpRepository and picks the found or not-found envelope by whether any
 * rows came back. Neither method reads the db field.
 */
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
            SqlParameter operatorIdParam = new SqlParameter("OperatorId", SqlDbType.BigInt)
            {
                Value = operatorId
            };
            SqlParameter statusIdParam = new SqlParameter("StatusId", SqlDbType.Int)
            {
                Value = statusId
            };
                var trips = SpRepository<OperatorTripStatus>.GetListWithStoreProcedure("exec Get_Operators_Trips_BY_Operator_Id @OperatorId,@StatusId", operatorIdParam, statusIdParam);
            // Zero rows selects the not-found envelope with success false. Otherwise the whole row
            // list is returned.
            if (trips.Count > 0)
            {
                return ObjectSerilization.GetSerilizedObject("Trip Founds", true, trips);
            }
            else
            {
                return ObjectSerilization.GetSerilizedWithoutObject("Trip Not Founds", false);
            }
           
        }

        public object GetOperatorPackageInfo(long operatorId)
        {
            SqlParameter operatorIdParam = new SqlParameter("OperatorId", SqlDbType.BigInt)
            {
                Value = operatorId
            };
            var packageRules = SpRepository<OperatorPackages>.GetListWithStoreProcedure("exec Get_Operator_Packages_Info_By_UId @OperatorId", operatorIdParam);
            if (packageRules.Count>0)
            {
                // Name and trip limit come from the first row only, so they are taken to be the
                // same on every row.
                OperatorPackagesInfo operatorPackagesInfo = new OperatorPackagesInfo();
                operatorPackagesInfo.PackgeName = packageRules[0].PackageName;
                operatorPackagesInfo.LimitedTrip = packageRules[0].TripLimits;
                // Details start with the first row's TripLimitation, then add one entry for each
                // row's RulsContent, so three rule rows give four detail entries.
                operatorPackagesInfo.PackageDetaisl.Add(new { PackageName = packageRules[0].TripLimitation });
                foreach(var item in packageRules)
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
