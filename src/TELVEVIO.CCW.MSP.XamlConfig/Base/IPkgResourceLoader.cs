namespace TELVEVIO.CCW.MSP.XamlConfig.Base
{
    /// <summary>
    /// Loader of a package resource configuration file.
    /// </summary>
    public interface IPkgResourceLoader
    {
    }
}
