using System;
using System.Collections.Generic;
using System.Linq;
using PritaNor.Blaise.Constants;
using PritaNor.Blaise.Layout.RenderInformation;
using PritaNor.Blaise.Runtime.DataContract.AuditTrail;
using PritaNor.Blaise.Security;

namespace PritaNor.Blaise.Runtime.ClientLogic
{
	/// <summary>
	/// Defines the service class for access audit trail service.
	/// </summary>
	public abstract class AuditTrailLogic : ServiceLogic
	{
		#region constructors and destructor

		/// <summary>
		/// Initializes a new instance of <see cref="AuditTrailLogic"/> class.
		/// </summary>
		/// <param name="endpoint">The server connection endpoint.</param>
		protected AuditTrailLogic(IServerDefinition endpoint)
			: this(endpoint, null)
		{
		}

		/// <summary>
		/// Initializes a new instance of <see cref="AuditTrailLogic"/> class.
		/// </summary>
		/// <param name="endpoint"> The server connection endpoint.</param>
		/// <param name="tokens"> The user authentication tokens that contain authentication information.</param>
		protected AuditTrailLogic(IServerDefinition endpoint, BlaiseTokens tokens)
			: base(endpoint, tokens)
		{
		}

		#endregion

		#region overrides

		/// <summary>
		/// Gets the service URI address.
		/// </summary>
		protected override string Address
		{
			get { return ServiceNames.AuditTrailAddress; }
		}

		#endregion

		#region helper methods

		/// <summary>
		/// Add the events to the audit trail.
		/// </summary>
		/// <param name="events">The events to add.</param>
		public abstract void AddEventsAsync(EventInfoCollection events);

		/// <summary>Add the specified events to the audit trail of a particular render state.</summary>
		/// <param name="renderState">The render state of an instrument that the events belong to.</param>
		/// <param name="events">The events to add.</param>
		public void AddEventsAsync(RenderState renderState, IEnumerable<EventInfo> events)
		{
			// Null render state or events is a silent no-op; nothing is sent and no exception
			// reaches the caller.
			if ((renderState == null) || (events == null))
			{
				return;
			}

			// Both identifiers come from the layout model state, so the render state must carry
			// one or the call throws.
			AddEventsAsync(renderState.LayoutModelState.InstrumentGuid, renderState.LayoutModelState.RuleSessionId, events);
		}

		/// <summary>Add the specified events to the audit trail of a particular instrument.</summary>
		/// <param name="instrumentId">The unique identifier of the instrument that the events belong to.</param>
		/// <param name="ruleSessionId">The unique identifier of a rule session.</param>
		/// <param name="events">The events to add.</param>
		public void AddEventsAsync(Guid instrumentId, string ruleSessionId, IEnumerable<EventInfo> events)
		{
			// A null event sequence sends nothing; an empty sequence still sends a collection with
			// zero events.
			if (events == null)
			{
				return;
			}

			// The rule session id must be a GUID string; null or malformed text makes the Guid
			// constructor throw before anything is sent.
			var eventInfoCollection = new EventInfoCollection
			{
				InstrumentId = instrumentId,
				SessionId = new Guid(ruleSessionId),
				Events = events.ToArray()
			};

			AddEventsAsync(eventInfoCollection);
		}

		/// <summary>
		/// Specify the session key value to the audit trail.
		/// </summary>
		/// <param name="instrumentId">The unique identifier of the instrument that the events belong to.</param>
		/// <param name="ruleSessionId">The unique identifier of a rule session.</param>
		/// <param name="keyValue">The key value.</param>
		public abstract void SpecifyKeyValueAsync(Guid instrumentId, string ruleSessionId, string keyValue);
		
		/// <summary>
		/// Specify the session key value to the audit trail.
		/// </summary>
		/// <param name="renderState">The render state of an instrument that the events belong to.</param>
		/// <param name="keyValue">The key value.</param>
		public void SpecifyKeyValueAsync(RenderState renderState, string keyValue)
		{
			// An empty key value is treated like a missing one and never forwarded, so the
			// abstract overload sees only non-empty keys.
			if ((renderState == null) || string.IsNullOrEmpty(keyValue))
			{
				return;
			}

			SpecifyKeyValueAsync(renderState.LayoutModelState.InstrumentGuid, renderState.LayoutModelState.RuleSessionId, keyValue);
		}

		#endregion
	}
}
