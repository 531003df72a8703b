using System;
using System.Xml.Serialization;
using PritaNor.Blaise.Runtime.ServerEvents.Publish.Shared;

namespace PritaNor.Blaise.Runtime.DataEntry2.ServerEvents
{
    /// <summary>
    /// A published event. Only used by the event publisher.
    /// </summary>
    abstract public class PublishedEvent : IPublishedEvent
    {
        /// <summary>
        /// Time of the event.
        /// </summary>
        [XmlAttribute]
        public DateTime TimeStamp { get; set; }

        /// <summary>
        /// Instrument ID of instrument where the event happened.
        /// </summary>
        [XmlAttribute]
        public Guid InstrumentId { get; set; }

        protected PublishedEvent()
        {
            // This is the clock time when the event was created, not when it was published. Every
            // CATI subclass sets it again in its own constructor.
            TimeStamp = DateTime.Now;
        }

        /// <summary>
        /// The publisher reads these two members. Subclasses must override both of them.
        /// </summary>
        abstract public string TopicName { get; }
        abstract public string Message { get; }
    }
}
