#pragma warning disable 1591
namespace PritaNor.Blaise.Runtime.Resource.ClientProxy.Async {

    /// <summary>
    /// Holds the reply to one resources request, expected at index 0 of results; the same
    /// pattern as the other holders in ResourceServiceCompletedEventArgs.cs.
    /// </summary>
    public class GetResourcesCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        public GetResourcesCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public PritaNor.Blaise.Runtime.DataContract.Resource.ResourceResponse ResourceResponse {
            get {
                if (this.results != null && System.Linq.Enumerable.Count<object>((System.Collections.Generic.IEnumerable<object>)results) > 0) {
                    return ((PritaNor.Blaise.Runtime.DataContract.Resource.ResourceResponse)(this.results[0]));
                }
                return null;
            }
        }
    }

    /// <summary>
    /// Holds the reply to one texts request, expected at index 0 of results.
    /// </summary>
    public class GetTextsCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        public GetTextsCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public PritaNor.Blaise.Runtime.DataContract.Resource.TextResponse TextResponse {
            get {
                if (this.results != null && System.Linq.Enumerable.Count<object>((System.Collections.Generic.IEnumerable<object>)results) > 0) {
                    return ((PritaNor.Blaise.Runtime.DataContract.Resource.TextResponse)(this.results[0]));
                }
                return null;
            }
        }
    }
}
