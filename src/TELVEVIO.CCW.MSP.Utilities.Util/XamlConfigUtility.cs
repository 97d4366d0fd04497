using System;
using System.Linq;
using System.Xml.Linq;
using TELVEVIO.CCW.MSP.Exception;
using TELVEVIO.CCW.MSP.Globalization;
using TELVEVIO.CCW.MSP.XamlConfig.Base;
using TELVEVIO.CCW.MSP.XamlConfig.DataSourceLoader;

using TELVEVIO.CCW.MSP.XamlConfig.ResourceLoader;

using TELVEVIO.CCW.VersionControlFramework;


namespace TELVEVIO.CCW.MSP.Utilities
{
    public static class XamlConfigUtility
    {
        #region Member

        /// <summary>
        /// Name of the root-element attribute that selects the loader. It is matched
        /// case-sensitively and only when it has no namespace.
        /// </summary>
        private const string FileVersionAttrName = "Version";

        /// <summary>
        /// Both factories are created once per process and shared by every call.
        /// </summary>
        private static IFileLoaderManager dataSourceLoaderFactory =
            new DataSourceLoaderFactory();

        private static IFileLoaderManager resourceLoaderFactory =
            new ResourceLoaderFactory();

        #endregion

        #region Public Method

        /// <summary>
        /// Gets the loader data source configuration file.
        /// </summary>
        /// <param name="dataSourcePath">The data source path.</param>
        public static IXamlDataSourceLoader GetDataSourceLoader(string dataSourcePath)
        {
            // This throws MSPException before any factory lookup when the file cannot be loaded or
            // has no Version attribute.
            var dataSourceVersion = GetFileVersion(dataSourcePath);

            // isntantiate dataSourceLoader based on file version;
            return dataSourceLoaderFactory.GetFileLoader(dataSourceVersion) as IXamlDataSourceLoader;
        }

        /// <summary>
        /// Gets the loader pkg resource configuration file.
        /// </summary>
        /// <param name="resConfigPath">The res config path.</param>
        public static IPkgResourceLoader GetResourceLoader(string resConfigPath)
        {
            var resConfigVersion = GetFileVersion(resConfigPath);

            // instantiate configuration file loader quoted by version
            return resourceLoaderFactory.GetFileLoader(resConfigVersion) as IPkgResourceLoader;
        }
        #endregion

        #region Private Method
        /// <summary>
        /// Gets this configuration file version.
        /// </summary>
        /// <param name="cfgFile">The CFG file.</param>
        private static string GetFileVersion(string cfgFile)
        {
            // load dataSource xml file and get version firstly

            XElement xWorkFile = null;

            // first: load source file as an xml file
            try
            {
                // Any load failure, such as a missing file or malformed XML, is rethrown with the
                // path, keeping the original as the inner exception.
                xWorkFile = XElement.Load(cfgFile);
            }
            catch (System.Exception exp)
            {
                // throw exception which also including exception if file load failed;

                var errorMessage = string.Format(ModuleMSPRes.XamlConfigParseFileFailedMessage, cfgFile);

                throw new MSPException(errorMessage, exp);
            }

            // second: if load source file successfully: get Version info

            // get version from version attribute
            XAttribute verAtt = xWorkFile.Attribute(XName.Get(FileVersionAttrName));

            // if version attribute not exist: throw exception
            if (verAtt == null)
            {
                var errorMessage = string.Format(ModuleMSPRes.XamlConfigVersionAttNotExistMessage, cfgFile);

                throw new MSPException(errorMessage);
            }

            // The string is returned raw, without trimming or parsing, so an empty attribute
            // yields an empty version.
            return verAtt.Value;
        }

        #endregion
    }
}
