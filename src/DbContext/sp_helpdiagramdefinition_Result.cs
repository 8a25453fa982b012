/*
 * Holds a version number that may be null, with raw definition bytes.
 */
namespace Buisness.Core.DbContext
{
    using System;
    
    public partial class sp_helpdiagramdefinition_Result
    {
        public Nullable<int> version { get; set; }
        public byte[] definition { get; set; }
    }
}
