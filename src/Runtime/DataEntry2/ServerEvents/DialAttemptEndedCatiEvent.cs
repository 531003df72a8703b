using System;
using System.Xml.Serialization;

namespace PritaNor.Blaise.Runtime.DataEntry2.ServerEvents
{
	/// <summary>
	/// Event that gets raised when a dial attempt has ended.
	/// </summary>
	public class DialAttemptEndedCatiEvent : CatiEvent
	{
		/// <summary>
		/// Constructor.
		/// </summary>
		public DialAttemptEndedCatiEvent() : base()
		{
			// The constructor sets TimeStamp again after PublishedEvent has already set it.
			TimeStamp = System.DateTime.Now;
		}

		/// <see cref="CatiEvent.Kind"/>
		public override CatiEventKind Kind
		{
			get
			{
				return CatiEventKind.DialAttemptEnded;
			}
		}

		/// <summary>
		/// Telephone number.
		/// </summary>
		[XmlAttribute]
		public string Number { get; set; }

		/// <summary>
		/// Telephone number type.
		/// </summary>
		[XmlAttribute]
		public string Treatment { get; set; }

		/// <summary>
		/// Reason given for ending the dial attempt.
		/// </summary>
		[XmlAttribute]
		public string Result { get; set; }

		/// <summary>
		/// The number of the current call.
		/// </summary>
		[XmlAttribute]
		public int CallNr { get; set; }

		/// <summary>
		/// The number of times the number has been dialled.
		/// </summary>
		[XmlAttribute]
		public int DialNr { get; set; }

		/// <summary>
		/// The number of times the number is busy.
		/// </summary>
		[XmlAttribute]
		public int BusyDials { get; set; }

		/// <summary>
		/// Resulting case result value.
		/// </summary>
		[XmlAttribute]
		public string DialResult { get; set; }        

		/// <summary>
		/// Returns a string with the current values of the class.
		/// </summary>
		public override string ToString()
		{
			CatiEventWrapper wrapper = new CatiEventWrapper
			{
				CatiEvent = this
			};
			// Each int attribute is always present in the XML, while each null string attribute is
			// left out.
			return wrapper.GetCatiEventString(false);
		}

		/// <summary>
		/// Topic name of the event.
		/// </summary>
		public new string TopicName
		{
			// The topic is "DialAttemptEnded". Because of "new", this is only reached through the
			// concrete type.
			get { return Enum.GetName(typeof(CatiEventKind), Kind); }
		}

		/// <summary>
		/// Content of the event.
		/// </summary>
		public new string Message
		{
			get
			{
				CatiEventWrapper wrapper = new CatiEventWrapper
				{
					CatiEvent = this
				};
				return wrapper.GetCatiEventString(false);
			}
		}
	}
}
