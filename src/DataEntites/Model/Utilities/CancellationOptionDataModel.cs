/*
 * One cancellation option: an int percentage, an int DurationBeforeTripStart, decimal Charges, a
 * description and separate active and deleted flags with audit dates.
 */
using System;

namespace DataEntites.Model.Utilities
{
    public class CancellationOptionDataModel
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public int PercentageToApply { get; set; }
        public int DurationBeforeTripStart { get; set; }
        public decimal Charges { get; set; }
        public string Description { get; set; }
        public bool IsActive { get; set; }
        public bool IsDeleted { get; set; }
        public DateTime CreatedDate { get; set; }
        public DateTime? ModifiedDate { get; set; }
    }
}
