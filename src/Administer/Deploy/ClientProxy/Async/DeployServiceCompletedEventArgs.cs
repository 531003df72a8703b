/*
 * Carries the outcome of two asynchronous calls: each class stores the raw result array and
 * exposes its first element cast to a typed array, after the base class checks for failure or
 * cancellation.
 */
namespace PritaNor.Blaise.Administer.Deploy.ClientProxy.Async {
    public class GetAllServerParkDefinitionsCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;
        public GetAllServerParkDefinitionsCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }
        public PritaNor.Blaise.Administer.DataContract.Deploy.ServerParkDefinition2[] AllServerParkDefinitions {
            get {
                // Throws if the call failed or was cancelled, so an error surfaces here before any
                // result is read.
                base.RaiseExceptionIfNecessary();
                // A null results array yields null rather than an exception.
                if ((this.results == null)) {
                    return null;
                }
                return ((PritaNor.Blaise.Administer.DataContract.Deploy.ServerParkDefinition2[])(this.results[0]));
            }
        }
    }
    public class GetListOfInstrumentsCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;
        public GetListOfInstrumentsCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }
        public PritaNor.Blaise.Administer.DataContract.Deploy.InstrumentMeta[] Instruments {
            get {
                base.RaiseExceptionIfNecessary();
                if ((this.results == null)) {
                    return null;
                }
                // The typed result is taken from index zero, and an element of another type there
                // makes the cast throw.
                return ((PritaNor.Blaise.Administer.DataContract.Deploy.InstrumentMeta[])(this.results[0]));
            }
        }
    }
}
