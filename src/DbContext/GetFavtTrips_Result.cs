/*
 * Describes one favourite trip as a flat record covering trip details, places, operator and
 * licence data, status, booking, promotion and boost flags, and category. It also carries nullable
 * paging fields PageSize, TotalPage and PageNo.
 */
namespace Buisness.Core.DbContext
{
    using System;
    
    public partial class GetFavtTrips_Result
    {
        public Nullable<int> PageSize { get; set; }
        public Nullable<int> TotalPage { get; set; }
        public Nullable<int> PageNo { get; set; }
        public long Id { get; set; }
        /// <summary>
        /// Id always has a value but Id1 is nullable, so code that reads Id1 must handle null.
        /// </summary>
        public Nullable<long> Id1 { get; set; }
        public string Title { get; set; }
        public string Details { get; set; }
        public Nullable<int> FromVistId { get; set; }
        public Nullable<int> ToVistId { get; set; }
        public Nullable<System.DateTime> StartDateTime { get; set; }
        public Nullable<System.DateTime> EndDateTime { get; set; }
        /// <summary>
        /// Duration is a string here, unlike the int Duration on CustomTripRequest, so it needs
        /// parsing before any arithmetic.
        /// </summary>
        public string Duration { get; set; }
        public Nullable<double> Amount { get; set; }
        public Nullable<long> UId { get; set; }
        public Nullable<System.DateTime> CreatedDate { get; set; }
        public Nullable<System.DateTime> ModifyDate { get; set; }
        public string FeaturesImage { get; set; }
        public string FromPlaceName { get; set; }
        public string ToPlaceName { get; set; }
        public string TripOperator { get; set; }
        public string OperatorLicNumer { get; set; }
        /// <summary>
        /// Because this is nullable, a licence's active state can be true, false or unset.
        /// </summary>
        public Nullable<bool> OperatorLicActive { get; set; }
        public string TripBuisnessName { get; set; }
        public string TripStatus { get; set; }
        public int TripStatusId { get; set; }
        public bool NO_MORE_BOOKING { get; set; }
        public Nullable<long> PromoId { get; set; }
        public bool Is_Promo { get; set; }
        /// <summary>
        /// The promotion fields are carried raw: nothing here applies DiscountPercentage to Amount,
        /// and PromoId is nullable even though Is_Promo is a plain bool.
        /// </summary>
        public Nullable<double> DiscountPercentage { get; set; }
        public bool IsBoost { get; set; }
        public int CategoriesId { get; set; }
        public string CategoriesName { get; set; }
    }
}
