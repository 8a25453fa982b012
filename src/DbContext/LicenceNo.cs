/*
 * Stores a licence record: its number, owner id, status flag, file URL, remarks and audit fields,
 * plus a virtual User reference.
 */
namespace Buisness.Core.DbContext
{
    using System;
    
    public partial class LicenceNo
    {
        public int Id { get; set; }
        public string LicenceNo1 { get; set; }
        /// <summary>
        /// UId, both dates, ValidBy and ModifyBy are all nullable, so any of them may be absent on
        /// a record.
        /// </summary>
        public Nullable<long> UId { get; set; }
        public bool Status { get; set; }
        public string FileUrl { get; set; }
        public Nullable<System.DateTime> CreatrdDate { get; set; }
        public Nullable<System.DateTime> ModifyDate { get; set; }
        public Nullable<long> ValidBy { get; set; }
        public Nullable<long> ModifyBy { get; set; }
        public string Remakrs { get; set; }
    
        public virtual User User { get; set; }
    }
}
