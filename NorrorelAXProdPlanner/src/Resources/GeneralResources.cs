namespace Norrorel.AX.ProdPlanner.Resources
{
    /// <summary>
    /// The texts of GeneralResources.resx.
    /// </summary>
    internal class GeneralResources
    {
        private static global::System.Resources.ResourceManager resourceMan;

        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                {
                    resourceMan = new global::System.Resources.ResourceManager("Norrorel.AX.ProdPlanner.Resources.GeneralResources", typeof(GeneralResources).Assembly);
                }
                return resourceMan;
            }
        }

        /// <summary>
        ///   Orders {0} and {1} cannot be grouped: item, batch, size and mixer must be the same.
        /// </summary>
        internal static string MessageCanNotGroup { get { return ResourceManager.GetString("MessageCanNotGroup"); } }

        /// <summary>
        ///   Split order {0} - {1}
        /// </summary>
        internal static string SplitOrderFormText { get { return ResourceManager.GetString("SplitOrderFormText"); } }

        /// <summary>
        ///   The new quantity must be between 1 and {0}.
        /// </summary>
        internal static string SplitOrderQtyValidMessage { get { return ResourceManager.GetString("SplitOrderQtyValidMessage"); } }
    }
}
