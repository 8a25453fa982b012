/*
 * Holds a nullable version number and a raw byte array named definition.
 */
namespace Buisness.Core.DbContext
{
    using System;
    
    public partial class sp_helpdiagramdefinition1_Result
    {
        public Nullable<int> version { get; set; }
        public byte[] definition { get; set; }
    }
}
