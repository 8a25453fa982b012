/*
 * Handles user accounts and admin work on them: registration, profile and password changes,
 * licences, favourite trips, social links, complaints, subscription payments and operator
 * listings. Every method shares the one context in db, and most return a message with a success
 * flag built by ObjectSerilization. Single rows are read and written through LINQ on db, while
 * lists, counts and paging come from stored procedures run through SpRepository. The lookups that
 * return a full profile pass the row through UserHelper, which maps it to UserModel and also
 * reactivates a deactivated account as a side effect. GetAllOperators and GetAllOperatorsReviews
 * build their trip lists by calling getTripByOptId, which builds each trip with getGenaricTrip.
 */
using Buisness.Core.DbContext;
using DataEntites;
using DataEntites.GeneraicRepositroy;
using DataEntites.Model.Admin.Counter;
using DataEntites.Model.Admin.Operator;
using DataEntites.Model.Admin.User;
using DataEntites.Model.Billing;
using DataEntites.Model.Operators;
using DataEntites.Model.Trip;
using DataEntites.Model.Trip.TripPrice;
using DataEntites.Model.Trip.TripReviewModel;
using DataEntites.Model.Utilities;
using DataEntites.Model.User;
using DataEntites.Model.User.Complaint;
using DataEntites.Model.User.Firebase;
using DataEntites.Model.User.OperatorInfo;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Entity;
using System.Data.SqlClient;
using System.Linq;
using SelriRix.Notification.Services;
using Utilties.Genral;

namespace Buisness.Core.User
{
    /// <summary>
    /// Because the context in db belongs to the instance and a DbContext is not thread-safe, one
    /// instance serves one caller at a time.
    /// </summary>
    public class UserSerivce : IUser
    {

        /// <summary>
        /// Every method of the instance reads and writes through this context. It tracks the
        /// entities it loads, so a SaveChanges in one method also writes any edits left pending by
        /// an earlier call on the same instance.
        /// </summary>
        SelriRixEntities db = new SelriRixEntities();
        /// <summary>
        /// The id filter runs in SQL, and AsEnumerable moves the PasswordHash.Verify check into
        /// memory, because a salted hash can't be compared inside the query. A wrong current
        /// password and an unknown id give the same failure result.
        /// </summary>
        public object ChangePassword(string CurrentPassword,string NewPassword,long id)
        {

            Buisness.Core.DbContext.User user = db.Users.Where(x => x.Id == id).AsEnumerable().FirstOrDefault(x => PasswordHash.Verify(CurrentPassword, x.Password));
            if(user != null)
            {
                // Only the new hash is stored. One row changes, so a plain SaveChanges is enough
                // and no transaction is opened.
                user.Password = PasswordHash.Hash(NewPassword);
                db.SaveChanges();

                return ObjectSerilization.GetSerilizedWithoutObject("Password Reseted", true);
            }

            return ObjectSerilization.GetSerilizedWithoutObject("Your current password not matched", false);
        }

        /// <summary>
        /// The deactivation is soft: the row stays and only isDeactivated is set. The next lookup
        /// that passes this user through UserHelper clears the flag again.
        /// </summary>
        public object DeActiveAccount(long Id)
        {
            var user = db.Users.Find(Id);
            if(user != null)
            {
                user.isDeactivated = true;
                db.SaveChanges();
                return ObjectSerilization.GetSerilizedWithoutObject("Account Deactive successfully", true);
            }

            return ObjectSerilization.GetSerilizedWithoutObject("Your current password not matched", false);

        }

        /// <summary>
        /// Only active, non-deleted users match. Both branches go through UserHelper, which returns
        /// null for a null row, so callers get null when no user matches.
        /// </summary>
        public UserModel GetUserByEmail(string Email)
        {
            Buisness.Core.DbContext.User dbUser = db.Users.FirstOrDefault(x => x.Email == Email && x.IsActive == true && x.IsDeleted == false);
            if (dbUser != null)
            {
                
                return UserHelper(dbUser);
              
            }
            
            return UserHelper(null);
        }

        /// <summary>
        /// The email and status filter runs in SQL. Verify then checks the password against each
        /// remaining row in memory, the first row that verifies is used, and UserHelper turns a
        /// miss into null. A deactivated user who logs in here is reactivated by UserHelper.
        /// </summary>
        public UserModel GetUserByEmailAndPassword(string Email, string Password)
        {
            Buisness.Core.DbContext.User dbUser = db.Users.Where(x => x.Email == Email && x.IsActive == true && x.IsDeleted == false).AsEnumerable().FirstOrDefault(x => PasswordHash.Verify(Password, x.Password));
            return UserHelper(dbUser);
        }

        /// <summary>
        /// Deleted users are excluded, but unlike the email lookups this one does not require
        /// IsActive.
        /// </summary>
        public object GetUserById(double Id)
        {
            Buisness.Core.DbContext.User dbUser = db.Users.FirstOrDefault(x => x.Id == Id && x.IsDeleted == false);
            if (dbUser == null)
            {
                return ObjectSerilization.GetSerilizedWithoutObject("No user found", false);
            }

            // A null IsUserTypeVarified counts as verified. Only an explicit false returns the
            // short NonVarifiedUsers object, and that branch skips UserHelper, so it reactivates
            // nothing.
            if (dbUser.IsUserTypeVarified == null || dbUser.IsUserTypeVarified.Value == true)
            {
                return ObjectSerilization.GetSerilizedObject("User Founds", true, UserHelper(dbUser));
            }
            else
            {
                NonVarifiedUsers unVarifiedUser = new NonVarifiedUsers();
                unVarifiedUser.IsUserTypeVarified = false;
                unVarifiedUser.UserId = dbUser.Id;
                
                return ObjectSerilization.GetSerilizedObject("User Founds With Unvarified User Type", true, unVarifiedUser);
            }
                
            
            
        }

        /// <summary>
        /// Works as an upsert keyed on UId and TypeId: an existing link for the same user and type
        /// gets its Url replaced instead of a second row being added.
        /// </summary>
        public object AddSocialLinks(UsersSocialLinks operatorSocialLinks)
        {
            try
            {
                var existingLink = db.UsersSocialLinks.FirstOrDefault(x => x.TypeId == operatorSocialLinks.TypeId && x.UId == operatorSocialLinks.UId);

                if (existingLink != null)
                {
                    existingLink.Url = operatorSocialLinks.Url;
                    db.SaveChanges();
                    return ObjectSerilization.GetSerilizedWithoutObject("Social Url Updated", true);

                }

                Buisness.Core.DbContext.UsersSocialLink usersSocialLink = new Buisness.Core.DbContext.UsersSocialLink();
                usersSocialLink.UId = operatorSocialLinks.UId;
                usersSocialLink.TypeId = operatorSocialLinks.TypeId;
                usersSocialLink.Url = operatorSocialLinks.Url;
                db.UsersSocialLinks.Add(usersSocialLink);
                db.SaveChanges();

                return ObjectSerilization.GetSerilizedWithoutObject("Users Social Links Inserted", true);
            }
            catch (Exception ex)
            {

                // A database error comes back as a failed result that carries the exception
                // message; it is not rethrown.
                return ObjectSerilization.GetSerilizedWithoutObject(ex.Message, false);
            }

            

        }
        /// <summary>
        /// Only favourites with is_delete false count as existing, so a row flagged as deleted does
        /// not block adding the trip again.
        /// </summary>
        public object AddTripToFavt(long user_id,long trip_id)
        {
            var fvt = db.FavtTrips.Where(x => x.user_id == user_id && x.trip_id == trip_id && x.is_delete == false).FirstOrDefault();
            if (fvt != null)
                return ObjectSerilization.GetSerilizedWithoutObject("This trip is already exist in your favourite list.", false);



            // The new favourite starts with is_delete false, which the existence checks here and
            // in DelFavtTrip rely on.
            Buisness.Core.DbContext.FavtTrip fvtTrip = new Buisness.Core.DbContext.FavtTrip();
            fvtTrip.user_id = user_id;
            fvtTrip.trip_id = trip_id;
            fvtTrip.is_delete = false;
            try
            {
                db.FavtTrips.Add(fvtTrip);
                db.SaveChanges();
                return ObjectSerilization.GetSerilizedWithoutObject("This trip has been added to your favourite list.", true);
            }
            catch(Exception ex)
            {
                return ObjectSerilization.GetSerilizedWithoutObject(ex.Message, false);
            }

        }
        /// <summary>
        /// Only a favourite that is not flagged as deleted is found. It is then removed physically
        /// with Remove rather than flagged through is_delete.
        /// </summary>
        public object DelFavtTrip(long user_id,long trip_id)
        {
            var fvt = db.FavtTrips.Where(x => x.user_id == user_id && x.trip_id == trip_id && x.is_delete == false).FirstOrDefault();
            if (fvt == null)
                return ObjectSerilization.GetSerilizedWithoutObject("No Trip found", false);
             
            try
            {
                db.FavtTrips.Remove(fvt);
                db.SaveChanges();
                return ObjectSerilization.GetSerilizedWithoutObject("Trip has been removed from your favourite list.", true);
            }
            catch(Exception ex)
            {
                return ObjectSerilization.GetSerilizedWithoutObject(ex.Message, false);
            }
        }

        /// <summary>
        /// The image string goes to DocumentManager.SaveFile with the folder /UserImages/{Id}/ and
        /// a .jpg extension. The path it returns is stored and sent back with every ~ removed, so
        /// Id 42 gets the folder /UserImages/42/.
        /// </summary>
        public object UpdateUserProfileImage(string ImageUrl, long Id)
        {
            Buisness.Core.DbContext.User user = db.Users.Find(Id);
            // A null ImageUrl leaves the stored image as it is and returns a failure.
            if (ImageUrl != null)
            {
                user.ProfileImagePath = DocumentManager.SaveFile(ImageUrl, "/UserImages/" + Id.ToString() + "/", ".jpg");
                // Replace only builds the value sent back to the caller; the stored
                // ProfileImagePath keeps whatever SaveFile returned.
                var imgPath = new { url = user.ProfileImagePath.Replace("~", "") };
                db.SaveChanges();
                return ObjectSerilization.GetSerilizedObject("User Profile Updated", true, imgPath);
            }


            return ObjectSerilization.GetSerilizedWithoutObject("Image string required", false);
        }

        /// <summary>
        /// All inserts share one transaction. The user row comes first, then the optional address,
        /// then for role 3 with a licence number the licence, the subscription and the optional
        /// business name. Any exception rolls the inserts back and returns its message.
        /// </summary>
        public object UserRegistraion(UserModel users)
        {
            using (var transscation = db.Database.BeginTransaction())
            {
                try
                {

                    // The email must be unique among all users, deleted and inactive ones
                    // included, since this query has no status filter.
                    var userFindByEmail = db.Users.FirstOrDefault(x => x.Email == users.Email);
                    if (userFindByEmail != null)
                    {
                        // The rollback ends the transaction before the early return; nothing has
                        // been written at this point.
                        transscation.Rollback();
                        return ObjectSerilization.GetSerilizedWithoutObject("Email Aready exist", false);
                    }
                    // A null or empty ContactNumber skips the uniqueness check, so several
                    // accounts may be stored without a number.
                    if (users.ContactNumber != null && !string.IsNullOrEmpty(users.ContactNumber))
                    {
                        var userFindByNumber = db.Users.FirstOrDefault(x => x.ContactNumber == users.ContactNumber);
                        if (userFindByNumber != null)
                        {
                            transscation.Rollback();
                            return ObjectSerilization.GetSerilizedWithoutObject("This number already exist associated with with another account", false);
                        }
                    }
                   
                    // New accounts start active, unverified and not deleted, with ModifyBy fixed
                    // at 1.
                    Buisness.Core.DbContext.User _user = new Buisness.Core.DbContext.User();
                    _user.IsActive = true;
                    _user.IsVarified = false;
                    _user.IsDeleted = false;
                    _user.FullName = users.Name;
                    _user.Gender = users.Gender;
                    _user.CreatedDate = DateTime.Now;
                    _user.ModifyBy = 1;
                    // Only the hash of the submitted password is stored.
                    _user.Password = PasswordHash.Hash(users.Password);
                    _user.Remarks = users.Remarks;
                    _user.ModifyDate = DateTime.Now;
                    _user.Email = users.Email;
                    _user.RoleId = users.RoleId;
                    _user.PhoneNumber = users.PhoneNumber;
                    _user.DateOfBirth = users.DateOfBirth;
                    _user.FirebaseToken = users.FirebaseToken;

                    _user.PhoneNumber = users.PhoneNumber;
                    _user.ContactNumber = users.ContactNumber;


                    db.Users.Add(_user);
                    // This first SaveChanges fills _user.Id with the key assigned on insert. The
                    // image folder, the address, the licence, the subscription and the operator
                    // info all depend on it, so it must come before them.
                    db.SaveChanges();

                    if (users.ProfileImage != null)
                    {
                        // For user 57 the folder is ~/UserImages/57/. The ~ stays in the database,
                        // and UserHelper strips it when the profile is read.
                        _user.ProfileImagePath = DocumentManager.SaveFile(users.ProfileImage, "~/UserImages/" + _user.Id.ToString() + "/", ".jpg");

                    }
                    db.SaveChanges();
                    if (users.FullAddress != null)
                    {
                        Buisness.Core.DbContext.Address _Address = new Buisness.Core.DbContext.Address();
                        // The address row takes the user's Id as its own Id. UserUpdate relies on
                        // this when it calls Addresses.Find(users.Id).
                        _Address.Id = _user.Id;
                        _Address.PermentAddress = users.FullAddress;
                        _Address.CityId = users.CityId;

                        db.Addresses.Add(_Address);
                        db.SaveChanges();
                    }

                    // The licence, the subscription and the business name are created only when
                    // RoleId is 3 and a licence number is given; a role 3 registration without a
                    // licence gets none of the three.
                    if (users.Licence != null && users.Licence.LicenceNumber != null && users.RoleId == 3)
                    {
                        Buisness.Core.DbContext.LicenceNo licence = new Buisness.Core.DbContext.LicenceNo();


                        if (users.Licence.LicenceImage != null)
                        {
                            licence.FileUrl = DocumentManager.SaveFile(users.Licence.LicenceImage, "~/LicenceNo/" + _user.Id.ToString() + "/", ".jpg");
                            // The caller's model is changed in place: its LicenceImage now holds
                            // the saved path instead of the uploaded content.
                            users.Licence.LicenceImage = licence.FileUrl;
                        }

                        licence.LicenceNo1 = users.Licence.LicenceNumber != null ? users.Licence.LicenceNumber : "";
                        licence.ModifyBy = 1;
                        licence.ModifyDate = DateTime.Now;
                        // Missing remarks default to "No Remarks". Status starts false, and
                        // UserHelper reports it as IsLicenceVarified, so the licence reads as
                        // unverified until UpdateLicenseStatus sets it.
                        licence.Remakrs = users.Licence.Remakas != null ? users.Licence.Remakas : "No Remarks";
                        licence.Status = false;
                        licence.UId = _user.Id;
                        licence.CreatrdDate = DateTime.Now;




                        db.LicenceNoes.Add(licence);
                        db.SaveChanges();

                        Buisness.Core.DbContext.SubscriptionPackage subscriptionPackage = new Buisness.Core.DbContext.SubscriptionPackage();
                        subscriptionPackage.CreatedDate = DateTime.Now;
                        subscriptionPackage.ModifyDate = DateTime.Now;
                        subscriptionPackage.UId = _user.Id;
                        subscriptionPackage.IsActive = true;
                        // The subscription points at users.PackageId through OId and starts
                        // active. UserHelper later reads the first active subscription of the user
                        // to fill PackageId and PackageName.
                        subscriptionPackage.OId = users.PackageId;

                        db.SubscriptionPackages.Add(subscriptionPackage);
                        db.SaveChanges();




                        if (users.BuisnessName != null)
                        {
                            Buisness.Core.DbContext.OperatorInfo operatorInfo = new Buisness.Core.DbContext.OperatorInfo();
                            operatorInfo.BuisnessName = users.BuisnessName;
                            // Operator info also uses the user's Id as its key, which UserUpdate
                            // relies on with OperatorInfoes.Find(users.Id).
                            operatorInfo.Id = _user.Id;
                            db.OperatorInfoes.Add(operatorInfo);
                            db.SaveChanges();
                        }



                    }

                    transscation.Commit();
                    try
                    {
                        // The mail body is built from the submitted name and email, not from the
                        // stored row.
                        var message = EmailTemplates.WelcomeEmailString(users.Name, users.Email);
                        EmailSender.SendEmail(users.Email, "Welcome to SelriRix", message);
                    }
                    catch (Exception)
                    {
                        // The user is committed: a welcome mail that fails does not undo the registration
                    }
                    return ObjectSerilization.GetSerilizedWithoutObject("Users Registred", true);


                }
                catch (Exception ex)
                {
                    // Rolling back here undoes every row inserted since BeginTransaction. The
                    // caller gets the exception message as a failed result.
                    transscation.Rollback();
                    return ObjectSerilization.GetSerilizedWithoutObject(ex.Message, false);
                }

            }
        }

        /// <summary>
        /// Checks that the new email and contact number belong to no other user. It then updates
        /// the profile fields, the address and, for role 3, the business name, all in one
        /// transaction that is written by a single SaveChanges.
        /// </summary>
        public object UserUpdate(UserModel users)
        {
            using (var transscation = db.Database.BeginTransaction())
            {
                try
                {
                   

                    // The Id != users.Id condition lets users keep their own email; only a match
                    // on another user is a conflict.
                    var userFindByEmail = db.Users.FirstOrDefault(x => x.Email == users.Email && x.Id != users.Id);


                    if (userFindByEmail != null)
                    {
                        transscation.Rollback();
                        return ObjectSerilization.GetSerilizedWithoutObject("Email already exist", false);
                    }
                    // The number is trimmed only for this test, so a value of spaces skips the
                    // check, while the untrimmed value is what gets stored below.
                    if(users.ContactNumber != null && !string.IsNullOrEmpty(users.ContactNumber.Trim()))
                    {
                        var userFindByNumber= db.Users.FirstOrDefault(x => x.ContactNumber == users.ContactNumber && x.Id != users.Id);
                        if (userFindByNumber != null)
                        {
                            transscation.Rollback();
                            return ObjectSerilization.GetSerilizedWithoutObject("Number already exist with another account", false);
                        }
                    }




                    // For an unknown Id, Find returns null, the next line throws, and the catch
                    // below returns the exception message as a failure.
                    var _user = db.Users.Find(users.Id);
                    _user.FullName = users.Name;
                    _user.Gender = users.Gender;
                    // The editing user is recorded as the user themself.
                    _user.ModifyBy = users.Id;
                    _user.ModifyDate = DateTime.Now;
                    _user.PhoneNumber = users.PhoneNumber;
                    _user.DateOfBirth = users.DateOfBirth;
                    _user.PhoneNumber = users.PhoneNumber;
                    _user.ContactNumber = users.ContactNumber;
                    // Saving a profile always clears isDeactivated, so an update also reactivates
                    // the account.
                    _user.isDeactivated = false;
                    // Country and City hold ids; UserHelper turns them into names when the profile
                    // is read.
                    _user.Country = users.CountryId;
                    _user.City = users.CityId;


                    //Managing Full Address
                    if (users.FullAddress != null)
                    {

                        // The Address navigation decides whether the existing row, found through
                        // the shared key users.Id, is edited or a new row is added.
                        if (_user.Address != null)
                        {
                            var _Address = db.Addresses.Find(users.Id);
                            _Address.PermentAddress = users.FullAddress;
                            // A CityId of 0 leaves the city of an existing address unchanged, and
                            // leaves it unset on a new one.
                            if(users.CityId != 0)
                            {
                                _Address.CityId = users.CityId;

                            }


                        }
                        else
                        {
                            Buisness.Core.DbContext.Address _Address = new Buisness.Core.DbContext.Address();
                            _Address.Id = _user.Id;
                            _Address.PermentAddress = users.FullAddress;
                            if (users.CityId != 0)
                            {
                                _Address.CityId = users.CityId;

                            }
                            db.Addresses.Add(_Address);

                        }
                    }




                    //Managing Buisness Name

                    if (_user.RoleId == 3)
                    {
                        
                        if (users.BuisnessName != null)
                        {
                            // As with the address, an existing OperatorInfo row is found by the
                            // shared key; otherwise a new one is added under the user's Id.
                            if (_user.OperatorInfo != null)
                            {
                                var operatorInfo= db.OperatorInfoes.Find(users.Id);
                                operatorInfo.BuisnessName = users.BuisnessName;
                            }
                            else
                            {
                                Buisness.Core.DbContext.OperatorInfo operatorInfo = new Buisness.Core.DbContext.OperatorInfo();
                                operatorInfo.BuisnessName = users.BuisnessName;
                                operatorInfo.Id = _user.Id;
                                db.OperatorInfoes.Add(operatorInfo);

                            }

                        }

                    }






                    // Nothing is written before this point, so an exception in any earlier step
                    // leaves the database unchanged. The commit then makes the user, address and
                    // operator info changes final together.
                    db.SaveChanges();
                    transscation.Commit();

                    return ObjectSerilization.GetSerilizedWithoutObject("Users Updated", true);






                }
                catch (Exception ex)
                {
                    transscation.Rollback();
                    return ObjectSerilization.GetSerilizedWithoutObject(ex.Message, false);
                }
            }
        }

        /// <summary>
        /// Edits the user's licence when one exists and creates one otherwise. In both cases Status
        /// is set to false, so the licence needs approval again. No transaction is opened, because
        /// one SaveChanges writes the change.
        /// </summary>
        public object UpdateOptLiecence(DataEntites.Model.User.LicenceNo userlicence,long Uid)
        {

            try
            {

                // An unknown Uid gives a null user, and the next line throws into the catch below.
                var user = db.Users.Find(Uid);
                // The licence count chooses the branch. When several licences exist, only the
                // first one returned for the UId is edited.
                if (user.LicenceNoes.Count > 0)
                {
                    var licence = db.LicenceNoes.FirstOrDefault(x => x.UId == user.Id);
                    licence.ModifyBy = user.Id;
                    licence.ModifyDate = DateTime.Now;
                    licence.ModifyBy = Uid;
                    licence.LicenceNo1 = userlicence.LicenceNumber;
                    licence.Status = false;

                    // A null or empty image keeps the current FileUrl and changes only the number
                    // and the status.
                    if (userlicence.LicenceImage != null && !string.IsNullOrEmpty(userlicence.LicenceImage))
                    {
                        licence.FileUrl = DocumentManager.SaveFile(userlicence.LicenceImage, "~/LicenceNo/" + user.Id.ToString() + "/", ".jpg");
                    }

                    
                    

                }
                else
                {

                    Buisness.Core.DbContext.LicenceNo licenceno = new Buisness.Core.DbContext.LicenceNo();

                    if (userlicence.LicenceImage != null && !string.IsNullOrEmpty(userlicence.LicenceImage))
                    {
                        licenceno.FileUrl = DocumentManager.SaveFile(userlicence.LicenceImage, "~/LicenceNo/" + user.Id.ToString() + "/", ".jpg");
                        userlicence.LicenceImage = licenceno.FileUrl;
                    }

                    licenceno.LicenceNo1 = userlicence.LicenceNumber != null ? userlicence.LicenceNumber : "";
                    licenceno.ModifyBy = user.Id;
                    licenceno.ModifyDate = DateTime.Now;
                    // A new licence without remarks gets "Pending Verfication", where registration
                    // uses "No Remarks".
                    licenceno.Remakrs = userlicence.Remakas != null ? userlicence.Remakas : "Pending Verfication";
                    licenceno.Status = false;
                    licenceno.UId = user.Id;
                    licenceno.CreatrdDate = DateTime.Now;

                    db.LicenceNoes.Add(licenceno);


                }
                db.SaveChanges();
                return ObjectSerilization.GetSerilizedWithoutObject("You licence is updated and forwarded for verfication.", true);

            }
            catch(Exception ex)
            {
                return ObjectSerilization.GetSerilizedWithoutObject(ex.Message, false);
            }
        }

        /// <summary>
        /// Clears isDeactivated inside its own transaction. Errors are rolled back and not
        /// rethrown, so a caller such as UserHelper gets no sign that it failed.
        /// </summary>
        public void ReActivateUser(long id)
        {
            using (var tran = db.Database.BeginTransaction())
            {
                try
                {
                    // An unknown id makes Find return null, and the next line throws into the
                    // rollback below.
                    var user = db.Users.Find(id);
                    user.ModifyDate = DateTime.Now;
                    user.isDeactivated = false;

                    db.SaveChanges();
                    tran.Commit();


                }catch(Exception)
                {
                    tran.Rollback();

                }
            }
        }
        
        /// <summary>
        /// Copies a database user into a UserModel and resolves the role, country and city names,
        /// the social links, the address chain, the active package and the first licence. A null
        /// row gives null. Reading a deactivated user also reactivates it in the database.
        /// </summary>
        private UserModel UserHelper(Buisness.Core.DbContext.User dbUser)
        {
            UserModel user = new UserModel();
            if (dbUser != null)
            {
                user.Id = dbUser.Id;
                user.Name = dbUser.FullName;
                user.CreatedDate = dbUser.CreatedDate;
                user.Email = dbUser.Email;
                // The ?. operators let a null Gender stay null instead of throwing on Trim.
                user.Gender = dbUser?.Gender?.Trim();
                user.ModifyDate = dbUser.ModifyDate;
                user.RoleId = dbUser.RoleId;
                user.RoleName = dbUser.Role.Name;
                user.IsActive = dbUser.IsActive;
                user.IsUserTypeVarified = dbUser.IsUserTypeVarified;
                user.isDeactivated = dbUser.isDeactivated;
                if (dbUser.Country != null)
                {
                    // Country and City are stored as ids, and each Find turns one into its name.
                    user.Country = db.Countries.Find(dbUser.Country).Name;
                    user.CountryId = dbUser.Country;
                }
                if (dbUser.City != null)
                {
                    // If the address below has a city, CityId is overwritten with the address
                    // city, so the address takes precedence over the profile's City field.
                    user.CityId = dbUser.City;
                    user.City = db.Cities.Find(dbUser.City).Name;
                }
                // Each social link is copied together with the name of its SocailType.
                if (dbUser.UsersSocialLinks.Count > 0)
                {
                    foreach (var social in dbUser.UsersSocialLinks)
                    {
                        var singleSocail = new UsersSocialLinksToShow();
                        singleSocail.Url = social.Url;
                        singleSocail.TypeId = social.TypeId;
                        singleSocail.Type = social.SocailType.Name;
                        user.OperatorSocialLinks.Add(singleSocail);
                    }
                }

                if (dbUser.Address != null)
                {
                    
                    // The city, province and country names are read through the address's city
                    // chain. A null CityId leaves them unset, while FullAddress is still filled.
                    if(dbUser.Address.CityId != null)
                    {
                        user.CityId = dbUser.Address.CityId != null ? dbUser.Address.CityId : 0;
                        user.CityName = dbUser.Address.City.Name;
                        user.ProvinceName = dbUser.Address.City.Province.Name;
                        user.CountryName = dbUser.Address.City.Province.Country.Name;
                    }
                    

                    user.FullAddress = dbUser.Address.PermentAddress;
                }
                user.PhoneNumber = dbUser.PhoneNumber;
                user.ContactNumber = dbUser.ContactNumber;
                // Every ~ is removed, so ~/UserImages/57/x.jpg becomes /UserImages/57/x.jpg; a
                // path without ~ passes unchanged, and no stored path gives null.
                user.ProfileImage = dbUser.ProfileImagePath != null ? (dbUser.ProfileImagePath.Contains("~") ? dbUser.ProfileImagePath.Replace("~", "") : dbUser.ProfileImagePath) : null;
                user.FirebaseToken = dbUser.FirebaseToken;
                user.DateOfBirth = dbUser.DateOfBirth != null ? dbUser.DateOfBirth.Value : (DateTime?)null;
                user.IsVarified = dbUser.IsVarified;
                // IsLicenceVarified defaults to false. Only the licence loop below, which runs for
                // role 3 users, can change it.
                user.IsLicenceVarified = false;
                user.BuisnessName = dbUser.OperatorInfo != null ? dbUser.OperatorInfo.BuisnessName : "";


                // Only the first active subscription that the query returns is used.
                var activedPackage = db.SubscriptionPackages.FirstOrDefault(x => x.UId == user.Id && x.IsActive == true);
                if (activedPackage != null)
                {
                    user.PackageId = activedPackage.OId;
                    // Put This Under Check Because it is somtime giving error becuse of Operator Default Package,
                    user.PackageName = activedPackage.OperatorPackage != null ? activedPackage.OperatorPackage.Name : null;
                }



                // Operator
                if (dbUser.LicenceNoes != null && user.RoleId == 3)
                {
                    // The loop breaks after its first pass, so only one licence is copied, and its
                    // Status also becomes IsLicenceVarified.
                    foreach (var licence in dbUser.LicenceNoes)
                    {
                        user.Licence.CreatedDate = (DateTime) licence.CreatrdDate;
                        user.Licence.Id = licence.Id;
                        user.Licence.LicenceNumber = licence.LicenceNo1;
                        user.Licence.LicenceImage = licence.FileUrl != null ? (licence.FileUrl.Contains("~") ? licence.FileUrl.Replace("~", "") : licence.FileUrl) : null;
                        user.Licence.Status = licence.Status;

                        user.IsLicenceVarified = licence.Status;

                        break;
                    }
                }

                // A deactivated user gets NeedToShowWelcomeBack and is reactivated at once through
                // ReActivateUser. The returned model still holds isDeactivated true, because it
                // was copied from the row before the reactivation.
                if (dbUser.isDeactivated != null && dbUser.isDeactivated.GetValueOrDefault())
                {
                    user.NeedToShowWelcomeBack = true;
                    ReActivateUser(user.Id);
                }
                else
                {
                    user.NeedToShowWelcomeBack = false;
                }

                return user;

            }
            return null;
        }

        /// <summary>
        /// Builds the public view of an operator: contact data, all reviews from
        /// Get_Operators_Review with their count and average, the number of completed trips and a
        /// short list of recent trips. An unknown Id gives a failure result.
        /// </summary>
        public object GetTripOperatorInfoById(long Id)
        {
            TripOperatorInfo operatorInfo = new TripOperatorInfo();
            var dbUser=db.Users.Find(Id);
            if (dbUser != null)
            {
                operatorInfo.BuisnessName = dbUser.OperatorInfo != null ? dbUser.OperatorInfo.BuisnessName : "";
                operatorInfo.Address = dbUser.Address != null ? dbUser.Address.PermentAddress : "";
                operatorInfo.PhoneNumber = dbUser.ContactNumber;
                operatorInfo.MobileNumber = dbUser.PhoneNumber;
                operatorInfo.IsVarified = dbUser.IsVarified;
                operatorInfo.ProfileImage = dbUser.ProfileImagePath;
                operatorInfo.Email = dbUser.Email;
                operatorInfo.OperatorId = dbUser.Id;
                SqlParameter user_id= new SqlParameter("OperatorId", SqlDbType.BigInt) { Value = Id };
                var reviews= DataEntites.GeneraicRepositroy.SpRepository<OperatorsReviews>.GetListWithStoreProcedure(@"exec Get_Operators_Review @OperatorId", user_id);
                operatorInfo.OperatorReviews = reviews;
                operatorInfo.TotalReviews = reviews.Count();
                var rating = reviews.Sum(x => x.TripStar);
                if (reviews.Count > 0)
                {
                    // The average is truncated to an int: stars 5, 4 and 4 sum to 13, and 13 / 3 =
                    // 4.33 becomes 4. The Count check keeps a zero review count from being used as
                    // a divisor.
                    operatorInfo.AvgReviews = (int)(rating / reviews.Count());

                }
                else
                {
                    operatorInfo.AvgReviews = 0;

                }


                // The call with 10 as its last argument supplies the trips listed below. The same
                // call with int.MaxValue is made only to count them all, and only when the first
                // call returned any.
                var completedTrips= db.GetAllCompletedTripByUserId(Id, 1, 1, 10).ToList();
                if(completedTrips.Count > 0)
                {
                    operatorInfo.CompletedTrips = db.GetAllCompletedTripByUserId(Id, 1, 1, int.MaxValue).Count;
                    foreach (var comTrips in completedTrips)
                    {
                        var trip = new OperatorTrips();
                        trip.Id = comTrips.Id;
                        trip.Title = comTrips.Title;
                        operatorInfo.OperatorRecentTrips.Add(trip);

                    }

                }






                return ObjectSerilization.GetSerilizedObject("Operator Info Found", true, operatorInfo);


            }


            return ObjectSerilization.GetSerilizedWithoutObject("No Operator Info Found", false);
        }

        /// <summary>
        /// The paging values in the response come from the first row, because each UsersComplaint
        /// row carries PageSize, PageNo and TotalPage. An empty page gives a failure result, not an
        /// empty list.
        /// </summary>
        public object GetComplaintByUserId(long Id,int pageNo,int pageSize)
        {

            SqlParameter userId = new SqlParameter("UserId", SqlDbType.BigInt) { Value = Id };
            SqlParameter pageNumber= new SqlParameter("PageNumber", SqlDbType.Int) { Value = pageNo };
            SqlParameter RowOfPageNumber = new SqlParameter("RowOfPage", SqlDbType.Int) { Value = pageSize };
            var userComplaint= DataEntites.GeneraicRepositroy.SpRepository<UsersComplaint>
                .GetListWithStoreProcedure(@"exec Get_Complaint_BY_UId 
                                @UserId,@PageNumber,@RowOfPage", userId,pageNumber,RowOfPageNumber);

            if (userComplaint.Count > 0)
            {
                return ObjectSerilization.GetSerilizedObject("Complaints Founds", true, userComplaint,userComplaint[0].PageSize,userComplaint[0].PageNo,userComplaint[0].TotalPage);
            }
            else
            {
                return ObjectSerilization.GetSerilizedWithoutObject("No Comlaint Found", false);
            }
        }

        /// <summary>
        /// Replaces the stored FirebaseToken. An unknown UId throws on the null user and comes back
        /// as a failed result with the exception message.
        /// </summary>
        public object UpdateToken(FirebaseToken firebaseToken, long UId)
        {
            try
            {
                var user = db.Users.Find(UId);
                user.FirebaseToken = firebaseToken.Token;
                user.ModifyDate = DateTime.Now;
                db.SaveChanges();

                return ObjectSerilization.GetSerilizedWithoutObject("Toke Updated", true);
            }
            catch(Exception ex)
            {
                return ObjectSerilization.GetSerilizedWithoutObject(ex.Message, false);
            }
        }

        /// <summary>
        /// Runs several stored procedures for each operator on the requested page: one for review
        /// totals and average stars, one for the trip total, and getTripByOptId with status 3 for
        /// the scheduled trips. The paging values come from the first operator row.
        /// </summary>
        public object GetAllOperators(int pageNo, int pageSize)
        {
            List<AllOperatorModel> list = new List<AllOperatorModel>();
            SqlParameter pageNumber = new SqlParameter("PageNumber", SqlDbType.Int) { Value = pageNo };
            SqlParameter RowOfPageNumber = new SqlParameter("RowOfPage", SqlDbType.Int) { Value = pageSize };
            var operators = DataEntites.GeneraicRepositroy.SpRepository<Users>.GetListWithStoreProcedure(@"exec GetAllOperators @PageNumber,@RowOfPage", pageNumber, RowOfPageNumber);

            if (operators.Any())
            {
                foreach(var op in operators)
                {
                    var proOp = new AllOperatorModel();
                    proOp.BasicInfo = op;
                    var reivewsCount= new ReviewsCount();
                    SqlParameter RevuserId = new SqlParameter("OperatorId", SqlDbType.BigInt) { Value = op.Id };
                    // Each procedure call gets its own SqlParameter objects, even for the same
                    // value, because ADO.NET lets a SqlParameter belong to only one parameter
                    // collection at a time and reusing it throws.
                    SqlParameter tripOptId = new SqlParameter("OperatorId", SqlDbType.BigInt) { Value = op.Id };
                    reivewsCount = DataEntites.GeneraicRepositroy.SpRepository<ReviewsCount>.GetSingleObjectWithStoreProcedure(@"exec TotalReviewsAndAvgStarts @OperatorId", RevuserId);
                    proOp.AvgStars = reivewsCount.AvgStars;
                    proOp.TotalRevews = reivewsCount.TotalReviews;

                    var totalTripsOp = DataEntites.GeneraicRepositroy.SpRepository<ReviewsCount>.GetSingleObjectWithStoreProcedure(@"exec TotalOperatorTrips @OperatorId", tripOptId);
                    // TotalOperatorTrips returns its count in the ReviewsCount shape, so the trip
                    // total is read from its TotalReviews field.
                    proOp.TotalTrips = totalTripsOp.TotalReviews;
                    SqlParameter tripOp_Id = new SqlParameter("OperatorId", SqlDbType.BigInt) { Value = op.Id };
                    SqlParameter tripPendingStats = new SqlParameter("StatusId", SqlDbType.Int) { Value = 3 };
                    var listTrips = DataEntites.GeneraicRepositroy.SpRepository<DataEntites.Model.OperatorTripStatus>.GetListWithStoreProcedure(@"exec Get_Operators_Trips_BY_Operator_Id @OperatorId,@StatusId", tripOp_Id, tripPendingStats);
                    proOp.ScheduleTrips = getTripByOptId(op.Id, 3);




                    list.Add(proOp);




                }



            return ObjectSerilization.GetSerilizedObject("Users Founds", true, list,operators[0].PageSize,operators[0].PageNo,operators[0].TotalPage);
            }
            else
            {
                return ObjectSerilization.GetSerilizedWithoutObject("No Users Founds", false);
            }
        }
        /// <summary>
        /// Status 0 builds every trip with full details (review list, images and itinerary); any
        /// other status builds only the summary. No matching trips gives an empty list, never null.
        /// </summary>
        public List<TripModel> getTripByOptId(long optId,int TripStatusId)
        {

            SqlParameter StatusId = new SqlParameter("TripStatusId", SqlDbType.Int) { Value = TripStatusId };
            SqlParameter OptId = new SqlParameter("optId", SqlDbType.VarChar) { Value = optId };
            var tripInfo = DataEntites.GeneraicRepositroy.SpRepository<TripBasicInfo>.GetListWithStoreProcedure(@"exec GetScheduleTripsByOptId @optId, @TripStatusId", OptId, StatusId);
            if (tripInfo.Any())
            {
                var tList = new List<TripModel>();
                foreach (var trip in tripInfo)
                {
                    
                    bool isDetials = false;
                    if(TripStatusId == 0)
                    {
                        isDetials = true;
                    }
                       
                    tList.Add(getGenaricTrip(trip,isDetials));
                }

                return tList;
            }

            return new List<TripModel>();

        }

        /// <summary>
        /// roleId defaults to 0, and getTripByOptId passes none, so in that path the else branch
        /// runs and loads both the operator's review totals and all of their reviews.
        /// </summary>
        private TripModel getGenaricTrip(TripBasicInfo tripBasicInfo, bool isDetials, int roleId = 0)
        {
            var trip = new TripModel();
            if (tripBasicInfo != null)
            {
                trip.TripBasicInfo = tripBasicInfo;
                SqlParameter tripOp_user_id = new SqlParameter("OperatorId", SqlDbType.BigInt) { Value = tripBasicInfo.UId };
                SqlParameter OpUserId = new SqlParameter("OperatorId", SqlDbType.BigInt) { Value = tripBasicInfo.UId };
                SqlParameter Op_user_TripId = new SqlParameter("TripId", SqlDbType.BigInt) { Value = tripBasicInfo.Id };
                var reivewsCount = new ReviewsCount();
                var reviews = new List<OperatorsReviews>();
                // With role 3 only the reviews of this trip are loaded and reivewsCount stays a
                // new ReviewsCount, so AvgStars and TotalRevews receive that object's default
                // values.
                if(roleId > 0 && roleId == 3)
                {
                    reviews = SpRepository<OperatorsReviews>.GetListWithStoreProcedure(@"exec Get_Operators_Review_By_TId @OperatorId,@TripId", tripOp_user_id, Op_user_TripId);
                }
                else
                {
                    reivewsCount = SpRepository<ReviewsCount>.GetSingleObjectWithStoreProcedure(@"exec TotalReviewsAndAvgStarts @OperatorId", OpUserId);
                    reviews = SpRepository<OperatorsReviews>.GetListWithStoreProcedure(@"exec Get_Operators_Review @OperatorId", tripOp_user_id);
                }
               

                // The star totals are copied only when at least one review came back; otherwise
                // the trip keeps the defaults of TripModel.
                if (reviews.Count > 0)
                {
                    trip.AvgStars = reivewsCount.AvgStars;
                    trip.TotalRevews = reivewsCount.TotalReviews;
                }
                trip.TripStatus = tripBasicInfo.TripStatus;
                trip.IsBoost = tripBasicInfo.IsBoost;
                // Amount 200 with DiscountPercentage 15 gives CurrentAmount 200 * (100 - 15) / 100
                // = 170. A null or zero discount takes the else branch, where CurrentAmount equals
                // Amount and the discount is 0.
                if (tripBasicInfo.DiscountPercentage !=null && tripBasicInfo.DiscountPercentage > 0)
                {
                    trip.tripPrices.ActualAmount = tripBasicInfo.Amount;

                    trip.tripPrices.CurrentAmount = (double)(tripBasicInfo.Amount * (100 - tripBasicInfo.DiscountPercentage) / 100);
                    trip.tripPrices.DiscountPercentage = (double)tripBasicInfo.DiscountPercentage;
                    trip.tripPrices.HavePromo = tripBasicInfo.Is_Promo;
                    trip.tripPrices.PromoCode = tripBasicInfo.PromoCode;
                    trip.tripPrices.trip_id = (long)tripBasicInfo.Id;
                        trip.tripPrices.user_id = tripBasicInfo.UId;
                    trip.tripPrices.PromoCode = tripBasicInfo.PromoCode;

                }
                else
                {
                    trip.tripPrices.ActualAmount = tripBasicInfo.Amount;
                    trip.tripPrices.CurrentAmount = tripBasicInfo.Amount;
                    trip.tripPrices.DiscountPercentage = 0;
                    trip.tripPrices.PromoCode = tripBasicInfo.PromoCode;
                    trip.tripPrices.HavePromo = tripBasicInfo.Is_Promo;
                    trip.tripPrices.trip_id = (long)tripBasicInfo.Id;
                        trip.tripPrices.user_id = tripBasicInfo.UId;
                        trip.tripPrices.PromoCode = tripBasicInfo.PromoCode;

                }


                // Only the first Facilties row of the trip is used, and its null text fields
                // become empty strings.
                var Faclity = db.Facilties.FirstOrDefault(x => x.TripId == tripBasicInfo.Id);
                if (Faclity != null)
                {
                    trip.Faclities.Id = Faclity.Id;
                    trip.Faclities.Transportation = Faclity.Transportation != null ? Faclity.Transportation : "";
                    trip.Faclities.Facalities = Faclity.FacalitiesList != null ? Faclity.FacalitiesList : "";
                    trip.Faclities.Accommodiation = Faclity.Accommodation != null ? Faclity.Accommodation : "";

                    trip.Faclities.HaveTransport = Faclity.HaveTransport;
                    trip.Faclities.HaveAccomodation = Faclity.HaveAccomodation;
                    trip.Faclities.HaveMeals = Faclity.HaveMeals;
                    trip.Faclities.HaveFirstAid = Faclity.HaveFirstAid;
                    trip.Faclities.Icon_Accomodation = Faclity.Icon_Accomodation;
                    trip.Faclities.Icon_Meals = Faclity.Icon_Meals;
                    trip.Faclities.Icon_FirstAid = Faclity.Icon_FirstAid;
                    trip.Faclities.Icon_Transport = Faclity.Icon_Transport;
                }

                // The review list, the images and the itinerary are loaded only for detailed
                // trips, which keeps the summary listings to fewer queries.
                if (isDetials) {
                    if (reviews.Count() > 0)
                    {
                        trip.TripReviews = reviews;
                    }


                    // The query is not materialized, so Any and the foreach each send it to the
                    // database.
                    var tripImages = db.TripImages.Where(x => x.TripId == tripBasicInfo.Id);
                    if (tripImages.Any())
                    {
                        foreach (var tri in tripImages)
                        {
                            var singTripImage = new TripImages();
                            singTripImage.Id = tri.Id;
                            singTripImage.IsActive = tri.IsActive;
                            singTripImage.CreatedDate = tri.CreatedDate;
                            singTripImage.ImageUrl = tri.ImageUrl;
                            singTripImage.ModifyDate = tri.ModifyDate;
                            singTripImage.ModifybyId = tri.MofifyBy;
                            trip.TripImages.Add(singTripImage);
                        }
                    }

                    var iterineryPlans = db.Iternaryplans.Where(x => x.TripId == tripBasicInfo.Id).ToList();

                    if (iterineryPlans.Count > 0)
                    {
                        // Each itinerary entry is copied with its DayPlans, giving one
                        // IternaryPlan per day with that day's tasks nested inside.
                        foreach (var itr in iterineryPlans)
                        {
                            var itrPlans = new IternaryPlan();
                            itrPlans.Id = itr.Id;
                            itrPlans.DayName = itr.DyaNumber;
                            if (itr.DayPlans.Count > 0)
                            {
                                foreach (var day in itr.DayPlans)
                                {
                                    var dayPlan = new DataEntites.Model.Trip.DayPlan();
                                    dayPlan.DayId = day.DyId;
                                    dayPlan.TaskDetaisl = day.TaskDetails;
                                    dayPlan.Id = day.Id;
                                    itrPlans.DayPlan.Add(dayPlan);


                                }

                            }
                            trip.IternaryPlan.Add(itrPlans);

                        }
                    }


                }
            }



            return trip;

        }
        /// <summary>
        /// The list is not paged, and an empty result gives a failure instead of an empty list.
        /// </summary>
        public object GetAllUsers()
        {
            
            var users = DataEntites.GeneraicRepositroy.SpRepository<Users>.GetListWithStoreProcedure(@"exec GetAllUsers");
            if (users.Any())
            {
                return ObjectSerilization.GetSerilizedObject("Users Founds", true, users);
            }
            else
            {
                return ObjectSerilization.GetSerilizedWithoutObject("No Users Founds", false);
            }
        }

        /// <summary>
        /// This goes through UserHelper like the other profile lookups, so opening a deactivated
        /// user here also reactivates that account.
        /// </summary>
        public object GetAllUsersByIdForAdmin(long Id)
        {
            Buisness.Core.DbContext.User dbUser = db.Users.FirstOrDefault(x => x.Id == Id && x.IsDeleted == false);
            if (dbUser != null)
            {
                return ObjectSerilization.GetSerilizedObject("Users Founds", true, UserHelper(dbUser));
            }
            return ObjectSerilization.GetSerilizedWithoutObject("No Users Founds", false);
        }

        /// <summary>
        /// Sets the role and marks the user type verified. Switching to role 3 also adds an active
        /// subscription with OId 1, and calling it twice with role 3 adds a second one.
        /// </summary>
        public bool UpdateUserType(long Id, int roleId)
        {
            var user = db.Users.Find(Id);
            if (user != null)
            {
                user.RoleId = roleId;
                user.IsUserTypeVarified = true;
                user.ModifyBy = Id;
                user.ModifyDate = DateTime.Now;
                if (user.RoleId == 3)
                {
                    Buisness.Core.DbContext.SubscriptionPackage subscriptionPackage = new Buisness.Core.DbContext.SubscriptionPackage();
                    subscriptionPackage.CreatedDate = DateTime.Now;
                    subscriptionPackage.ModifyDate = DateTime.Now;
                    subscriptionPackage.UId = user.Id;
                    subscriptionPackage.IsActive = true;
                    subscriptionPackage.OId = 1;

                    db.SubscriptionPackages.Add(subscriptionPackage);
                    // In the role 3 case this SaveChanges already writes the role change as well.
                    // The later call matters for the other roles.
                    db.SaveChanges();
                }



                db.SaveChanges();
                return true;
            }
            return false;
        }

        public Buisness.Core.DbContext.Role GetRoleById(int Id)
        {
            // Find returns null when no role has this Id.
            return db.Roles.Find(Id);
        }

        /// <summary>
        /// Overwrites the email, role, gender and name, and always replaces the password with a new
        /// hash of userModel.Password.
        /// </summary>
        public object UpdateAdminUser(UserModel userModel)
        {

            if (userModel != null)
            {
                var user = db.Users.Find(userModel.Id);

                if (user != null)
                {
                    var userFindByEmail= db.Users.FirstOrDefault(x => x.Email == userModel.Email && x.Id != userModel.Id);
                    // This conflict result is a plain anonymous object with isSuccess and message,
                    // unlike the ObjectSerilization results of the other branches.
                    if (userFindByEmail != null)
                        return new { isSuccess = false, message = "Email Already Exist" };

                    user.Email = userModel.Email;
                    user.Password = PasswordHash.Hash(userModel.Password);
                    user.RoleId = userModel.RoleId;
                    
                    user.Gender = userModel.Gender;
                    user.FullName = userModel.Name;


                    db.SaveChanges();
                    return ObjectSerilization.GetSerilizedWithoutObject("User Updated", true);

                }
                return ObjectSerilization.GetSerilizedWithoutObject("No user found", false);

            }


            return ObjectSerilization.GetSerilizedWithoutObject("Values requried", false);

        }

        public object GetComplaint()
        {
            var comlaintsSp = DataEntites.GeneraicRepositroy.SpRepository<ComplaintModels>.GetListWithStoreProcedure(@"exec Get_ComplaintList", new string[] { });
            if (comlaintsSp.Count > 0)
            {
                return ObjectSerilization.GetSerilizedObject("Complaints Founds", true, comlaintsSp);
            }
            else
            {
                return ObjectSerilization.GetSerilizedWithoutObject("No Comlaint Found", false);
            }
        }

        /// <summary>
        /// type picks the flag and is compared case-sensitively. "R" sets IsResolved and records
        /// the resolver and the time, "V" sets only IsVisited, and any other value changes nothing.
        /// An unknown Id leaves comp null, and the R or V branch then throws, since this method has
        /// no catch.
        /// </summary>
        public object UpdateComplaintStatus(long Id, bool status, string type,long userID)
        {

            var comp = db.Complaints.Find(Id);

            if(type == "R")
            {
                comp.IsResolved = status;
                comp.ModifyDate = DateTime.Now;
                comp.ResolvedBy = userID;
                comp.ModifyById = userID;
                db.SaveChanges();
                return ObjectSerilization.GetSerilizedWithoutObject("Complaint Status Updated", true);

            }else if(type == "V")
            {
                comp.IsVisited = status;
                comp.ModifyById = userID;
                db.SaveChanges();
                return ObjectSerilization.GetSerilizedWithoutObject("Complaint Status Updated", true);

            }


            return ObjectSerilization.GetSerilizedWithoutObject("Nothing to update", false);

        }

        /// <summary>
        /// Marks the review as checked by an admin and replaces its text with the supplied Reviews.
        /// </summary>
        public object UpdateTripReviewsAdmin(DataEntites.Model.Trip.TripReview tripReview)
        {
            var review = db.TripReviews.Find(tripReview.Id);
            review.IsAdminReviewd = true;
            review.Reviews = tripReview.Reviews; 
            db.SaveChanges();

            return ObjectSerilization.GetSerilizedWithoutObject("Reviews Updated", true);
        }

        public object GetAllCounts()
        {
            // A null result from the procedure gives a failure result; any other result is sent
            // back as it is.
            var counts = DataEntites.GeneraicRepositroy.SpRepository<AllCounter>.GetSingleObjectWithStoreProcedure(@"exec GetAllCounts");
            if (counts != null)
            {
                return ObjectSerilization.GetSerilizedObject("Count Found", true, counts);
            }
            else
            {
                return ObjectSerilization.GetSerilizedWithoutObject("Count Found", false);
            }
        }

        /// <summary>
        /// Setting Status false hides the user from GetUserByEmail and the login lookup, since both
        /// require IsActive. An unknown Id throws inside the try and returns the generic failure.
        /// </summary>
        public object UpdateStatus(long Id, bool Status)
        {
            try
            {
                var user = db.Users.Find(Id);
                user.IsActive = Status;
                db.SaveChanges();
                return ObjectSerilization.GetSerilizedWithoutObject("Users status updated", true);
            }
            catch(Exception)
            {
                return ObjectSerilization.GetSerilizedWithoutObject("An Error ouces", false);
            }
        }

        /// <summary>
        /// Id is the user's id, not the licence's: the first licence with that UId is updated,
        /// matched the same way as in UpdateOptLiecence, and the approver is recorded in both
        /// ModifyBy and ValidBy.
        /// </summary>
        public object UpdateLicenseStatus(long modifyBy,long Id,bool Status)
        {
            try
            {
                var licence = db.LicenceNoes.Where(x=> x.UId == Id).FirstOrDefault();
                if(licence != null)
                {
                    licence.Status = Status;
                    licence.ModifyBy = modifyBy;
                    licence.ValidBy = modifyBy;
                    db.SaveChanges();
                    return ObjectSerilization.GetSerilizedWithoutObject("Users license status updated", true);

                }
                return ObjectSerilization.GetSerilizedWithoutObject("No licenece found for this operator", false);


            }
            catch (Exception)
            {
                return ObjectSerilization.GetSerilizedWithoutObject("An Error ouces", false);
            }
        }

        public object GetUsersPackageSubscription(bool status)
        {
            // The flag is passed as a bit to GetUsersPackages, and the list is returned with
            // success even when it is empty.
            SqlParameter paramStatus = new SqlParameter("Status", SqlDbType.Bit) { Value = status };
            var subscriptions = DataEntites.GeneraicRepositroy.SpRepository<OperatorSubPackage>.GetListWithStoreProcedure(@"exec GetUsersPackages @Status", paramStatus);

            return ObjectSerilization.GetSerilizedObject("Packages List", true, subscriptions);
        }

        /// <summary>
        /// The payment flag is saved first, and then the user is emailed a receipt with the package
        /// name, price and trip limit. The mail goes out whether status is true or false. A mail
        /// error is not caught, so it throws after the flag is already stored.
        /// </summary>
        public object ChangePaymentStatus(long Id,bool status)
        {
            var packageSub = db.SubscriptionPackages.Find(Id);
            packageSub.IS_Payment = status;
            packageSub.ModifyDate = DateTime.Now;
            db.SaveChanges();
            var user = db.Users.Find(packageSub.UId);

            var message = EmailTemplates.profilePkgSubscriptionpayment(user.FullName, packageSub.OperatorPackage.Name, packageSub.OperatorPackage.Price.ToString(), packageSub.OperatorPackage.LimitaionTrips.ToString());
            EmailSender.SendEmail(user.Email, "Package subscription", message);
            return ObjectSerilization.GetSerilizedWithoutObject("Payment Actived", true);



        }

        public object GetUsersBoostPackageSubscription(bool status)
        {
            SqlParameter paramStatus = new SqlParameter("Status", SqlDbType.Bit) { Value = status };
            var subscriptions = DataEntites.GeneraicRepositroy.SpRepository<OperatorSubPackage>.GetListWithStoreProcedure(@"exec GetUsersBoostSubPackages @Status", paramStatus);

            return ObjectSerilization.GetSerilizedObject("Packages List", true, subscriptions);
        }

        /// <summary>
        /// Works like ChangePaymentStatus but for boost packages. The flag is saved before the
        /// receipt mail, and the mail is sent for either value of status.
        /// </summary>
        public object ChangeBoostPackagePaymentStatus(long Id,bool status)
        {
            var packageSub = db.BoostPackageSubscriptions.Find(Id);
            packageSub.IS_Payment = status;
            packageSub.ModifyDate = DateTime.Now;
            db.SaveChanges();


            
            int discount = 0;
            // The promo discount appears in the receipt only when IS_Promo is true; otherwise the
            // receipt shows 0.
            if (packageSub.IS_Promo == true)
            {
                discount = packageSub.BoostPackage.BoostPackagesPromo.Discount;
            }
            var user = db.Users.Find(packageSub.UId);

            var message = EmailTemplates.boostpkgsubrecipt(user.FullName, packageSub.BoostPackage.Title, packageSub.TotalAmmount.ToString(), packageSub.BoostPackage.Discount.ToString(), discount.ToString(), packageSub.CurrentAmmount.ToString(), packageSub.BoostPackage.NoTrips.ToString());
            EmailSender.SendEmail(user.Email, "Boost Packge Subscription", message);
            return ObjectSerilization.GetSerilizedWithoutObject("Payment Actived", true);



        }

        /// <summary>
        /// Same flow as GetAllOperators, except that getTripByOptId gets status 0, so each trip is
        /// built with full details, including its review list.
        /// </summary>
        public object GetAllOperatorsReviews(int pageNo,int pageSize)
        {
            List<AllOperatorModel> list = new List<AllOperatorModel>();
            SqlParameter pageNumber = new SqlParameter("PageNumber", SqlDbType.Int) { Value = pageNo };
            SqlParameter RowOfPageNumber = new SqlParameter("RowOfPage", SqlDbType.Int) { Value = pageSize };
            var operators = DataEntites.GeneraicRepositroy.SpRepository<Users>.GetListWithStoreProcedure(@"exec GetAllOperators @PageNumber,@RowOfPage", pageNumber, RowOfPageNumber);

            if (operators.Any())
            {
                foreach (var op in operators)
                {
                    var proOp = new AllOperatorModel();
                    proOp.BasicInfo = op;
                    var reivewsCount = new ReviewsCount();
                    SqlParameter RevuserId = new SqlParameter("OperatorId", SqlDbType.BigInt) { Value = op.Id };
                    SqlParameter tripOptId = new SqlParameter("OperatorId", SqlDbType.BigInt) { Value = op.Id };
                    reivewsCount = DataEntites.GeneraicRepositroy.SpRepository<ReviewsCount>.GetSingleObjectWithStoreProcedure(@"exec TotalReviewsAndAvgStarts @OperatorId", RevuserId);
                    proOp.AvgStars = reivewsCount.AvgStars;
                    proOp.TotalRevews = reivewsCount.TotalReviews;

                    var totalTripsOp = DataEntites.GeneraicRepositroy.SpRepository<ReviewsCount>.GetSingleObjectWithStoreProcedure(@"exec TotalOperatorTrips @OperatorId", tripOptId);
                    proOp.TotalTrips = totalTripsOp.TotalReviews;
                    SqlParameter tripOp_Id = new SqlParameter("OperatorId", SqlDbType.BigInt) { Value = op.Id };
                    SqlParameter tripPendingStats = new SqlParameter("StatusId", SqlDbType.Int) { Value = 0 };
                    var listTrips = DataEntites.GeneraicRepositroy.SpRepository<DataEntites.Model.OperatorTripStatus>.GetListWithStoreProcedure(@"exec Get_Operators_Trips_BY_Operator_Id @OperatorId,@StatusId", tripOp_Id, tripPendingStats);
                    proOp.ScheduleTrips = getTripByOptId(op.Id, 0);




                    list.Add(proOp);




                }



                return ObjectSerilization.GetSerilizedObject("Users Founds", true, list, operators[0].PageSize, operators[0].PageNo, operators[0].TotalPage);
            }
            else
            {
                return ObjectSerilization.GetSerilizedWithoutObject("No Users Founds", false);
            }
        }
    }
}
