namespace PritaNor.Blaise.Runtime.DataEntry2.ServerEvents
{
	/// <summary>
	/// Event that gets raised when a session has started.
	/// </summary>
	public class StartSessionEvent : PrimaryKeyEvent
	{
		
		/// <summary>
		/// Constructor.
		/// </summary>
		public StartSessionEvent() : base()
		{
		}

		/// <see cref="DataEntryEvent.Kind"/>
		public override DataEntryEventKind Kind
		{
			get
			{
				// The topic for this event is "StartSession".
				return DataEntryEventKind.StartSession;
			}
		}
	}
}
