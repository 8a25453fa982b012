/*
 * Builds the HTML bodies of the e-mails the services send. Each body is plain string concatenation
 * of a greeting, a message and a bullet list of details, and a null string argument adds nothing
 * to it. Two private helpers supply the shared lists: PackageDetails for the package subscription
 * mails and BoostDetails for the boost-package mails.
 */
using DataEntites.Model.Trip;
using DataEntites.Model.Trip.EmailModal;

namespace Utilties.Genral
{
    /// <summary>
    /// The HTML bodies of the e-mails the services send.
    /// </summary>
    public static class EmailTemplates
    {
        /// <summary>
        /// Greets fullName and lists the account's e-mail; both values go into the markup as given.
        /// </summary>
        public static string WelcomeEmailString(string fullName, string email)
        {
            return "<h4>Dear " + fullName + ",</h4><p>Welcome to SelriRix. Your account has been created.</p>" +
                   "<ul><li>Email: " + email + "</li></ul>";
        }

        /// <summary>
        /// Shows the one-time password in bold. The one-hour validity is fixed text here and is not
        /// enforced by this method.
        /// </summary>
        public static string resetpass(string fullName, string email, string otp)
        {
            return "<h4>Dear " + fullName + ",</h4><p>A password reset was requested for " + email + ".</p>" +
                   "<p>Your one time password is: <b>" + otp + "</b></p><p>It is valid for one hour.</p>";
        }

        /// <summary>
        /// Reads every value from model.TripBasicInfo, so a model whose TripBasicInfo is null
        /// throws NullReferenceException at the first property read. StartDateTime goes through
        /// ToShortDateString, so the date format follows the current thread culture.
        /// </summary>
        public static string TripPostEmail(TripModel model, string operatorName)
        {
            var trip = model.TripBasicInfo;
            return "<h4>Dear " + operatorName + ",</h4><p>Your trip has been posted.</p>" +
                   "<ul><li>Trip Id: " + trip.Id + "</li><li>Title: " + trip.Title + "</li><li>From: " + trip.FromPlaceName +
                   "</li><li>To: " + trip.ToPlaceName + "</li><li>Start Date: " + trip.StartDateTime.ToShortDateString() + "</li></ul>";
        }

        /// <summary>
        /// Non-string report values are turned into text by concatenation, which calls their
        /// ToString, so number formats follow the current culture.
        /// </summary>
        public static string CompleteTripEmailString(CompleteTripModal report)
        {
            return "<h4>Trip completed: " + report.Title + "</h4>" +
                   "<ul><li>Duration: " + report.Duration + "</li><li>Per person cost: " + report.PerPersonCost +
                   "</li><li>Bookings: " + report.NumberOfBookings + "</li><li>Views: " + report.NumberOfViews +
                   "</li><li>Ratings: " + report.Ratings + "</li></ul>";
        }

        /// <summary>
        /// Takes every value as a preformatted string, so the caller decides number and date
        /// formatting. bookingId is shown after '#' as the booking reference.
        /// </summary>
        public static string BookingEmailToOpt(string operatorName, string tripTitle, string bookingId, string travellerName, string travellerPhone,
            string startDate, string endDate, string amount, string discountPercentage, string totalPrice, string noPersons,
            string promoApplied, string bookedDate, string paymentStatus)
        {
            return "<h4>Dear " + operatorName + ",</h4><p>You have a new booking of your trip " + tripTitle + ".</p>" +
                   "<ul><li>Booking Reference: #" + bookingId + "</li><li>Traveller: " + travellerName + "</li><li>Phone: " + travellerPhone +
                   "</li><li>Start Date: " + startDate + "</li><li>End Date: " + endDate + "</li><li>Amount: " + amount +
                   "</li><li>Discount: " + discountPercentage + "</li><li>Total Price: " + totalPrice + "</li><li>Persons: " + noPersons +
                   "</li><li>Promo Applied: " + promoApplied + "</li><li>Booked Date: " + bookedDate + "</li><li>Payment: " + paymentStatus + "</li></ul>";
        }

        /// <summary>
        /// Greets fullName and shows booking #bookingId with paymentStatus in bold.
        /// </summary>
        public static string PaymentStatusToTrav(string fullName, string bookingId, string paymentStatus)
        {
            return "<h4>Dear " + fullName + ",</h4><p>The payment status of your booking #" + bookingId + " is now <b>" + paymentStatus + "</b>.</p>";
        }

        /// <summary>
        /// Shares PackageDetails with profilePkgSubscriptionpayment, so the two mails differ only
        /// in their opening sentence.
        /// </summary>
        public static string profilePkgSubscription(string fullName, string packageName, string price, string limitTrips)
        {
            return "<h4>Dear " + fullName + ",</h4><p>You have subscribed to the package " + packageName + ".</p>" +
                   PackageDetails(packageName, price, limitTrips);
        }

        public static string profilePkgSubscriptionpayment(string fullName, string packageName, string price, string limitTrips)
        {
            return "<h4>Dear " + fullName + ",</h4><p>The payment of your package " + packageName + " has been updated.</p>" +
                   PackageDetails(packageName, price, limitTrips);
        }

        /// <summary>
        /// Shares BoostDetails with boostpkgsubrecipt. Here price fills the Price row and
        /// remainingTrips fills the Boost Trips row.
        /// </summary>
        public static string boostpkgsubscription(string fullName, string title, string price, string packageDiscount, string promoDiscount,
            string currentAmount, string remainingTrips)
        {
            return "<h4>Dear " + fullName + ",</h4><p>You have subscribed to the boost package " + title + ".</p>" +
                   BoostDetails(title, price, packageDiscount, promoDiscount, currentAmount, remainingTrips);
        }

        /// <summary>
        /// Passes totalAmount into the Price row and noTrips into the Boost Trips row. The receipt
        /// therefore shows the total where the subscription mail shows the price.
        /// </summary>
        public static string boostpkgsubrecipt(string fullName, string title, string totalAmount, string packageDiscount, string promoDiscount,
            string currentAmount, string noTrips)
        {
            return "<h4>Dear " + fullName + ",</h4><p>The payment of your boost package " + title + " has been updated.</p>" +
                   BoostDetails(title, totalAmount, packageDiscount, promoDiscount, currentAmount, noTrips);
        }

        /// <summary>
        /// Gives both package subscription mails the same three-row list: Package, Price and Trips.
        /// </summary>
        private static string PackageDetails(string packageName, string price, string limitTrips)
        {
            return "<ul><li>Package: " + packageName + "</li><li>Price: " + price + "</li><li>Trips: " + limitTrips + "</li></ul>";
        }

        /// <summary>
        /// The parameters fill the rows in order: Package, Price, Package Discount, Promo Discount,
        /// Amount, Boost Trips. All six are strings, so a caller that swaps two arguments still
        /// compiles and fills the wrong rows.
        /// </summary>
        private static string BoostDetails(string title, string price, string packageDiscount, string promoDiscount, string currentAmount, string trips)
        {
            return "<ul><li>Package: " + title + "</li><li>Price: " + price + "</li><li>Package Discount: " + packageDiscount +
                   "</li><li>Promo Discount: " + promoDiscount + "</li><li>Amount: " + currentAmount + "</li><li>Boost Trips: " + trips + "</li></ul>";
        }
    }
}
