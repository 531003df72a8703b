using System;

namespace PritaNor.Blaise.Data.Provider
{
    /// <summary>
    /// This exception class is a generic class for all exceptions resulting from erroneous behaviour when using
    /// the BlaiseDataSet, BlaiseDataAdapter and BlaiseCommandBuilder objects. All exceptions thrown by the
    /// data provider will originate from one of these objects.
    /// </summary>
    public class BlaiseDataSetException: Exception
    {      
        /// <summary>
        /// Constructs the <see cref="BlaiseDataSetException"/>
        /// </summary>
        /// <param name="message">Message describing the exception.</param>
        public BlaiseDataSetException( string message ) : base(message)
        {
        }
    }
}
