/*
 * Client proxy for the resource service that exposes each operation in two forms: a Begin/End pair
 * that forwards to the channel, and an event-based ...Async method. Each ...Async method hands
 * four things to the base class's Execute: a begin step, the request packed in an object array, an
 * end step and a completion step. The begin step unpacks the request and calls Begin. The end step
 * calls End, closes or aborts the proxy, and wraps the response in a one-item array, and the
 * completion step turns the completed arguments into the operation's own event args and raises its
 * event. The channel behind Begin/End comes from CreateChannel, a nested ChannelBase that invokes
 * each contract operation by its name string.
 */
using System;
using System.Threading;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Runtime.Serialization;
using PritaNor.Blaise.Runtime.Resource.IServiceContract.Async;
using ServiceModelEx = PritaNor.Blaise.Shared.ServiceModelEx;
using PritaNor.Blaise.Runtime.DataContract.Common.State;
using PritaNor.Blaise.Constants;
using PritaNor.Blaise.Security;
using PritaNor.Blaise.Security.ClientProxy;

namespace PritaNor.Blaise.Runtime.Resource.ClientProxy.Async
{
	using DataContract = PritaNor.Blaise.Runtime.DataContract.Resource;

	/// <summary>
	/// One set of Begin/End methods satisfies all three contract interfaces, and the nested channel
	/// implements the same three.
	/// </summary>
	public class ResourceServiceClientProxyAsync : TokenClientProxyAsync<IResourceService>, IResourceService, IResourceServiceNovember2015, IResourceServiceMarch2013
	{
		private const string _resourceServiceEndpointName = "ResourceServiceEndpoint";
		/// <summary>
		/// Each ...Async method assigns these three fields only while they are null, so the first
		/// call on an instance, whichever operation it is, fixes their values for every later call.
		/// </summary>
		private ServiceModelEx.ClientBaseEx<IResourceService>.BeginCallDelegate onBeginResourceCallDelegate;
		private ServiceModelEx.ClientBaseEx<IResourceService>.EndCallDelegate onEndResourceCallDelegate;
		private SendOrPostCallback onResourceCallCompletedDelegate;

		public static Binding Binding
		{
			get;
			set;
		}

		/// <summary>
		/// ClientBase calls this to build the channel behind the Channel property, so every
		/// Begin/End call in this class goes through the nested channel's name-based BeginInvoke
		/// and EndInvoke.
		/// </summary>
		protected override IResourceService CreateChannel()
		{
			return new ConsumerServiceClientChannel(this);
		}

		/// <summary>
		/// The binding, address, a service name constant and the tokens all go to the token-aware
		/// base.
		/// </summary>
		public ResourceServiceClientProxyAsync(Binding binding, EndpointAddress remoteAddress, BlaiseTokens tokens)
			: base(binding, remoteAddress, ServiceNames.Resource2Address, tokens)
		{
		}

		public void LoadCertificate()
		{
		}

		public event EventHandler<GetResourcesCompletedEventArgs> GetResourcesCompleted;

		#region GetResources

		/// <summary>
		/// Finish the call with EndGetResources, passing the IAsyncResult returned here; callback
		/// and asyncState go to the channel unchanged.
		/// </summary>
		public IAsyncResult BeginGetResources(DataContract.ResourceRequest request, AsyncCallback callback, Object asyncState)
		{
			return Channel.BeginGetResources(request, callback, asyncState);
		}

		public DataContract.ResourceResponse EndGetResources(IAsyncResult result)
		{
			return Channel.EndGetResources(result);
		}

		/// <summary>
		/// Begin step for Execute: inValues must hold the ResourceRequest at index 0, as
		/// GetResourcesAsync packs it, and any other type there throws InvalidCastException.
		/// </summary>
		private IAsyncResult OnBeginGetResources(object[] inValues, AsyncCallback callback, object asyncState)
		{
			DataContract.ResourceRequest request = (DataContract.ResourceRequest)inValues[0];
			return this.BeginGetResources(request, callback, asyncState);
		}

		/// <summary>
		/// End step for Execute: it ends the call and then closes the whole proxy, so a successful
		/// call leaves this instance Closed.
		/// </summary>
		private object[] OnEndGetResources(IAsyncResult result)
		{
			DataContract.ResourceResponse causeConversion = null;
			try
			{
				causeConversion = this.EndGetResources(result);

				this.Close();
			}
			finally
			{
				// If End or Close throws, State is not Closed, so the proxy is aborted here while
				// the exception keeps propagating out of the end step.
				if (this.State != CommunicationState.Closed)
					this.Abort();
			}

			// The response travels as element 0 of the results array, which reaches the completion
			// step as e.Results.
			return new object[] {causeConversion};
		}

		/// <summary>
		/// Completion step: state must be an InvokeAsyncCompletedEventArgs. With no subscribers,
		/// nothing is cast and nothing is raised.
		/// </summary>
		private void OnGetResourcesCompleted(object state)
		{
			if (GetResourcesCompleted != null)
			{
				var e = (InvokeAsyncCompletedEventArgs)state;
				GetResourcesCompleted(this, new GetResourcesCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
			}
		}

		/// <summary>
		/// Worked path: GetResourcesAsync(req, tag) packs {req}; OnBeginGetResources casts req back
		/// and calls BeginGetResources; OnEndGetResources returns {response};
		/// OnGetResourcesCompleted copies results, error, cancelled flag and user state into
		/// GetResourcesCompletedEventArgs.
		/// </summary>
		public void GetResourcesAsync(DataContract.ResourceRequest request, object userState)
		{
			if (onBeginResourceCallDelegate == null)
			{
				onBeginResourceCallDelegate = OnBeginGetResources;
			}

			if (onEndResourceCallDelegate == null)
			{
				onEndResourceCallDelegate = OnEndGetResources;
			}

			if (onResourceCallCompletedDelegate == null)
			{
				onResourceCallCompletedDelegate = OnGetResourcesCompleted;
			}

			// Execute receives the private methods directly, which is what decides the steps for
			// this call.
			base.Execute(OnBeginGetResources, new object[]{request}, OnEndGetResources, OnGetResourcesCompleted, userState);
		}

		#endregion GetResources

		public event EventHandler<GetMediaCompletedEventArgs> GetMediaCompleted;

		#region GetMedia

		/// <summary>
		/// Same pattern as GetResources, with a MediaRequest in and a MediaResponse out; the
		/// channel invokes the operation named GetMedia.
		/// </summary>
		public IAsyncResult BeginGetMedia(DataContract.MediaRequest request, AsyncCallback callback, Object asyncState)
		{
			return Channel.BeginGetMedia(request, callback, asyncState);
		}

		public DataContract.MediaResponse EndGetMedia(IAsyncResult result)
		{
			return Channel.EndGetMedia(result);
		}

		private IAsyncResult OnBeginGetMedia(object[] inValues, AsyncCallback callback, object asyncState)
		{
			DataContract.MediaRequest request = (DataContract.MediaRequest)inValues[0];
			return this.BeginGetMedia(request, callback, asyncState);
		}

		/// <summary>
		/// As in OnEndGetResources, the proxy is closed after a successful End and aborted when End
		/// or Close fails.
		/// </summary>
		private object[] OnEndGetMedia(IAsyncResult result)
		{
			DataContract.MediaResponse causeConversion = null;
			try
			{
				causeConversion = this.EndGetMedia(result);

				this.Close();
			}
			finally
			{
				if (this.State != CommunicationState.Closed)
					this.Abort();
			}

			return new object[] {causeConversion};
		}

		/// <summary>
		/// Subscribers here also receive GetMedia2 results, because OnGetMedia2Completed raises
		/// this same event.
		/// </summary>
		private void OnGetMediaCompleted(object state)
		{
			if (GetMediaCompleted != null)
			{
				var e = (InvokeAsyncCompletedEventArgs)state;
				GetMediaCompleted(this, new GetMediaCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
			}
		}

		/// <summary>
		/// The MediaRequest is packed at index 0, where OnBeginGetMedia expects it.
		/// </summary>
		public void GetMediaAsync(DataContract.MediaRequest request, object userState)
		{
			if (onBeginResourceCallDelegate == null)
			{
				onBeginResourceCallDelegate = OnBeginGetMedia;
			}

			if (onEndResourceCallDelegate == null)
			{
				onEndResourceCallDelegate = OnEndGetMedia;
			}

			if (onResourceCallCompletedDelegate == null)
			{
				onResourceCallCompletedDelegate = OnGetMediaCompleted;
			}

			base.Execute(OnBeginGetMedia, new object[]{request}, OnEndGetMedia, OnGetMediaCompleted, userState);
		}

		#endregion GetMedia

		public event EventHandler<GetTextsCompletedEventArgs> GetTextsCompleted;

		#region GetTexts

		/// <summary>
		/// Same pattern as GetResources, carrying a TextRequest and returning a TextResponse
		/// through the operation named GetTexts.
		/// </summary>
		public IAsyncResult BeginGetTexts(DataContract.TextRequest request, AsyncCallback callback, Object asyncState)
		{
			return Channel.BeginGetTexts(request, callback, asyncState);
		}

		public DataContract.TextResponse EndGetTexts(IAsyncResult result)
		{
			return Channel.EndGetTexts(result);
		}

		private IAsyncResult OnBeginGetTexts(object[] inValues, AsyncCallback callback, object asyncState)
		{
			DataContract.TextRequest request = (DataContract.TextRequest)inValues[0];
			return this.BeginGetTexts(request, callback, asyncState);
		}

		/// <summary>
		/// The response goes back as a one-item array, and the proxy is closed or aborted in the
		/// same way as for the other operations.
		/// </summary>
		private object[] OnEndGetTexts(IAsyncResult result)
		{
			DataContract.TextResponse causeConversion = null;
			try
			{
				causeConversion = this.EndGetTexts(result);

				this.Close();
			}
			finally
			{
				if (this.State != CommunicationState.Closed)
					this.Abort();
			}

			return new object[] {causeConversion};
		}

		private void OnGetTextsCompleted(object state)
		{
			if (GetTextsCompleted != null)
			{
				var e = (InvokeAsyncCompletedEventArgs)state;
				GetTextsCompleted(this, new GetTextsCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
			}
		}

		/// <summary>
		/// The TextRequest is packed at index 0 for OnBeginGetTexts.
		/// </summary>
		public void GetTextsAsync(DataContract.TextRequest request, object userState)
		{
			if (onBeginResourceCallDelegate == null)
			{
				onBeginResourceCallDelegate = OnBeginGetTexts;
			}

			if (onEndResourceCallDelegate == null)
			{
				onEndResourceCallDelegate = OnEndGetTexts;
			}

			if (onResourceCallCompletedDelegate == null)
			{
				onResourceCallCompletedDelegate = OnGetTextsCompleted;
			}

			base.Execute(OnBeginGetTexts, new object[]{request}, OnEndGetTexts, OnGetTextsCompleted, userState);
		}

		#endregion GetTexts

		public event EventHandler<GetMediaUrlsCompletedEventArgs> GetMediaUrlsCompleted;

		#region GetMediaUrls

		/// <summary>
		/// Same pattern, with MediaUrlsRequest in and MediaUrlsResponse out, invoked under the name
		/// GetMediaUrls.
		/// </summary>
		public IAsyncResult BeginGetMediaUrls(DataContract.MediaUrlsRequest request, AsyncCallback callback, Object asyncState)
		{
			return Channel.BeginGetMediaUrls(request, callback, asyncState);
		}

		public DataContract.MediaUrlsResponse EndGetMediaUrls(IAsyncResult result)
		{
			return Channel.EndGetMediaUrls(result);
		}

		private IAsyncResult OnBeginGetMediaUrls(object[] inValues, AsyncCallback callback, object asyncState)
		{
			DataContract.MediaUrlsRequest request = (DataContract.MediaUrlsRequest)inValues[0];
			return this.BeginGetMediaUrls(request, callback, asyncState);
		}

		/// <summary>
		/// The end step closes or aborts the proxy the same way OnEndGetResources does.
		/// </summary>
		private object[] OnEndGetMediaUrls(IAsyncResult result)
		{
			DataContract.MediaUrlsResponse causeConversion = null;
			try
			{
				causeConversion = this.EndGetMediaUrls(result);

				this.Close();
			}
			finally
			{
				if (this.State != CommunicationState.Closed)
					this.Abort();
			}

			return new object[] {causeConversion};
		}

		private void OnGetMediaUrlsCompleted(object state)
		{
			if (GetMediaUrlsCompleted != null)
			{
				var e = (InvokeAsyncCompletedEventArgs)state;
				GetMediaUrlsCompleted(this, new GetMediaUrlsCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
			}
		}

		/// <summary>
		/// The MediaUrlsRequest is packed at index 0 for OnBeginGetMediaUrls.
		/// </summary>
		public void GetMediaUrlsAsync(DataContract.MediaUrlsRequest request, object userState)
		{
			if (onBeginResourceCallDelegate == null)
			{
				onBeginResourceCallDelegate = OnBeginGetMediaUrls;
			}

			if (onEndResourceCallDelegate == null)
			{
				onEndResourceCallDelegate = OnEndGetMediaUrls;
			}

			if (onResourceCallCompletedDelegate == null)
			{
				onResourceCallCompletedDelegate = OnGetMediaUrlsCompleted;
			}

			base.Execute(OnBeginGetMediaUrls, new object[]{request}, OnEndGetMediaUrls, OnGetMediaUrlsCompleted, userState);
		}

		#endregion GetMediaUrls

		public event EventHandler<GetEmbeddedFontUrlsCompletedEventArgs> GetEmbeddedFontUrlsCompleted;

		#region GetEmbeddedFontUrls

		/// <summary>
		/// Same pattern, with EmbeddedFontUrlsRequest in and EmbeddedFontUrlsResponse out, under
		/// the operation name GetEmbeddedFontUrls.
		/// </summary>
		public IAsyncResult BeginGetEmbeddedFontUrls(DataContract.EmbeddedFontUrlsRequest request, AsyncCallback callback, Object asyncState)
		{
			return Channel.BeginGetEmbeddedFontUrls(request, callback, asyncState);
		}

		public DataContract.EmbeddedFontUrlsResponse EndGetEmbeddedFontUrls(IAsyncResult result)
		{
			return Channel.EndGetEmbeddedFontUrls(result);
		}

		private IAsyncResult OnBeginGetEmbeddedFontUrls(object[] inValues, AsyncCallback callback, object asyncState)
		{
			DataContract.EmbeddedFontUrlsRequest request = (DataContract.EmbeddedFontUrlsRequest)inValues[0];
			return this.BeginGetEmbeddedFontUrls(request, callback, asyncState);
		}

		/// <summary>
		/// The end step closes on success and aborts on failure, as in the other end steps.
		/// </summary>
		private object[] OnEndGetEmbeddedFontUrls(IAsyncResult result)
		{
			DataContract.EmbeddedFontUrlsResponse causeConversion = null;
			try
			{
				causeConversion = this.EndGetEmbeddedFontUrls(result);

				this.Close();
			}
			finally
			{
				if (this.State != CommunicationState.Closed)
					this.Abort();
			}

			return new object[] {causeConversion};
		}

		private void OnGetEmbeddedFontUrlsCompleted(object state)
		{
			if (GetEmbeddedFontUrlsCompleted != null)
			{
				var e = (InvokeAsyncCompletedEventArgs)state;
				GetEmbeddedFontUrlsCompleted(this, new GetEmbeddedFontUrlsCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
			}
		}

		/// <summary>
		/// The EmbeddedFontUrlsRequest is packed at index 0 for OnBeginGetEmbeddedFontUrls.
		/// </summary>
		public void GetEmbeddedFontUrlsAsync(DataContract.EmbeddedFontUrlsRequest request, object userState)
		{
			if (onBeginResourceCallDelegate == null)
			{
				onBeginResourceCallDelegate = OnBeginGetEmbeddedFontUrls;
			}

			if (onEndResourceCallDelegate == null)
			{
				onEndResourceCallDelegate = OnEndGetEmbeddedFontUrls;
			}

			if (onResourceCallCompletedDelegate == null)
			{
				onResourceCallCompletedDelegate = OnGetEmbeddedFontUrlsCompleted;
			}

			base.Execute(OnBeginGetEmbeddedFontUrls, new object[]{request}, OnEndGetEmbeddedFontUrls, OnGetEmbeddedFontUrlsCompleted, userState);
		}

		#endregion GetEmbeddedFontUrls

		public event EventHandler<GetEmbeddedFontsCompletedEventArgs> GetEmbeddedFontsCompleted;

		#region GetEmbeddedFonts

		/// <summary>
		/// Same pattern, with EmbeddedFontsRequest in and EmbeddedFontsResponse out, under the
		/// operation name GetEmbeddedFonts.
		/// </summary>
		public IAsyncResult BeginGetEmbeddedFonts(DataContract.EmbeddedFontsRequest request, AsyncCallback callback, Object asyncState)
		{
			return Channel.BeginGetEmbeddedFonts(request, callback, asyncState);
		}

		public DataContract.EmbeddedFontsResponse EndGetEmbeddedFonts(IAsyncResult result)
		{
			return Channel.EndGetEmbeddedFonts(result);
		}

		private IAsyncResult OnBeginGetEmbeddedFonts(object[] inValues, AsyncCallback callback, object asyncState)
		{
			DataContract.EmbeddedFontsRequest request = (DataContract.EmbeddedFontsRequest)inValues[0];
			return this.BeginGetEmbeddedFonts(request, callback, asyncState);
		}

		/// <summary>
		/// The end step closes or aborts the proxy, and the response is returned at index 0.
		/// </summary>
		private object[] OnEndGetEmbeddedFonts(IAsyncResult result)
		{
			DataContract.EmbeddedFontsResponse causeConversion = null;
			try
			{
				causeConversion = this.EndGetEmbeddedFonts(result);

				this.Close();
			}
			finally
			{
				if (this.State != CommunicationState.Closed)
					this.Abort();
			}

			return new object[] {causeConversion};
		}

		private void OnGetEmbeddedFontsCompleted(object state)
		{
			if (GetEmbeddedFontsCompleted != null)
			{
				var e = (InvokeAsyncCompletedEventArgs)state;
				GetEmbeddedFontsCompleted(this, new GetEmbeddedFontsCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
			}
		}

		/// <summary>
		/// The EmbeddedFontsRequest is packed at index 0 for OnBeginGetEmbeddedFonts.
		/// </summary>
		public void GetEmbeddedFontsAsync(DataContract.EmbeddedFontsRequest request, object userState)
		{
			if (onBeginResourceCallDelegate == null)
			{
				onBeginResourceCallDelegate = OnBeginGetEmbeddedFonts;
			}

			if (onEndResourceCallDelegate == null)
			{
				onEndResourceCallDelegate = OnEndGetEmbeddedFonts;
			}

			if (onResourceCallCompletedDelegate == null)
			{
				onResourceCallCompletedDelegate = OnGetEmbeddedFontsCompleted;
			}

			base.Execute(OnBeginGetEmbeddedFonts, new object[]{request}, OnEndGetEmbeddedFonts, OnGetEmbeddedFontsCompleted, userState);
		}

		#endregion GetEmbeddedFonts

		#region GetMedia2

		/// <summary>
		/// Takes MediaRequest201511 but returns the same MediaResponse type as GetMedia; the
		/// channel invokes the operation named GetMedia2.
		/// </summary>
		public IAsyncResult BeginGetMedia2(DataContract.MediaRequest201511 request, AsyncCallback callback, Object stateArgs)
		{
			return Channel.BeginGetMedia2(request, callback, stateArgs);
		}

		public DataContract.MediaResponse EndGetMedia2(IAsyncResult result)
		{
			return Channel.EndGetMedia2(result);
		}

		private IAsyncResult OnBeginGetMedia2(object[] inValues, AsyncCallback callback, object asyncState)
		{
			DataContract.MediaRequest201511 request = (DataContract.MediaRequest201511)inValues[0];
			return this.BeginGetMedia2(request, callback, asyncState);
		}

		/// <summary>
		/// The end step closes or aborts the proxy, and the MediaResponse is returned at index 0.
		/// </summary>
		private object[] OnEndGetMedia2(IAsyncResult result)
		{
			DataContract.MediaResponse causeConversion = null;
			try
			{
				causeConversion = this.EndGetMedia2(result);

				this.Close();
			}
			finally
			{
				if (this.State != CommunicationState.Closed)
					this.Abort();
			}

			return new object[] {causeConversion};
		}

		/// <summary>
		/// Raises GetMediaCompleted, the event GetMedia uses, so one subscriber receives both kinds
		/// of call and can tell them apart only through UserState.
		/// </summary>
		private void OnGetMedia2Completed(object state)
		{
			if (GetMediaCompleted != null)
			{
				var e = (InvokeAsyncCompletedEventArgs)state;
				GetMediaCompleted(this, new GetMediaCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
			}
		}

		/// <summary>
		/// The MediaRequest201511 is packed at index 0 for OnBeginGetMedia2.
		/// </summary>
		public void GetMedia2Async(DataContract.MediaRequest201511 request, object userState)
		{
			if (onBeginResourceCallDelegate == null)
			{
				onBeginResourceCallDelegate = OnBeginGetMedia2;
			}

			if (onEndResourceCallDelegate == null)
			{
				onEndResourceCallDelegate = OnEndGetMedia2;
			}

			if (onResourceCallCompletedDelegate == null)
			{
				onResourceCallCompletedDelegate = OnGetMedia2Completed;
			}

			base.Execute(OnBeginGetMedia2, new object[]{request}, OnEndGetMedia2, OnGetMedia2Completed, userState);
		}

		#endregion GetMedia2

		/// <summary>
		/// This event is raised by OnGetVersionResponseCompleted, and it also carries the one-shot
		/// handlers that GetVersionResponseAsync adds.
		/// </summary>
		public event EventHandler<GetVersionCompletedEventArgs> GetVersionResponseCompleted;

		#region GetVersionResponse

		/// <summary>
		/// This operation takes no request, so only callback and state reach the channel.
		/// </summary>
		public IAsyncResult BeginGetVersionResponse(AsyncCallback callback, Object stateArgs)
		{
			return Channel.BeginGetVersionResponse(callback, stateArgs);
		}

		public VersionResponse EndGetVersionResponse(IAsyncResult result)
		{
			return Channel.EndGetVersionResponse(result);
		}

		/// <summary>
		/// inValues is ignored; GetVersionResponseAsync passes an empty array.
		/// </summary>
		private IAsyncResult OnBeginGetVersionResponse(object[] inValues, AsyncCallback callback, object asyncState)
		{
			return this.BeginGetVersionResponse(callback, asyncState);
		}

		/// <summary>
		/// The end step closes or aborts the proxy like the others and returns the VersionResponse
		/// at index 0.
		/// </summary>
		private object[] OnEndGetVersionResponse(IAsyncResult result)
		{
			VersionResponse causeConversion = null;
			try
			{
				causeConversion = this.EndGetVersionResponse(result);

				this.Close();
			}
			finally
			{
				if (this.State != CommunicationState.Closed)
					this.Abort();
			}

			return new object[] {causeConversion};
		}

		private void OnGetVersionResponseCompleted(object state)
		{
			if (GetVersionResponseCompleted != null)
			{
				var e = (InvokeAsyncCompletedEventArgs)state;
				GetVersionResponseCompleted(this, new GetVersionCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
			}
		}

		/// <summary>
		/// Chains to the one-argument overload with a null user state, which in turn passes no
		/// one-shot handler.
		/// </summary>
		public void GetVersionResponseAsync()
		{
			GetVersionResponseAsync(null);
		}

		public void GetVersionResponseAsync(object userState)
		{
			GetVersionResponseAsync(userState, null);
		}

		/// <summary>
		/// If eventHandler is not null, it is added to GetVersionResponseCompleted before the call
		/// starts and removes itself when it runs, so it sees one completion and does not pile up
		/// across calls. Any handlers already attached are raised as well.
		/// </summary>
		public void GetVersionResponseAsync(object userState, EventHandler<GetVersionCompletedEventArgs> eventHandler)
		{
			if (onBeginResourceCallDelegate == null)
			{
				onBeginResourceCallDelegate = OnBeginGetVersionResponse;
			}

			if (onEndResourceCallDelegate == null)
			{
				onEndResourceCallDelegate = OnEndGetVersionResponse;
			}

			if (onResourceCallCompletedDelegate == null)
			{
				onResourceCallCompletedDelegate = OnGetVersionResponseCompleted;
			}

			if (eventHandler != null)
			{
				// The variable is declared and set to null first because a lambda cannot refer to
				// a variable in its own initializer, and the handler needs that variable to
				// unsubscribe itself.
				EventHandler<GetVersionCompletedEventArgs> once = null;
				// The handler unsubscribes before it calls eventHandler, so it is already removed
				// even if eventHandler throws. If several calls overlap, all of their one-shot
				// handlers are in the list when the first of them completes, so each one runs on
				// that first completion.
				once = (sender, e) => { GetVersionResponseCompleted -= once; eventHandler(sender, e); };
				GetVersionResponseCompleted += once;
			}

			// An empty argument array is passed because OnBeginGetVersionResponse needs no
			// request.
			base.Execute(OnBeginGetVersionResponse, new object[]{}, OnEndGetVersionResponse, OnGetVersionResponseCompleted, userState);
		}

		#endregion GetVersionResponse

		/// <summary>
		/// The event name GetMediaControlStylesCompleted differs from the operation name
		/// GetMediaAndControlStyles.
		/// </summary>
		public event EventHandler<GetMediaControlStylesCompletedEventArgs> GetMediaControlStylesCompleted;

		#region GetMediaAndControlStyles

		/// <summary>
		/// Same pattern, with MediaControlStyleRequest in and MediaControlStyleResponse out,
		/// invoked under the name GetMediaAndControlStyles.
		/// </summary>
		public IAsyncResult BeginGetMediaAndControlStyles(DataContract.MediaControlStyleRequest request, AsyncCallback callback, Object asyncState)
		{
			return Channel.BeginGetMediaAndControlStyles(request, callback, asyncState);
		}

		public DataContract.MediaControlStyleResponse EndGetMediaAndControlStyles(IAsyncResult result)
		{
			return Channel.EndGetMediaAndControlStyles(result);
		}

		private IAsyncResult OnBeginGetMediaAndControlStyles(object[] inValues, AsyncCallback callback, object asyncState)
		{
			DataContract.MediaControlStyleRequest request = (DataContract.MediaControlStyleRequest)inValues[0];
			return this.BeginGetMediaAndControlStyles(request, callback, asyncState);
		}

		/// <summary>
		/// The end step closes on success and aborts when End or Close fails.
		/// </summary>
		private object[] OnEndGetMediaAndControlStyles(IAsyncResult result)
		{
			DataContract.MediaControlStyleResponse causeConversion = null;
			try
			{
				causeConversion = this.EndGetMediaAndControlStyles(result);

				this.Close();
			}
			finally
			{
				if (this.State != CommunicationState.Closed)
					this.Abort();
			}

			return new object[] {causeConversion};
		}

		/// <summary>
		/// The completion step raises GetMediaControlStylesCompleted with the results, error,
		/// cancelled flag and user state.
		/// </summary>
		private void OnGetMediaAndControlStylesCompleted(object state)
		{
			if (GetMediaControlStylesCompleted != null)
			{
				var e = (InvokeAsyncCompletedEventArgs)state;
				GetMediaControlStylesCompleted(this, new GetMediaControlStylesCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
			}
		}

		/// <summary>
		/// The MediaControlStyleRequest is packed at index 0 for OnBeginGetMediaAndControlStyles.
		/// </summary>
		public void GetMediaAndControlStylesAsync(DataContract.MediaControlStyleRequest request, object userState)
		{
			if (onBeginResourceCallDelegate == null)
			{
				onBeginResourceCallDelegate = OnBeginGetMediaAndControlStyles;
			}

			if (onEndResourceCallDelegate == null)
			{
				onEndResourceCallDelegate = OnEndGetMediaAndControlStyles;
			}

			if (onResourceCallCompletedDelegate == null)
			{
				onResourceCallCompletedDelegate = OnGetMediaAndControlStylesCompleted;
			}

			base.Execute(OnBeginGetMediaAndControlStyles, new object[]{request}, OnEndGetMediaAndControlStyles, OnGetMediaAndControlStylesCompleted, userState);
		}

		#endregion GetMediaAndControlStyles

		/// <summary>
		/// This proxy always reports External to the base class.
		/// </summary>
		public override ServicePortKind ServiceConfigurationPortKind()
		{
			return ServicePortKind.External;
		}

		/// <summary>
		/// Each method maps one contract operation to BeginInvoke/EndInvoke by a name string. That
		/// string must match an operation of the contract, or the invoke fails at run time instead
		/// of at compile time.
		/// </summary>
		private class ConsumerServiceClientChannel : ClientBase<IResourceService>.ChannelBase<IResourceService>, IResourceService, IResourceServiceNovember2015, IResourceServiceMarch2013
		{
			/// <summary>
			/// The owning ClientBase supplies the endpoint and inner channel that the base uses for
			/// each invoke.
			/// </summary>
			public ConsumerServiceClientChannel(ClientBase<IResourceService> client)
				: base(client)
			{
			}

			#region GetResources

			public IAsyncResult BeginGetResources(DataContract.ResourceRequest request, AsyncCallback callback, Object stateArgs)
			{
				// Arguments go in contract parameter order; the single request fills index 0.
				Object[] inValues = new Object[1];
				inValues[0] = request;

				return base.BeginInvoke("GetResources", inValues, callback, stateArgs);
			}

			public DataContract.ResourceResponse EndGetResources(IAsyncResult result)
			{
				// The array is empty because the operation has no out or ref values. EndInvoke
				// returns the reply as an object, and the cast throws InvalidCastException if the
				// reply is of another type.
				Object[] inOut = new Object[0];
				return (DataContract.ResourceResponse)base.EndInvoke("GetResources", inOut, result);
			}

			#endregion GetResources

			#region GetMedia

			/// <summary>
			/// The name GetMedia and the one-item argument array follow the same layout as
			/// GetResources.
			/// </summary>
			public IAsyncResult BeginGetMedia(DataContract.MediaRequest request, AsyncCallback callback, Object stateArgs)
			{
				Object[] inValues = new Object[1];
				inValues[0] = request;

				return base.BeginInvoke("GetMedia", inValues, callback, stateArgs);
			}

			public DataContract.MediaResponse EndGetMedia(IAsyncResult result)
			{
				Object[] inOut = new Object[0];
				return (DataContract.MediaResponse)base.EndInvoke("GetMedia", inOut, result);
			}

			#endregion GetMedia

			#region GetTexts

			/// <summary>
			/// The request is sent as the operation named GetTexts, with the reply cast to
			/// TextResponse.
			/// </summary>
			public IAsyncResult BeginGetTexts(DataContract.TextRequest request, AsyncCallback callback, Object stateArgs)
			{
				Object[] inValues = new Object[1];
				inValues[0] = request;

				return base.BeginInvoke("GetTexts", inValues, callback, stateArgs);
			}

			public DataContract.TextResponse EndGetTexts(IAsyncResult result)
			{
				Object[] inOut = new Object[0];
				return (DataContract.TextResponse)base.EndInvoke("GetTexts", inOut, result);
			}

			#endregion GetTexts

			#region GetMedia2

			/// <summary>
			/// GetMedia2 is a separate operation name from GetMedia, even though both replies are
			/// cast to MediaResponse.
			/// </summary>
			public IAsyncResult BeginGetMedia2(DataContract.MediaRequest201511 request, AsyncCallback callback, Object stateArgs)
			{
				Object[] inValues = new Object[1];
				inValues[0] = request;

				return base.BeginInvoke("GetMedia2", inValues, callback, stateArgs);
			}

			public DataContract.MediaResponse EndGetMedia2(IAsyncResult result)
			{
				Object[] inOut = new Object[0];
				return (DataContract.MediaResponse)base.EndInvoke("GetMedia2", inOut, result);
			}

			#endregion GetMedia2

			#region GetVersionResponse

			public IAsyncResult BeginGetVersionResponse(AsyncCallback callback, Object stateArgs)
			{
				// There are no arguments, so an empty array is passed rather than null.
				Object[] inValues = new Object[0];

				return base.BeginInvoke("GetVersionResponse", inValues, callback, stateArgs);
			}

			public VersionResponse EndGetVersionResponse(IAsyncResult result)
			{
				Object[] inOut = new Object[0];
				return (VersionResponse)base.EndInvoke("GetVersionResponse", inOut, result);
			}

			#endregion GetVersionResponse

			#region GetMediaUrls

			/// <summary>
			/// The request is sent as GetMediaUrls, with the reply cast to MediaUrlsResponse.
			/// </summary>
			public IAsyncResult BeginGetMediaUrls(DataContract.MediaUrlsRequest request, AsyncCallback callback, Object stateArgs)
			{
				Object[] inValues = new Object[1];
				inValues[0] = request;

				return base.BeginInvoke("GetMediaUrls", inValues, callback, stateArgs);
			}

			public DataContract.MediaUrlsResponse EndGetMediaUrls(IAsyncResult result)
			{
				Object[] inOut = new Object[0];
				return (DataContract.MediaUrlsResponse)base.EndInvoke("GetMediaUrls", inOut, result);
			}

			#endregion GetMediaUrls

			#region GetEmbeddedFontUrls

			/// <summary>
			/// The request is sent as GetEmbeddedFontUrls, with the reply cast to
			/// EmbeddedFontUrlsResponse.
			/// </summary>
			public IAsyncResult BeginGetEmbeddedFontUrls(DataContract.EmbeddedFontUrlsRequest request, AsyncCallback callback, Object stateArgs)
			{
				Object[] inValues = new Object[1];
				inValues[0] = request;

				return base.BeginInvoke("GetEmbeddedFontUrls", inValues, callback, stateArgs);
			}

			public DataContract.EmbeddedFontUrlsResponse EndGetEmbeddedFontUrls(IAsyncResult result)
			{
				Object[] inOut = new Object[0];
				return (DataContract.EmbeddedFontUrlsResponse)base.EndInvoke("GetEmbeddedFontUrls", inOut, result);
			}

			#endregion GetEmbeddedFontUrls

			#region GetEmbeddedFonts

			/// <summary>
			/// The request is sent as GetEmbeddedFonts, with the reply cast to
			/// EmbeddedFontsResponse.
			/// </summary>
			public IAsyncResult BeginGetEmbeddedFonts(DataContract.EmbeddedFontsRequest request, AsyncCallback callback, Object stateArgs)
			{
				Object[] inValues = new Object[1];
				inValues[0] = request;

				return base.BeginInvoke("GetEmbeddedFonts", inValues, callback, stateArgs);
			}

			public DataContract.EmbeddedFontsResponse EndGetEmbeddedFonts(IAsyncResult result)
			{
				Object[] inOut = new Object[0];
				return (DataContract.EmbeddedFontsResponse)base.EndInvoke("GetEmbeddedFonts", inOut, result);
			}

			#endregion GetEmbeddedFonts

			#region GetMediaAndControlStyles

			/// <summary>
			/// The request is sent as GetMediaAndControlStyles, with the reply cast to
			/// MediaControlStyleResponse.
			/// </summary>
			public IAsyncResult BeginGetMediaAndControlStyles(DataContract.MediaControlStyleRequest request, AsyncCallback callback, Object stateArgs)
			{
				Object[] inValues = new Object[1];
				inValues[0] = request;

				return base.BeginInvoke("GetMediaAndControlStyles", inValues, callback, stateArgs);
			}

			public DataContract.MediaControlStyleResponse EndGetMediaAndControlStyles(IAsyncResult result)
			{
				Object[] inOut = new Object[0];
				return (DataContract.MediaControlStyleResponse)base.EndInvoke("GetMediaAndControlStyles", inOut, result);
			}

			#endregion GetMediaAndControlStyles
		}
	}
}
