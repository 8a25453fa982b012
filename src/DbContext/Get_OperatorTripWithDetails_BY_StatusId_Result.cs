/*
 * Holds one operator trip with its full details: route countries and place names, start and end
 * times, duration text, amount, operator and business strings, status, promotion, boost and
 * category values, and paging values. It has no behavior of its own. Nullable<T> members may be
 * empty. Unset value-type members read as 0, false or DateTime.MinValue, so a missing value cannot
 * be told apart from a real zero there.
 */
using System;

namespace Buisness.Core.DbContext
{
    public class Get_OperatorTripWithDetails_BY_StatusId_Result
    {
        public Nullable<int> PageSize { get; set; }
        public Nullable<int> TotalPage { get; set; }
        public Nullable<int> PageNo { get; set; }
        public string CancellationPolicy { get; set; }
        public string AgeRestrictions { get; set; }
        public string DocumentsRequired { get; set; }
        public Nullable<bool> PartiesAllowed { get; set; }
        public Nullable<bool> SmokingAllowed { get; set; }
        public Nullable<bool> PetsAllowed { get; set; }
        /// <summary>
        /// FromCountry, ToCountry, FromVistId and ToVistId are plain ints. The matching names come
        /// as separate strings that may be null.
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
        /// <summary>
        /// TripStatusId is a non-nullable int beside the TripStatus string. NO_MORE_BOOKING and
        /// Is_Promo are plain bools, unlike the nullable PromoId and DiscountPercentage.
        /// </summary>
        public int TripStatusId { get; set; }
        public bool NO_MORE_BOOKING { get; set; }
        public Nullable<long> PromoId { get; set; }
        public bool Is_Promo { get; set; }
        public Nullable<double> DiscountPercentage { get; set; }
        public bool IsBoost { get; set; }
        public Nullable<int> CategoriesId { get; set; }
        public string CategoriesName { get; set; }
    }
    
}
