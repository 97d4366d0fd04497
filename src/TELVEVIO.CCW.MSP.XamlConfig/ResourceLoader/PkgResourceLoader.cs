using TELVEVIO.CCW.MSP.XamlConfig.Base;

namespace TELVEVIO.CCW.MSP.XamlConfig.ResourceLoader
{
    /// <summary>
    /// Loader of package resource configuration files of version 1.0.
    /// </summary>
    public class PkgResourceLoader : IPkgResourceLoader
    {
    }
}
