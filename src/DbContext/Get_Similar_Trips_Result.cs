/*
 * Holds the id, title and featured image of one trip in a similar-trips result.
 */
namespace Buisness.Core.DbContext
{
    public partial class Get_Similar_Trips_Result
    {
        public long Id { get; set; }
        public string Title { get; set; }
        public string FeaturesImage { get; set; }
    }
}
