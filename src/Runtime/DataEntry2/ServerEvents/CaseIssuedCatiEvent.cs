using System;

namespace PritaNor.Blaise.Runtime.DataEntry2.ServerEvents
{
	/// <summary>
	/// Event that gets raised when a case gets issued.
	/// </summary>
	public class CaseIssuedCatiEvent : CatiEvent
	{
		/// <summary>
		/// Constructor.
		/// </summary>
		public CaseIssuedCatiEvent() : base()
		{
			// This re-reads the clock after the base constructor has already set TimeStamp.
			TimeStamp = System.DateTime.Now;
		}

		/// <see cref="CatiEvent.Kind"/>
		public override CatiEventKind Kind
		{
			get
			{
				return CatiEventKind.CaseIssued;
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
			// This event has no fields of its own, so its XML holds only the inherited attributes.
			return wrapper.GetCatiEventString(false);
		}

		/// <summary>
		/// Topic name of the event.
		/// </summary>
		public new string TopicName
		{
			// This gives "CaseIssued". The publisher sees the same value through the base
			// override.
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
