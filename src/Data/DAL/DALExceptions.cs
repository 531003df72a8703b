using System;

namespace PritaNor.Blaise.Data.DAL
{
    /// <summary>
    /// Indicates a DAL exception
    /// </summary>
    [global::System.Serializable]
    public class DALException : ApplicationException
    {
        /// <summary>
        /// Wraps a backend error; the inner exception keeps the provider's original error.
        /// </summary>
        public DALException(string message, Exception innerException) : base(message, innerException)
        { }
    }

    /// <summary>
    /// Indicates a Unique Constraint exception in the backend database when modifying data.
    /// </summary>
    [global::System.Serializable]
    public class UniqueConstraintException : DALException
    {
        /// <summary>
        /// Callers can catch this separately to tell duplicate-key failures apart from other DAL
        /// errors.
        /// </summary>
        public UniqueConstraintException(string message, Exception innerException) : base(message, innerException)
        { }
    }

    /// <summary>
    /// Indicates a Login exception in the backend database when connecting
    /// </summary>
    [global::System.Serializable]
    public class LoginException : DALException
    {
        /// <summary>
        /// Raised for connection login failures, distinct from data modification errors.
        /// </summary>
        public LoginException(string message, Exception innerException) : base(message, innerException)
        { }
    }

    /// <summary>
    /// Indicates a foreign key constraint violation in the backend database when modifying data.
    /// </summary>
    [global::System.Serializable]
    public class ForeignKeyException : DALException
    {
        /// <summary>
        /// Raised when a modification breaks a foreign key; catch before DALException, since it
        /// derives from it.
        /// </summary>
        public ForeignKeyException(string message, Exception innerException) : base(message, innerException)
        { }
    }
}
