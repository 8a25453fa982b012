/*
 * Plain data holder pairing a user id with a boolean type-verification flag.
 */
namespace Buisness.Core.User
{
    public class NonVarifiedUsers
    {
        public long UserId { get; set; }
        public bool IsUserTypeVarified { get; set; }
    }
}
