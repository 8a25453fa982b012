namespace Utilties.Genral
{
    public static class DiscountCalculator
    {
        /// <summary>
        /// The price less the given percentage.
        /// </summary>
        public static double Discount(int discountPercentage, double price)
        {
            return price - (price * discountPercentage / 100);
        }
    }
}
