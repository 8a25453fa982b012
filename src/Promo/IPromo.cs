/*
 * Contract for creating, toggling, listing and verifying promos. VerifyPromoTravller's TId
 * defaults to 0 when it is left out.
 */
using Buisness.Core.DbContext;

namespace Buisness.Core.Promo
{
    public interface IPromo
    {
        object AddNewPromo(PromoTbl promo);
        object ChnageStatus(long Id, bool Status, long UId);
        object GetPromoByUserId(long Id, int pageNo, int pageSize);
        object VarifyPromo(string PromoKey, long UId);
        object VerifyPromoTravller(string PromoKy, long TId = 0);
    }
}
