/*
 * Lists, creates, updates and deletes package subscriptions through the one SelriRixEntities
 * context held in the db field, and returns ObjectSerilization envelopes. Because each instance
 * keeps its own context, entities found by one call stay tracked for later calls on the same
 * instance. Both create and update leave IsActive false, so no method here activates a
 * subscription.
 */
using Buisness.Core.DbContext;
using DataEntites.Model.Operators;
using DataEntites.Model.PackageSub;
using System;
using System.Collections.Generic;
using System.Linq;
using Utilties.Genral;

namespace Buisness.Core.PackageSub
{
    public class PackageSubscriptionService : IPackageSubsciption
    {
        SelriRixEntities db = new SelriRixEntities();
        public object GetSubPackagesByUser(long id)
        {
            List<PackageSubModel> packageSubModels = new List<PackageSubModel>();
            // An empty result makes the loop add nothing, and the envelope still reports success
            // with an empty list.
            var subscriptions = db.SubscriptionPackages.Where(x => x.UId == id).ToList();
            if (subscriptions != null)
            {
                foreach (var item in subscriptions)
                {
                    PackageSubModel packageSubModel = new PackageSubModel();
                    packageSubModel.Id = item.Id;
                    // A missing OId becomes 0 instead of failing.
                    packageSubModel.OId = item.OId.GetValueOrDefault();
                    // User and OperatorPackage are dereferenced directly, so each subscription row
                    // needs both related records.
                    packageSubModel.UserName = item.User.FullName;
                    packageSubModel.PackageName = item.OperatorPackage.Name;
                    packageSubModels.Add(packageSubModel);
                }
            }
            return ObjectSerilization.GetSerilizedObject("User Packages", true, packageSubModels);
        }

        public object NewSubscription(PackageSubModel packageSubModel)
        {
            SubscriptionPackage model = new SubscriptionPackage();
            try
            {
                model.CreatedDate = DateTime.Now;
                // New subscriptions start inactive, and both timestamps take the same local time.
                model.IsActive = false;
                model.OId = packageSubModel.OId;
                model.UId = packageSubModel.UId;
                model.ModifyDate = DateTime.Now;
                db.SubscriptionPackages.Add(model);
                db.SaveChanges();

                return ObjectSerilization.GetSerilizedWithoutObject("New Subscription has been Created", true);
            }
            catch (Exception ex)
            {
                // Any exception from building or saving the row returns its message with success
                // false instead of propagating.
                return ObjectSerilization.GetSerilizedWithoutObject(ex.Message, false);
            }
        }

        public object RemovePacakgeSubscription(long id)
        {
            var exist = db.SubscriptionPackages.Find(id);
            if (exist != null)
            {
                db.SubscriptionPackages.Remove(exist);
                db.SaveChanges();
                return ObjectSerilization.GetSerilizedWithoutObject("Package has been remvoed", true);
            }
            return ObjectSerilization.GetSerilizedWithoutObject("Package not Found", false);
        }

        public object UpdatePackageSubscription(PackageSubModel packageSubModel)
        {
            // Only Id picks the row. OId and UId are overwritten from the model, IsActive is reset
            // to false and CreatedDate is left as it was.
            var exist = db.SubscriptionPackages.Find(packageSubModel.Id);
            if (exist != null)
            {
                exist.IsActive = false;
                exist.OId = packageSubModel.OId;
                exist.UId = packageSubModel.UId;
                exist.ModifyDate = DateTime.Now;
                db.SaveChanges();
                return ObjectSerilization.GetSerilizedWithoutObject("Package has been updated", true);
            }
            return ObjectSerilization.GetSerilizedWithoutObject("Package not Found", false);
        }
    }
}
