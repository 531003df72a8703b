using System;
using System.Xml.Serialization;

namespace PritaNor.Blaise.Runtime.DataEntry2.ServerEvents
{
	/// <summary>
	/// Event that gets raised after an appointment has been made.
	/// </summary>
	public class AppointmentMadeCatiEvent : CatiEvent
	{
		/// <summary>
		/// Constructor.
		/// </summary>
		public AppointmentMadeCatiEvent() : base()
		{
			// This overwrites the timestamp the base constructor set a moment earlier, so the
			// later of the two clock reads is kept.
			TimeStamp = System.DateTime.Now;
		}

	    /// <summary>
		/// Information available about the appointment.
		/// </summary>
		[XmlAttribute]
		public string AppointmentInfo { get; set; }

		/// <see cref="CatiEvent.Kind"/>
		public override CatiEventKind Kind
		{
			get
			{
				return CatiEventKind.AppointmentMade;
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
			// The output is the event element alone, without the wrapper root, so it matches what
			// DeserializeCatiEvent expects.
			return wrapper.GetCatiEventString(false);
		}

		/// <summary>
		/// Topic name of the event.
		/// </summary>
		public new string TopicName
		{
			// The topic is the enum member name, for example "AppointmentMade". Renaming a member
			// changes the topic name.
			get { return Enum.GetName(typeof(CatiEventKind), Kind); }
		}

		/// <summary>
		/// Content of the event.
		/// </summary>
		public new string Message
		{
			get
			{
				// This hides the base Message rather than overriding it, so only code typed as
				// this class reaches it. It builds the same string either way.
				CatiEventWrapper wrapper = new CatiEventWrapper
				{
					CatiEvent = this
				};
				return wrapper.GetCatiEventString(false);
			}
		}
	}
}
