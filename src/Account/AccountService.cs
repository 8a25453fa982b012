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
    public class AccountService : IAccount
    {
        SelriRixEntities db = new SelriRixEntities();
     
        private static HttpClient client = new HttpClient();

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
            DbContext.Role roleVM = new DbContext.Role();

            var userExist = db.Users.FirstOrDefault(x => x.Email == exlink.Email);
            if (userExist != null)
            {
                var external = db.ExternalLogins.FirstOrDefault(x => x.UId == userExist.Id);

                if (external != null)
                {
                    external.ModifyDate = DateTime.Now;
                    external.Provider = exlink.Issuser;
                    external.ProviderId = exlink.ProviderId;
                    external.Token = exlink.Token;
                    db.SaveChanges();
                    roleVM.Id = userExist.RoleId;
                    roleVM.Name = userExist.Role.Name;
                    UId = userExist.Id;

                    return roleVM;
                }
                else
                {
                    ExternalLogin obj = new ExternalLogin();
                    obj.CreatedDate = DateTime.Now;
                    obj.ModifyDate = DateTime.Now;
                    obj.Token = exlink.Token;
                    obj.ProviderId = exlink.ProviderId;
                    obj.Provider = exlink.Issuser;
                    obj.UId = userExist.Id;

                    db.ExternalLogins.Add(obj);
                    db.SaveChanges();
                    roleVM.Id = userExist.RoleId;
                    roleVM.Name = userExist.Role.Name;
                    UId = userExist.Id;
                    return roleVM;
                }
            }
            else
            {

                using (DbContextTransaction dbTran = db.Database.BeginTransaction())
                {
                    try
                    {

                        var role = db.Roles.Find(role_id);
                        roleVM.Id = role.Id;
                        roleVM.Name = role.Name;


                        DbContext.User obj = new DbContext.User();
                        obj.Email = exlink.Email;
                        obj.FullName = exlink.Name;
                        obj.ProfileImagePath = exlink.Picture;
                        obj.RoleId = role_id;
                        obj.IsUserTypeVarified = true;
                        obj.Gender = "null";
                        obj.IsActive = true;
                        obj.Password = PasswordHash.Hash(Guid.NewGuid().ToString("d").Substring(1, 8));
                        obj.IsDeleted = false;
                        obj.CreatedDate = DateTime.Now;
                        obj.ModifyDate = DateTime.Now;
                        db.Users.Add(obj);
                        db.SaveChanges();

                        ExternalLogin obj1 = new ExternalLogin();
                        obj1.CreatedDate = DateTime.Now;
                        obj1.ModifyDate = DateTime.Now;
                        obj1.Token = exlink.Token;
                        obj1.ProviderId = exlink.ProviderId;
                        obj1.Provider = exlink.Issuser;
                        obj1.UId = obj.Id;
                        SubscriptionPackage sub = new SubscriptionPackage();
                        sub.CreatedDate = DateTime.Now;
                        sub.ModifyDate = DateTime.Now;
                        sub.UId = obj.Id;
                        sub.IsActive = true;
                        sub.OId = 1;
                        db.SubscriptionPackages.Add(sub);
                        db.SaveChanges();
                        db.ExternalLogins.Add(obj1);
                        db.SaveChanges();
                        dbTran.Commit();
                        UId = obj.Id;
                        try
                        {
                            string email = EmailTemplates.WelcomeEmailString(obj.FullName, obj.Email);

                            SelriRix.Notification.Services.EmailSender.SendEmail(obj.Email, "Welcome to SelriRix", email);
                        }
                        catch (Exception)
                        {
                            // The user is committed: a welcome mail that fails does not undo the registration
                        }
                        return roleVM;

                    }
                    catch (Exception ex)
                    {
                        dbTran.Rollback();
                        UId = 0;
                        return null;
                    }


                }

            }
        }



        public bool isActiveUser(string Email)
        {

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
                int r;
                using (var rng = RandomNumberGenerator.Create())
                {
                    byte[] bytes = new byte[4];
                    rng.GetBytes(bytes);
                    r = BitConverter.ToInt32(bytes, 0) & int.MaxValue;
                }
               var emailTemplate = EmailTemplates.resetpass(userObj.FullName, userObj.Email, r.ToString());
                SelriRix.Notification.Services.EmailSender.SendEmail(userObj.Email, "Reset Password",emailTemplate);
                userObj.OPT = r;
                userObj.ResetPasswordRequestDate = DateTime.Now;
                db.SaveChanges();
                return ObjectSerilization.GetSerilizedWithoutObject("Password reset instructions sent to your email", true);

            }
            else
            {
                return ObjectSerilization.GetSerilizedWithoutObject("Email is not exist", false);
            }
        }

        public async Task<FacebookModel> GetFacebookResponseAsync(string token)
        {
            if (token != null)
            {
                string url = ConfigurationManager.AppSettings.Get("facebookaccessprofile").ToString() + "access_token=" + token+"&fields="+fbfileds;
                FacebookModel obj = new FacebookModel();
                var response = await client.GetAsync(url);
                if (response.IsSuccessStatusCode)
                {
                    string result = response.Content.ReadAsStringAsync().Result;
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

            var userObj = db.Users.FirstOrDefault(x => x.Email == resetPassword.Email && x.OPT == resetPassword.Opt);
            if (userObj != null && resetPassword.Opt > 0)
            {
                var requestdate = userObj.ResetPasswordRequestDate.Value;

                TimeSpan duration = DateTime.Now - requestdate;
                Console.WriteLine("No. of Hours (Difference) = {0}", duration.TotalHours);
                if (duration.TotalHours > 1)
                {
                    return ObjectSerilization.GetSerilizedWithoutObject("Your password reset request is timeout.Please resend request for opt", false);
                }
                userObj.Password = PasswordHash.Hash(resetPassword.Password);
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
            string template = "<div align='center'><h3>Dear " + username + " ,</h3><p align='center'>Your one time password is : <b>" + opt + "</b></p><p>Use given one time password for rest your password.</p><div><b>Disclaimer: </b> SelriRix, does not handles or responsible for financial losses of either party, SelriRix is facility provider to query trips and operators.Our contact channels are open for disputes and complains.</div><br><br><div align='center'>\r\n                                © <span style='color:blue'>SelriRix</span>, 2020. All rights reserved.\r\n                                SelriRix.example | Islamabad, Pakistan\r\n                                </div>";

            return template;
        }
    }
}
