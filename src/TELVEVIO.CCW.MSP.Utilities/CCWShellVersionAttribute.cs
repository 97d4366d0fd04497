
using System;

namespace TELVEVIO.CCW.MSP.Utilities
{
    /// <summary>
    /// CCWShellVersionAttribute
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly, Inherited = false)]
    public class CCWShellVersionAttribute : Attribute
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CCWShellVersionAttribute"/> class.
        /// </summary>
        /// <param name="version">The version.</param>
        public CCWShellVersionAttribute(string version)
        {
            // The string is parsed when the attribute is constructed. One that Version cannot
            // parse, such as "8" or "a.b", throws there.
            ShellVersion = new Version(version);
        }

        /// <summary>
        /// Gets the shell version.
        /// </summary>
        public Version ShellVersion {get; private set;}
    }
}
