namespace Buisness.Core.DbContext
{
    public partial class Get_Travlers_Booked_Trip_Result
    {
    }
}
