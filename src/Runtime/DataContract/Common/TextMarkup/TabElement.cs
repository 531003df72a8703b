/*
 * Tab run elements tied to the four earliest element bases; each stores a Count and reports Tab as
 * its Kind.
 */
using System.Runtime.Serialization;
using PritaNor.Blaise.Runtime.DataContract.Common.LayoutFormatInfo;

namespace PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup
{
    [DataContract(Namespace = "http://www.blaise.com/common/2013/03")]
    public class TabElement : RunElement, ITabElement
    {
        /// <summary>
        /// The empty setter lets the serializer read Kind into it and drop the value, so Kind stays
        /// Tab whatever the XML holds.
        /// </summary>
        [DataMember]
        public override ElementKind Kind
        {
            get { return ElementKind.Tab; }
            set { }
        }

        /// <summary>
        /// Serialized as-is with no lower bound; zero or negative counts pass through.
        /// </summary>
        [DataMember]
        public int Count { get; set; }
    }

    [DataContract(Namespace = "http://www.blaise.com/common/2013/09")]
    public class TabElement2 : RunElement2, ITabElement
    {
        [DataMember]
        public override ElementKind2 Kind
        {
            get { return ElementKind2.Tab; }
            set { }
        }

        [DataMember]
        public int Count { get; set; }
    }

    [DataContract(Namespace = "http://www.blaise.com/common/2013/12")]
    public class TabElement3 : RunElement3, ITabElement
    {
        /// <summary>
        /// Not serialized, because the base declares Kind get-only.
        /// </summary>
        public override ElementKind2 Kind
        {
            get { return ElementKind2.Tab; }
        }


        [DataMember]
        public int Count { get; set; }
    }


    [DataContract(Namespace = "http://www.blaise.com/common/2014/03")]
    public class TabElement4 : RunElement4, ITabElement
    {
        public override ElementKind4 Kind
        {
            get { return ElementKind4.Tab; }
        }

        [DataMember]
        public int Count { get; set; }
    }

    internal class TabeRow
    {
    }
}
