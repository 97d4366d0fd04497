using TELVEVIO.CCW.VersionControlFramework;

namespace TELVEVIO.CCW.MSP.XamlConfig.DataSourceLoader
{
    /// <summary>
    /// Creates the loader of a data source configuration file according to its version.
    /// </summary>
    public class DataSourceLoaderFactory : IFileLoaderManager
    {
        #region Member

        private const string Version1 = "1.0";

        #endregion

        #region Public Method

        /// <summary>
        /// Gets the data source loader for the file version.
        /// </summary>
        /// <param name="version">The file version.</param>
        /// <returns>The data source loader, or null if the version is not supported.</returns>
        public object GetFileLoader(string version)
        {
            // Exact string match: "1" or "1.00" is not "1.0" and gets no loader.
            if (version == Version1)
            {
                return new XamlDataSourceLoader();
            }

            // Null means the version has no loader; the tests expect GetDataSourceLoader to return
            // it as null.
            return null;
        }

        #endregion
    }
}
