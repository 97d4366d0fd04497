namespace TELVEVIO.CCW.MSP.Exception
{
    /// <summary>
    /// The exception that is thrown when an MSP module operation fails.
    /// </summary>
    public class MSPException : System.Exception
    {
        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="MSPException"/> class.
        /// </summary>
        /// <param name="message">The message.</param>
        public MSPException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MSPException"/> class.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <param name="innerException">The exception that caused this one.</param>
        public MSPException(string message, System.Exception innerException)
            : base(message, innerException)
        {
        }

        #endregion
    }
}
