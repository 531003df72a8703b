using System;
using System.Xml.Serialization;

namespace PritaNor.Blaise.Runtime.DataEntry2.ServerEvents
{
	/// <summary>
	/// Event that gets raised when a new number to dial has been requested.
	/// </summary>
	public class DialNumberRequestedCatiEvent : CatiEvent
	{
		/// <summary>
		/// Constructor.
		/// </summary>
		public DialNumberRequestedCatiEvent() : base()
		{
			// TimeStamp is set a second time, after the base constructor has run.
			TimeStamp = System.DateTime.Now;
		}

		/// <see cref="CatiEvent.Kind"/>
		public override CatiEventKind Kind
		{
			get
			{
				return CatiEventKind.DialNumberRequested;
			}
		}

		/// <summary>
		/// Telephone number.
		/// </summary>
		[XmlAttribute]
		public string Number { get; set; }

		/// <summary>
		/// Additional items asked for.
		/// </summary>
		[XmlAttribute]
		public string AdditionalInfo { get; set; }

		/// <summary>
		/// Returns a string with the current values of the class.
		/// </summary>
		public override string ToString()
		{
			CatiEventWrapper wrapper = new CatiEventWrapper
			{
				CatiEvent = this
			};
			// Attributes whose string value is null, such as Number, are left out of the XML.
			return wrapper.GetCatiEventString(false);
		}

		/// <summary>
		/// Topic name of the event.
		/// </summary>
		public new string TopicName
		{
			// The topic is "DialNumberRequested". It is the same value the base override returns.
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
