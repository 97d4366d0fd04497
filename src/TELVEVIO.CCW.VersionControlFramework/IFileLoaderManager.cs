namespace TELVEVIO.CCW.VersionControlFramework
{
    /// <summary>
    /// Gives the loader of a configuration file according to the file version.
    /// </summary>
    public interface IFileLoaderManager
    {
        /// <summary>
        /// Gets the file loader for the file version.
        /// </summary>
        /// <param name="version">The file version.</param>
        /// <returns>The loader of this version, or null if no loader reads it.</returns>
        object GetFileLoader(string version);
    }
}
