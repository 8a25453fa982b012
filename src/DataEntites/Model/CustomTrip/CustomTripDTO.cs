/*
 * Custom trip request as entered: the route as country and place ids, dates, guest count, a budget
 * range, preferences as free strings, contact details and attachments.
 */
using System;
using System.Collections.Generic;

namespace DataEntites.Model.CustomTrip
{
    public class CustomTripDTO
    {
        public long ReferenceId { get; set; }
        public string Title { get; set; }
        public int FromCountry { get; set; }
        public int FromPlace { get; set; }
        public int ToCountry { get; set; }
        public int ToPlace { get; set; }
        public DateTime StartDate { get; set; }
        public DateTime EndDate { get; set; }
        public int Duration { get; set; }
        public int NumberOfGuest { get; set; }
        public double MinBudget { get; set; }
        public double MaxBudget { get; set; }
        public string PreferLanguage { get; set; }
        public string TripType { get; set; }
        public string AccomodationType { get; set; }
        public string TransportType { get; set; }
        public string Activities { get; set; }
        public string Note { get; set; }
        /// <summary>
        /// IsBroadCast and OperatorId are nullable, so a request can be stored with neither one
        /// chosen.
        /// </summary>
        public bool? IsBroadCast { get; set; }
        public long CreatedBy { get; set; }
        public long? OperatorId { get; set; }
        /// <summary>
        /// ReqStatus is a free string; this type enforces no set of values.
        /// </summary>
        public string ReqStatus { get; set; }
        public string Name { get; set; }
        public string Phone { get; set; }
        public string EmergencyPhone { get; set; }
        public string Email { get; set; }
        public DateTime CreatedAt { get; set; }
        public DateTime UpdatedAt { get; set; }
        public bool IsDeleted { get; set; }
        /// <summary>
        /// Each attachment holds an uploaded HttpPostedFile, so filling this list needs a live
        /// ASP.NET request.
        /// </summary>
        public List<CustomTripReqAttachmentDTO> CustomTripReqAttachments { get; set; }
    }
}
