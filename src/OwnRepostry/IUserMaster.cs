/*
 * Contract that checks an email and password and returns the matching user entity.
 */
using Buisness.Core.DbContext;

namespace Buisness.Core.OwnRepostry
{
    public interface IUserMaster
    {
        DbContext.User ValidateUser(string Email, string Password);
    }
}
