namespace EAUpdater.Core.Properties
{
    /// <summary>
    /// Strongly typed access to Resources.resx: the info area images and the dialog icon, looked
    /// up by name through ResourceManager.
    /// </summary>
    internal class Resources
    {
        private static System.Resources.ResourceManager resourceMan;

        internal static System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (object.ReferenceEquals(resourceMan, null))
                {
                    resourceMan = new System.Resources.ResourceManager("EAUpdater.Core.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }
    }
}
