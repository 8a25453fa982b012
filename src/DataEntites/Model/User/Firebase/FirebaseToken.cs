/*
 * Carries one token string in Token and nothing else.
 */
namespace DataEntites.Model.User.Firebase
{
    public class FirebaseToken
    {
        public string Token { get; set; }
    }
}
