namespace VelleRen.Properties
{
    /// <summary>
    /// Strongly typed access to Resources.resx.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal class Resources
    {
        private static global::System.Resources.ResourceManager resourceMan;

        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                {
                    resourceMan = new global::System.Resources.ResourceManager("VelleRen.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        internal static global::System.Drawing.Bitmap export => (global::System.Drawing.Bitmap)ResourceManager.GetObject("export");

        internal static global::System.Drawing.Bitmap Save => (global::System.Drawing.Bitmap)ResourceManager.GetObject("Save");

        /// <summary>The licensing resource that the licence object is built from (a placeholder).</summary>
        internal static string NSFtoPSTConverter => ResourceManager.GetString("NSFtoPSTConverter");
    }
}
