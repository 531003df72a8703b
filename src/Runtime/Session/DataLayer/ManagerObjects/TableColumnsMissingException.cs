namespace PritaNor.Blaise.Runtime.Session.DataLayer.ManagerObjects
{
    using System;

    /// <summary>
    /// The exception thrown when a table is missing some columns
    /// </summary>
    public class TableColumnsMissingException : Exception
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TableColumnsMissingException"/> class. 
        /// </summary>
        /// <param name="message">
        /// The message to go with the exception
        /// </param>
        public TableColumnsMissingException(string message)
            : base(message)
        {
        }
    }
}
