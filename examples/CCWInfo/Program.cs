using System;
using TELVEVIO.CCW.MSP.Exception;
using TELVEVIO.CCW.MSP.Utilities;

namespace CCWInfo
{
    /// <summary>
    /// Prints the loaders that a configuration file gets and the version information of CCW.
    /// </summary>
    public static class Program
    {
        #region Public Method

        /// <summary>
        /// Runs the example.
        /// </summary>
        /// <param name="args">The configuration file's path.</param>
        public static int Main(string[] args)
        {
            // Exactly one argument, the configuration file's path, is accepted; any other count
            // prints usage to stderr and exits with 1.
            if (args.Length != 1)
            {
                Console.Error.WriteLine("Usage: mono CCWInfo.exe <configuration file>");
                return 1;
            }

            // A file version with no loader gives a null loader, so "?." turns it into null and
            // Print shows "(none)".
            Print("Data source loader", () => XamlConfigUtility.GetDataSourceLoader(args[0])?.GetType().FullName);
            Print("Resource loader", () => XamlConfigUtility.GetResourceLoader(args[0])?.GetType().FullName);
            Print("Shell version", () => CCWVersion.GetCCWShellVersion());
            Print("Major version", () => CCWVersion.GetCCWMajorVersion());
            Print("UI language", () => CCWVersion.GetCCWUILanguageInfo().Name);
            Print("Help version", () => CCWVersion.GetHelpRegisterVersion());
            return 0;
        }

        #endregion

        #region Private Method

        /// <summary>
        /// Prints the result of a call, or the message of the exception it throws.
        /// </summary>
        /// <param name="name">The name of the result.</param>
        /// <param name="call">The call.</param>
        private static void Print(string name, Func<object> call)
        {
            string result;
            try
            {
                // A null result prints as "(none)" rather than an empty value.
                result = Convert.ToString(call() ?? "(none)");
            }
            catch (System.Exception exp) when (exp is MSPException || exp is ApplicationException)
            {
                // Only these two exception types are reported and the remaining lines still print;
                // any other exception stops the program.
                result = exp.Message;
            }

            Console.WriteLine("{0}: {1}", name, result);
        }

        #endregion
    }
}
