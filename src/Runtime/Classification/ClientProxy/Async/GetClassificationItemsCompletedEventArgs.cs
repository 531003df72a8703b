namespace PritaNor.Blaise.Runtime.Classification.ClientProxy.Async
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;

    using PritaNor.Blaise.Runtime.DataContract.Classification;

    /// <summary>
    /// Result of a child or ancestor lookup, raised by GetChildItemsCompleted and
    /// GetAncestorItemsCompleted.
    /// </summary>
    public class GetClassificationItemsCompletedEventArgs : AsyncCompletedEventArgs
    {
        private object[] results;

        public GetClassificationItemsCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState)
            : base(exception, cancelled, userState)
        {
            this.results = results;
        }

        /// <summary>
        /// The items found; null when the call gave no results.
        /// </summary>
        public IEnumerable<ClassificationItem> ClassificationItems
        {
            get
            {
                if (results != null && results.Length != 0)
                {
                    return (IEnumerable<ClassificationItem>)results[0];
                }
                return null;
            }
        }
    }
}
