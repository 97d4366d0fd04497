namespace TELVEVIO.CCW.MSP.XamlConfig.Base
{
    /// <summary>
    /// Loader of a data source configuration file.
    /// </summary>
    public interface IXamlDataSourceLoader
    {
    }
}
