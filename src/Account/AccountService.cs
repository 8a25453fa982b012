/*
 * Handles account work against one entity context. It registers or links users who sign in through
 * an external provider, checks whether an email belongs to an active user, and runs a two-step
 * password reset. In that reset, ForegetPassword stores and emails a one-time code, and
 * ResetPassword later matches the code and expires it after one hour. It also fetches a Facebook
 * profile for an access token over HTTP. Every method shares the instance's context, and the reset
 * calls return serialized message objects with a success flag.
 */
using Buisness.Core.DbContext;
using DataEntites.Model.Account;
using SelriRix.Notification.Services;
using System;
using System.Configuration;
using System.Data.Entity;
using System.Linq;
using System.Net.Http;
using System.Security.Cryptography;
using System.Threading.Tasks;
using System.Web.Script.Serialization;
using Utilties.Genral;

namespace Buisness.Core.Account
{
    /// <summary>
    /// Implements IAccount. Each instance holds its own context, so entities read in one call stay
    /// tracked for later calls on the same instance.
    /// </summary>
    public class AccountService : IAccount
    {
        /// <summary>
        /// Every method shares this context, so SaveChanges in one method also saves any other
        /// pending changes already tracked on it.
        /// </summary>
        SelriRixEntities db = new SelriRixEntities();
     
        /// <summary>
        /// This client is static, so one HttpClient serves the Facebook calls of every service
        /// instance.
        /// </summary>
        private static HttpClient client = new HttpClient();

        /// <summary>
        /// These profile fields are sent in the fields query parameter, and FacebookModel is filled
        /// from the JSON that comes back for them.
        /// </summary>
        private readonly string fbfileds = "name,birthday,email";
       
        public AccountService()
        {

        }

        /// <summary>
        /// IF user not exist then create one than after create external object then show into role
        /// if user exist then update external object then show role
        /// </summary>
        /// <param name="exlink"></param>
        /// <param name="role_id"></param>
        /// <param name="UId"></param>
        /// <returns></returns>
        /// 

        public DbContext.Role RoleBaseExternalResgistraion(ExternalLoginModel exlink, int role_id, out long UId)
        {
            // Only Id and Name are set, taken from either the stored user's role or the requested
            // role, and this object is what the caller receives.
            DbContext.Role roleVM = new DbContext.Role();

            // Users are matched by email alone, so an existing account is reused whatever provider
            // the login comes from.
            var existingUser = db.Users.FirstOrDefault(x => x.Email == exlink.Email);
            if (existingUser != null)
            {
                // The lookup uses the user id only. A user keeps one external login row, and a
                // login through another provider overwrites its Provider, ProviderId and Token.
                var external = db.ExternalLogins.FirstOrDefault(x => x.UId == existingUser.Id);

                if (external != null)
                {
                    external.ModifyDate = DateTime.Now;
                    external.Provider = exlink.Issuser;
                    external.ProviderId = exlink.ProviderId;
                    external.Token = exlink.Token;
                    db.SaveChanges();
                    // For existing users role_id is ignored, and the role comes from the stored
                    // user through its Role navigation property.
                    roleVM.Id = existingUser.RoleId;
                    roleVM.Name = existingUser.Role.Name;
                    UId = existingUser.Id;

                    return roleVM;
                }
                else
                {
                    ExternalLogin externalLogin = new ExternalLogin();
                    externalLogin.CreatedDate = DateTime.Now;
                    externalLogin.ModifyDate = DateTime.Now;
                    externalLogin.Token = exlink.Token;
                    externalLogin.ProviderId = exlink.ProviderId;
                    externalLogin.Provider = exlink.Issuser;
                    externalLogin.UId = existingUser.Id;

                    // This links an existing account to its first external login as a single
                    // insert outside any transaction.
                    db.ExternalLogins.Add(externalLogin);
                    db.SaveChanges();
                    roleVM.Id = existingUser.RoleId;
                    roleVM.Name = existingUser.Role.Name;
                    UId = existingUser.Id;
                    return roleVM;
                }
            }
            else
            {

                // A new account inserts a user, a subscription and an external login, and this
                // transaction makes them commit or roll back together.
                using (DbContextTransaction dbTran = db.Database.BeginTransaction())
                {
                    try
                    {

                        // Find returns null for an unknown role_id. Reading role.Id then throws,
                        // which lands in the catch below and yields null with UId set to 0.
                        var role = db.Roles.Find(role_id);
                        roleVM.Id = role.Id;
                        roleVM.Name = role.Name;


                        DbContext.User user = new DbContext.User();
                        user.Email = exlink.Email;
                        user.FullName = exlink.Name;
                        user.ProfileImagePath = exlink.Picture;
                        user.RoleId = role_id;
                        user.IsUserTypeVarified = true;
                        user.Gender = "null";
                        user.IsActive = true;
                        // External users get a random password they are never told. The GUID's "d"
                        // form has 36 characters, and Substring(1, 8) takes characters 1 to 8
                        // before hashing, so "3f2504e0-4f89-..." gives "f2504e0-".
                        user.Password = PasswordHash.Hash(Guid.NewGuid().ToString("d").Substring(1, 8));
                        user.IsDeleted = false;
                        user.CreatedDate = DateTime.Now;
                        user.ModifyDate = DateTime.Now;
                        db.Users.Add(user);
                        // The user is saved first so the database assigns user.Id, which the
                        // subscription and external login rows below need.
                        db.SaveChanges();

                        ExternalLogin externalLogin = new ExternalLogin();
                        externalLogin.CreatedDate = DateTime.Now;
                        externalLogin.ModifyDate = DateTime.Now;
                        externalLogin.Token = exlink.Token;
                        externalLogin.ProviderId = exlink.ProviderId;
                        externalLogin.Provider = exlink.Issuser;
                        externalLogin.UId = user.Id;
                        SubscriptionPackage sub = new SubscriptionPackage();
                        sub.CreatedDate = DateTime.Now;
                        sub.ModifyDate = DateTime.Now;
                        sub.UId = user.Id;
                        sub.IsActive = true;
                        // Every new external user gets an active subscription with OId fixed at 1.
                        sub.OId = 1;
                        db.SubscriptionPackages.Add(sub);
                        db.SaveChanges();
                        db.ExternalLogins.Add(externalLogin);
                        db.SaveChanges();
                        dbTran.Commit();
                        // UId is set only after the commit succeeds.
                        UId = user.Id;
                        try
                        {
                            string email = EmailTemplates.WelcomeEmailString(user.FullName, user.Email);

                            SelriRix.Notification.Services.EmailSender.SendEmail(user.Email, "Welcome to SelriRix", email);
                        }
                        catch (Exception)
                        {
                            // The user is committed: a welcome mail that fails does not undo the registration
                        }
                        return roleVM;

                    }
                    catch (Exception ex)
                    {
                        // Any failure in the try, including an unknown role, undoes every insert.
                        // The out parameter must still be assigned, so UId becomes 0 and the
                        // caller gets null.
                        dbTran.Rollback();
                        UId = 0;
                        return null;
                    }


                }

            }
        }



        public bool isActiveUser(string Email)
        {

            // An unknown email gives false through the null-conditional and null-coalescing
            // operators, so only a found user's IsActive flag can give true.
            return db.Users.Where(x => x.Email == Email).FirstOrDefault()?.IsActive ?? false;


        }


        /// <summary>
        /// 
        /// Sends a one time password to the email and returns the message "Password reset instructions sent to your email"
        /// 
        /// else returns the message "Email is not exist"
        /// </summary>
        /// <param name="email"></param>
        /// <returns></returns>
        public object ForegetPassword(string email)
        {

            var userObj = db.Users.FirstOrDefault(x => x.Email == email);

            if (userObj != null)
            {
                int otp;
                using (var rng = RandomNumberGenerator.Create())
                {
                    byte[] bytes = new byte[4];
                    rng.GetBytes(bytes);
                    // Masking with int.MaxValue clears the sign bit, so the code falls between 0
                    // and 2147483647. Bytes that read as -5 (0xFFFFFFFB) become 2147483643.
                    otp = BitConverter.ToInt32(bytes, 0) & int.MaxValue;
                }
               var emailTemplate = EmailTemplates.resetpass(userObj.FullName, userObj.Email, otp.ToString());
                // The email goes out before the code is saved, so the OTP is stored only after
                // SendEmail returns.
                SelriRix.Notification.Services.EmailSender.SendEmail(userObj.Email, "Reset Password",emailTemplate);
                userObj.OPT = otp;
                // This stamps the time from which ResetPassword measures the one-hour window, and
                // a new request replaces both the code and the time.
                userObj.ResetPasswordRequestDate = DateTime.Now;
                db.SaveChanges();
                return ObjectSerilization.GetSerilizedWithoutObject("Password reset instructions sent to your email", true);

            }
            else
            {
                // An unknown email returns a false flag instead of throwing.
                return ObjectSerilization.GetSerilizedWithoutObject("Email is not exist", false);
            }
        }

        public async Task<FacebookModel> GetFacebookResponseAsync(string token)
        {
            if (token != null)
            {
                // The app setting is joined directly before "access_token=", so it must already
                // end in a query separator. A setting ending in '?' with token abc gives
                // "...?access_token=abc&fields=name,birthday,email".
                string url = ConfigurationManager.AppSettings.Get("facebookaccessprofile").ToString() + "access_token=" + token+"&fields="+fbfileds;
                FacebookModel obj = new FacebookModel();
                var response = await client.GetAsync(url);
                // A non-success status returns null, the same as a null token.
                if (response.IsSuccessStatusCode)
                {
                    string result = response.Content.ReadAsStringAsync().Result;
                    // JavaScriptSerializer maps the JSON keys onto FacebookModel properties by
                    // name.
                    obj = new JavaScriptSerializer().Deserialize<FacebookModel>(result);

                    return obj;
                }
                else
                {
                    return null;
                }
            }
            else
            {
                return null;
            }
        }



        public object ResetPassword(ResetPassword resetPassword)
        {

            // The email and the stored OTP must both match the request in a single query.
            var userObj = db.Users.FirstOrDefault(x => x.Email == resetPassword.Email && x.OPT == resetPassword.Opt);
            // A code of zero or less is rejected even when it matches.
            if (userObj != null && resetPassword.Opt > 0)
            {
                var requestdate = userObj.ResetPasswordRequestDate.Value;

                TimeSpan duration = DateTime.Now - requestdate;
                Console.WriteLine("No. of Hours (Difference) = {0}", duration.TotalHours);
                // Only strictly more than one hour fails. A request at 10:00 submitted at 11:30
                // gives 1.5 hours and a timeout, while one submitted at exactly 11:00 passes. The
                // OTP stays stored after a timeout.
                if (duration.TotalHours > 1)
                {
                    return ObjectSerilization.GetSerilizedWithoutObject("Your password reset request is timeout.Please resend request for opt", false);
                }
                // The new password is hashed with PasswordHash, the same helper used for new
                // external accounts.
                userObj.Password = PasswordHash.Hash(resetPassword.Password);
                // Clearing the OTP after a successful reset makes each code usable only once.
                userObj.OPT = null;
                db.SaveChanges();

                return ObjectSerilization.GetSerilizedWithoutObject("Your password has been reset", true);
            }
            else
            {
                return ObjectSerilization.GetSerilizedWithoutObject("Your opt is not valid", false);
            }
        }

        private string ForgetPasswordEmailString(string username, int opt)
        {
            // This places the username and code straight into a fixed HTML body with a disclaimer
            // and a footer.
            string template = "<div align='center'><h3>Dear " + username + " ,</h3><p align='center'>Your one time password is : <b>" + opt + "</b></p><p>Use given one time password for rest your password.</p><div><b>Disclaimer: </b> SelriRix, does not handles or responsible for financial losses of either party, SelriRix is facility provider to query trips and operators.Our contact channels are open for disputes and complains.</div><br><br><div align='center'>\r\n                                © <span style='color:blue'>SelriRix</span>, 2020. All rights reserved.\r\n                                SelriRix.example | Islamabad, Pakistan\r\n                                </div>";

            return template;
        }
    }
}
