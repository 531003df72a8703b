/*
 * A serializable medium subtype that differs from its base only by reporting the Video medium
 * type.
 */
using System;
using System.Runtime.Serialization;

using PritaNor.Blaise.Layout.Shared;

namespace PritaNor.Blaise.Layout.Types
{
    [Serializable]
    public class VideoMedium : Medium
    {

        public VideoMedium()
            : base()
        {
        }

        /// <summary>
        /// Forwards the serialization info and context unchanged to the base, adding no fields of
        /// its own.
        /// </summary>
        public VideoMedium(SerializationInfo info, StreamingContext ctxt)
            : base(info, ctxt)
        {
        }

        public override MediumType MediumType
        {
            get { return MediumType.Video; }
        }
    }
}
