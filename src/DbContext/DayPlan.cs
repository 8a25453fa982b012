/*
 * Keeps one task's details text, its own long Id, a DyId value and a reference to its
 * Iternaryplan.
 */
namespace Buisness.Core.DbContext
{
    public partial class DayPlan
    {
        public long Id { get; set; }
        public string TaskDetails { get; set; }
        public long DyId { get; set; }
    
        public virtual Iternaryplan Iternaryplan { get; set; }
    }
}
