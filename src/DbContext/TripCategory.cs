/*
 * Holds a trip category's numeric id, name and a nullable deletion flag.
 */
namespace Buisness.Core.DbContext
{
    using System;
    
    public partial class TripCategory
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public Nullable<bool> IS_Delted { get; set; }
    }
}
