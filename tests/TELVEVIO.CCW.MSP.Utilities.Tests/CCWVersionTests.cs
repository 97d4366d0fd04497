/*
 * Checks CCWVersion against state the tests set up and then remove: registry values under the
 * current user's hive, and a product list file named by the MSI_PRODUCTS environment variable.
 * WithRegistryValue and MajorVersionWithProducts each create their input, run the check, and clean
 * up in a finally block, so a failed assertion still leaves no value, key or variable behind for
 * later tests. The "8.0.0" in both registry paths matches the CCWShellVersion attribute applied to
 * the Utilities assembly.
 */
using System;
using System.IO;
using Microsoft.Win32;
using Xunit;

namespace TELVEVIO.CCW.MSP.Utilities.Tests
{
    public class CCWVersionTests
    {
        private const string GeneralKey = @"Software\Fenlevio Automation\CCW\8.0.0\General";
        private const string HelpKey = @"Software\Fenlevio Automation\CCW\8.0.0_Config\Help";
        private const string CCWUpgradeCode = "{CCC5D3BE-E6BC-4C3A-BB9A-55A1F7C8E947}";

        /// <summary>
        /// Writes one value under HKCU\subKey, runs check, then deletes the whole subKey tree,
        /// including any values that were there before the test.
        /// </summary>
        private static void WithRegistryValue(string subKey, string name, object value, Action check)
        {
            using (var key = Registry.CurrentUser.CreateSubKey(subKey))
            {
                key.SetValue(name, value);
            }
            try
            {
                check();
            }
            finally
            {
                Registry.CurrentUser.DeleteSubKeyTree(subKey);
            }
        }

        /// <summary>
        /// Each product line is an upgrade code, a product code, then name=value properties.
        /// </summary>
        private static string MajorVersionWithProducts(params string[] products)
        {
            var path = Path.GetTempFileName();
            File.WriteAllLines(path, products);
            Environment.SetEnvironmentVariable("MSI_PRODUCTS", path);
            try
            {
                return CCWVersion.GetCCWMajorVersion();
            }
            finally
            {
                // Cleared before the file is deleted so no later call reads a path that no longer
                // exists.
                Environment.SetEnvironmentVariable("MSI_PRODUCTS", null);
                File.Delete(path);
            }
        }

        [Fact]
        public void GetCCWShellVersion_ReturnsAppliedVersion()
        {
            // Expects the version from the assembly attribute "8.0.0", parsed as major 8, minor 0,
            // build 0.
            Assert.Equal(new Version(8, 0, 0), CCWVersion.GetCCWShellVersion());
        }

        [Fact]
        public void GetCCWUILanguage_ReadsRegistry()
        {
            WithRegistryValue(GeneralKey, "UILanguage", 1031, () =>
            {
                Assert.Equal(1031, CCWVersion.GetCCWUILanguageID());
                Assert.Equal("de-DE", CCWVersion.GetCCWUILanguageInfo().Name);
            });
        }

        [Fact]
        public void GetCCWUILanguage_MissingOrInvalid_Throws()
        {
            WithRegistryValue(GeneralKey, "UILanguage", "German", () => Assert.Throws<ApplicationException>(() => CCWVersion.GetCCWUILanguageID()));
            // The key was deleted by the previous call, so this covers a missing value.
            Assert.Throws<ApplicationException>(() => CCWVersion.GetCCWUILanguageID());
            // An integer value passes the ID read, but the test expects GetCCWUILanguageInfo to
            // reject this one.
            WithRegistryValue(GeneralKey, "UILanguage", 12345, () => Assert.Throws<ApplicationException>(() => CCWVersion.GetCCWUILanguageInfo()));
        }

        [Fact]
        public void GetHelpRegisterVersion_ReadsRegistry()
        {
            WithRegistryValue(HelpKey, "Version", "8.0.1", () => Assert.Equal("8.0.1", CCWVersion.GetHelpRegisterVersion()));
            Assert.Throws<ApplicationException>(() => CCWVersion.GetHelpRegisterVersion());
        }

        [Fact]
        public void GetCCWMajorVersion_ReturnsFirstRelatedProductWithVersion()
        {
            // The first line has VersionMajor=5 under another upgrade code and the second matches
            // but has no VersionMajor, so "8" proves that both are skipped.
            Assert.Equal("8", MajorVersionWithProducts(
                "{00000000-0000-0000-0000-000000000001} {00000000-0000-0000-0000-000000000002} VersionMajor=5",
                CCWUpgradeCode + " {957D7BE8-B2F6-489A-9C89-010068A0D816} ProductName=CCW",
                CCWUpgradeCode + " {957D7BE8-B2F6-489A-9C89-010068A0D817} VersionMajor=8"));
            // With no line under the CCW upgrade code, the expected result is an empty string
            // rather than an exception.
            Assert.Equal(string.Empty, MajorVersionWithProducts(
                "{00000000-0000-0000-0000-000000000001} {00000000-0000-0000-0000-000000000002} VersionMajor=5"));
        }
    }
}
