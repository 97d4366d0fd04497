using TELVEVIO.CCW.MSP.XamlConfig.Base;

namespace TELVEVIO.CCW.MSP.XamlConfig.DataSourceLoader
{
    /// <summary>
    /// Loader of data source configuration files of version 1.0.
    /// </summary>
    public class XamlDataSourceLoader : IXamlDataSourceLoader
    {
    }
}
