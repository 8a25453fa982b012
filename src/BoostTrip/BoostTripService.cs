/*
 * Manages boost packages, their promo codes and users' subscriptions to them, reading and writing
 * through one database context and answering every call with an ObjectSerilization result that
 * carries a message and a success flag. A subscription is created unpaid, with its package's trip
 * count as its remaining boosts. Its Id then serves as the boost pin that VarifyBoostPin and
 * BoostPakageVarificationDetails check for payment and remaining trips. Prices are reduced through
 * DiscountCalculator, first by the package discount and then by a matching promo. Deleting a
 * package or promo only sets a flag, which the list queries filter on.
 */
using Buisness.Core.DbContext;
using DataEntites.GeneraicRepositroy;
using DataEntites.Model.Admin;
using DataEntites.Model.BoostPromo;
using DataEntites.Model.BoostTrip;
using System;
using System.Collections.Generic;
using System.Linq;
using SelriRix.Notification.Services;
using Utilties.Genral;

namespace Buisness.Core.BoostTrip
{
    public class BoostTripService : IBoostTrip
    {
        #region declaration
        /// <summary>
        /// Every method reads and saves through this one context, so changes from one call are
        /// tracked alongside anything loaded earlier on the same instance.
        /// </summary>
        SelriRixEntities db = new SelriRixEntities();
        #endregion

        public object GetAllBoostPackages(string callFrom="")
        {
            List<BoostTripModel> boostTripModels = new List<BoostTripModel>();
            // Calls marked "web" also receive inactive packages so they can be listed and edited;
            // any other value, including the default empty string, returns only active ones.
            // Deleted packages are excluded in both cases.
            List<BoostPackage> lstboost = callFrom == "web" ? db.BoostPackages.Where(x => x.IsDeleted == false).ToList() : db.BoostPackages.Where(x => x.IsActive == true && x.IsDeleted == false).ToList();
            if (lstboost.Any())
            {
                foreach (BoostPackage boostPackage in lstboost)
                {

                    BoostTripModel modl = new BoostTripModel();
                    modl.Title = boostPackage.Title;
                    modl.Price = boostPackage.Price;
                    modl.NoTrips = boostPackage.NoTrips;
                    // A null promo flag is sent as false, and a null promo id as 0 further down,
                    // so clients see no nulls for these.
                    modl.Is_Promo = boostPackage.Is_Promo.HasValue ? boostPackage.Is_Promo : false;
                    if (boostPackage.Is_Promo == true)
                    {
                        // Requires a package flagged as promo to carry a PromoId; the code is
                        // looked up by that key.
                        modl.PromoCode = db.BoostPackagesPromoes.Find(boostPackage.PromoId.Value).PromoCode;
                    }
                    modl.Discount = boostPackage.Discount;
                    modl.PromoId = boostPackage.PromoId.HasValue ? boostPackage.PromoId : 0;
                    // Display code built from the key, e.g. package 12 becomes "BOOST-12".
                    modl.BoostCode = "BOOST-" + boostPackage.Id.ToString();
                    modl.Id = boostPackage.Id;
                    modl.IsActive = boostPackage.IsActive;
                    boostTripModels.Add(modl);
                }
                return ObjectSerilization.GetSerilizedObject("Packages Found", true, boostTripModels);
            }
            else
            {
                return ObjectSerilization.GetSerilizedWithoutObject("No Packages Found", false);
            }
        }

        public object VarifyBoostPin(long pinCode, long userId)
        {
            // The pin is the subscription's own Id, as returned by BoostPackageSubscription, and
            // it only matches once that subscription is marked paid and belongs to the given user.
            var boostsub_Details = db.BoostPackageSubscriptions.FirstOrDefault(x => x.UId == userId && x.Id == pinCode && x.IS_Payment == true);
            if (boostsub_Details != null)
            {
                // Any count at or below zero is treated as used up.
                if (boostsub_Details.RemningBoostTrips == 0 || boostsub_Details.RemningBoostTrips < 0)
                {
                    return ObjectSerilization.GetSerilizedWithoutObject("You cannot boost anymore by using given pin.Limit Reached", false);
                }
                else
                {
                    return ObjectSerilization.GetSerilizedWithoutObject("Your pin is valid", true);
                }
            }
            else
            {
                return ObjectSerilization.GetSerilizedWithoutObject("Your pin is not valid", false);
            }
        }

        public object BoostPackageSubscription(BoostPackageSubModel boostPackageSubscription)
        {
            double Currentamount = 0;
            // A user may hold only one active subscription per package; a second request is
            // refused before any price is calculated.
            var boostsub = db.BoostPackageSubscriptions.FirstOrDefault(x => x.BoostPackageId == boostPackageSubscription.BoostPackageId && x.IS_Active == true && x.UId == boostPackageSubscription.UId);
            if (boostsub != null)
            {
                return ObjectSerilization.GetSerilizedWithoutObject("You already have subscription of given package", false);
            }
            else
            {

                BoostPackage boostPackage = db.BoostPackages.Find(boostPackageSubscription.BoostPackageId);
                if (boostPackage == null)
                {
                    return ObjectSerilization.GetSerilizedWithoutObject("Invalid Boost Package Id", false);
                }
                else
                {
                    // Starts from the list price; each discount below works on the amount left by
                    // the previous one, so the promo discount applies to the already discounted
                    // price rather than the list price.
                    Currentamount = boostPackage.Price;
                    BoostPackageSubscription boostPackageSub = new BoostPackageSubscription();
                    if (boostPackage != null)
                    {
                        if (boostPackage.Discount != null && boostPackage.Discount > 0)
                        {
                            Currentamount = DiscountCalculator.Discount(boostPackage.Discount.Value, Currentamount);
                            boostPackageSub.IS_Discount = true;
                        }
                        else
                        {
                            boostPackageSub.IS_Discount = false;
                        }
                        int PromoDiscount = 0;
                        // When the request asks for a promo but the package offers none, the
                        // request still succeeds at the package price with IS_Promo false; when
                        // the request does not ask for one, IS_Promo is left unset.
                        if (boostPackageSubscription.IS_Promo == true)
                        {
                            if (boostPackage.Is_Promo != null && boostPackage.Is_Promo == true)
                            {
                                // Codes are compared after trimming both sides, and the promo must
                                // be active and not deleted; a wrong code fails the whole
                                // subscription rather than falling back to the undiscounted price.
                                if (boostPackage.BoostPackagesPromo != null && boostPackage.BoostPackagesPromo.PromoCode.Trim() == boostPackageSubscription.PromoCode.Trim() && boostPackage.BoostPackagesPromo.IsActive == true && boostPackage.BoostPackagesPromo.Is_Delete != true)
                                {
                                    PromoDiscount = boostPackage.BoostPackagesPromo.Discount;
                                    Currentamount = DiscountCalculator.Discount(boostPackage.BoostPackagesPromo.Discount, Currentamount);
                                    boostPackageSub.IS_Promo = true;
                                }
                                else
                                {
                                    return ObjectSerilization.GetSerilizedWithoutObject("Promo Code Not Active or Invalid", false);
                                }
                            }
                            else
                            {
                                boostPackageSub.IS_Promo = false;
                            }
                        }
                        boostPackageSub.UId = boostPackageSubscription.UId;
                        boostPackageSub.IS_Active = true;
                        // Created unpaid, so the pin fails verification until IS_Payment becomes
                        // true; remaining boosts start at the package's trip count.
                        boostPackageSub.IS_Payment = false;
                        boostPackageSub.ModifyDate = DateTime.Now;
                        boostPackageSub.BoostPackageId = boostPackageSubscription.BoostPackageId;
                        boostPackageSub.CreatedDate = DateTime.Now;
                        boostPackageSub.CurrentAmmount = Currentamount;
                        boostPackageSub.RemningBoostTrips = boostPackage.NoTrips;
                        // The total keeps the undiscounted price while CurrentAmmount holds the
                        // amount after discounts.
                        boostPackageSub.TotalAmmount = boostPackage.Price;
                        boostPackageSub.IS_Delted = false;
                        db.BoostPackageSubscriptions.Add(boostPackageSub);
                        // Saved before the response is built so the generated Id exists; that Id
                        // is returned as the pin.
                        db.SaveChanges();
                        SubscirptionResponse res = new SubscirptionResponse();
                        res.Id = boostPackageSub.Id;
                        res.Is_payment = false;
                        //send email
                        var msg = EmailTemplates.boostpkgsubscription(db.Users.Find(boostPackageSubscription.UId).FullName, boostPackageSub.BoostPackage.Title, boostPackageSub.BoostPackage.Price.ToString(), boostPackageSub.BoostPackage.Discount.ToString(), PromoDiscount.ToString(), boostPackageSub.CurrentAmmount.ToString(), boostPackageSub.RemningBoostTrips.ToString());
                        EmailSender.SendEmail(db.Users.Find(boostPackageSubscription.UId).Email, "Boost Package subscription", msg);
                        return ObjectSerilization.GetSerilizedObject("Boost Package Subscribed! A detail invoice with payment option is sent to your email.", true, res);
                    }
                    else return ObjectSerilization.GetSerilizedWithoutObject("Values requried", false);
                }
            }
        }

        public object GetBoostPinDetails(string pinCode, long BoostPackageID)
        {
            // Despite its name, pinCode is a promo code here; it and the package id go to the
            // stored procedure, which returns the promo row if it applies to that package.
            var BoostId = new System.Data.SqlClient.SqlParameter("BoostId", System.Data.SqlDbType.BigInt) { Value = BoostPackageID };
            var PromoCode = new System.Data.SqlClient.SqlParameter("PromoCode", System.Data.SqlDbType.VarChar) { Value = pinCode };
            BoostPromoModal boostPromomodal = SpRepository<BoostPromoModal>.GetSingleObjectWithStoreProcedure("exec GetBoostPromo @BoostId,@PromoCode", BoostId, PromoCode);
            if (boostPromomodal != null)
            {
                // The discounted price is computed here from the returned discount and list price
                // rather than by the procedure.
                boostPromomodal.CurrentPrice = DiscountCalculator.Discount(boostPromomodal.Discount, boostPromomodal.Price);
                return ObjectSerilization.GetSerilizedObject("Boost Promo Found", true, boostPromomodal);
            }
            else
            {
                return ObjectSerilization.GetSerilizedWithoutObject("Your boost promo is invalid", false);
            }
        }
        public object BoostPakageVarificationDetails(long boostId, long UId)
        {
            // Only negative values are rejected here; zero goes on to the lookup and simply finds
            // no subscription.
            if (boostId < 0)
            {
                return ObjectSerilization.GetSerilizedWithoutObject("Boost Code Required", false);
            }
            else
            {
                // Unlike VarifyBoostPin, this also requires the subscription not to be deactivated
                // or deleted; a null IS_Active still passes because the test is "not false".
                var subscription = db.BoostPackageSubscriptions.FirstOrDefault(x => x.Id == boostId && x.UId == UId && x.IS_Payment == true && x.IS_Active != false && x.IS_Delted != true);
                if (subscription == null)
                {
                    return ObjectSerilization.GetSerilizedWithoutObject("Boost Code is not vaild", false);
                }
                else if (subscription.RemningBoostTrips == 0 || subscription.RemningBoostTrips < 0)
                {
                    return ObjectSerilization.GetSerilizedWithoutObject("You cannot use this boost code any more.", false);
                }
                else return ObjectSerilization.GetSerilizedWithoutObject("Boost Package is valid", true);
            }
        }

        public object AddNewBoostPromo(BoostPackagesPromo boostPackagesPromo)
        {
            // A positive Id means edit an existing promo, anything else means insert the passed
            // entity as a new one.
            if (boostPackagesPromo.Id > 0)
            {
                var promo = db.BoostPackagesPromoes.Find(boostPackagesPromo.Id);
                if (promo != null)
                {
                    // Only code, dates, discount and modifier are copied; active and deleted flags
                    // keep their stored values and are changed through UpdateStatus and
                    // DeletePromo.
                    promo.PromoCode = boostPackagesPromo.PromoCode;
                    promo.StartDate = boostPackagesPromo.StartDate;
                    promo.EndDate = boostPackagesPromo.EndDate;
                    promo.Discount = boostPackagesPromo.Discount;
                    promo.ModifyDate = DateTime.Now;
                    promo.ModifyBy = boostPackagesPromo.ModifyBy;
                    db.SaveChanges();
                    return ObjectSerilization.GetSerilizedWithoutObject("Boost Promo has been updated", true);
                }
                else return ObjectSerilization.GetSerilizedWithoutObject("Promo not exist, no any update commit", false);
            }
            else
            {
                // New promos always start active and not deleted, whatever flags the caller sent.
                boostPackagesPromo.ModifyDate = DateTime.Now;
                boostPackagesPromo.CreatedDate = DateTime.Now;
                boostPackagesPromo.Is_Delete = false;
                boostPackagesPromo.IsActive = true;
                db.BoostPackagesPromoes.Add(boostPackagesPromo);
                db.SaveChanges();
                return ObjectSerilization.GetSerilizedWithoutObject("Boost Promo has been updated", true);
            }
        }

        public object UpdateStatus(bool status, long promoId, long modifierId)
        {
            // Sets the promo's active flag to the given value; packages keep their link to it, but
            // BoostPackageSubscription refuses the code while it is inactive.
            BoostPackagesPromo boostPackagesPromos = db.BoostPackagesPromoes.Find(promoId);
            if (boostPackagesPromos != null)
            {
                boostPackagesPromos.ModifyDate = DateTime.Now;
                boostPackagesPromos.ModifyBy = modifierId;
                boostPackagesPromos.IsActive = status;
                db.SaveChanges();
                return ObjectSerilization.GetSerilizedWithoutObject("Promo status updated", true);
            }
            else return ObjectSerilization.GetSerilizedWithoutObject("No Promo exist of given Id", false);
        }

        public object DeletePromo(long Id, long modifierId)
        {
            BoostPackagesPromo boostPackagesPromos = db.BoostPackagesPromoes.Find(Id);
            if (boostPackagesPromos != null)
            {
                boostPackagesPromos.ModifyDate = DateTime.Now;
                boostPackagesPromos.ModifyBy = modifierId;
                // Soft delete: the row stays, so packages still linked to it keep resolving their
                // code, while GetAllPromo stops listing it and subscriptions refuse it.
                boostPackagesPromos.Is_Delete = true;
                db.SaveChanges();
                return ObjectSerilization.GetSerilizedWithoutObject("Promo has been deleted", true);
            }
            else return ObjectSerilization.GetSerilizedWithoutObject("No Promo exist of given Id", false);
        }

        public object GetAllPromo()
        {
            List<BoostPromo> boostPromos = new List<BoostPromo>();
            // Newest first; promos whose deleted flag is null still appear because the filter is
            // "not true".
            var promo = db.BoostPackagesPromoes.Where(x => x.Is_Delete != true).OrderByDescending(x => x.CreatedDate);
            if (promo.Any())
            {
                foreach (var item in promo)
                {
                    BoostPromo model = new BoostPromo();
                    model.Id = item.Id;
                    model.IsActive = item.IsActive;
                    model.PromoCode = item.PromoCode;
                    model.StartDate = item.StartDate;
                    model.EndDate = item.EndDate;
                    model.Discount = item.Discount;
                    boostPromos.Add(model);
                }
            }
            // Succeeds even when no promos exist, returning an empty list.
            return ObjectSerilization.GetSerilizedObject("Boost Promo has been updated", true, boostPromos);
        }

        public object AddUpdateNewBoostPackage(BoostTripModel boost)
        {
            if (boost != null)
            {
                if (boost.Id > 0)
                {
                    BoostPackage boostPackages = db.BoostPackages.Find(boost.Id);
                    // If the Id does not exist nothing is saved and execution falls through to the
                    // "Value required" failure at the end.
                    if (boostPackages != null)
                    {
                        boostPackages.IsActive = boost.IsActive;
                        boostPackages.IsDeleted = boost.IsDeleted;
                        // A promo id above zero links the package and turns its promo flag on;
                        // zero or less clears both, so editing a package without a promo id
                        // removes its promo.
                        boostPackages.Is_Promo = boost.PromoId > 0 ? true : false;
                        boostPackages.PromoId = boost.PromoId > 0 ? boost.PromoId : null;
                        boostPackages.Title = boost.Title;
                        boostPackages.ModifyBy = boost.ModifyBy;
                        boostPackages.ModifyDate = DateTime.Now;
                        boostPackages.NoTrips = boost.NoTrips;
                        boostPackages.Price = boost.Price;
                        boostPackages.Discount = boost.Discount;
                        db.SaveChanges();
                        return ObjectSerilization.GetSerilizedWithoutObject("Boost Package has been updated", true);
                    }
                }
                else
                {
                    BoostPackage boostPackages = new BoostPackage();
                    boostPackages.Title = boost.Title;
                    boostPackages.Discount = boost.Discount;
                    boostPackages.NoTrips = boost.NoTrips;
                    boostPackages.Price = boost.Price;
                    boostPackages.Is_Promo = boost.PromoId > 0 ? true : false;
                    // PromoId is set only when positive, so a new package without a promo keeps it
                    // null.
                    if ((boostPackages.Is_Promo)==true)
                    {
                        boostPackages.PromoId = boost.PromoId;
                    }
                    // New packages always start active and not deleted regardless of the flags in
                    // the model.
                    boostPackages.IsDeleted = false;
                    boostPackages.IsActive = true;
                    boostPackages.ModifyBy = boost.ModifyBy;
                    boostPackages.ModifyDate = DateTime.Now;
                    boostPackages.CreatedDate = DateTime.Now;
                    db.BoostPackages.Add(boostPackages);
                    db.SaveChanges();
                    return ObjectSerilization.GetSerilizedWithoutObject("Boost Package has been updated", true);
                }
            }
            return ObjectSerilization.GetSerilizedWithoutObject("Boost Package Value required", false);
        }

        public object DeleteBoostPackage(long Id,long userId)
        {
            // Soft delete that stamps the modifier; the row remains in the table and
            // GetAllBoostPackages filters it out.
            BoostPackage boostPackages = db.BoostPackages.Find(Id);
            boostPackages.IsDeleted = true;
            boostPackages.ModifyBy = userId;
            boostPackages.ModifyDate = DateTime.Now;
            db.SaveChanges();
            return ObjectSerilization.GetSerilizedWithoutObject("Boost Package Deleted", true);
        }
    }
}
