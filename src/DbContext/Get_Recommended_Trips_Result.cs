/*
 * Holds one row of the recommended-trips result as plain settable properties with no logic. The
 * row carries paging counts, trip details and house rules, origin and destination ids and names,
 * operator and licence data, status, promotion and discount values, category, and view count.
 * Nothing is computed or checked here, so the values mean only what the code that fills them puts
 * in.
 */
namespace Buisness.Core.DbContext
{
    using System;
    
    public partial class Get_Recommended_Trips_Result
    {
        /// <summary>
        /// PageSize, TotalPage and PageNo are nullable, so a row may have no paging data; check
        /// HasValue first, because reading Value on an empty one throws InvalidOperationException.
        /// </summary>
        public Nullable<int> PageSize { get; set; }
        public Nullable<int> TotalPage { get; set; }
        public Nullable<int> PageNo { get; set; }
        public string CancellationPolicy { get; set; }
        public string AgeRestrictions { get; set; }
        public string DocumentsRequired { get; set; }
        /// <summary>
        /// These three permission flags are nullable bools, so each has three states: true, false
        /// or not set.
        /// </summary>
        public Nullable<bool> PartiesAllowed { get; set; }
        public Nullable<bool> SmokingAllowed { get; set; }
        public Nullable<bool> PetsAllowed { get; set; }
        /// <summary>
        /// FromCountry and ToCountry are plain int ids; the readable names travel separately in
        /// FromCountryName and ToCountryName.
        /// </summary>
        public int FromCountry { get; set; }
        public int ToCountry { get; set; }
        public long Id { get; set; }
        public string Title { get; set; }
        public string Details { get; set; }
        public int FromVistId { get; set; }
        public int ToVistId { get; set; }
        public System.DateTime StartDateTime { get; set; }
        public System.DateTime EndDateTime { get; set; }
        public string Duration { get; set; }
        public double Amount { get; set; }
        public long UId { get; set; }
        public System.DateTime CreatedDate { get; set; }
        public System.DateTime ModifyDate { get; set; }
        public string FeaturesImage { get; set; }
        public string FromPlaceName { get; set; }
        public string ToPlaceName { get; set; }
        public string TripOperator { get; set; }
        public string OperatorLicNumer { get; set; }
        public Nullable<bool> OperatorLicActive { get; set; }
        public string TripBuisnessName { get; set; }
        public string TripStatus { get; set; }
        public string FromCountryName { get; set; }
        public string ToCountryName { get; set; }
        public int TripStatusId { get; set; }
        /// <summary>
        /// NO_MORE_BOOKING is a non-nullable bool, so it reads false whenever it was never set.
        /// </summary>
        public bool NO_MORE_BOOKING { get; set; }
        public Nullable<long> PromoId { get; set; }
        public bool Is_Promo { get; set; }
        /// <summary>
        /// DiscountPercentage can be null, while DiscountPercentageValue is a plain double that
        /// defaults to 0, so the two can disagree.
        /// </summary>
        public Nullable<double> DiscountPercentage { get; set; }
        public bool IsBoost { get; set; }
        public Nullable<int> CategoriesId { get; set; }
        public string CategoriesName { get; set; }
        public Nullable<int> TotalNumberOfViews { get; set; }
        /// <summary>
        /// HasDiscountOrPromo is an int, not a bool, and nothing here limits its range.
        /// </summary>
        public int HasDiscountOrPromo { get; set; }
        public double DiscountPercentageValue { get; set; }
        public bool PromoActive { get; set; }
    }
}
