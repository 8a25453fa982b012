/*
 * Holds one offer entry: a trip's title, route, dates, amount, operator, status, promotion and
 * category values, plus paging values. It has no behavior. It repeats every property of
 * Get_OperatorTripWithDetails_BY_StatusId_Result in the same order and adds TotalNumberOfViews and
 * four discount and promo values after CategoriesName. Nullable<T> members can be empty.
 * Value-type members that are never set read as 0, false or DateTime.MinValue, so a missing value
 * there looks like a real zero.
 */
using System;

namespace Buisness.Core.DbContext
{
    public class Get_Best_Offers_Result
    {
        /// <summary>
        /// The paging values are nullable, so arithmetic on them needs a null check; reading .Value
        /// on an empty one throws InvalidOperationException.
        /// </summary>
        public Nullable<int> PageSize { get; set; }
        public Nullable<int> TotalPage { get; set; }
        public Nullable<int> PageNo { get; set; }
        public string CancellationPolicy { get; set; }
        public string AgeRestrictions { get; set; }
        public string DocumentsRequired { get; set; }
        public Nullable<bool> PartiesAllowed { get; set; }
        public Nullable<bool> SmokingAllowed { get; set; }
        public Nullable<bool> PetsAllowed { get; set; }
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
        public bool NO_MORE_BOOKING { get; set; }
        public Nullable<long> PromoId { get; set; }
        public bool Is_Promo { get; set; }
        public Nullable<double> DiscountPercentage { get; set; }
        public bool IsBoost { get; set; }
        public Nullable<int> CategoriesId { get; set; }
        public string CategoriesName { get; set; }
        public Nullable<int> TotalNumberOfViews { get; set; }
        /// <summary>
        /// HasDiscountOrPromo is an int, not a bool, so tests on it compare numbers. The two
        /// doubles below read 0 when unset.
        /// </summary>
        public int HasDiscountOrPromo { get; set; }
        public double CombinedDiscountValue { get; set; }
        public double DiscountPercentageValue { get; set; }
        public bool PromoActive { get; set; }
    }
    
}
