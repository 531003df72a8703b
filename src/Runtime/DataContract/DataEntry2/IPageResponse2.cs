using System.Runtime.Serialization;
using PritaNor.Blaise.Runtime.DataContract.DataEntry;
using PritaNor.Blaise.Runtime.DataContract.Common.Instrument;

namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2
{
    /// <summary>
    /// This adds instrument settings on top of the page response. Existing IPageResponse consumers
    /// keep working because nothing is removed.
    /// </summary>
    public interface IPageResponse2 : IPageResponse
    {
        /// <summary>
        /// DataMember on an interface member has no effect on its own. Implementing classes must
        /// mark their own property for it to be serialized.
        /// </summary>
        [DataMember]
        InstrumentSettings InstrumentSettings { get; set; }
    }
}
