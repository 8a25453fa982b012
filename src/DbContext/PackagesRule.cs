/*
 * Holds one rule text for a package, with its active flag, modify date, the PackageId, and a
 * virtual reference back to the OperatorPackage.
 */
namespace Buisness.Core.DbContext
{
    using System;
    
    public partial class PackagesRule
    {
        public int Id { get; set; }
        public string RulsContent { get; set; }
        public Nullable<bool> IsActive { get; set; }
        public long PackageId { get; set; }
        public System.DateTime ModifyDate { get; set; }
    
        public virtual OperatorPackage OperatorPackage { get; set; }
    }
}
