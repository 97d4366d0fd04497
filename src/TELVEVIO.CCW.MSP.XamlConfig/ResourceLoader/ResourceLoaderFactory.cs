using TELVEVIO.CCW.VersionControlFramework;

namespace TELVEVIO.CCW.MSP.XamlConfig.ResourceLoader
{
    /// <summary>
    /// Creates the loader of a package resource configuration file according to its version.
    /// </summary>
    public class ResourceLoaderFactory : IFileLoaderManager
    {
        #region Member

        private const string Version1 = "1.0";

        #endregion

        #region Public Method

        /// <summary>
        /// Gets the package resource loader for the file version.
        /// </summary>
        /// <param name="version">The file version.</param>
        /// <returns>The package resource loader, or null if the version is not supported.</returns>
        public object GetFileLoader(string version)
        {
            // Exact string match: "1" or "1.00" is not "1.0" and gets no loader.
            if (version == Version1)
            {
                return new PkgResourceLoader();
            }

            // Null means the version has no loader; the tests expect GetResourceLoader to return
            // it as null.
            return null;
        }

        #endregion
    }
}
