/*
 * Wraps the outcome of each asynchronous data-entry call in an event argument object, with one
 * class per response type. Each class is built from the call's results array plus the error,
 * cancelled flag and user state that AsyncCompletedEventArgs keeps. A handler reads the typed
 * response through a single property. Every class stores the array untouched and casts its first
 * element only when that property is read, so construction does no type checking.
 */
using System;
using System.ComponentModel;
using PritaNor.Blaise.Runtime.DataContract.DataEntry;
using PritaNor.Blaise.Runtime.DataContract.DataEntry2;
using PritaNor.Blaise.Runtime.DataContract.Common.State;

namespace PritaNor.Blaise.Runtime.DataEntry2.ClientProxy.Async
{
    // The completed events of DataEntryServiceClientProxyAsync: each carries the results of one
    // finished call, with the response at index 0 (null when the call gave no results).

    public class GetStartResponseCompletedEventArgs : AsyncCompletedEventArgs
    {
        /// <summary>
        /// Held as passed in, not copied, so later changes the caller makes to the array show
        /// through the property.
        /// </summary>
        private readonly object[] results;

        /// <summary>
        /// results may be null; exception, cancelled and userState go to AsyncCompletedEventArgs,
        /// which exposes them as Error, Cancelled and UserState.
        /// </summary>
        public GetStartResponseCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState)
            : base(exception, cancelled, userState)
        {
            this.results = results;
        }

        public StartResponse StartResponse
        {
            // The getter does not call RaiseExceptionIfNecessary, so reading it after a failed or
            // cancelled call does not throw; check Error and Cancelled first. A first element of
            // another type throws InvalidCastException.
            get { return results != null && results.Length != 0 ? (StartResponse)results[0] : null; }
        }
    }

    /// <summary>
    /// Same pattern as the start response class, typed for PageResponse.
    /// </summary>
    public class GetPageResponseCompletedEventArgs : AsyncCompletedEventArgs
    {
        private readonly object[] results;

        public GetPageResponseCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState)
            : base(exception, cancelled, userState)
        {
            this.results = results;
        }

        public PageResponse PageResponse
        {
            get { return results != null && results.Length != 0 ? (PageResponse)results[0] : null; }
        }
    }

    /// <summary>
    /// The property is named PageResponse but returns PageResponse2. Each page variant below keeps
    /// that name, so handler code reads e.PageResponse whatever variant it gets, and only the
    /// static type changes.
    /// </summary>
    public class GetPageResponse2CompletedEventArgs : AsyncCompletedEventArgs
    {
        private readonly object[] results;

        public GetPageResponse2CompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState)
            : base(exception, cancelled, userState)
        {
            this.results = results;
        }

        public PageResponse2 PageResponse
        {
            get { return results != null && results.Length != 0 ? (PageResponse2)results[0] : null; }
        }
    }

    public class GetPageResponse3CompletedEventArgs : AsyncCompletedEventArgs
    {
        /// <summary>
        /// Same storage as the other variants; the array is kept as given.
        /// </summary>
        private readonly object[] results;

        public GetPageResponse3CompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState)
            : base(exception, cancelled, userState)
        {
            this.results = results;
        }

        public PageResponse3 PageResponse
        {
            // With a one-element array holding a PageResponse3, this returns it; with an empty
            // array it returns null instead of throwing IndexOutOfRangeException.
            get { return results != null && results.Length != 0 ? (PageResponse3)results[0] : null; }
        }
    }

    public class GetPageResponse4CompletedEventArgs : AsyncCompletedEventArgs
    {
        /// <summary>
        /// Same pattern, typed for PageResponse4.
        /// </summary>
        private readonly object[] results;

        public GetPageResponse4CompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState)
            : base(exception, cancelled, userState)
        {
            this.results = results;
        }

        public PageResponse4 PageResponse
        {
            get { return results != null && results.Length != 0 ? (PageResponse4)results[0] : null; }
        }
    }

    public class GetPageResponse5CompletedEventArgs : AsyncCompletedEventArgs
    {
        /// <summary>
        /// Same pattern, typed for PageResponse5.
        /// </summary>
        private readonly object[] results;

        public GetPageResponse5CompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState)
            : base(exception, cancelled, userState)
        {
            this.results = results;
        }

        public PageResponse5 PageResponse
        {
            get { return results != null && results.Length != 0 ? (PageResponse5)results[0] : null; }
        }
    }

    public class GetPageResponse6CompletedEventArgs : AsyncCompletedEventArgs
    {
        /// <summary>
        /// Same pattern, typed for PageResponse6.
        /// </summary>
        private readonly object[] results;

        public GetPageResponse6CompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState)
            : base(exception, cancelled, userState)
        {
            this.results = results;
        }

        public PageResponse6 PageResponse
        {
            get { return results != null && results.Length != 0 ? (PageResponse6)results[0] : null; }
        }
    }

    public class GetPageResponse7CompletedEventArgs : AsyncCompletedEventArgs
    {
        /// <summary>
        /// Same pattern, typed for PageResponse7.
        /// </summary>
        private readonly object[] results;

        public GetPageResponse7CompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState)
            : base(exception, cancelled, userState)
        {
            this.results = results;
        }

        public PageResponse7 PageResponse
        {
            get { return results != null && results.Length != 0 ? (PageResponse7)results[0] : null; }
        }
    }

    public class GetPageResponse8CompletedEventArgs : AsyncCompletedEventArgs
    {
        /// <summary>
        /// Same pattern, typed for PageResponse8.
        /// </summary>
        private readonly object[] results;

        public GetPageResponse8CompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState)
            : base(exception, cancelled, userState)
        {
            this.results = results;
        }

        public PageResponse8 PageResponse
        {
            get { return results != null && results.Length != 0 ? (PageResponse8)results[0] : null; }
        }
    }

    /// <summary>
    /// The suffix on this class matches its response type, PageResponse201511, and the property
    /// keeps the shared PageResponse name.
    /// </summary>
    public class GetPageResponse201511CompletedEventArgs : AsyncCompletedEventArgs
    {
        private readonly object[] results;

        public GetPageResponse201511CompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState)
            : base(exception, cancelled, userState)
        {
            this.results = results;
        }

        public PageResponse201511 PageResponse
        {
            get { return results != null && results.Length != 0 ? (PageResponse201511)results[0] : null; }
        }
    }

    /// <summary>
    /// Same pattern, typed for PageResponse201603.
    /// </summary>
    public class GetPageResponse201603CompletedEventArgs : AsyncCompletedEventArgs
    {
        private readonly object[] results;

        public GetPageResponse201603CompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState)
            : base(exception, cancelled, userState)
        {
            this.results = results;
        }

        public PageResponse201603 PageResponse
        {
            get { return results != null && results.Length != 0 ? (PageResponse201603)results[0] : null; }
        }
    }

    /// <summary>
    /// Same pattern, typed for PageResponse201606.
    /// </summary>
    public class GetPageResponse201606CompletedEventArgs : AsyncCompletedEventArgs
    {
        private readonly object[] results;

        public GetPageResponse201606CompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState)
            : base(exception, cancelled, userState)
        {
            this.results = results;
        }

        public PageResponse201606 PageResponse
        {
            get { return results != null && results.Length != 0 ? (PageResponse201606)results[0] : null; }
        }
    }

    /// <summary>
    /// The VoidResponse still arrives as the array's first element and is read like any other
    /// response, so handlers can tell a completed call from an empty result.
    /// </summary>
    public class GetVoidResponseCompletedEventArgs : AsyncCompletedEventArgs
    {
        private readonly object[] results;

        public GetVoidResponseCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState)
            : base(exception, cancelled, userState)
        {
            this.results = results;
        }

        public VoidResponse VoidResponse
        {
            get { return results != null && results.Length != 0 ? (VoidResponse)results[0] : null; }
        }
    }

    /// <summary>
    /// Same pattern, typed for DataRowsResponse; the rows are not unpacked here.
    /// </summary>
    public class GetDataRowsResponseCompletedEventArgs : AsyncCompletedEventArgs
    {
        private readonly object[] results;

        public GetDataRowsResponseCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState)
            : base(exception, cancelled, userState)
        {
            this.results = results;
        }

        public DataRowsResponse DataRowsResponse
        {
            get { return results != null && results.Length != 0 ? (DataRowsResponse)results[0] : null; }
        }
    }

    /// <summary>
    /// Same pattern, typed for VersionResponse.
    /// </summary>
    public class GetVersionResponseCompletedEventArgs : AsyncCompletedEventArgs
    {
        private readonly object[] results;

        public GetVersionResponseCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState)
            : base(exception, cancelled, userState)
        {
            this.results = results;
        }

        public VersionResponse VersionResponse
        {
            get { return results != null && results.Length != 0 ? (VersionResponse)results[0] : null; }
        }
    }

    /// <summary>
    /// Same pattern, typed for StreamResponse. The suffixed stream variants below keep the
    /// StreamResponse property name while changing its type.
    /// </summary>
    public class GetStreamResponseCompletedEventArgs : AsyncCompletedEventArgs
    {
        private readonly object[] results;

        public GetStreamResponseCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState)
            : base(exception, cancelled, userState)
        {
            this.results = results;
        }

        public StreamResponse StreamResponse
        {
            get { return results != null && results.Length != 0 ? (StreamResponse)results[0] : null; }
        }
    }

    /// <summary>
    /// Same pattern, typed for StreamResponse201511.
    /// </summary>
    public class GetStreamResponse201511CompletedEventArgs : AsyncCompletedEventArgs
    {
        private readonly object[] results;

        public GetStreamResponse201511CompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState)
            : base(exception, cancelled, userState)
        {
            this.results = results;
        }

        public StreamResponse201511 StreamResponse
        {
            get { return results != null && results.Length != 0 ? (StreamResponse201511)results[0] : null; }
        }
    }

    /// <summary>
    /// Same pattern, typed for StreamResponse201603.
    /// </summary>
    public class GetStreamResponse201603CompletedEventArgs : AsyncCompletedEventArgs
    {
        private readonly object[] results;

        public GetStreamResponse201603CompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState)
            : base(exception, cancelled, userState)
        {
            this.results = results;
        }

        public StreamResponse201603 StreamResponse
        {
            // A null first element gives null here as well, the same as an empty or missing array,
            // so a null result alone does not show which case happened.
            get { return results != null && results.Length != 0 ? (StreamResponse201603)results[0] : null; }
        }
    }
}
