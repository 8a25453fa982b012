/*
 * Contract for operator packages, boost packages and boost promos, and for subscribing a user to a
 * package. Every member returns an untyped object.
 */
using Buisness.Core.DbContext;
using DataEntites.Model.OperatorPackages;

namespace Buisness.Core.OperatorPackages
{
    public interface IOperatorPackage
    {
        object GetAllPackages();
        object PackageSubscription(long pid, long uid);
        object UpdatePackage(OperatorPackagesModel operatorPackage);
        object GetBoostPackageByUser(long uid, int pageNo, int pageSize);
        object GetOperatorPackageById(long Id);
        /// <summary>
        /// The add, update, delete and status members for boost packages and promos each take the
        /// acting UserId along with the id or entity.
        /// </summary>
        object AddBoostPackage(BoostPackage boostPackage, long UserId);
        object UpdateBoostPackage(BoostPackage boostPackage, long UserId);
        object DeleteBoostPackage(long Id, long UserId);
        object AddBoostPromo(BoostPackagesPromo boostPackagesPromo, long UserId);
        object DeletePromoPackage(long Id, long UserId);
        object UpdateBoostPromo(BoostPackagesPromo boostPackagesPromo, long UserId);
        object UpdateBoostStatus(bool status, long Id, long UserId);
        object AddNewPackage(OperatorPackagesModel operatorPackage);
        object DeleteOperatorPackage(long Id, long UserId);
    }
}
