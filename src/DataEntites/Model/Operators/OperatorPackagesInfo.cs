/*
 * Package summary; the constructor starts PackageDetaisl as an empty list, and because it is a
 * List of object it can hold entries of any shape.
 */
using System.Collections.Generic;

namespace DataEntites.Model.Operators
{
    public class OperatorPackagesInfo
    {
        public OperatorPackagesInfo()
        {
            PackageDetaisl = new List<object>();
        }

        public string PackgeName { get; set; }
        public int LimitedTrip { get; set; }
        public List<object> PackageDetaisl { get; set; }
    }
}
