/*
 * Licence number, image, remarks, creation date and status flag, in a class distinct from the
 * context's LicenceNo entity.
 */
using System;

namespace DataEntites.Model.User
{
    public class LicenceNo
    {
        public int Id { get; set; }
        public string LicenceNumber { get; set; }
        public string LicenceImage { get; set; }
        public string Remakas { get; set; }
        public DateTime CreatedDate { get; set; }
        public bool Status { get; set; }
    }
}
