namespace InstallTool.My.Resources
{
    // Strongly typed access to LangResource.resx.
    internal static class LangResource
    {
        private static readonly global::System.Resources.ResourceManager resourceMan =
            new global::System.Resources.ResourceManager("InstallTool.LangResource", typeof(LangResource).Assembly);

        internal static string DotNet45Missing
        {
            get { return resourceMan.GetString("DotNet45Missing"); }
        }

        internal static string IniNotFound
        {
            get { return resourceMan.GetString("IniNotFound"); }
        }

        internal static string VISIFolderMissing
        {
            get { return resourceMan.GetString("VISIFolderMissing"); }
        }
    }
}
