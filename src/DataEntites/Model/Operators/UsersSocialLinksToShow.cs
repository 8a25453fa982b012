/*
 * Social link for display, with the type's name in Type beside TypeId.
 */
namespace DataEntites.Model.Operators
{
    public class UsersSocialLinksToShow
    {
        public string Url { get; set; }
        public int TypeId { get; set; }
        public string Type { get; set; }
    }
}
