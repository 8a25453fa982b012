/*
 * Creates promo codes, toggles their active flag and checks codes against a user or a trip.
 * Creation and status changes write through the db context, while the lookups call stored
 * procedures via SpRepository with typed parameters. Every method returns an ObjectSerilization
 * envelope with a message and a success flag, plus the data when something is found. AddNewPromo
 * saves twice because Promo_Key is built from the Id that the first save produces.
 */
using Buisness.Core.DbContext;
using DataEntites.GeneraicRepositroy;
using DataEntites.Model.Promo;
using DataEntites.Model.Utilities;
using System;
using System.Data;
using System.Data.SqlClient;
using Utilties.Genral;

namespace Buisness.Core.Promo
{
    public class PromoService: IPromo
    {
        SelriRixEntities db = new SelriRixEntities();
        public object AddNewPromo(PromoTbl promo)
        {
            if (promo != null)
            {
                // The code must be 4 to 8 characters long and the start date must not be after the
                // end date. Checks run in order and the first failure returns before anything is
                // written.
                if(promo.PromoCode.Length < 4)
                {
                    return ObjectSerilization.GetSerilizedWithoutObject("Promo should be more than 4 chractors  ",false);
                }
                else if (promo.PromoCode.Length > 8)
                {
                    return ObjectSerilization.GetSerilizedWithoutObject("Promo should not be more than 8 chractors  ", false);
                }
                else if (promo.StartDate > promo.EndDate)
                {
                    return ObjectSerilization.GetSerilizedWithoutObject("Start date should be greater then End date", false);
                }
                else
                {
                    promo.CreatedDate = DateTime.Now;
                    promo.ModifyDate = DateTime.Now;
                    promo.IsActive = true;
                    promo.IsDeleted = false;
                    db.PromoTbls.Add(promo);
                    // This first save assigns promo.Id from the database, and the key below needs
                    // it.
                    db.SaveChanges();
                    // for generating promo key
                    promo.Promo_Key = promo.PromoCode.Substring(0, 3) + promo.Id.ToString();
                    // The second save persists Promo_Key. For code SUMMER10 saved with Id 57, the
                    // key is SUM57. The length check above guarantees at least three characters
                    // for the Substring call.
                    db.SaveChanges();
                    return ObjectSerilization.GetSerilizedWithoutObject("New Promo Code is created", true);
                }
            }
            else
                return ObjectSerilization.GetSerilizedWithoutObject("Values required", false);
        }

        /// <summary>
        /// Status is written straight to IsActive, so this one method both activates and
        /// deactivates a promo. UId is recorded as ModifyId.
        /// </summary>
        public object ChnageStatus(long Id, bool Status,long UId)
        {
            var promo = db.PromoTbls.Find(Id);
            if (promo != null)
            {
                promo.IsActive = Status;
                promo.ModifyId = UId;
                db.SaveChanges();
                return ObjectSerilization.GetSerilizedWithoutObject("Promo status updated", true);
            }
            return ObjectSerilization.GetSerilizedWithoutObject("Promo not exist", false);
        }

        public object GetPromoByUserId(long Id,int pageNo,int pageSize)
        {
            SqlParameter uid = new SqlParameter("UserId", SqlDbType.BigInt)
            {
                Value = Id
            };
            SqlParameter pageNumber = new SqlParameter("PageNumber", SqlDbType.Int)
            {
                Value = pageNo
            };
            SqlParameter rowOfPage = new SqlParameter("RowOfPage", SqlDbType.Int)
            {
                Value = pageSize
            };
            var promos = SpRepository<PromoModel>.GetListWithStoreProcedure("exec Get_PromoCode_By_User @UserId,@PageNumber,@RowOfPage", uid, pageNumber, rowOfPage);
            if (promos.Count > 0)
            {
              
                    // Paging values are read from the first row, so they are taken to be the same
                    // on every row.
                    return ObjectSerilization.GetSerilizedObject("Promo Code Founds", true, promos, promos[0].PageSize, promos[0].PageNo, promos[0].TotalPage);
               
            }
            else
            {
                return ObjectSerilization.GetSerilizedWithoutObject("Promo Code Not Founds", false);
            }
            
        }

        public object VarifyPromo(string PromoKey,long UId)
        {
            SqlParameter uid = new SqlParameter("UserId", SqlDbType.BigInt)
            {
                Value = UId
            };
            SqlParameter key = new SqlParameter("PromoKey", SqlDbType.VarChar)
            {
                Value = PromoKey
            };
            // Both the user and the key are passed to the procedure, and any rows it returns count
            // as a valid promo.
            var promos = SpRepository<PromoModel>.GetListWithStoreProcedure("exec Get_PromoCode_By_User_And_Promo_Key @UserId,@PromoKey" ,uid, key);
            if (promos.Count > 0)
            {
                return ObjectSerilization.GetSerilizedObject("Promo Code Founds", true, promos);
            }
            else
            {
                return ObjectSerilization.GetSerilizedWithoutObject("Promo code not valid or expire", false);
            }
        }

        /// <summary>
        /// TId defaults to 0 when no trip is given.
        /// </summary>
        public object VerifyPromoTravller(string PromoKy, long TId = 0)
        {
            SqlParameter key = new SqlParameter("PromoCode", SqlDbType.VarChar)
            {
                Value = PromoKy
            };
            SqlParameter tid = new SqlParameter("TripId", SqlDbType.VarChar)
            {
                Value = TId
            };
            var promo = SpRepository<PromoModel>.GetSingleObjectWithStoreProcedure("exec Get_Trip_Promo_Verification_On_Booking @PromoCode,@TripId", key,tid);
            // A null result gives the not-valid-or-expired message.
            if (promo != null)
            {
                // A found promo is accepted only once its StartDate has passed in local time.
                // Before that, the message gives the start date as the full month name, a
                // two-digit day and the year.
                if (DateTime.Now >= promo.StartDate)
                {
                    return ObjectSerilization.GetSerilizedObject("Promo Code Founds", true, promo);
                }
                else
                {
                    return ObjectSerilization.GetSerilizedWithoutObject("Promo will be applicable on " + promo.StartDate.ToString("MMMM dd, yyyy"), false);
                }
            }
            else
            {
                return ObjectSerilization.GetSerilizedWithoutObject("Promo code not valid or expire", false);
            }
        }
        
    }
}
