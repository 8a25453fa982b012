/*
 * Row that holds UId and PackageId beside User and OperatorPackage navigations, with creation and
 * modification dates, CreatedBy, an IsActive flag, free-text Remarks and an IsDeleted soft-delete
 * flag.
 */
namespace Buisness.Core.DbContext
{
    using System;
    
    public class AssingedPackage
    {
        public int Id { get; set; }
        public long UId { get; set; }
        public long PackageId { get; set; }
        public System.DateTime CreatedDate { get; set; }
        public System.DateTime ModifyDate { get; set; }
        public long CreatedBy { get; set; }
        public bool IsActive { get; set; }
        public string Remarks { get; set; }
        public bool IsDeleted { get; set; }
    
        public virtual OperatorPackage OperatorPackage { get; set; }
        public virtual User User { get; set; }
    }
}
