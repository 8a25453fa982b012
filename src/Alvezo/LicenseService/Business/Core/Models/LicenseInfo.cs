/*
 * Defines the shapes that license data from the monitoring service is deserialized into. A
 * LicenseInfo holds categories, and each category holds products and features. Products and
 * features each carry their own entitlements and a total/used count. Dates stay as plain strings.
 * No type here validates or computes anything; the Required attributes only take effect where a
 * DataAnnotations validator is run.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Alvezo.LicenseService.Business.Core.Models
{
    public class LicenseCategory
    {
        /// <summary>
        /// The only constructor takes the category name, so System.Text.Json creates instances
        /// through it and fills Products and Features afterwards through their setters.
        /// </summary>
        public LicenseCategory(string category)
        {
            Category = category;
        }
        [Required]
        public string Category { get; set; } = string.Empty;
        [Required]
        public List<LicenseProduct> Products { get; set; } = new();
        [Required]
        public List<Feature> Features { get; set; } = new();
    }

    public class LicenseCount
    {
        /// <summary>
        /// Lets Feature default its Count. System.Text.Json prefers a public parameterless
        /// constructor, so it can create an instance here before setting Total and Used.
        /// </summary>
        public LicenseCount()
        {
        }
        /// <summary>
        /// used arrives as an int and is widened into the long Used property.
        /// </summary>
        public LicenseCount(long total, int used)
        {
            Total = total;
            Used = used;
        }
#pragma warning disable CS8618
        [Required]
        public long Total { get; set; }
        [Required]
        public long Used { get; set; }
#pragma warning restore CS8618
    }

    public class LicenseProduct
    {
        public LicenseProduct(string name, LicenseCount count, string expirationDate)
        {
            Name = name;
            Count = count;
            ExpirationDate = expirationDate;
        }
        [Required]
        public string Name { get; set; } = string.Empty;
        [Required]
        public LicenseCount Count { get; set; } = new LicenseCount(0, 0);
        [Required]
        public string ExpirationDate { get; set; } = string.Empty;
        [Required]
        public List<Entitlement> Entitlements { get; set; } = new();
    }

    public class Entitlement
    {
        public Entitlement(string id, string customerName, long quantity, string activationDate)
        {
            Id = id;
            CustomerName = customerName;
            Quantity = quantity;
            ActivationDate = activationDate;
        }
        /// <summary>
        /// The properties are get-only, so deserialization must pass every value through the
        /// constructor, matching parameter names to property names.
        /// </summary>
        [Required]
        public long Quantity { get; }
        [Required]
        public string Id { get; }
        [Required]
        public string ActivationDate { get; }
        [Required]
        public string CustomerName { get; }
    }

    public class Feature
    {
        [Required]
        public bool IsUpdateFeature { get; set; }
        [Required]
        public bool IsActive { get; set; } = true;
        [Required]
        public string SKU { get; set; } = string.Empty;
        [Required]
        public string Version { get; set; } = string.Empty;
        [Required]
        public List<Entitlement> Entitlements { get; set; } = new();
        [Required]
        public LicenseCount Count { get; set; } = new LicenseCount();
        [Required]
        public string Name { get; set; } = string.Empty;
        [Required]
        public string Category { get; set; } = string.Empty;
        /// <summary>
        /// Unlike the other members, the expiration may be null. It carries no Required marker, and
        /// neither does ActivationDate.
        /// </summary>
        public string? ExpirationDate { get; set; }
        public string ActivationDate { get; set; } = string.Empty;
    }

    public class LicenseInfo
    {
        public LicenseInfo()
        {
        }
        [Required]
        public bool SmartLicensingActive { get; }
        [Required]
        public List<LicenseCategory> Categories { get; set; } = new();
    }
}
