using Buisness.Core.DbContext;

namespace Buisness.Core.OwnRepostry
{
    public interface IUserMaster
    {
        User ValidateUser(string Email, string Password);
    }
}
