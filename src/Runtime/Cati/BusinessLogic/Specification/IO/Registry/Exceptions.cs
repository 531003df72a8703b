namespace PritaNor.Blaise.Runtime.Cati.BusinessLogic.Specification.IO.Registry
{
    using System;

    /// <summary>
    /// Klasse für alle IO-Exceptions
    /// </summary>
    public class EInvalidType : ApplicationException
    {
        /// <summary>
        /// The message is passed unchanged to ApplicationException, so callers read it from
        /// Message.
        /// </summary>
        public EInvalidType(string AMessage)
            : base(AMessage)
        {
        }
    }

    /// <summary>
    /// Klasse für alle IO-Exceptions
    /// </summary>
    public class EInvalidValue : ApplicationException
    {
        /// <summary>
        /// Thrown with a caller-supplied message; this class adds no data of its own.
        /// </summary>
        public EInvalidValue(string AMessage)
            : base(AMessage)
        {
        }
    }

    /// <summary>
    /// Klasse für alle IO-Exceptions
    /// </summary>
    public class EInvalidOperation : ApplicationException
    {
        /// <summary>
        /// Kept separate from the other registry errors so callers can catch a bad operation alone.
        /// </summary>
        public EInvalidOperation(string AMessage)
            : base(AMessage)
        {
        }

    }

    /// <summary>
    /// Klasse für alle IO-Exceptions
    /// </summary>
    public class EInvalidFileName : ApplicationException
    {
        /// <summary>
        /// Each registry error is its own type so a catch block can tell file-name errors apart
        /// from read or write errors.
        /// </summary>
        public EInvalidFileName(string AMessage)
            : base(AMessage)
        {
        }
    }

    /// <summary>
    /// Klasse für alle IO-Exceptions
    /// </summary>
    public class EUnableToReadFile : ApplicationException
    {
        /// <summary>
        /// The file and stream variants differ only in type; the message is the sole payload.
        /// </summary>
        public EUnableToReadFile(string AMessage)
            : base(AMessage)
        {
        }
    }

    /// <summary>
    /// Klasse für alle IO-Exceptions
    /// </summary>
    public class EUnableToReadStream : ApplicationException
    {
        public EUnableToReadStream(string AMessage)
            : base(AMessage)
        {
        }
    }

    /// <summary>
    /// Klasse für alle IO-Exceptions
    /// </summary>
    public class EUnableToWriteFile : ApplicationException
    {
        public EUnableToWriteFile(string AMessage)
            : base(AMessage)
        {
        }
    }

    /// <summary>
    /// Klasse für alle IO-Exceptions
    /// </summary>
    public class EUnableToWriteStream : ApplicationException
    {
        public EUnableToWriteStream(string AMessage)
            : base(AMessage)
        {
        }
    }

    /// <summary>
    /// Klasse für alle IO-Exceptions
    /// </summary>
    public class EEmptyFileName : ApplicationException
    {
        /// <summary>
        /// An empty name has its own type, apart from an invalid one, so callers can handle it on
        /// its own.
        /// </summary>
        public EEmptyFileName(string AMessage)
            : base(AMessage)
        {
        }
    }

    /// <summary>
    /// Klasse für alle IO-Exceptions
    /// </summary>
    public class EWrongHeader : ApplicationException
    {
        /// <summary>
        /// Signals content whose header does not match; it carries only the message text.
        /// </summary>
        public EWrongHeader(string AMessage)
            : base(AMessage)
        {
        }
    }

}
