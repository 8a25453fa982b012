/*
 * Contract for package subscriptions: create, update, remove by id, and list those belonging to a
 * user id, each returning an untyped result.
 */
using DataEntites.Model.PackageSub;

namespace Buisness.Core.PackageSub
{
    public interface IPackageSubsciption
    {
        object NewSubscription(PackageSubModel packageSubModel);
        object UpdatePackageSubscription(PackageSubModel packageSubModel);
        object RemovePacakgeSubscription(long id);
        object GetSubPackagesByUser(long id);
    }
}
