/*
 * Checks a login against the users table and releases the context it owns when Dispose is called.
 */
using Buisness.Core.DbContext;
using System;
using System.Linq;
using Utilties.Genral;

namespace Buisness.Core.OwnRepostry
{
    public class UserMasterRepository : IDisposable, IUserMaster
    {
        private SelriRixEntities context = new SelriRixEntities();

       
        public void Dispose()
        {
            context.Dispose();
        }

        public DbContext.User ValidateUser(string Email, string Password)
        {
            // Email matches ignoring case, then rows are pulled into memory so PasswordHash.Verify
            // can test each stored hash; null means no user passed.
            return context.Users.Where(user => user.Email.Equals(Email, StringComparison.OrdinalIgnoreCase)).AsEnumerable().FirstOrDefault(user => PasswordHash.Verify(Password, user.Password));
        }
    }
    
}
