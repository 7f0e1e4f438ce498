namespace Norrorel.AX.ProdPlanner.Service
{
    /// <summary>
    /// Connection settings of the D365 planner service and its directory tenant.
    /// </summary>
    public class ConnectionOptionsD365
    {
        public string D365ActiveDirectoryClientAppId { get; set; }
        public string D365ActiveDirectoryClientAppSecret { get; set; }
        public string D365ActiveDirectoryTenant { get; set; }
        public string D365ActiveDirectoryResource { get; set; }
        public string D365ProdPlannerServicePath { get; set; }
    }
}
