using System.Xml.Serialization;

namespace PritaNor.Blaise.Runtime.DataEntry2.ServerEvents
{
	/// <summary>
	/// Event that gets raised when an event containing primary key data occurs.
	/// </summary>
	abstract public class PrimaryKeyEvent : DataEntryEvent
	{
		/// <summary>
		/// Value of the primary key.
		/// </summary>
		[XmlAttribute]
		public string PrimaryKeyValue {get; set;}

		/// <summary>
		/// Constructor.
		/// </summary>
		protected PrimaryKeyEvent() : base()
		{
		}
	}
}
