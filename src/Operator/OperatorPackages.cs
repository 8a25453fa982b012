namespace Buisness.Core.Operator
{
    /// <summary>Row of Get_Operator_Packages_Info_By_UId (one per package rule).</summary>
    public class OperatorPackages
    {
        public string PackageName { get; set; }
        public int TripLimits { get; set; }
        public string TripLimitation { get; set; }
        public string RulsContent { get; set; }
    }
}
