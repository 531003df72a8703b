using System;
using System.Xml.Serialization;

namespace PritaNor.Blaise.Runtime.DataEntry2.ServerEvents
{
	/// <summary>
	/// Event that gets raised when the case has completed.
	/// </summary>
	public class CaseCompletedCatiEvent : CatiEvent
	{
		/// <summary>
		/// Constructor.
		/// </summary>
		public CaseCompletedCatiEvent() : base()
		{
			// This replaces the timestamp set by the PublishedEvent constructor with a fresh read
			// of the clock.
			TimeStamp = System.DateTime.Now;
		}
        
        /// <summary>
		/// Result that was set when the case was completed.
		/// </summary>
        [XmlAttribute]
        public string DialResult { get; set; }

        /// <see cref="CatiEvent.Kind"/>
		public override CatiEventKind Kind
		{
			get
			{
				return CatiEventKind.CaseCompleted;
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
			// The result carries no XML declaration and no wrapper element, so it is the same text
			// as Message.
			return wrapper.GetCatiEventString(false);
		}

		/// <summary>
		/// Topic name of the event.
		/// </summary>
		public new string TopicName
		{
			// Because of "new", a caller holding a CatiEvent or IPublishedEvent uses the base
			// override. Both give the same name.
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
