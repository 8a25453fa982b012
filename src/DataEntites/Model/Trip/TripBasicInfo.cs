/*
 * Flat description of one trip: route, dates, price, promo, house rules, operator licence, status
 * and category. Nullable paging fields sit beside the trip data on the same object.
 */
using System;

namespace DataEntites.Model.Trip
{
    public class TripBasicInfo
    {
        public int? PageSize { get; set; }
        public int? TotalPage { get; set; }
        public int? PageNo { get; set; }
        /// <summary>
        /// Id is nullable here, unlike most ids in these models, so code reading it must handle a
        /// trip with no Id.
        /// </summary>
        public long? Id { get; set; }
        public string Title { get; set; }
        public string Details { get; set; }
        public int FromVistId { get; set; }
        public int ToVistId { get; set; }
        /// <summary>
        /// Non-nullable, so an unset date reads as DateTime.MinValue rather than null; Duration
        /// below is a separate string, not computed from these dates here.
        /// </summary>
        public DateTime StartDateTime { get; set; }
        public DateTime EndDateTime { get; set; }
        public string Duration { get; set; }
        public double Amount { get; set; }
        public long UId { get; set; }
        public DateTime CreatedDate { get; set; }
        public DateTime ModifyDate { get; set; }
        public string FeaturesImage { get; set; }
        public string BaseStringFeaturesImages { get; set; }
        public int FromCountry { get; set; }
        public int ToCountry { get; set; }
        public string FromCountryName { get; set; }
        public string ToCountryName { get; set; }
        public string FromPlaceName { get; set; }
        public string ToPlaceName { get; set; }
        public string CancellationPolicy { get; set; }
        public string DocumentsRequired { get; set; }
        public string AgeRestrictions { get; set; }
        public bool? PetsAllowed { get; set; }
        public bool? SmokingAllowed { get; set; }
        public bool? PartiesAllowed { get; set; }
        public string TripOperator { get; set; }
        public string OperatorLicNumer { get; set; }
        public bool? OperatorLicActive { get; set; }
        public string TripBuisnessName { get; set; }
        /// <summary>
        /// The status is held both as text and as TripStatusId; nothing in this class keeps the two
        /// in step.
        /// </summary>
        public string TripStatus { get; set; }
        public int TripStatusId { get; set; }
        public bool NO_MORE_BOOKING { get; set; }
        public long? PromoId { get; set; }
        public bool Is_Promo { get; set; }
        public string PromoCode { get; set; }
        /// <summary>
        /// Nullable while Amount is not, and nothing in this class applies the discount to Amount.
        /// </summary>
        public double? DiscountPercentage { get; set; }
        public bool IsBoost { get; set; }
        public int? CategoriesId { get; set; }
        public string CategoriesName { get; set; }
    }
}
