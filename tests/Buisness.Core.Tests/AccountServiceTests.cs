/*
 * Runs the account service against the test database for two flows: Facebook sign-in, where tokens
 * registered with Outside are resolved to profiles, and password reset by a mailed numeric code.
 * The sign-in test registers three profiles, signs in with each, then reads users, external logins
 * and subscription rows back through a new context. The reset test registers two users, pulls each
 * mailed code out with a regular expression, and replays codes across accounts, after use and
 * after the request date is moved back.
 */
using Buisness.Core.Account;
using Buisness.Core.DbContext;
using Buisness.Core.User;
using DataEntites.Model.Account;
using DataEntites.Model.User;
using System;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Xunit;

namespace BuisnessCore.Tests
{
    public class AccountServiceTests : ServiceTest
    {
        private readonly IAccount account;

        public AccountServiceTests()
        {
            account = new AccountService();
        }

        /// <summary>
        /// Converts a looked-up profile into the registration model and carries the token through;
        /// a null profile stays null.
        /// </summary>
        private async Task<ExternalLoginModel> Profile(string token)
        {
            var profile = await account.GetFacebookResponseAsync(token);
            return profile == null ? null : new ExternalLoginModel { Email = profile.Email, Name = profile.Name, ProviderId = profile.Id, Issuser = "Facebook", Token = token };
        }

        [Fact]
        public async Task Facebook_login_registers_a_known_profile_once_and_refuses_an_unknown_token()
        {
            string ana = UserServiceTests.NewUser("Ana", 4).Email, oleg = UserServiceTests.NewUser("Oleg", 3).Email;
            Outside.RegisterProfile("tok-ana", "1001", "Ana Fb", ana, "01/02/1990");
            Outside.RegisterProfile("tok-oleg", "1002", "Oleg Fb", oleg, "03/04/1985");
            // This token carries the same provider id 1001 as the first one, so it is a second
            // sign-in of the same Facebook account.
            Outside.RegisterProfile("tok-ana-2", "1001", "Ana Fb", ana, "01/02/1990");

            var traveller = account.RoleBaseExternalResgistraion(await Profile("tok-ana"), TestData.Traveller, out long anaId);
            var op = account.RoleBaseExternalResgistraion(await Profile("tok-oleg"), TestData.Operator, out long olegId);
            // The call asks for the operator role, but the expected result is the existing user
            // with role 4 and the same user id.
            var again = new AccountService().RoleBaseExternalResgistraion(await Profile("tok-ana-2"), TestData.Operator, out long anaAgain);
            Assert.Equal(new[] { (4, "Traveller"), (3, "Operator"), (4, "Traveller") }, new[] { traveller, op, again }.Select(x => (x.Id, x.Name)));
            Assert.Equal(anaId, anaAgain);

            using (var db = new SelriRixEntities())
            {
                var users = db.Users.OrderBy(x => x.Id).ToList();
                Assert.Equal(new[] { (anaId, "Ana Fb", ana, 4), (olegId, "Oleg Fb", oleg, 3) }, users.Select(x => (x.Id, x.FullName, x.Email, x.RoleId)));
                var logins = db.ExternalLogins.OrderBy(x => x.UId).ToList();
                // Each user keeps a single external login, and for the repeated account it holds
                // the latest token, tok-ana-2.
                Assert.Equal(new[] { (anaId, "Facebook", "1001", "tok-ana-2"), (olegId, "Facebook", "1002", "tok-oleg") }, logins.Select(x => (x.UId, x.Provider, x.ProviderId, x.Token)));
                Assert.Equal(new[] { (anaId, (long?)1), (olegId, 1) }, db.SubscriptionPackages.OrderBy(x => x.UId).ToList().Select(x => (x.UId, x.OId)));
                // Stored passwords start with PBKDF2$, and each user received exactly one mail,
                // which must not contain the word Password.
                Assert.All(users, x => Assert.StartsWith("PBKDF2$", x.Password));
                Assert.DoesNotContain("Password", MailsTo(ana).Single() + MailsTo(oleg).Single());
            }
            Assert.Null(await account.GetFacebookResponseAsync("tok-unknown"));
        }

        [Fact]
        public void A_mailed_one_time_code_resets_the_password_within_an_hour()
        {
            UserModel ann = UserServiceTests.NewUser("Ann", 4), bob = UserServiceTests.NewUser("Bob", 4);
            new UserSerivce().UserRegistraion(ann);
            new UserSerivce().UserRegistraion(bob);

            const string sent = "Password reset instructions sent to your email";
            AssertResult(account.ForegetPassword(ann.Email), true, sent);
            AssertResult(account.ForegetPassword(bob.Email), true, sent);
            AssertResult(account.ForegetPassword("nobody@mail.example"), false, "Email is not exist");
            // Uses the newest mail to the address and reads the digits inside the bold tag as the
            // one-time code.
            Func<string, int> code = email => int.Parse(Regex.Match(MailsTo(email).Last(), @"password is: <b>(\d+)</b>").Groups[1].Value);
            int annCode = code(ann.Email), bobCode = code(bob.Email);

            // A code is bound to its own account: the other user's code is refused, and a code
            // that was already used is refused when replayed.
            AssertResult(account.ResetPassword(new ResetPassword { Email = ann.Email, Opt = bobCode, Password = "x" }), false, "Your opt is not valid");
            AssertResult(account.ResetPassword(new ResetPassword { Email = ann.Email, Opt = annCode, Password = "new-ann" }), true, "Your password has been reset");
            AssertResult(account.ResetPassword(new ResetPassword { Email = ann.Email, Opt = annCode, Password = "again" }), false, "Your opt is not valid");
            Assert.Equal("Ann", new UserSerivce().GetUserByEmailAndPassword(ann.Email, "new-ann").Name);
            // The stored column differs from the plain new password, yet the lookup by plain
            // password succeeds.
            using (var db = new SelriRixEntities())
                Assert.NotEqual("new-ann", db.Users.Single(x => x.Email == ann.Email).Password);

            using (var db = new SelriRixEntities())
            {
                // Two hours back puts the request outside the hour the test allows, so the timeout
                // message is expected and the registered password still works.
                db.Users.Single(x => x.Email == bob.Email).ResetPasswordRequestDate = DateTime.Now.AddHours(-2);
                db.SaveChanges();
            }
            AssertResult(new AccountService().ResetPassword(new ResetPassword { Email = bob.Email, Opt = bobCode, Password = "late" }), false, "Your password reset request is timeout.Please resend request for opt");
            Assert.NotNull(new UserSerivce().GetUserByEmailAndPassword(bob.Email, "pw-bob"));
        }
    }
}
