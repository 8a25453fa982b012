/*
 * Drives the user service, with the account service, the user repository and the booking service,
 * against the database: login and password checks, registration and welcome mails, profile and
 * licence images, profile and social link edits, account type and deactivation, licence checks,
 * favourites, operator profiles and listings, complaints, admin edits, review moderation,
 * dashboard counts and package billing. Users come either from Register, which goes through
 * UserRegistraion and reads the user back by email, or from TestData.User. Trip and Review add
 * trips and reviews through their own contexts. Db and Read each open a short-lived
 * SelriRixEntities, and Db saves after the change, so the checks see stored data. Results are
 * checked through AssertResult and through Get on their Data and paging members.
 */
using Buisness.Core.Account;
using Buisness.Core.DbContext;
using Buisness.Core.OwnRepostry;
using TripService = Buisness.Core.Trip.TripService;
using Buisness.Core.TripBooking;
using Buisness.Core.User;
using DataEntites.Model.Admin.Counter;
using DataEntites.Model.Admin.Operator;
using DataEntites.Model.Admin.User;
using DataEntites.Model.Billing;
using DataEntites.Model.Operators;
using TripModel = DataEntites.Model.Trip.TripModel;
using DataEntites.Model.User;
using DataEntites.Model.User.Complaint;
using DataEntites.Model.User.Firebase;
using DataEntites.Model.User.OperatorInfo;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Xunit;
using Licence = DataEntites.Model.User.LicenceNo;

namespace BuisnessCore.Tests
{
    public class UserServiceTests : ServiceTest
    {
        /// <summary>
        /// Role ids taken from TestData; they serve both as RoleId at registration and as the type
        /// passed to UpdateUserType.
        /// </summary>
        private const int Traveller = TestData.Traveller, Operator = TestData.Operator;
        private readonly IUser users;
        /// <summary>
        /// Created by Trip on first use, so tests that add no trip create no places.
        /// </summary>
        private VisitPlace from, to;

        public UserServiceTests()
        {
            users = new UserSerivce();
        }

        /// <summary>
        /// Every trip costs 100 and runs between the same two places. A negative startInDays with
        /// status 1 gives a past trip, which these tests count as completed.
        /// </summary>
        private Trip Trip(long operatorId, string title, int startInDays = 10, int statusId = 3)
        {
            if (from == null) { from = TestData.Place("Oslo"); to = TestData.Place("Bergen"); }
            return TestData.Trip(operatorId, from, to, title, 100, startInDays, statusId);
        }

        private static List<T> Data<T>(object result) => Get<List<T>>(result, "Data");

        /// <summary>
        /// Returns the tuple (PageSize, PageNo, TotalPage), each of which may be null.
        /// </summary>
        private static (int?, int?, int?) Paging(object result) => (Get<int?>(result, "PageSize"), Get<int?>(result, "PageNo"), Get<int?>(result, "TotalPage"));

        /// <summary>
        /// Eight hex digits of a new Guid make each email unique, so the same name can be
        /// registered in several tests. The password is pw- plus the lower-case name, which the
        /// login checks rely on.
        /// </summary>
        internal static UserModel NewUser(string name, int roleId, string contactNumber = null) => new UserModel
        {
            Name = name, Email = name.ToLower() + "." + Guid.NewGuid().ToString("N").Substring(0, 8) + "@mail.example",
            Password = "pw-" + name.ToLower(), Gender = "F", RoleId = roleId, ContactNumber = contactNumber
        };

        /// <summary>
        /// Registration returns only a status, so the user is read back by email to get its Id and
        /// stored fields.
        /// </summary>
        private UserModel Register(string name, int roleId, string contactNumber = null)
        {
            var model = NewUser(name, roleId, contactNumber);
            AssertResult(new UserSerivce().UserRegistraion(model), true, "Users Registred");
            return new UserSerivce().GetUserByEmail(model.Email);
        }

        /// <summary>
        /// Opens a context, applies the change and saves it, so the next read sees the rows.
        /// </summary>
        private static void Db(Action<SelriRixEntities> change)
        {
            using (var db = new SelriRixEntities()) { change(db); db.SaveChanges(); }
        }

        private static T Read<T>(Func<SelriRixEntities, T> read) { using (var db = new SelriRixEntities()) return read(db); }

        /// <summary>
        /// Adds an active, approved review linked to the trip's owner through trip.UId, with text
        /// such as 4 stars.
        /// </summary>
        private static void Review(Trip trip, long travellerId, int stars)
        {
            Db(db => db.TripReviews.Add(new TripReview { TId = trip.Id, UId = travellerId, OperatorId = trip.UId, Stars = stars, Reviews = stars + " stars", Status = true, isActive = true, CreatedDate = DateTime.Now }));
        }

        [Fact]
        public void Login_checks_email_and_password_of_active_users()
        {
            var ann = Register("Ann", Traveller);
            var bob = Register("Bob", Operator);
            using (var repository = new UserMasterRepository())
            {
                // The email match ignores case: the upper-cased email still validates.
                Assert.Equal(ann.Id, repository.ValidateUser(ann.Email.ToUpper(), "pw-ann").Id);
                Assert.Equal(bob.Id, repository.ValidateUser(bob.Email, "pw-bob").Id);
                // A valid email with another user's password returns null.
                Assert.Null(repository.ValidateUser(ann.Email, "pw-bob"));
            }
            Assert.Equal("Traveller", users.GetUserByEmailAndPassword(ann.Email, "pw-ann").RoleName);
            Assert.Equal(bob.Id, users.GetUserByEmailAndPassword(bob.Email, "pw-bob").Id);
            Assert.Null(users.GetUserByEmailAndPassword(bob.Email, "pw-ann"));
            var saved = TestData.User(Traveller, "Saved Before");
            // A user seeded through TestData logs in with secret-1.
            Assert.Equal(saved.Id, users.GetUserByEmailAndPassword(saved.Email, "secret-1").Id);

            // After UpdateStatus with false, isActiveUser is false for that operator, as it is for
            // an unknown email.
            AssertResult(users.UpdateStatus(bob.Id, false), true, "Users status updated");
            Assert.Equal((true, false, false), (new AccountService().isActiveUser(ann.Email), new AccountService().isActiveUser(bob.Email), new AccountService().isActiveUser("nobody@mail.example")));
            // Login is also refused for the deactivated operator, even with the right password.
            Assert.Null(users.GetUserByEmailAndPassword(bob.Email, "pw-bob"));
        }

        [Fact]
        public void ChangePassword_needs_the_current_password()
        {
            var ann = Register("Ann", Traveller);
            var bob = Register("Bob", Traveller);
            AssertResult(users.ChangePassword("pw-ann", "new-ann", ann.Id), true, "Password Reseted");
            // The current password of another user is refused, so the check is tied to the given
            // id.
            AssertResult(users.ChangePassword("pw-ann", "new-bob", bob.Id), false, "Your current password not matched");
            AssertResult(users.ChangePassword("pw-bob", "new-bob", bob.Id), true, "Password Reseted");
            Assert.Equal((ann.Id, bob.Id), (users.GetUserByEmailAndPassword(ann.Email, "new-ann").Id, users.GetUserByEmailAndPassword(bob.Email, "new-bob").Id));
            Assert.Null(users.GetUserByEmailAndPassword(ann.Email, "pw-ann"));
            // The stored value matches neither the old nor the new plain text.
            Assert.DoesNotContain(Read(db => db.Users.Find(ann.Id).Password), new[] { "pw-ann", "new-ann" });
        }

        [Fact]
        public void Registration_stores_traveller_and_operator_and_mails_a_welcome()
        {
            var tina = NewUser("Tina", Traveller, "+47 111");
            (tina.FullAddress, tina.CityId) = ("Bryggen 1", TestData.Place("Bergen").City.Id);
            var otto = NewUser("Otto", Operator, "+47 222");
            (otto.BuisnessName, otto.PackageId, otto.Licence.LicenceNumber) = ("Otto Tours", 1, "LIC-7");
            AssertResult(users.UserRegistraion(tina), true, "Users Registred");
            AssertResult(users.UserRegistraion(otto), true, "Users Registred");

            var t = new UserSerivce().GetUserByEmail(tina.Email);
            Assert.Equal(("Tina", "Traveller", "Bryggen 1", "Bergen", "Bergen Province", "Bergen Land"), (t.Name, t.RoleName, t.FullAddress, t.CityName, t.ProvinceName, t.CountryName));
            var o = new UserSerivce().GetUserByEmail(otto.Email);
            Assert.Equal(("Otto", "Otto Tours", "LIC-7", "Basic", false), (o.Name, o.BuisnessName, o.Licence.LicenceNumber, o.PackageName, o.IsLicenceVarified));
            // Each welcome mail is sent once and does not contain the password.
            Assert.DoesNotContain("pw-tina", MailsTo(tina.Email).Single());
            Assert.DoesNotContain("pw-otto", MailsTo(otto.Email).Single());
            Assert.NotEqual("pw-tina", Read(db => db.Users.Single(x => x.Id == t.Id).Password));
            // Registration wrapped in WithoutMail still succeeds.
            AssertResult(WithoutMail(() => users.UserRegistraion(NewUser("Quiet", Traveller))), true, "Users Registred");

            // An upper-cased copy of an existing email is still treated as taken.
            tina.Email = tina.Email.ToUpper();
            AssertResult(users.UserRegistraion(tina), false, "Email Aready exist");
            // Reuses the operator's contact number, which is refused even for a different role.
            AssertResult(users.UserRegistraion(NewUser("Tom", Traveller, "+47 222")), false, "This number already exist associated with with another account");
        }

        [Fact]
        public void Profile_and_licence_images_are_saved_in_the_web_folders()
        {
            // Runs inside the web host so the images are written under WebHost.Folder. Since Run
            // returns one string, the four paths are joined with a | separator.
            string paths = WebHost.Instance.Run(DataDirectory, email =>
            {
                var service = new UserSerivce();
                var model = new UserModel { Name = "Ivy", Email = email, RoleId = 3, ProfileImage = Convert.ToBase64String(new byte[] { 1, 2 }) };
                (model.Licence.LicenceNumber, model.Licence.LicenceImage) = ("L-1", Convert.ToBase64String(new byte[] { 3 }));
                service.UserRegistraion(model);
                var ivy = new UserSerivce().GetUserByEmail(email);
                var updated = Get<object>(service.UpdateUserProfileImage(Convert.ToBase64String(new byte[] { 4, 5 }), ivy.Id), "Data");
                return ivy.ProfileImage + "|" + ivy.Licence.LicenceImage + "|" + Get<string>(updated, "url") + "|" + new UserSerivce().GetUserByEmail(email).ProfileImage;
            }, "ivy." + Guid.NewGuid().ToString("N") + "@mail.example");

            var p = paths.Split('|');
            // Profile images go under /UserImages/ and licence images under /LicenceNo/, each in a
            // folder named by digits, as .jpg files.
            Assert.Matches(@"^/UserImages/\d+/\w+\.jpg\|/LicenceNo/\d+/\w+\.jpg\|/UserImages/", paths);
            // The url returned by UpdateUserProfileImage is the profile image read back
            // afterwards.
            Assert.Equal(p[2], p[3]);
            // Each file holds exactly the bytes sent for it: the profile image, the licence image
            // and then the replacement profile image.
            Assert.Equal(new[] { "1,2", "3", "4,5" }, p.Take(3).Select(x => string.Join(",", File.ReadAllBytes(WebHost.Folder + x))));
            // A null image string fails before anything is written.
            AssertResult(users.UpdateUserProfileImage(null, Register("Ann", Traveller).Id), false, "Image string required");
        }

        [Fact]
        public void Profiles_are_updated_and_read_back()
        {
            var voss = TestData.Place("Voss").City;
            // Social link type 2 reads back as Instagram.
            const int instagram = 2;
            var ann = Register("Ann", Traveller, "100");
            var olga = Register("Olga", Operator, "200");

            (ann.Name, ann.PhoneNumber, ann.CityId, ann.CountryId, ann.FullAddress) = ("Ann Lee", "555", voss.Id, voss.Province.CountryId, "Main St 1");
            AssertResult(users.UserUpdate(ann), true, "Users Updated");
            (olga.BuisnessName, olga.FullAddress) = ("Olga Trips", "Harbour 2");
            AssertResult(users.UserUpdate(olga), true, "Users Updated");
            AssertResult(users.AddSocialLinks(new UsersSocialLinks { UId = olga.Id, TypeId = instagram, Url = "insta/old" }), true, "Users Social Links Inserted");
            // A second link of the same type replaces the first instead of adding another, so one
            // link remains.
            AssertResult(users.AddSocialLinks(new UsersSocialLinks { UId = olga.Id, TypeId = instagram, Url = "insta/olga" }), true, "Social Url Updated");
            // The token is stored and comes back as FirebaseToken on the profile.
            AssertResult(users.UpdateToken(new FirebaseToken { Token = "fcm-ann" }, ann.Id), true, "Toke Updated");

            var a = Get<UserModel>(new UserSerivce().GetUserById(ann.Id), "Data");
            // ContactNumber stays 100 even though PhoneNumber changed to 555, so the update does
            // not tie the two fields together.
            Assert.Equal(("Ann Lee", "555", "100", "Voss", "Voss Land", "Voss", "Main St 1", "fcm-ann"), (a.Name, a.PhoneNumber, a.ContactNumber, a.City, a.Country, a.CityName, a.FullAddress, a.FirebaseToken));
            var o = new UserSerivce().GetUserByEmail(olga.Email);
            Assert.Equal(("Olga Trips", "Harbour 2"), (o.BuisnessName, o.FullAddress));
            Assert.Equal(("Instagram", "insta/olga"), (o.OperatorSocialLinks.Single().Type, o.OperatorSocialLinks.Single().Url));

            ann.Email = olga.Email;
            // Moving to an email another user holds is refused.
            AssertResult(users.UserUpdate(ann), false, "Email already exist");
            (ann.Email, ann.ContactNumber) = (a.Email, "200");
            // With the email restored, taking the other user's contact number is refused.
            AssertResult(users.UserUpdate(ann), false, "Number already exist with another account");
        }

        [Fact]
        public void Account_type_is_chosen_and_a_deactivated_account_comes_back_on_the_next_read()
        {
            var una = Register("Una", Traveller);
            var vic = Register("Vic", Traveller);
            // Clearing IsUserTypeVarified makes GetUserById return a NonVarifiedUsers payload with
            // a different message instead of the profile.
            Db(db => db.Users.Where(x => x.Id == una.Id || x.Id == vic.Id).ToList().ForEach(x => x.IsUserTypeVarified = false));
            AssertResult(users.GetUserById(una.Id), true, "User Founds With Unvarified User Type");
            Assert.Equal(una.Id, Get<NonVarifiedUsers>(users.GetUserById(una.Id), "Data").UserId);
            AssertResult(users.GetUserById(999), false, "No user found");

            // Choosing Operator gives the Basic package and Traveller gives none; both become
            // verified. An unknown id returns false.
            Assert.True(users.UpdateUserType(una.Id, Operator));
            Assert.True(users.UpdateUserType(vic.Id, Traveller));
            Assert.False(users.UpdateUserType(999, Operator));
            var u = Get<UserModel>(new UserSerivce().GetUserById(una.Id), "Data");
            var v = Get<UserModel>(new UserSerivce().GetUserById(vic.Id), "Data");
            Assert.Equal(("Operator", "Basic", true), (u.RoleName, u.PackageName, u.IsUserTypeVarified));
            Assert.Equal(("Traveller", null, true), (v.RoleName, v.PackageName, v.IsUserTypeVarified));

            AssertResult(users.DeActiveAccount(vic.Id), true, "Account Deactive successfully");
            // Deactivation sets isDeactivated on the stored user.
            Assert.True(Read(db => db.Users.Find(vic.Id).isDeactivated));
            // The next GetUserById reports NeedToShowWelcomeBack and clears isDeactivated, so
            // reading the account brings it back.
            Assert.True(Get<UserModel>(new UserSerivce().GetUserById(vic.Id), "Data").NeedToShowWelcomeBack);
            Assert.False(Read(db => db.Users.Find(vic.Id).isDeactivated));
            // An unknown id fails, with the message shown.
            AssertResult(users.DeActiveAccount(999), false, "Your current password not matched");
        }

        [Fact]
        public void Operator_licences_are_sent_for_verification_and_verified_by_the_admin()
        {
            var olga = Register("Olga", Operator);
            var otto = Register("Otto", Operator);
            const string sent = "You licence is updated and forwarded for verfication.";
            AssertResult(users.UpdateOptLiecence(new Licence { LicenceNumber = "A-1" }, olga.Id), true, sent);
            AssertResult(users.UpdateOptLiecence(new Licence { LicenceNumber = "B-1" }, otto.Id), true, sent);
            // The first operator's second licence replaces the first one instead of adding a row,
            // so two rows remain: A-2 and B-1.
            AssertResult(users.UpdateOptLiecence(new Licence { LicenceNumber = "A-2" }, olga.Id), true, sent);
            // Admin id 7 verifies the licence: Status turns true and ValidBy becomes 7, while the
            // remarks stay as they were.
            AssertResult(users.UpdateLicenseStatus(7, otto.Id, true), true, "Users license status updated");
            AssertResult(users.UpdateLicenseStatus(7, 999, true), false, "No licenece found for this operator");

            var licences = Read(db => db.LicenceNoes.OrderBy(x => x.Id).ToList());
            Assert.Equal(new[] { "A-2", "B-1" }, licences.Select(x => x.LicenceNo1));
            // The replaced licence goes back to unverified, with no verifier.
            Assert.Equal(new[] { ("Pending Verfication", false, (long?)null), ("Pending Verfication", true, 7) }, licences.Select(x => (x.Remakrs, x.Status, x.ValidBy)));
            Assert.True(new UserSerivce().GetUserByEmail(otto.Email).IsLicenceVarified);
        }

        [Fact]
        public void Favourite_trips_are_added_once_and_removed()
        {
            var op = TestData.User(Operator, "Olga");
            var ann = TestData.User(Traveller, "Ann");
            var fjords = Trip(op.Id, "Fjords");
            var glacier = Trip(op.Id, "Glacier");
            foreach (var trip in new[] { fjords, glacier })
                AssertResult(users.AddTripToFavt(ann.Id, trip.Id), true, "This trip has been added to your favourite list.");
            // A trip already in the list is refused rather than stored twice.
            AssertResult(users.AddTripToFavt(ann.Id, fjords.Id), false, "This trip is already exist in your favourite list.");
            AssertResult(users.DelFavtTrip(ann.Id, fjords.Id), true, "Trip has been removed from your favourite list.");
            // A second removal finds nothing.
            AssertResult(users.DelFavtTrip(ann.Id, fjords.Id), false, "No Trip found");
            Assert.Equal(new[] { "Glacier" }, Data<TripModel>(new TripService().GetFavtTrips(ann.Id, 1, 10)).Select(x => x.TripBasicInfo.Title));
        }

        [Fact]
        public void Operator_profile_counts_reviews_and_all_completed_trips()
        {
            var op = TestData.User(Operator, "Olga");
            var ann = TestData.User(Traveller, "Ann");
            // OperatorInfo is keyed by the user's own Id, and it supplies BuisnessName.
            Db(db => db.OperatorInfoes.Add(new OperatorInfo { Id = op.Id, BuisnessName = "Olga Trips" }));
            // Twelve completed trips that started 10 to 21 days ago, so Done 0 is the most recent;
            // the trip added next is upcoming.
            var done = Enumerable.Range(0, 12).Select(i => Trip(op.Id, "Done " + i, -10 - i, 1)).ToList();
            Trip(op.Id, "Next");
            Review(done[0], ann.Id, 4);
            Review(done[1], ann.Id, 5);

            var info = Get<TripOperatorInfo>(users.GetTripOperatorInfoById(op.Id), "Data");
            // Traced: the reviews 4 and 5 average to 4.5, reported as 4. CompletedTrips counts all
            // twelve past trips and leaves out the upcoming one.
            Assert.Equal(("Olga Trips", op.Email, 2, 4, 12), (info.BuisnessName, info.Email, info.TotalReviews, info.AvgReviews, info.CompletedTrips));
            // The recent trips list is cut at ten, newest first, so Done 10 and Done 11 are left
            // out.
            Assert.Equal(Enumerable.Range(0, 10).Select(i => "Done " + i), info.OperatorRecentTrips.Select(x => x.Title));
            AssertResult(users.GetTripOperatorInfoById(999), false, "No Operator Info Found");
        }

        [Fact]
        public void Operators_are_listed_by_page_with_ratings_trip_counts_and_scheduled_trips()
        {
            // With no operators stored yet, the listing fails.
            AssertResult(users.GetAllOperators(1, 10), false, "No Users Founds");
            var olga = TestData.User(Operator, "Olga");
            var otto = TestData.User(Operator, "Otto");
            var ann = TestData.User(Traveller, "Ann");
            Trip(olga.Id, "Fjords");
            var glacier = Trip(olga.Id, "Glacier", -10, 1);
            Trip(otto.Id, "Lakes");
            Review(glacier, ann.Id, 4);
            // Two reviews on the completed trip, with 4 and 2 stars.
            Review(glacier, ann.Id, 2);

            var page1 = users.GetAllOperators(1, 1);
            AssertResult(page1, true, "Users Founds");
            // A page size of 1 over two operators gives page 1 of 2 pages.
            Assert.Equal((1, 1, 2), Paging(page1));
            var o1 = Data<AllOperatorModel>(page1).Single();
            // TotalTrips counts both trips, and the stars 4 and 2 average to 3.
            Assert.Equal(("Olga", "Operator", 2, 2, 3), (o1.BasicInfo.FullName, o1.BasicInfo.RoleName, o1.TotalTrips, o1.TotalRevews, o1.AvgStars));
            // ScheduleTrips holds only the upcoming trip, not the completed one.
            Assert.Equal(new[] { "Fjords" }, o1.ScheduleTrips.Select(x => x.TripBasicInfo.Title));
            var o2 = Data<AllOperatorModel>(users.GetAllOperators(2, 1)).Single();
            // An operator without reviews may report TotalRevews as null, hence the fallback to 0.
            Assert.Equal(("Otto", 1, 0), (o2.BasicInfo.FullName, o2.TotalTrips, o2.TotalRevews ?? 0));
            Assert.Equal(new[] { "Lakes" }, o2.ScheduleTrips.Select(x => x.TripBasicInfo.Title));

            var all = Data<AllOperatorModel>(users.GetAllOperatorsReviews(1, 10));
            Assert.Equal(new[] { "Olga", "Otto" }, all.Select(x => x.BasicInfo.FullName));
            // Unlike GetAllOperators, this listing includes the completed trip, which has the
            // reviews, and lists it first.
            Assert.Equal(new[] { "Glacier", "Fjords" }, all[0].ScheduleTrips.Select(x => x.TripBasicInfo.Title));
            Assert.Equal(new[] { 4, 2 }, all[0].ScheduleTrips[0].TripReviews.Select(x => x.TripStar.Value).OrderByDescending(x => x));
        }

        [Fact]
        public void Complaints_are_listed_per_user_and_for_the_admin_and_resolved()
        {
            AssertResult(users.GetComplaint(), false, "No Comlaint Found");
            var ann = TestData.User(Traveller, "Ann");
            var bob = TestData.User(Traveller, "Bob");
            var booking = new TripBookingService();
            foreach (var subject in new[] { "Late bus", "Cold room", "Lost bag" })
                AssertResult(booking.AddComplaint(new Complaint { UId = ann.Id, Subject = subject, ComplaintDetails = subject + "!" }), true, "Complaint Added");
            AssertResult(booking.AddComplaint(new Complaint { UId = bob.Id, Subject = "No guide", ComplaintDetails = "none" }), true, "Complaint Added");

            var page1 = users.GetComplaintByUserId(ann.Id, 1, 2);
            AssertResult(page1, true, "Complaints Founds");
            // Complaints come newest first. Page 1 of size 2 over three complaints gives the
            // paging tuple (2, 1, 2).
            Assert.Equal(new[] { "Lost bag", "Cold room" }, Data<UsersComplaint>(page1).Select(x => x.Subject));
            Assert.Equal((2, 1, 2), Paging(page1));
            // Page 2 holds the oldest complaint, on its own.
            Assert.Equal("Late bus!", Data<UsersComplaint>(users.GetComplaintByUserId(ann.Id, 2, 2)).Single().ComplaintDetails);
            AssertResult(users.GetComplaintByUserId(999, 1, 2), false, "No Comlaint Found");

            var all = Data<ComplaintModels>(users.GetComplaint());
            // The admin list mixes all users, newest first, and adds each user's name and email.
            Assert.Equal(new[] { "No guide", "Lost bag", "Cold room", "Late bus" }, all.Select(x => x.Subject));
            Assert.Equal(("Bob", bob.Email), (all[0].UserName, all[0].Email));
            AssertResult(users.UpdateComplaintStatus(all[0].Id, true, "R", 7), true, "Complaint Status Updated");
            AssertResult(users.UpdateComplaintStatus(all[1].Id, true, "V", 7), true, "Complaint Status Updated");
            AssertResult(users.UpdateComplaintStatus(all[2].Id, true, "X", 7), false, "Nothing to update");
            all = Data<ComplaintModels>(users.GetComplaint());
            Assert.Equal((true, (long?)7, false), (all[0].IsResolved, all[0].ResolvedBy, all[1].IsResolved));
            // Traced: status R marks the complaint resolved with 7 as ResolvedBy, and V marks it
            // visited without resolving it. After X the call reports nothing to update, and that
            // complaint is left as it was.
            Assert.Equal(new bool?[] { null, true, null, null }, all.Select(x => x.IsVisited));
        }

        [Fact]
        public void Admin_lists_and_updates_users()
        {
            var ann = Register("Ann", Traveller);
            var bob = Register("Bob", Operator);
            // The newest registration comes first, with its role name resolved.
            Assert.Equal(new[] { ("Bob", "Operator"), ("Ann", "Traveller") }, Data<Users>(users.GetAllUsers()).Select(x => (x.FullName, x.RoleName)));

            var edit = new UserModel { Id = ann.Id, Email = "ann.admin." + Guid.NewGuid().ToString("N") + "@mail.example", Password = "pw-admin", RoleId = 3, Gender = "M", Name = "Ann Admin" };
            // The admin edit replaces email, password, name and role; validating with the new
            // email and password returns the new name and role 3.
            AssertResult(users.UpdateAdminUser(edit), true, "User Updated");
            using (var repository = new UserMasterRepository())
                Assert.Equal(("Ann Admin", 3), (repository.ValidateUser(edit.Email, "pw-admin").FullName, repository.ValidateUser(edit.Email, "pw-admin").RoleId));
            var taken = users.UpdateAdminUser(new UserModel { Id = bob.Id, Email = edit.Email });
            // This failure is read with Get under the lower-case keys isSuccess and message.
            Assert.Equal((false, "Email Already Exist"), (Get<bool>(taken, "isSuccess"), Get<string>(taken, "message")));
            AssertResult(users.UpdateAdminUser(new UserModel { Id = 999, Email = "x@mail.example" }), false, "No user found");
            // A null model fails before any lookup.
            AssertResult(users.UpdateAdminUser(null), false, "Values requried");
        }

        [Fact]
        public void Admin_reads_one_user_by_id()
        {
            var olga = Register("Olga", Operator);
            var found = users.GetAllUsersByIdForAdmin(olga.Id);
            AssertResult(found, true, "Users Founds");
            var o = Get<UserModel>(found, "Data");
            Assert.Equal((olga.Id, "Olga", olga.Email, "Operator"), (o.Id, o.Name, o.Email, o.RoleName));
            AssertResult(users.GetAllUsersByIdForAdmin(999), false, "No Users Founds");
        }

        [Fact]
        public void Admin_moderates_trip_reviews()
        {
            var op = TestData.User(Operator, "Olga");
            var ann = TestData.User(Traveller, "Ann");
            var trip = Trip(op.Id, "Fjords", -10, 1);
            Review(trip, ann.Id, 1);
            Review(trip, ann.Id, 5);
            // Ids 1 and 2 assume the two reviews just added are the first rows in the table.
            AssertResult(users.UpdateTripReviewsAdmin(new DataEntites.Model.Trip.TripReview { Id = 1, Reviews = "[removed]" }), true, "Reviews Updated");
            AssertResult(users.UpdateTripReviewsAdmin(new DataEntites.Model.Trip.TripReview { Id = 2, Reviews = "Great" }), true, "Reviews Updated");
            // Moderation replaces the text and sets IsAdminReviewd, and the stars are left
            // unchanged.
            Assert.Equal(new[] { ("[removed]", (bool?)true, 1), ("Great", true, 5) }, Read(db => db.TripReviews.OrderBy(x => x.Id).ToList()).Select(x => (x.Reviews, x.IsAdminReviewd, x.Stars.Value)));
        }

        [Fact]
        public void Dashboard_counts_users_trips_complaints_and_bookings()
        {
            var op = TestData.User(Operator, "Olga");
            var ann = TestData.User(Traveller, "Ann");
            // A role 1 user, which the registered user count below leaves out.
            TestData.User(1, "Root");
            var fjords = Trip(op.Id, "Fjords");
            Trip(op.Id, "Lakes");
            Trip(op.Id, "Glacier", -10, 1);
            Trip(op.Id, "Storm", 5, 4);
            new TripBookingService().AddComplaint(new Complaint { UId = ann.Id, Subject = "Late", ComplaintDetails = "Bus" });
            Db(db => db.TripBookings.AddRange(new[] { false, false, true }.Select(cancelled => new TripBooking { TId = fjords.Id, UId = ann.Id, NoPersons = 1, IsCanclled = cancelled })));

            var counts = Get<AllCounter>(users.GetAllCounts(), "Data");
            // Traced: 2 registered users, without the role 1 user; 4 trips; 2 scheduled (Fjords
            // and Lakes, while Storm at status 4 is not counted); 1 completed (Glacier); 2
            // bookings, the cancelled one excluded.
            Assert.Equal((2, 4, 1, 2, 1, 2), (counts.TotalRegistredUser, counts.TotalTrips, counts.TotalComplaint, counts.TotalScheduledTrips, counts.TotalCompleteTrips, counts.TotalBookedTrips));
        }

        [Fact]
        public void Admin_bills_operator_and_boost_packages_and_mails_the_receipt()
        {
            var olga = TestData.User(Operator, "Olga");
            var otto = TestData.User(Operator, "Otto");
            var gold = new OperatorPackage { Name = "Gold", LimitaionTrips = 20, Price = 50 };
            var boost = new BoostPackage { Title = "Boost 5", NoTrips = 5, Discount = 20, BoostPackagesPromo = new BoostPackagesPromo { Discount = 10 } };
            var sub = new SubscriptionPackage { UId = olga.Id, OperatorPackage = gold };
            var olgaBoost = new BoostPackageSubscription { BoostPackage = boost, UId = olga.Id, TotalAmmount = 100, CurrentAmmount = 72, IS_Promo = true };
            Db(db =>
            {
                // The second operator's subscription is already paid, so only the Gold
                // subscription is listed as unpaid.
                db.SubscriptionPackages.AddRange(new[] { sub, new SubscriptionPackage { UId = otto.Id, OId = 1, IS_Payment = true } });
                db.BoostPackageSubscriptions.AddRange(new[] { olgaBoost, new BoostPackageSubscription { BoostPackage = boost, UId = otto.Id, TotalAmmount = 100, CurrentAmmount = 80, IS_Promo = false } });
            });

            var unpaid = Data<OperatorSubPackage>(users.GetUsersPackageSubscription(false)).Single();
            Assert.Equal((sub.Id, (long?)gold.Id, "Gold", 20, "Olga", false), (unpaid.SubscriptionId, unpaid.PackageID, unpaid.PackageName, unpaid.LimitaionTrips.Value, unpaid.UserName, unpaid.IS_Payment));
            // Activating the payment sends a receipt listing the package name, price and trip
            // limit.
            AssertResult(users.ChangePaymentStatus(sub.Id, true), true, "Payment Actived");
            Assert.Equal(new[] { "Olga", "Otto" }, Data<OperatorSubPackage>(users.GetUsersPackageSubscription(true)).Select(x => x.UserName).OrderBy(x => x));
            Assert.Contains("<li>Package: Gold</li><li>Price: 50</li><li>Trips: 20</li>", MailsTo(olga.Email).Single());

            var boosts = Data<OperatorSubPackage>(users.GetUsersBoostPackageSubscription(false)).OrderBy(x => x.UserName).ToList();
            // Both boost subscriptions start unpaid. The amounts are seeded, not computed: 72 for
            // the promo subscription and 80 for the other.
            Assert.Equal(new[] { ("Olga", "Boost 5", 5, 72.0, true), ("Otto", "Boost 5", 5, 80.0, false) }, boosts.Select(x => (x.UserName, x.PackageName, x.NoTrips.Value, x.CurrentAmmount.Value, x.IS_Promo.Value)));
            AssertResult(users.ChangeBoostPackagePaymentStatus(olgaBoost.Id, true), true, "Payment Actived");
            Assert.Equal(new[] { "Otto" }, Data<OperatorSubPackage>(users.GetUsersBoostPackageSubscription(false)).Select(x => x.UserName));
            Assert.Equal(olgaBoost.Id, Data<OperatorSubPackage>(users.GetUsersBoostPackageSubscription(true)).Single().SubscriptionId);
            // The latest mail is the boost receipt, with the package and promo discounts, the
            // stored amount and the number of boost trips.
            Assert.Contains("Package Discount: 20</li><li>Promo Discount: 10</li><li>Amount: 72</li><li>Boost Trips: 5", MailsTo(olga.Email).Last());
        }
    }
}
