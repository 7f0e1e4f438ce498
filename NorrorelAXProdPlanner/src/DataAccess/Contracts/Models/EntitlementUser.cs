using System.Collections.Generic;
using Norrorel.AX.ProdPlanner.Service;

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
    /// A tenant the user may plan for, with its D365 connection settings (null when it has none).
    /// </summary>
    public class TenantInfo
    {
        public string Name { get; set; }
        public ConnectionOptionsD365 D365 { get; set; }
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
