using System;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Text;
using TELVEVIO.CCW.MSP.Globalization;
using TELVEVIO.CCW.MSP.Exception;
using Microsoft.Win32;
using System.Reflection;

namespace TELVEVIO.CCW.MSP.Utilities
{
    /// <summary>
    /// CCW common version information
    /// </summary>
    public static class CCWVersion
    {
        /// <summary>
        /// Call Windows Installer API to get the version string of CCW
        /// </summary>
        /// <param name="strUpgradeCode">All CCW products have a upgrade code: "{CCC5D3BE-E6BC-4C3A-BB9A-55A1F7C8E947}"</param>
        /// <param name="sbProductCode">Install and Uninstall priperty key</param>
        /// <returns>If get version successfully, call this function will return ERROR_SUCCESS. Else, return other error code</returns>
        /// <remarks>Refer: http://msdn.microsoft.com/en-us/library/windows/desktop/aa371709(v=vs.85).aspx</remarks>
        [DllImport("msi.dll", SetLastError = true, CharSet = CharSet.Auto)]
        static extern uint MsiEnumRelatedProducts(string strUpgradeCode, int reserved, int iIndex, System.Text.StringBuilder sbProductCode);

        /// <summary>
        /// Get the version of given product
        /// </summary>
        /// <param name="product">One GUID which identification of product</param>
        /// <param name="property">One string flag which identification of version</param>
        /// <param name="valueBuf">Out parameter, get the version of given product</param>
        /// <param name="len">The memory length of valueBuf</param>
        /// <returns>If get version successfully, call this function will return ERROR_SUCCESS. Else, return other error code</returns>
        [DllImport("msi.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        static extern int MsiGetProductInfo(string product, string property, [Out] StringBuilder valueBuf, ref int len);

        /// <summary>
        /// Get major version from registry.
        /// </summary>
        /// <returns> Major version like 8.0.0.0 </returns>
        public static string GetCCWMajorVersion()
        {
            // 39 characters hold a braced GUID (38 characters) plus the terminating null the API
            // writes.
            StringBuilder productCode = new StringBuilder(ProductCodeLen);

            int iIndex = 0;

            // The loop ends only by returning a version or by the enumeration reporting a nonzero
            // code.
            while (true)
            {
                // The function enumerates products related to another product.
                uint hr = MsiEnumRelatedProducts(CCWUpgradeCode, 0, iIndex, productCode);

                // Any nonzero code stops enumeration, whether it signals no more related products
                // or an error.
                if (hr != NoError)
                {
                    // Get version failed
                    break;
                }

                // Get unique product code of ccw, e.g. "{957D7BE8-B2F6-489A-9C89-010068A0D816}"
                var productCodeString = productCode.ToString();

                // Get version
                int len = MajorVersionLength;

                StringBuilder majorVersion = new StringBuilder(MajorVersionLength);
                // len goes in as the buffer capacity. A product without a readable major version
                // is skipped rather than treated as a failure.
                var error = MsiGetProductInfo(productCodeString, MAJOR_VERSION, majorVersion, ref len);

                if (error == NoError)
                {
                    // The first related product that reports a major version wins, so enumeration
                    // order decides among several installs.
                    return majorVersion.ToString();
                }
                // If function get CCW products not only one, then enumerator next one.
                iIndex++;
            }

            // Empty when no related product is found or none reports a major version.
            return string.Empty;
        }

        /// <summary>
        /// Get CCW UILanguage according to the CCW UILanguage ID.
        /// <note>
        /// instead of OS UICulture.
        /// </note>
        /// </summary>
        /// <returns>
        /// return the language culture of CCW.
        /// </returns>
        public static CultureInfo GetCCWUILanguageInfo()
        {
            CultureInfo info = null;
            try
            {
                // Any language ID that CultureInfo rejects is reported as a broken installation.
                info = new CultureInfo(GetCCWUILanguageID());
            }
            catch (CultureNotFoundException)
            {
                throw new ApplicationException("CCW haven't installed correctly.");
            }
            return info;
        }

        /// <summary>
        /// Gets the ui language ID.
        /// </summary>
        public static int GetCCWUILanguageID()
        {
            // this is the sub key path of the registery key under HKEY_CURRENT_USER
            var languageSubKey = GetUILanguageRegSubKey();
            // The key is opened read-only. Its path depends on the shell version, so without the
            // assembly attribute the subkey path is empty.
            RegistryKey uiLanguageKey = Registry.CurrentUser.OpenSubKey(languageSubKey, false);
            if (uiLanguageKey == null)
            {
                throw new ApplicationException("Get CCW shell UILanguage failed.");
            }
            // get current value with the key name 'UILanguage'
            var languageIdStr = uiLanguageKey.GetValue(CCW_UILANGUAGE_KEY, 0).ToString();
            // A missing value falls back to 0, which gives "0". That passes these checks and
            // returns 0.
            if (string.IsNullOrWhiteSpace(languageIdStr))
            {
                throw new ApplicationException("Get CCW shell UILanguage failed.");
            }
            int languageId;
            // A non-numeric value, e.g. "en-US", is rejected here rather than resolved as a
            // culture name.
            if (!int.TryParse(languageIdStr, out languageId))
            {
                    throw new ApplicationException("Get CCW shell UILanguage failed.");
                
            }
            return languageId;
        }

        /// <summary>
        /// Gets the help version register to registry.
        /// </summary>
        public static string GetHelpRegisterVersion()
        {
            // this is the sub key path of the registery key under HKEY_CURRENT_USER,
            // ending in {x.x.x}_Config\Help
            var helpVersionSubKey = GetHelpVersionRegSubKey();

            // Read-only open of the versioned Help key, e.g. shell version 8.0.0 gives
            // ...\CCW\8.0.0_Config\Help.
            RegistryKey helpKey = Registry.CurrentUser.OpenSubKey(helpVersionSubKey, false);

            if (helpKey == null)
            {
                throw new ApplicationException("Get CCW help register version failed.");
            }

            // get current value with the key name 'Version'
            string helpVersion = helpKey.GetValue(CCW_Version_KEY, 0).ToString();

            // A missing value defaults to 0, so this returns "0" rather than throwing.
            if (string.IsNullOrWhiteSpace(helpVersion))
            {
                throw new ApplicationException("Get CCW help register version failed.");
            }

            return helpVersion;
        }

        /// <summary>
        /// Gets the CCW shell version.
        /// </summary>
        public static Version GetCCWShellVersion()
        {
            // This reads the executing assembly, which is this utilities assembly, not the
            // application calling it.
            object[] atts = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(CCWShellVersionAttribute), false);

            // Without the attribute, every registry path built from the version becomes an empty
            // subkey.
            if (atts.Length < 1)
            {
                return null;
            }

            CCWShellVersionAttribute ver = atts[0] as CCWShellVersionAttribute;
            if (ver == null)
            {
                return null;
            }

            return ver.ShellVersion;
        }

        /// <summary>
        /// Gets the ui language registration path.
        /// </summary>
        private static string GetUILanguageRegSubKey()
        {
            var version = GetCCWShellVersion();
            if (version != null)
            {
                // Version formats every component it was given, e.g. 8.0.0 gives
                // ...\CCW\8.0.0\General.
                return string.Format(CCW_UILANGUAGE_SUBKEY, version);
            }
            return string.Empty;
        }

        /// <summary>
        /// Gets the help version registration path.
        /// </summary>
        private static string GetHelpVersionRegSubKey()
        {
            var version = GetCCWShellVersion();

            if (version != null)
            {
                return string.Format(CCW_HELPVERSION_SUBKEY, version);
            }
            return string.Empty;
        }

        #region Const Variables


        // CCW_UILANGUAGE_SUBKEY is used to get the UILanguage current value under HKEY_CURRENT_USER
        private const string CCW_UILANGUAGE_SUBKEY = "Software\\Fenlevio Automation\\CCW\\{0}\\General";
        private const string CCW_UILANGUAGE_KEY = "UILanguage";

        const string MAJOR_VERSION = "VersionMajor";

        /// <summary>
        /// Success code shared by both MSI calls.
        /// </summary>
        private const int NoError = 0;

        private const int MajorVersionLength = 512;

        private const int ProductCodeLen = 39;

        // CCW Package Upgrade code, which packaged by WiX framework to install package.
        private const string CCWUpgradeCode = "{CCC5D3BE-E6BC-4C3A-BB9A-55A1F7C8E947}";


        /// <summary>
        /// major version subkey,x.x.x
        /// </summary>
        private const string CCW_HELPVERSION_SUBKEY = "Software\\Fenlevio Automation\\CCW\\{0}_Config\\Help";

        private const string CCW_Version_KEY = "Version";


        /// <summary>
        /// min version id for ccw shell
        /// </summary>
        public const int CCW_SHELL_MINVERSION = 0;

        #endregion
    }
}
