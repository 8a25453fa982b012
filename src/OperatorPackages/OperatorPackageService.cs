/*
 * Reads and maintains operator packages, boost packages and boost promo codes, and records a
 * user's operator package subscription, all through one SelriRixEntities context held by the
 * instance. Each public method returns what ObjectSerilization builds from a message, a bool and
 * sometimes data; the bool is false on every failure reply here. Reads map entities to
 * OperatorPackagesModel, working out CurrentPrice with the same rule in GetAllPackages and
 * GetOperatorPackageById. Writes set audit fields and soft-delete flags themselves; only
 * PackageSubscription, UpdatePackage and AddNewPackage catch exceptions, so in the others database
 * errors reach the caller.
 */
using Buisness.Core.DbContext;
using DataEntites.GeneraicRepositroy;
using DataEntites.Model.OperatorPackages;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Web;
using Utilties.Genral;

namespace Buisness.Core.OperatorPackages
{
   public class OperatorPackageService : IOperatorPackage
    {
        /// <summary>
        /// Created with the service and shared by every method, so entities loaded or added in one
        /// call stay tracked for later calls on the same instance; a failed SaveChanges leaves its
        /// pending changes, which a later SaveChanges on this context tries again.
        /// </summary>
        SelriRixEntities db = new SelriRixEntities();
        /// <summary>
        /// Maps each listed package to a model and returns the whole list under the message
        /// "Packages"; an empty table gives an empty list with true.
        /// </summary>
        public object GetAllPackages()
        {
            List<OperatorPackagesModel> packages = new List<OperatorPackagesModel>();
            // "!= true" keeps rows whose Is_Delete is false or null; IsActive is not filtered, so
            // inactive packages are listed too.
            var dbPackages = db.OperatorPackages.Where(x => x.Is_Delete != true).ToList();

            if (dbPackages != null)
            {
                foreach (var p in dbPackages)
                {
                    OperatorPackagesModel opm = new OperatorPackagesModel();
                    opm.Id = p.Id;
                    opm.Name = p.Name;
                    opm.LimitaionTrips = p.LimitaionTrips;
                    opm.Price = p.Price;
                    opm.IsActive = p.IsActive;
                    // Is_Discount true takes CurrentPrice from DiscountCalculator.Discount; false
                    // or null takes Price, or 0 when Price is null. E.g. Is_Discount null and
                    // Price null give CurrentPrice 0.
                    if (p.Is_Discount.HasValue)
                    {
                        if (p.Is_Discount.Value)
                        {

                            opm.CurrentPrice = DiscountCalculator.Discount(Convert.ToInt32(p.Discount), Convert.ToDouble(p.Price));
                        }
                        else
                        {
                            opm.CurrentPrice = p.Price.HasValue ? p.Price.Value : 0;
                        }
                    }
                    else
                    {
                        opm.CurrentPrice = p.Price.HasValue ? p.Price.Value : 0;
                    }
                    opm.Discount = p.Discount;
                    opm.CreatedDate = p.CreatedDate;
                    opm.IS_Discount = p.Is_Discount;
                    opm.Details = p.Details;
                    packages.Add(opm);
                }
            }
            return ObjectSerilization.GetSerilizedObject("Packages", true, packages);
        }

        /// <summary>
        /// Records that user uid wants package pid: refuses a pair that already has a row, turns
        /// off the user's current active subscription, then adds a new active but unpaid one and
        /// mails the user.
        /// </summary>
        public object PackageSubscription(long pid, long uid)
        {
           // Matches on UId and OId only, whatever the row's active or payment state, so this
           // method refuses a package the user had before even after a later subscription turned
           // it off.
           var existingSubscription = db.SubscriptionPackages.Where(s => s.UId == uid && s.OId == pid).FirstOrDefault();
            if (existingSubscription != null)
            {
                return ObjectSerilization.GetSerilizedWithoutObject("Package Already in your subscription list", false);
            }
            try
            {
                // Only the first active row found is turned off (IsActive and IS_Payment false),
                // and that is saved on its own before the new row is added.
                var activepkg = db.SubscriptionPackages.Where(x => x.UId == uid && x.IsActive == true).FirstOrDefault();
                if (activepkg != null)
                {
                    activepkg.IsActive = false;
                    activepkg.IS_Payment = false;
                    db.SaveChanges();
                }
                // The new row is active at once but IS_Payment is false; OperatorPackage is loaded
                // with Find(pid) so the mail below can read its name, price and trip limit.
                var subscription = new SubscriptionPackage() { CreatedDate = DateTime.Now,
                    IS_Payment = false,
                    ModifyDate = DateTime.Now,
                    IsActive = true,OId = pid, OperatorPackage = db.OperatorPackages.Find(pid),
                    UId = uid
                };
                db.SubscriptionPackages.Add(subscription);
                db.SaveChanges();
                try
                {
                    var user =  db.Users.Find(uid);
                    string htm = EmailTemplates.profilePkgSubscription(user.FullName, subscription.OperatorPackage.Name, subscription.OperatorPackage.Price.ToString(), subscription.OperatorPackage.LimitaionTrips.ToString());
                    SelriRix.Notification.Services.EmailSender.SendEmail(user.Email, "Package subscription",htm);
                }
                catch (Exception)
                {
                    // Both saves are done: a mail that cannot be built or sent does not undo the subscription
                }
               return ObjectSerilization.GetSerilizedWithoutObject("Your subscription request send to Admin for review, Package will be active when you payment is done.", true);

            }
            catch (Exception)
            {
                // Every exception before the mail ends up here, so a failure reply does not mean
                // nothing was written: a failed insert leaves the old subscription switched off.
                return ObjectSerilization.GetSerilizedWithoutObject("Some thing went wrong please try again latter", false);

            }

            
        }

        /// <summary>
        /// Overwrites name, trip limit, modifier and both dates of the package with the model's Id;
        /// Price, Discount, Is_Discount and Details stay as stored, while the update path of
        /// AddNewPackage does copy them.
        /// </summary>
        public object UpdatePackage(OperatorPackagesModel operatorPackage)
        {
            try
            {
                var package = db.OperatorPackages.Find(operatorPackage.Id);
                if (package != null)
                {
                    package.IsActive = false;
                    package.LimitaionTrips = operatorPackage.LimitaionTrips;
                    package.ModifyById = operatorPackage.ModifyById;
                    package.ModifyDate = DateTime.Now;
                    package.Name = operatorPackage.Name;
                    package.CreatedDate = DateTime.Now;
                    db.SaveChanges();
                    return ObjectSerilization.GetSerilizedWithoutObject("New Packages created", true);
                }
                return ObjectSerilization.GetSerilizedWithoutObject("No Package Avaiable for given Id", false);

            }
            catch (Exception e)
            {
                // Any exception, a failed SaveChanges included, comes back as its message text
                // with false instead of being thrown.
                return ObjectSerilization.GetSerilizedWithoutObject(e.Message, false);
            }
        }

        /// <summary>
        /// Pages a user's boost package subscriptions through the stored procedure
        /// GetBoostPackageSubscriptonById, passing uid, pageNo and pageSize as typed SQL parameters
        /// bound to the command, not pasted into its text.
        /// </summary>
        public object GetBoostPackageByUser(long uid, int pageNo, int pageSize)
        {

            SqlParameter userId = new SqlParameter("UserId", System.Data.SqlDbType.BigInt) { Value = uid };
            SqlParameter pageNumber = new SqlParameter("PageNumber", System.Data.SqlDbType.Int) { Value = pageNo };
            SqlParameter rowOfPage = new SqlParameter("RowOfPage", System.Data.SqlDbType.Int) { Value = pageSize };
            var list = SpRepository<BoostPackagesUserModal>.GetListWithStoreProcedure("exec GetBoostPackageSubscriptonById @UserId,@PageNumber,@RowOfPage", userId, pageNumber, rowOfPage);
            if (list.Count > 0)
            {
                // Paging figures are read from the first row, so each row the procedure returns
                // has to carry PageSize, PageNo and TotalPage; an empty result gives the not-found
                // reply with false.
                return ObjectSerilization.GetSerilizedObject("Boost Packages Found", true, list, list[0].PageSize, list[0].PageNo, list[0].TotalPage);
            }
            else
            {
                return ObjectSerilization.GetSerilizedWithoutObject("Boost Packages Not Found", false);
            }
        }

        /// <summary>
        /// A soft-deleted package is not found.
        /// </summary>
        public object GetOperatorPackageById(long Id)
        {
            OperatorPackagesModel packageModel = new OperatorPackagesModel();
            var package = db.OperatorPackages.FirstOrDefault(x => x.Id == Id && x.Is_Delete != true);
            if (package != null)
            {
                packageModel.Id = package.Id;
                packageModel.Name = package.Name;
                packageModel.LimitaionTrips = package.LimitaionTrips;
                packageModel.Price = package.Price;
                packageModel.IsActive = package.IsActive;
                // Same CurrentPrice rule as GetAllPackages; a change to one needs the same change
                // in the other to keep list and detail prices equal.
                if (package.Is_Discount.HasValue)
                {
                    if (package.Is_Discount.Value)
                    {

                        packageModel.CurrentPrice = DiscountCalculator.Discount(Convert.ToInt32(package.Discount), Convert.ToDouble(package.Price));
                    }
                    else
                    {
                        packageModel.CurrentPrice = package.Price.HasValue ? package.Price.Value : 0;
                    }

                }
                else
                {
                    packageModel.CurrentPrice = package.Price.HasValue ? package.Price.Value : 0;
                }

                packageModel.Discount = package.Discount;
                packageModel.CreatedDate = package.CreatedDate;
                packageModel.IS_Discount = package.Is_Discount;
                packageModel.Details = package.Details;
                return ObjectSerilization.GetSerilizedObject("Packages", true, packageModel);
            }
            else
            {
                return ObjectSerilization.GetSerilizedWithoutObject("No Package Found", false);
            }
        }

        /// <summary>
        /// Inserts the caller's BoostPackage as given apart from the fields set below; a null
        /// argument gets the "Data should be supplied" reply.
        /// </summary>
        public object AddBoostPackage(BoostPackage boostPackage, long UserId)
        {
            if (boostPackage != null)
            {


                // Dates, ModifyBy, IsActive and IsDeleted are set here whatever the caller sent,
                // so every boost package added here starts active and not deleted; a failing
                // insert throws to the caller.
                boostPackage.CreatedDate = DateTime.Now;
                boostPackage.ModifyDate = DateTime.Now;
                boostPackage.ModifyBy = UserId;
                boostPackage.IsActive = true;
                boostPackage.IsDeleted = false;
                db.BoostPackages.Add(boostPackage);
                db.SaveChanges();
                return ObjectSerilization.GetSerilizedWithoutObject("Boost Package Added", true);

            }
            else
                return ObjectSerilization.GetSerilizedWithoutObject("Data should be supplied", false);
        }

        /// <summary>
        /// Finds the stored package by boostPackage.Id and copies the caller's NoTrips, Price,
        /// Is_Promo, PromoId, Title and Discount onto it; CreatedDate is kept.
        /// </summary>
        public object UpdateBoostPackage(BoostPackage boostPackage, long UserId)
        {
            if (boostPackage != null)
            {
                var bp = db.BoostPackages.Find(boostPackage.Id);
                if (bp != null)
                {
                    // An update also turns the package active and undeleted again.
                    bp.ModifyDate = DateTime.Now;
                    bp.ModifyBy = UserId;
                    bp.IsActive = true;
                    bp.IsDeleted = false;
                    bp.Is_Promo = boostPackage.Is_Promo;
                    bp.NoTrips = boostPackage.NoTrips;
                    bp.Is_Promo = boostPackage.Is_Promo;
                    bp.Price = boostPackage.Price;
                    bp.PromoId = boostPackage.PromoId;
                    bp.Title = boostPackage.Title;
                    bp.Discount = boostPackage.Discount;
                    db.SaveChanges();
                    return ObjectSerilization.GetSerilizedWithoutObject("Boost Package Updated", true);
                }
                else
                    return ObjectSerilization.GetSerilizedWithoutObject("Id not Valid", false);
            }
            else
                return ObjectSerilization.GetSerilizedWithoutObject("Data should be supplied", false);
        }

        /// <summary>
        /// Soft delete: only IsDeleted and ModifyBy change, the row stays, and IsActive keeps its
        /// value.
        /// </summary>
        public object DeleteBoostPackage(long Id, long UserId)
        {
            // Find does not look at IsDeleted, so deleting a package that is already deleted finds
            // it and succeeds again.
            var bp = db.BoostPackages.Find(Id);
            if (bp != null)
            {

                bp.IsDeleted = true;
                bp.ModifyBy = UserId;
                db.SaveChanges();
                return ObjectSerilization.GetSerilizedWithoutObject("Package Deleted", true);

            }
            else
                return ObjectSerilization.GetSerilizedWithoutObject("Values no avaiable", false);
        }

        /// <summary>
        /// Adds a promo code after two checks: its end date has not passed, and no promo that is
        /// not deleted has the same code.
        /// </summary>
        public object AddBoostPromo(BoostPackagesPromo boostPackagesPromo, long UserId)
        {
            // Only a date strictly earlier than now is refused, so an EndDate equal to the current
            // moment passes; StartDate is not checked.
            if (boostPackagesPromo.EndDate < DateTime.Now)
            {
                return ObjectSerilization.GetSerilizedWithoutObject("End date must be greater then current date", false);

            }
            else
            {
                // Only rows with Is_Delete false block the code, so a code whose promo was removed
                // through DeletePromoPackage can be added again.
                var existingPromo = db.BoostPackagesPromoes.Where(x => x.PromoCode == boostPackagesPromo.PromoCode && x.Is_Delete == false).FirstOrDefault();
                if (existingPromo != null)
                {
                    return ObjectSerilization.GetSerilizedWithoutObject("Promo Code Already Exsit", false);
                }
                else
                {
                    // Server-set fields replace the caller's values: a new promo starts active and
                    // not deleted, with the same user as creator and modifier.
                    boostPackagesPromo.IsActive = true;
                    boostPackagesPromo.Is_Delete = false;
                    boostPackagesPromo.CreatedBy = UserId;
                    boostPackagesPromo.ModifyBy = UserId;
                    boostPackagesPromo.CreatedDate = DateTime.Now;
                    boostPackagesPromo.ModifyDate = DateTime.Now;
                    db.BoostPackagesPromoes.Add(boostPackagesPromo);
                    db.SaveChanges();
                    return ObjectSerilization.GetSerilizedWithoutObject("Promo code added", true);
                }
            }
        }

        /// <summary>
        /// Soft delete: only Is_Delete is set; IsActive and the boost packages that point to the
        /// promo through PromoId stay as they are.
        /// </summary>
        public object DeletePromoPackage(long Id, long UserId)
        {
            var promo = db.BoostPackagesPromoes.Find(Id);
            // UserId is not used.
            if (promo == null)
            {
                return ObjectSerilization.GetSerilizedWithoutObject("Promo code not found", false);
            }
            promo.Is_Delete = true;
            db.SaveChanges();
            return ObjectSerilization.GetSerilizedWithoutObject("Promo Code Deleted", true);
        }


        /// <summary>
        /// Runs the same end date check as AddBoostPromo, then the duplicate check, and only then
        /// looks the promo up, so a bad date or a clashing code is reported even for an Id that
        /// does not exist.
        /// </summary>
        public object UpdateBoostPromo(BoostPackagesPromo boostPackagesPromo, long UserId)
        {
            if (boostPackagesPromo.EndDate < DateTime.Now)
            {
                return ObjectSerilization.GetSerilizedWithoutObject("End date must be greater then current date", false);

            }
            else
            {
                // Leaving out the promo's own Id lets an update keep its current code; e.g.
                // updating promo 5 with its own code finds no other row and passes.
                var existingPromo = db.BoostPackagesPromoes.Where(x => x.PromoCode == boostPackagesPromo.PromoCode && x.Is_Delete == false && x.Id != boostPackagesPromo.Id).FirstOrDefault();
                if (existingPromo != null)
                {
                    return ObjectSerilization.GetSerilizedWithoutObject("Promo Code Already Exsit", false);
                }
                else
                {

                    var promo = db.BoostPackagesPromoes.Find(boostPackagesPromo.Id);
                    if (promo == null)
                    {
                        return ObjectSerilization.GetSerilizedWithoutObject("Promo code not found", false);
                    }
                    // IsActive is turned on again but Is_Delete keeps its stored value, so
                    // updating a deleted promo leaves it deleted.
                    promo.IsActive = true;
                    promo.ModifyBy = UserId;
                    promo.ModifyDate = DateTime.Now;
                    promo.StartDate = boostPackagesPromo.StartDate;
                    promo.EndDate = boostPackagesPromo.EndDate;
                    promo.PromoCode = boostPackagesPromo.PromoCode;
                    promo.Discount = boostPackagesPromo.Discount;
                    db.SaveChanges();
                    return ObjectSerilization.GetSerilizedWithoutObject("Promo code updated", true);
                }
            }
        }

        /// <summary>
        /// Sets only IsActive plus ModifyBy and ModifyDate; IsDeleted is not touched, so a deleted
        /// package switched on here stays deleted.
        /// </summary>
        public object UpdateBoostStatus(bool status, long Id, long UserId)
        {
            var bp = db.BoostPackages.Find(Id);
            if (bp == null)
            {
                return ObjectSerilization.GetSerilizedWithoutObject("Id not Valid", false);
            }
            bp.IsActive = status;
            bp.ModifyBy = UserId;
            bp.ModifyDate = DateTime.Now;
            db.SaveChanges();
            return ObjectSerilization.GetSerilizedWithoutObject("Boost Pacakge Status Updated", true);
        }

        /// <summary>
        /// Updates the package with the model's Id when Id is above 0, otherwise inserts a new one;
        /// any exception becomes a false reply carrying its message.
        /// </summary>
        public object AddNewPackage(OperatorPackagesModel operatorPackage)
        {
            try
            {
                if (operatorPackage.Id > 0)
                {
                    // An update copies IsActive from the model, while an insert below always sets
                    // it true.
                    var package = db.OperatorPackages.Find(operatorPackage.Id);
                    if (package != null)
                    {
                        package.IsActive = operatorPackage.IsActive;
                        // Is_Discount follows Discount: above 0 sets it true, anything else sets
                        // it false, and Discount is stored as given either way. E.g. Discount 20
                        // makes Is_Discount true, so the read methods then price the package
                        // through DiscountCalculator.
                        if(operatorPackage.Discount > 0)
                        {
                            package.Is_Discount = true;
                            package.Discount = operatorPackage.Discount;
                        }
                        else
                        {
                            package.Is_Discount = false;
                            package.Discount = operatorPackage.Discount;
                        }                        
                        package.LimitaionTrips = operatorPackage.LimitaionTrips;
                        package.Name = operatorPackage.Name;
                        package.Price = operatorPackage.Price;
                        package.Details = operatorPackage.Details;
                        package.ModifyDate = DateTime.Now;
                        package.ModifyById = operatorPackage.ModifyById;
                        db.SaveChanges();
                        return ObjectSerilization.GetSerilizedWithoutObject("Package upated", true);
                    }
                }
                else
                {
                    // Insert path for an Id of 0 or below: CreatedDate and ModifyDate both take
                    // the current time.
                    var package = new OperatorPackage();
                    package.IsActive = true;
                    package.LimitaionTrips = operatorPackage.LimitaionTrips;
                    package.ModifyById = operatorPackage.ModifyById;
                    package.ModifyDate = DateTime.Now;
                    package.Name = operatorPackage.Name;
                    package.CreatedDate = DateTime.Now;
                    package.Price = operatorPackage.Price;
                    package.Details = operatorPackage.Details;
                    if (operatorPackage.Discount > 0)
                    {
                        package.Is_Discount = true;
                        package.Discount = operatorPackage.Discount;
                    }
                    else
                    {
                        package.Is_Discount = false;
                        package.Discount = operatorPackage.Discount;
                    }
                    
                    db.OperatorPackages.Add(package);
                    db.SaveChanges();
                    return ObjectSerilization.GetSerilizedWithoutObject("New Packages created", true);
                }
                // Reached only when an Id above 0 matched no package.
                return ObjectSerilization.GetSerilizedWithoutObject("Some thing went wrong", false);

            }
            catch (Exception e)
            {
                return ObjectSerilization.GetSerilizedWithoutObject(e.Message, false);
            }
        }

        /// <summary>
        /// Soft delete; GetAllPackages and GetOperatorPackageById then hide the row.
        /// </summary>
        public object DeleteOperatorPackage(long Id, long UserId)
        {
            // Find does not look at Is_Delete, so a package deleted before is found again and the
            // reply is success; IsActive keeps its value.
            var op = db.OperatorPackages.Find(Id);
            if (op != null)
            {
                op.Is_Delete = true;
                op.ModifyById = UserId;
                db.SaveChanges();
                return ObjectSerilization.GetSerilizedWithoutObject("Package Deleted", true);


            }
            else
                return ObjectSerilization.GetSerilizedWithoutObject("No Package Deleted", false);
        }
    }
}
