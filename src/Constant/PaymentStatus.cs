/*
 * Payment state with two values: Paid, which is 0, and UnPaid, which is 1.
 */
namespace Constant
{
    public enum PaymentStatus
    {
        Paid,
        UnPaid
    }
}
