/*
 * Contract for user accounts and administration. It covers login lookups, registration, profile
 * and password changes, activation, social links, favourites, licences, firebase tokens, operator
 * listings, roles, complaints, reviews, counts, and payment status for package and boost-package
 * subscriptions. Most members return object. The e-mail lookups return UserModel, getTripByOptId
 * returns List<TripModel>, GetRoleById returns the DbContext Role, UpdateUserType returns a bool
 * and ReActivateUser returns nothing.
 */
using DataEntites.Model.Operators;
using DataEntites.Model.Trip;
using DataEntites.Model.User;
using DataEntites.Model.User.Firebase;
using System.Collections.Generic;

namespace Buisness.Core.User
{
    public interface IUser
    {
        object ChangePassword(string CurrentPassword, string NewPassword, long id);
        object DeActiveAccount(long Id);
        UserModel GetUserByEmail(string Email);
        UserModel GetUserByEmailAndPassword(string Email, string Password);
        /// <summary>
        /// Takes the Id as a double, unlike the long ids of the other user members.
        /// </summary>
        object GetUserById(double Id);
        object AddSocialLinks(UsersSocialLinks operatorSocialLinks);
        object AddTripToFavt(long user_id, long trip_id);
        object DelFavtTrip(long user_id, long trip_id);
        object UpdateUserProfileImage(string ImageUrl, long Id);
        object UserRegistraion(UserModel users);
        object UserUpdate(UserModel users);
        object UpdateOptLiecence(DataEntites.Model.User.LicenceNo userlicence, long Uid);
        /// <summary>
        /// Returns nothing, so callers get no result object to tell whether reactivation happened.
        /// </summary>
        void ReActivateUser(long id);
        object GetTripOperatorInfoById(long Id);
        object GetComplaintByUserId(long Id, int pageNo, int pageSize);
        object UpdateToken(FirebaseToken firebaseToken, long UId);
        object GetAllOperators(int pageNo, int pageSize);
        /// <summary>
        /// Returns a typed List&lt;TripModel&gt; for an operator and a TripStatusId, not a result
        /// object.
        /// </summary>
        List<TripModel> getTripByOptId(long optId, int TripStatusId);
        object GetAllUsers();
        object GetAllUsersByIdForAdmin(long Id);
        bool UpdateUserType(long Id, int roleId);
        /// <summary>
        /// Fully qualified because this file has no using for Buisness.Core.DbContext.
        /// </summary>
        Buisness.Core.DbContext.Role GetRoleById(int Id);
        object UpdateAdminUser(UserModel userModel);
        object GetComplaint();
        object UpdateComplaintStatus(long Id, bool status, string type, long userID);
        object UpdateTripReviewsAdmin(DataEntites.Model.Trip.TripReview tripReview);
        object GetAllCounts();
        object UpdateStatus(long Id, bool Status);
        object UpdateLicenseStatus(long modifyBy, long Id, bool Status);
        object GetUsersPackageSubscription(bool status);
        object ChangePaymentStatus(long Id, bool status);
        object GetUsersBoostPackageSubscription(bool status);
        object ChangeBoostPackagePaymentStatus(long Id, bool status);
        object GetAllOperatorsReviews(int pageNo, int pageSize);
    }
}
