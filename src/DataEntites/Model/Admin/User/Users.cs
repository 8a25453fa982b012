/*
 * Flat user record whose paging values sit on each row rather than in a wrapper object.
 */
using System;

namespace DataEntites.Model.Admin.User
{
    /// <summary>Row of GetAllOperators (paged) and GetAllUsers.</summary>
    public class Users
    {
        public long Id { get; set; }
        public string FullName { get; set; }
        public string Email { get; set; }
        public string ContactNumber { get; set; }
        public int RoleId { get; set; }
        public string RoleName { get; set; }
        public bool IsActive { get; set; }
        public string ProfileImagePath { get; set; }
        public DateTime CreatedDate { get; set; }
        /// <summary>
        /// Nullable, so when SpRepository finds no paging columns, as with the unpaged GetAllUsers,
        /// these stay null.
        /// </summary>
        public int? PageSize { get; set; }
        public int? PageNo { get; set; }
        public int? TotalPage { get; set; }
    }
}
