using System;
using System.Runtime.Serialization;
using PritaNor.Blaise.Layout.Shared;

namespace PritaNor.Blaise.Layout.Types
{
    /// <summary>
    /// Represents an audio medium.
    /// </summary>
    [Serializable]
    public class AudioMedium : Medium
    {
        #region Constructors and Initialization

        /// <summary>
        /// Initializes a new instance of the <see cref="AudioMedium"/> class.
        /// </summary>
        public AudioMedium()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AudioMedium"/> class.
        /// </summary>
        /// <param name="info"> serialization info </param>
        /// <param name="ctxt"> streaming context </param>
        public AudioMedium(SerializationInfo info, StreamingContext ctxt)
            : base(info, ctxt) // deserialization constructor
        {
        }

        #endregion

        /// <summary>
        /// Always reports Audio, whatever state was deserialized, because the kind is fixed by the
        /// class rather than stored.
        /// </summary>
        public override MediumType MediumType
        {
            get
            { return MediumType.Audio; }
        }
    }
}
