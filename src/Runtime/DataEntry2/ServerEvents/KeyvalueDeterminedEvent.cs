using System;
using System.Xml.Serialization;

namespace PritaNor.Blaise.Runtime.DataEntry2.ServerEvents
{	
	/// <summary>
	/// Specifies the status of the determined key value.
	/// </summary>
	public enum KeyStatus
	{
		/// <summary>
		/// Key Value Not Found.
		/// </summary>
		New,

		/// <summary>
		/// Existing Key Value has been read.
		/// </summary>
		Read,

		/// <summary>
		/// A previous session has been resumed.
		/// </summary>
		Resumed,

		// Other names the business logic uses for the same states; written by their first name.
		[XmlIgnore] Found = Read, [XmlIgnore] Locked = Resumed
	}

	/// <summary>
	/// Event that gets raised when a Primary Value has been determined.
	/// </summary>
	public class KeyvalueDeterminedEvent : PrimaryKeyEvent
	{
		/// <see cref="DataEntryEvent.Kind"/>
		public override DataEntryEventKind Kind
		{
			get
			{
				// The topic for this event is "KeyvalueDetermined".
				return DataEntryEventKind.KeyvalueDetermined;
			}
		}
		
		/// <summary>
		/// Guid of session resumed.
		/// </summary>
		[XmlAttribute]
		public Guid ResumedSessionID { get; set; }
		
		/// <summary>
		/// Used by XmlSerializer to determine whether to serialize Property or not.
		/// </summary>
		///
		/// This is called by the XmlSerializer and by default should always return true, but in this case we have a resume GUID which may not be know to the datamodel.
		public bool ShouldSerializeResumedSessionID()
		{
			// ResumedSessionID is left out when it equals Guid.Empty. On reading, a missing
			// attribute leaves it at Guid.Empty.
			return !this.ResumedSessionID.Equals(Guid.Empty);
		}

		/// <summary>
		/// Status of key captured.
		/// </summary>
		[XmlAttribute]		
		public KeyStatus Status { get; set; }

		/// <summary>
		/// Constructor.
		/// </summary>
		public KeyvalueDeterminedEvent() : base()
		{
		}
	}
}
