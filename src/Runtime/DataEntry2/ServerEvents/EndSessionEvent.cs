using System.Xml.Serialization;

namespace PritaNor.Blaise.Runtime.DataEntry2.ServerEvents
{	
		/// <summary>
		/// Specifies the reason behind why the session has ended.
		/// </summary>
		public enum EndReason
		{
			/// <summary>
			/// Session has been completed.
			/// </summary>
			Completed,

			/// <summary>
			/// Aborted by User.
			/// </summary>
			Aborted,

			/// <summary>
			/// Key Value has expired.
			/// </summary>
			Expired,

			/// <summary>
			/// Key Value has been evicted due to lack of memory.
			/// </summary>
			Evicted,

			/// <summary>
			/// This is no longer the active instrument.
			/// </summary>
			Switched,

			/// <summary>
			/// The session was ended so that it can start again.
			/// </summary>
			Restarted,

			// Other names the business logic uses for the same reasons; written by their first name.
			[XmlIgnore] Normal = Completed, [XmlIgnore] Quit = Aborted, [XmlIgnore] Timeout = Expired
		}

		/// <summary>
		/// Event that gets raised when a session has ended.
		/// </summary>
		public class EndSessionEvent : PrimaryKeyEvent
		{
			/// <see cref="DataEntryEvent.Kind"/>
			public override DataEntryEventKind Kind
			{
				get
				{
					// The topic for this event is "EndSession".
					return DataEntryEventKind.EndSession;
				}
			}
			
			/// <summary>
			/// Reason session has ended.
			/// </summary>
			[XmlAttribute]
			public EndReason Reason { get; set; }

			/// <summary>
			/// Constructor.
			/// </summary>
			public EndSessionEvent() : base()
			{
			}
		}
}
