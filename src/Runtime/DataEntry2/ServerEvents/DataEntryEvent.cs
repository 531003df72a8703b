using System;
using System.Xml;
using System.Xml.Serialization;
using PritaNor.Blaise.Runtime.ServerEvents.Publish.Shared;

namespace PritaNor.Blaise.Runtime.DataEntry2.ServerEvents
{
	/// <summary>
	/// Specifies the kind of data entry event.
	/// </summary>
	public enum DataEntryEventKind
	{
		/// <summary>
		/// Session started event.
		/// </summary>
		StartSession,

		/// <summary>
		/// Session ended event.
		/// </summary>
		EndSession,
		
		/// <summary>
		/// Key Value Determined Event.
		/// </summary>
		KeyvalueDetermined
	}
	
	/// <summary>
	/// Event that gets raised when a data entry event occurs.
	/// </summary>
	abstract public class DataEntryEvent : PublishedEvent
	{
		/// <summary>
		/// SessionId.
		/// </summary>
		[XmlAttribute]
		public Guid SessionId { get; set;}

		/// <summary>
		/// Constructor.
		/// </summary>
		protected DataEntryEvent() : base()
		{
		}
		
		/// <summary>
		/// Kind of event.
		/// </summary>
		abstract public DataEntryEventKind Kind
		{
			// Each concrete event returns a constant, which DataEntryEvent.Create and TopicName
			// depend on.
			get;
		}

		/// <summary>
		/// Returns an instance of the specified kind of event.
		/// </summary>
		public static DataEntryEvent Create(DataEntryEventKind kind)
		{
			// A new DataEntryEventKind member also needs a case here and an XmlElement in
			// DataEntryEventWrapper.
			switch(kind)
			{
				case DataEntryEventKind.StartSession:
					return new StartSessionEvent();
					
				case DataEntryEventKind.EndSession:
					return new EndSessionEvent();
					
				case DataEntryEventKind.KeyvalueDetermined:
					return new KeyvalueDeterminedEvent();
					
				default:
					// This is reached only for a value outside the defined kinds, such as a cast
					// integer.
					throw new System.ArgumentException(String.Format("DataEntryEvent.Create. Unexpected event kind {0}", kind));
			}
		}		

		/// <summary>
		/// Returns a string with the current values of the class.
		/// </summary>
		public override string ToString()
		{
			DataEntryEventWrapper wrapper = new DataEntryEventWrapper
			{
				DataEntryEvent = this
			};
			return wrapper.GetDataEntryEventString(false);
		}

        //Used by the publisher
	    /// <summary>
	    /// Topic name for data entry event,depends on kind.
	    /// </summary>
        public override string TopicName
	    {
            // For example, this gives "KeyvalueDetermined". Renaming the enum member changes the
            // published topic.
            get { return Enum.GetName(typeof(DataEntryEventKind), Kind); }
	    }

        /// <summary>
        /// Content of the data entry event,depends on kind.
        /// </summary>
        public override string Message
	    {
            get
            {
                DataEntryEventWrapper wrapper = new DataEntryEventWrapper
                {
                    DataEntryEvent = this
                };
                // Each read serializes the event again. A null event gives "".
                return wrapper.GetDataEntryEventString(false);
            }
	    }
	}
}
