/*
 * Six event-argument types carry the outcome of asynchronous resource-service calls, with the
 * error, cancellation flag and user state passed to the AsyncCompletedEventArgs base. Each stores
 * the object array it receives and exposes the first element cast to one response type. The
 * getters return null when the array is null or empty. They never consult Error or Cancelled, so
 * callers should check those before reading the response. Warning 1591, for missing XML comments
 * on public members, is switched off for the whole file and restored at its end.
 */
#pragma warning disable 1591
namespace PritaNor.Blaise.Runtime.Resource.ClientProxy.Async {

    public class GetEmbeddedFontsCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        /// <summary>
        /// Kept exactly as the caller passed it, with no copy, so the caller's array and this field
        /// are the same object; only index 0 is ever read.
        /// </summary>
        private object[] results;

        /// <summary>
        /// Exception, cancellation and user state are forwarded unchanged to the base class;
        /// results may be null.
        /// </summary>
        public GetEmbeddedFontsCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public PritaNor.Blaise.Runtime.DataContract.Resource.EmbeddedFontsResponse EmbeddedFontsResponse {
            get {
                // Enumerable.Count on an array gives its length. A null or zero-length array
                // returns null; with a length of 2, element 0 is returned and element 1 is
                // ignored.
                if (this.results != null && System.Linq.Enumerable.Count<object>((System.Collections.Generic.IEnumerable<object>)results) > 0) {
                // A null first element yields null, while an element of another type throws
                // InvalidCastException.
                return ((PritaNor.Blaise.Runtime.DataContract.Resource.EmbeddedFontsResponse)(this.results[0]));
                }
                return null;
            }
        }
    }

    /// <summary>
    /// Same pattern as the font result above, typed for the font-URL response.
    /// </summary>
    public class GetEmbeddedFontUrlsCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        public GetEmbeddedFontUrlsCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public PritaNor.Blaise.Runtime.DataContract.Resource.EmbeddedFontUrlsResponse EmbeddedFontUrlsResponse {
            get {
                // A null or empty results array falls through to a null return.
                if (this.results != null && System.Linq.Enumerable.Count<object>((System.Collections.Generic.IEnumerable<object>)results) > 0) {
                    return ((PritaNor.Blaise.Runtime.DataContract.Resource.EmbeddedFontUrlsResponse)(this.results[0]));
                }
                return null;
            }
        }
    }

    /// <summary>
    /// Same pattern, typed for the media control style response.
    /// </summary>
    public class GetMediaControlStylesCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        public GetMediaControlStylesCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public PritaNor.Blaise.Runtime.DataContract.Resource.MediaControlStyleResponse MediaControlStyleResponse {
            get {
                // Only the first element is read, so any extra entries are ignored.
                if (this.results != null && System.Linq.Enumerable.Count<object>((System.Collections.Generic.IEnumerable<object>)results) > 0) {
                    return ((PritaNor.Blaise.Runtime.DataContract.Resource.MediaControlStyleResponse)(this.results[0]));
                }
                return null;
            }
        }
    }

    /// <summary>
    /// Same pattern, typed for the media URL response.
    /// </summary>
    public class GetMediaUrlsCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        public GetMediaUrlsCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public PritaNor.Blaise.Runtime.DataContract.Resource.MediaUrlsResponse MediaUrlsResponse {
            get {
                // A null or empty array yields null, not an exception.
                if (this.results != null && System.Linq.Enumerable.Count<object>((System.Collections.Generic.IEnumerable<object>)results) > 0) {
                    return ((PritaNor.Blaise.Runtime.DataContract.Resource.MediaUrlsResponse)(this.results[0]));
                }
                return null;
            }
        }
    }

    /// <summary>
    /// Same pattern, typed for a version response from the common state contracts.
    /// </summary>
    public class GetVersionCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        public GetVersionCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public PritaNor.Blaise.Runtime.DataContract.Common.State.VersionResponse VersionResponse {
            get {
                // Length is checked directly rather than through Enumerable.Count, with the same
                // outcome: an empty array yields null.
                if (this.results != null && results.Length != 0) {
                    return ((PritaNor.Blaise.Runtime.DataContract.Common.State.VersionResponse)(this.results[0]));
                }
                return null;
            }
        }
    }

    /// <summary>
    /// Same pattern, typed for the media response.
    /// </summary>
    public class GetMediaCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        public GetMediaCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public PritaNor.Blaise.Runtime.DataContract.Resource.MediaResponse MediaResponse {
            get {
                // A null array short-circuits before Count, so it never throws here.
                if (this.results != null && System.Linq.Enumerable.Count<object>((System.Collections.Generic.IEnumerable<object>)results) > 0) {
                    return ((PritaNor.Blaise.Runtime.DataContract.Resource.MediaResponse)(this.results[0]));
                }
                return null;
            }
        }
    }
}
#pragma warning restore 1591
