/*
 * Entity joining a User to an OperatorPackage through virtual navigation properties, with active
 * and payment flags and creation and modification timestamps.
 */
namespace Buisness.Core.DbContext
{
    using System;
    
    public partial class SubscriptionPackage
    {
        public long Id { get; set; }
        public long UId { get; set; }
        /// <summary>
        /// Nullable, unlike UId, so a row can be saved with no value here.
        /// </summary>
        public Nullable<long> OId { get; set; }
        public bool IsActive { get; set; }
        public bool IS_Payment { get; set; }
        public System.DateTime CreatedDate { get; set; }
        public System.DateTime ModifyDate { get; set; }
    
        public virtual OperatorPackage OperatorPackage { get; set; }
        public virtual User User { get; set; }
    }
}
