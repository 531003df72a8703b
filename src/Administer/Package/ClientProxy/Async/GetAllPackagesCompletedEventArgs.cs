using System;
using System.ComponentModel;

namespace PritaNor.Blaise.Administer.Package.ClientProxy.Async
{
    ///<summary>
    /// Class for Asynchronous Events.
    ///</summary>
    public class GetAllPackagesCompletedEventArgs : AsyncCompletedEventArgs
    {
        private object[] results;

        public GetAllPackagesCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState)
            : base(exception, cancelled, userState)
        {
            this.results = results;
        }

        /// <summary>
        /// The package names; null when the call gave no results.
        /// </summary>
        public string[] Result
        {
            get
            {
                if (results != null && results.Length != 0)
                {
                    return (string[])results[0];
                }
                return null;
            }
        }
    }
}
