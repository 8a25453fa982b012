/*
 * Contract for account operations: registering external sign-ins with a role, checking for an
 * active user, the emailed OTP password reset pair, and fetching a Facebook profile by token.
 */
using Buisness.Core.DbContext;
using DataEntites.Model.Account;
using System.Threading.Tasks;

namespace Buisness.Core.Account
{
    public interface IAccount
    {
        object ForegetPassword(string email);
        object ResetPassword(ResetPassword resetPassword);
        DbContext.Role RoleBaseExternalResgistraion(ExternalLoginModel resetPassword, int role_id, out long  UId);

        bool isActiveUser(string Email);

        Task<FacebookModel> GetFacebookResponseAsync(string token);
    }
}
