/*
 * Pairs a long id with a business name and carries a virtual User reference.
 */
namespace Buisness.Core.DbContext
{
    public partial class OperatorInfo
    {
        public long Id { get; set; }
        public string BuisnessName { get; set; }
    
        public virtual User User { get; set; }
    }
}
