/*
 * Contract for operator queries: trips filtered by status id, and package info.
 */
namespace Buisness.Core.Operator
{
    public interface IOperator
    {
        object GetOperatorTripsWithStatus(long operatorId, int statusId);
        object GetOperatorPackageInfo(long operatorId);
    }
}
