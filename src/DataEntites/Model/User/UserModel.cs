/*
 * User profile for any role: identity, credentials, contact, location, verification and activation
 * flags, business and package fields, social links and licence.
 */
using DataEntites.Model.Operators;
using System;
using System.Collections.Generic;

namespace DataEntites.Model.User
{
    public class UserModel
    {
        public UserModel()
        {
            // Social links and Licence start non-null, so callers can add to or read them without
            // a null check; every other reference field starts null.
            OperatorSocialLinks = new List<UsersSocialLinksToShow>();
            Licence = new LicenceNo();
        }

        public long Id { get; set; }
        public string Name { get; set; }
        public string Email { get; set; }
        public string Password { get; set; }
        public string Gender { get; set; }
        public string Remarks { get; set; }
        public int RoleId { get; set; }
        public string RoleName { get; set; }
        public string PhoneNumber { get; set; }
        /// <summary>
        /// Kept apart from PhoneNumber; both are free strings with no format check here.
        /// </summary>
        public string ContactNumber { get; set; }
        public DateTime? DateOfBirth { get; set; }
        public string FirebaseToken { get; set; }
        public string ProfileImage { get; set; }
        public string FullAddress { get; set; }
        /// <summary>
        /// CityId and CountryId are nullable, and the names appear twice, as City/Country and
        /// CityName/CountryName, with nothing here keeping them consistent.
        /// </summary>
        public int? CityId { get; set; }
        public int? CountryId { get; set; }
        public string City { get; set; }
        public string Country { get; set; }
        public string CityName { get; set; }
        public string ProvinceName { get; set; }
        public string CountryName { get; set; }
        public DateTime CreatedDate { get; set; }
        public DateTime ModifyDate { get; set; }
        public bool IsActive { get; set; }
        /// <summary>
        /// IsUserTypeVarified, isDeactivated and IsVarified are nullable, so null is a third state;
        /// IsLicenceVarified below is a plain bool.
        /// </summary>
        public bool? IsUserTypeVarified { get; set; }
        public bool? isDeactivated { get; set; }
        public bool? IsVarified { get; set; }
        public bool IsLicenceVarified { get; set; }
        public string BuisnessName { get; set; }
        public long? PackageId { get; set; }
        public string PackageName { get; set; }
        public bool NeedToShowWelcomeBack { get; set; }
        public List<UsersSocialLinksToShow> OperatorSocialLinks { get; set; }
        public LicenceNo Licence { get; set; }
    }
}
