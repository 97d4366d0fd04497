/*
 * Checks that XamlConfigUtility picks a loader from a config file's Version attribute and reports
 * failures as MSPException. Each test instance gets its own random temp folder, which Dispose
 * removes. WriteConfig fills that folder with uniquely named files.
 */
using System;
using System.IO;
using System.Xml;
using TELVEVIO.CCW.MSP.Exception;
using TELVEVIO.CCW.MSP.Globalization;
using TELVEVIO.CCW.MSP.XamlConfig.DataSourceLoader;
using TELVEVIO.CCW.MSP.XamlConfig.ResourceLoader;
using Xunit;

namespace TELVEVIO.CCW.MSP.Utilities.Tests
{
    public class XamlConfigUtilityTests : IDisposable
    {
        /// <summary>
        /// xUnit creates a new instance for each test, so every test runs in a fresh, empty folder.
        /// </summary>
        private readonly string folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;

        public void Dispose()
        {
            // Recursive delete also removes every config file the test wrote.
            Directory.Delete(folder, true);
        }

        private string WriteConfig(string content)
        {
            var path = Path.Combine(folder, Path.GetRandomFileName());
            File.WriteAllText(path, content);
            return path;
        }

        [Fact]
        public void GetDataSourceLoader_PicksLoaderByVersion()
        {
            Assert.IsType<XamlDataSourceLoader>(XamlConfigUtility.GetDataSourceLoader(WriteConfig("<DataSource Version=\"1.0\" />")));
            // An unknown version yields null rather than an exception, matching the factory's
            // fallback.
            Assert.Null(XamlConfigUtility.GetDataSourceLoader(WriteConfig("<DataSource Version=\"2.0\" />")));
        }

        [Fact]
        public void GetResourceLoader_PicksLoaderByVersion()
        {
            Assert.IsType<PkgResourceLoader>(XamlConfigUtility.GetResourceLoader(WriteConfig("<PkgResource Version=\"1.0\" />")));
            Assert.Null(XamlConfigUtility.GetResourceLoader(WriteConfig("<PkgResource Version=\"2.0\" />")));
        }

        [Fact]
        public void GetDataSourceLoader_FileNotLoaded_ThrowsWithLoadError()
        {
            // The file is never written, so loading it fails with an I/O error.
            var missing = Path.Combine(folder, "missing.xml");
            var exp = Assert.Throws<MSPException>(() => XamlConfigUtility.GetDataSourceLoader(missing));
            Assert.Equal(string.Format(ModuleMSPRes.XamlConfigParseFileFailedMessage, missing), exp.Message);
            // IsAssignableFrom also accepts subclasses of IOException, such as
            // FileNotFoundException.
            Assert.IsAssignableFrom<IOException>(exp.InnerException);

            var notXml = WriteConfig("not xml");
            exp = Assert.Throws<MSPException>(() => XamlConfigUtility.GetDataSourceLoader(notXml));
            Assert.Equal(string.Format(ModuleMSPRes.XamlConfigParseFileFailedMessage, notXml), exp.Message);
            // Text that is not XML fails at parsing, so the inner exception is an XmlException.
            Assert.IsType<XmlException>(exp.InnerException);
        }

        [Fact]
        public void GetResourceLoader_NoVersion_Throws()
        {
            // The root element has no Version attribute.
            var path = WriteConfig("<PkgResource />");
            var exp = Assert.Throws<MSPException>(() => XamlConfigUtility.GetResourceLoader(path));
            Assert.Equal(string.Format(ModuleMSPRes.XamlConfigVersionAttNotExistMessage, path), exp.Message);
        }
    }
}
