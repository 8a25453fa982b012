/*
 * Links a UId to a Provider, ProviderId and Token; the context maps no navigation for it, so UId
 * is a plain column.
 */
namespace Buisness.Core.DbContext
{
    public partial class ExternalLogin
    {
        public long Id { get; set; }
        public long UId { get; set; }
        public string Provider { get; set; }
        public string Token { get; set; }
        public string ProviderId { get; set; }
        public System.DateTime CreatedDate { get; set; }
        public System.DateTime ModifyDate { get; set; }
    }
}
