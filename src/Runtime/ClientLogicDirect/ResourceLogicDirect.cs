/*
 * Serves resource requests by calling a ResourceService created in-process rather than over a
 * channel. Each operation follows one pattern chosen by the flag fixed at construction. Either an
 * unstarted Task wraps the service call, gets a continuation that reports the outcome, and is then
 * started, or the call runs inline on the caller's thread with its exception caught. Both paths
 * end in the base class's matching Notify...Completed method, passing the error, a cancelled flag,
 * the response or null, and the caller's state object.
 */
using System;
using System.Threading.Tasks;
using System.ServiceModel.Channels;

using PritaNor.Blaise.Runtime.ClientLogic;
using PritaNor.Blaise.Runtime.DataContract.Resource;
using PritaNor.Blaise.Runtime.Resource.IServiceContract;
using PritaNor.Blaise.Runtime.Resource.ServiceContract;

namespace PritaNor.Blaise.Runtime.ClientLogicDirect
{
    /// <summary>Resource client that calls the resource service directly</summary>
    public class ResourceLogicDirect : ResourceLogic
    {
        #region Private Members
        /// <summary>
        /// When true, each request runs in a started Task and is reported from its continuation;
        /// when false, the call runs synchronously and the notification fires before the method
        /// returns.
        /// </summary>
        bool _async;
        #endregion Private Members

        #region Constructors

        public ResourceLogicDirect(IServerDefinition endpoint, bool async)
            : base(endpoint, null)
        {

            _async = async;
        }


        #endregion Constructors

        #region Protected Members
        /// <summary>
        /// Builds a fresh ResourceService for every request; nothing here keeps or disposes it.
        /// </summary>
        internal IResourceService CreateProxy()
        {
            return new ResourceService();
        }

        #endregion Protected Members

        #region ResourceLogic Members

        public override void GetMediaAsync(MediaRequest request, object userstate)
        {
            if (_async)
            {
                // The task is created unstarted so the continuation can be attached before any
                // work runs; the cast to the versioned interface happens inside the task, so an
                // exception from it is reported like a service failure.
                var result = new Task<MediaResponse>(() =>
                {
                    return ((IResourceServiceMarch2013)CreateProxy()).GetMedia(request);
                });

                result.ContinueWith(antecedent =>
                {
                    // Result is read only on RanToCompletion, because reading it on a faulted or
                    // cancelled task would rethrow; otherwise the response is null and the
                    // AggregateException or the cancelled flag carries the outcome.
                    NotifyMediaResponseCompleted(this, antecedent.Exception, antecedent.IsCanceled,
                        antecedent.Status == TaskStatus.RanToCompletion ? antecedent.Result : null, userstate);
                });

                // Starting returns at once, so the notification may arrive later and on another
                // thread.
                result.Start();
            }
            else
            {
                MediaResponse response = null;
                Exception error = null;

                // Exceptions are captured instead of thrown so the outcome reaches the caller
                // through the same notification as on the asynchronous path.
                try
                {
                    response = ((IResourceServiceMarch2013)CreateProxy()).GetMedia(request);
                }
                catch (Exception exp)
                {
                    // Unlike the task path, the error here is the service's own exception rather
                    // than an AggregateException wrapping it.
                    error = exp;
                }

                // Cancellation cannot occur on the synchronous path, so false is passed.
                NotifyMediaResponseCompleted(this, error, false, response, userstate);
            }
        }

        public override void GetMediaUrlsAsync(MediaUrlsRequest request, object userstate)
        {
            // Same pattern as GetMediaAsync, but the method is on IResourceService itself, so no
            // cast is needed.
            if (_async)
            {
                var result = new Task<MediaUrlsResponse>(() =>
                {
                    return CreateProxy().GetMediaUrls(request);
                });

                result.ContinueWith(antecedent =>
                {
                    NotifyMediaUrlsResponseCompleted(this, antecedent.Exception, antecedent.IsCanceled,
                        antecedent.Status == TaskStatus.RanToCompletion ? antecedent.Result : null, userstate);
                });

                result.Start();
            }
            else
            {
                MediaUrlsResponse response = null;
                Exception error = null;

                try
                {
                    response = CreateProxy().GetMediaUrls(request);
                }
                catch (Exception exp)
                {
                    error = exp;
                }

                NotifyMediaUrlsResponseCompleted(this, error, false, response, userstate);
            }
        }

        /// <summary>
        /// Follows the same two-path pattern, with font URL results reported through their own
        /// completion notification.
        /// </summary>
        public override void GetEmbeddedFontUrlsAsync(EmbeddedFontUrlsRequest request, object userstate)
        {
            if (_async)
            {
                var result = new Task<EmbeddedFontUrlsResponse>(() =>
                {
                    return CreateProxy().GetEmbeddedFontUrls(request);
                });

                result.ContinueWith(antecedent =>
                {
                    NotifyEmbeddedFontUrlsResponseCompleted(this, antecedent.Exception, antecedent.IsCanceled,
                        antecedent.Status == TaskStatus.RanToCompletion ? antecedent.Result : null, userstate);
                });

                result.Start();
            }
            else
            {
                EmbeddedFontUrlsResponse response = null;
                Exception error = null;

                try
                {
                    response = CreateProxy().GetEmbeddedFontUrls(request);
                }
                catch (Exception exp)
                {
                    error = exp;
                }

                NotifyEmbeddedFontUrlsResponseCompleted(this, error, false, response, userstate);
            }
        }

        /// <summary>
        /// Follows the same pattern; in the synchronous path the notification fires before this
        /// method returns.
        /// </summary>
        public override void GetEmbeddedFontsAsync(EmbeddedFontsRequest request, object userstate)
        {
            if (_async)
            {
                var result = new Task<EmbeddedFontsResponse>(() =>
                {
                    return CreateProxy().GetEmbeddedFonts(request);
                });

                result.ContinueWith(antecedent =>
                {
                    NotifyEmbeddedFontsResponseCompleted(this, antecedent.Exception, antecedent.IsCanceled,
                        antecedent.Status == TaskStatus.RanToCompletion ? antecedent.Result : null, userstate);
                });

                result.Start();
            }
            else
            {
                EmbeddedFontsResponse response = null;
                Exception error = null;

                try
                {
                    response = CreateProxy().GetEmbeddedFonts(request);
                }
                catch (Exception exp)
                {
                    error = exp;
                }

                NotifyEmbeddedFontsResponseCompleted(this, error, false, response, userstate);
            }

        }

        /// <summary>
        /// Uses the November 2015 interface's GetMedia2 but reports through
        /// NotifyMediaResponseCompleted, the same notification as GetMediaAsync, so listeners can
        /// tell the two apart only by the state object they passed.
        /// </summary>
        public override void GetMedia2Async(MediaRequest201511 request, object userstate)
        {
            if (_async)
            {
                var result = new Task<MediaResponse>(() =>
                {
                    return ((IResourceServiceNovember2015)CreateProxy()).GetMedia2(request);
                });

                result.ContinueWith(antecedent =>
                {
                    NotifyMediaResponseCompleted(this, antecedent.Exception, antecedent.IsCanceled,
                        antecedent.Status == TaskStatus.RanToCompletion ? antecedent.Result : null, userstate);
                });

                result.Start();
            }
            else
            {
                MediaResponse response = null;
                Exception error = null;

                try
                {
                    // Cast failures and service errors alike are caught here and reported as the
                    // error.
                    response = ((IResourceServiceNovember2015)CreateProxy()).GetMedia2(request);
                }
                catch (Exception exp)
                {
                    error = exp;
                }

                NotifyMediaResponseCompleted(this, error, false, response, userstate);
            }
        }

        /// <summary>
        /// Same pattern; style and media results are reported through
        /// NotifyMediaControlStyleResponseCompleted with the caller's userState.
        /// </summary>
        public override void GetMediaAndControlStylesAsync(MediaControlStyleRequest request, object userState)
        {
            if (_async)
            {
                var result = new Task<MediaControlStyleResponse>(() =>
                {
                    return CreateProxy().GetMediaAndControlStyles(request);
                });

                result.ContinueWith(antecedent =>
                {
                    NotifyMediaControlStyleResponseCompleted(this, antecedent.Exception, antecedent.IsCanceled,
                        antecedent.Status == TaskStatus.RanToCompletion ? antecedent.Result : null, userState);
                });

                result.Start();
            }
            else
            {
                MediaControlStyleResponse response = null;
                Exception error = null;

                try
                {
                    response = CreateProxy().GetMediaAndControlStyles(request);
                }
                catch (Exception exp)
                {
                    error = exp;
                }

                NotifyMediaControlStyleResponseCompleted(this, error, false, response, userState);
            }
        }

        #endregion ResourceLogic members

    }
}
