/*
 * Package subscription with the ids Id, OId and UId, plus the user's name and the package's name.
 */
namespace DataEntites.Model.PackageSub
{
    public class PackageSubModel
    {
        public long Id { get; set; }
        public long OId { get; set; }
        public long UId { get; set; }
        public string UserName { get; set; }
        public string PackageName { get; set; }
    }
}
