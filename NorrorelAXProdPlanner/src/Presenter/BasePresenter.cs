using Norrorel.AX.ProdPlanner.Service;
using Norrorel.AX.ProdPlanner.Utils;

namespace Norrorel.AX.ProdPlanner.Presenter
{
    /// <summary>
    /// What every presenter shares: the user's settings and the ERP connector.
    /// </summary>
    public class BasePresenter
    {
        public static ApplicationSettings Settings { get; set; }
        public static IAXConnector Service { get; set; }

        public ApplicationSettings GetSettings()
        {
            return Settings;
        }
    }
}
