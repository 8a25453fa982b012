/*
 * Carries price figures for one trip_id and user_id pair. CurrentAmount is a nullable decimal
 * while ActualAmount is a double, so comparing them needs a null check and an explicit conversion.
 */
using System;

namespace Buisness.Core.DbContext
{
   public class Get_DiscountedTrip_Price_Result
    {
        public Nullable<decimal> CurrentAmount { get; set; }
        public double ActualAmount { get; set; }
        public double DiscountPercentage { get; set; }
        public long trip_id { get; set; }
        public long user_id { get; set; }
        public Nullable<bool> HavePromo { get; set; }
    }
}
