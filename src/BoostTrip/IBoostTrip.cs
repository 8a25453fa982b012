/*
 * Declares the boost-package and boost-promo operations. Every member returns object, so a caller
 * must serialize the result or read it by property name, as the example's Member helper does.
 */
using Buisness.Core.DbContext;
using DataEntites.Model.BoostTrip;

namespace Buisness.Core.BoostTrip
{
    public interface IBoostTrip
    {
        object GetAllBoostPackages(string callFrom = "");
        object VarifyBoostPin(long pinCode, long userId);
        object BoostPackageSubscription(BoostPackageSubModel boostPackageSubscription);
        object GetBoostPinDetails(string pinCode, long BoostPackageID);
        object BoostPakageVarificationDetails(long boostId, long UId);
        object AddNewBoostPromo(BoostPackagesPromo boostPackagesPromo);
        object UpdateStatus(bool status, long promoId, long modifierId);
        object DeletePromo(long Id, long modifierId);
        object GetAllPromo();
        object AddUpdateNewBoostPackage(BoostTripModel boost);
        object DeleteBoostPackage(long Id, long userId);
    }
}
