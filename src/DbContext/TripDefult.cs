/*
 * Entity holding a trip as one TripString, with the flags IS_FacilitiesDone, IS_ItnaryPlaneDone
 * and IS_TripImagesDone and creation and modification timestamps.
 */
namespace Buisness.Core.DbContext
{
    public partial class TripDefult
    {
        public int Id { get; set; }
        public long UId { get; set; }
        public string TripString { get; set; }
        public System.DateTime CreatedDate { get; set; }
        public System.DateTime ModifyDate { get; set; }
        public bool IS_FacilitiesDone { get; set; }
        public bool IS_ItnaryPlaneDone { get; set; }
        public bool IS_TripImagesDone { get; set; }
    }
}
