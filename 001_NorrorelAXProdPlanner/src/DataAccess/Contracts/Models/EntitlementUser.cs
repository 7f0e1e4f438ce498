using System.Collections.Generic;

namespace Norrorel.AX.ProdPlanner.DataAccess.Contracts.Models
{
    /// <summary>
    /// The subscription service's answer for a user.
    /// </summary>
    public class EntitlementUser
    {
        public bool Authorized { get; set; }
        public bool FailedToLoad { get; set; }
        public string ErrorMessage { get; set; }
        public List<TenantInfo> Tenants { get; set; }
    }

    /// <summary>
    /// A tenant the user may plan for, with its D365 connection settings (blank when it has none).
    /// </summary>
    public class TenantInfo
    {
        public string Name { get; set; }
        public string D365ActiveDirectoryClientAppId { get; set; }
        public string D365ActiveDirectoryClientAppSecret { get; set; }
        public string D365ActiveDirectoryTenant { get; set; }
        public string D365ActiveDirectoryResource { get; set; }
        public string D365ProdPlannerServicePath { get; set; }
    }
}

namespace Norrorel.AX.ProdPlanner.DataAccess.Contracts.Models.Extensions
{
    public static class EntitlementUserExtensions
    {
        public static IEnumerable<TenantInfo> GetTenants(this EntitlementUser entitlement)
        {
            return entitlement.Tenants;
        }
    }
}
