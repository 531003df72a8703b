using System;
using System.Xml;
using System.Xml.Serialization;
using PritaNor.Blaise.Runtime.ServerEvents.Publish.Shared;

namespace PritaNor.Blaise.Runtime.DataEntry2.ServerEvents
{
  	/// <summary>
  	/// Specifies the kind of CATI event.
  	/// </summary>
  	public enum CatiEventKind
  	{
  		/// <summary>
  		/// The case has been issued.
  		/// </summary>
  		CaseIssued,

  		/// <summary>
  		/// A new number to dial has been requested.
  		/// </summary>
  		DialNumberRequested,

		/// <summary>
		/// The end of a dial attempt has been requested.
		/// </summary>
		DialAttemptEnded,      

  		/// <summary>
  		/// An appointment has been made.
  		/// </summary>
  		AppointmentMade,

		/// <summary>
		/// The case has completed.
		/// </summary>
		CaseCompleted
  	}

	/// <summary>
	/// Event that gets raised when a case is opened with CATI-mode enabled.
	/// </summary>
	abstract public class CatiEvent : PublishedEvent
	{
		/// <summary>
		/// Constructor.
		/// </summary>
		protected CatiEvent() : base()
		{
		}

        /// <summary>
        /// Instrument ID of the main instrument.
        /// </summary>
        [XmlAttribute]
        public string MainInstrumentId { get; set; }

        /// <summary>
		/// Value of the primary key.
		/// </summary>
		[XmlAttribute]
		public string PrimaryKeyValue { get; set; }

		/// <summary>
		/// Interviewer runthe Datamodel using to run case.
		/// </summary>
		[XmlAttribute]
		public string Interviewer { get; set; }

		/// <summary>
		/// Kind of event.
		/// </summary>
		abstract public CatiEventKind Kind
		{
			// Each subclass returns a fixed value. Create and the topic name both depend on this
			// mapping.
			get;
		}

		/// <summary>
		/// Returns an instance of the specified kind of event.
		/// </summary>
		public static CatiEvent Create(CatiEventKind kind)
		{
			// Every CatiEventKind member needs a case here. A kind without one throws
			// ArgumentException.
			switch(kind)
			{
			case CatiEventKind.CaseIssued:
				return new CaseIssuedCatiEvent();

			case CatiEventKind.CaseCompleted:
				return new CaseCompletedCatiEvent();

			case CatiEventKind.DialAttemptEnded:
				return new DialAttemptEndedCatiEvent();

			case CatiEventKind.DialNumberRequested:
				return new DialNumberRequestedCatiEvent();

			case CatiEventKind.AppointmentMade:
				return new AppointmentMadeCatiEvent();

			default:
				// Here the message includes the numeric value of the out-of-range enum.
				throw new System.ArgumentException(String.Format("CatiEvent.Create. Unexpected event kind {0}", kind));
			}
		}

		/// <summary>
		/// Returns a string with the current values of the class.
		/// </summary>
		public override string ToString()
		{
			CatiEventWrapper wrapper = new CatiEventWrapper
			{
				CatiEvent = this
			};
			return wrapper.GetCatiEventString(false);
		}

        //Used by the publisher
	    public override string TopicName
	    {
            // The topic is the enum member name. For an undefined numeric value, Enum.GetName
            // returns null.
            get { return Enum.GetName(typeof(CatiEventKind), Kind); }
	    }

	    public override string Message
	    {
            get
            {
                CatiEventWrapper wrapper = new CatiEventWrapper
                {
                    CatiEvent = this
                };
                // Each call serializes again, so the string reflects the property values at the
                // time of reading.
                return wrapper.GetCatiEventString(false);
            }
	    }
	}
}
