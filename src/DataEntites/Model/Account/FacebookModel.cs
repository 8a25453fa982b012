/*
 * Four string fields of a Facebook profile: Id, Name, Email and Birthday.
 */
namespace DataEntites.Model.Account
{
    public class FacebookModel
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public string Email { get; set; }
        public string Birthday { get; set; }
    }
}
