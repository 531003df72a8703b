/*
 * Abstract element bases that typed run element lists are declared with, one per data contract
 * namespace. Each base names its concrete subtypes through KnownType, so the serializer can write
 * and read derived instances held in a base-typed list. A subtype missing from that list fails to
 * serialize there. The first two bases serialize Kind as a data member. Later bases make Kind
 * get-only and leave it out of the XML, so the element's type travels as the serializer's type
 * information and Kind comes from the subtype's override.
 */
using System.Runtime.Serialization;
using PritaNor.Blaise.Runtime.DataContract.Common.LayoutFormatInfo;
using PritaNor.Blaise.Runtime.DataContract.Layout.Types;

namespace PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup
{
    /// <summary>
    /// The subtypes listed here are the ones this contract accepts wherever RunElement is the
    /// declared type.
    /// </summary>
    [KnownType(typeof(TextElement))]
    [KnownType(typeof(TabElement))]
    [KnownType(typeof(ImageElement))]
    [DataContract(Namespace = "http://www.blaise.com/common/2013/03")]
    public abstract class RunElement : IRunElement
    {
        /// <summary>
        /// Protected so that only subclasses construct it; DataContractSerializer does not run
        /// constructors when reading, so setup placed here would not run on deserialized elements.
        /// </summary>
        protected RunElement()
        {
        }

        /// <summary>
        /// Serialized, so overrides must supply a setter even when the value is fixed; TabElement's
        /// override ignores the value it is given.
        /// </summary>
        [DataMember]
        public abstract ElementKind Kind { get; set; }
    }


    [KnownType(typeof(TextElement2))]
    [KnownType(typeof(TabElement2))]
    [KnownType(typeof(ImageElement2))]
    [KnownType(typeof(HyperlinkElement))]
    [DataContract(Namespace = "http://www.blaise.com/common/2013/09")]
    public abstract class RunElement2 : IRunElement
    {
        protected RunElement2()
        {
        }

        /// <summary>
        /// Same serialized Kind pattern as RunElement, using ElementKind2 and adding
        /// HyperlinkElement as a known subtype.
        /// </summary>
        [DataMember]
        public abstract ElementKind2 Kind { get; set; }
    }


    [KnownType(typeof(TextElement3))]
    [KnownType(typeof(TabElement3))]
    [KnownType(typeof(ImageElement3))]
    [KnownType(typeof(HyperlinkElement3))]
    [DataContract(Namespace = "http://www.blaise.com/common/2013/12")]
    public abstract class RunElement3 : IRunElement
    {
        protected RunElement3()
        {
        }

        /// <summary>
        /// Get-only and not a data member, so Kind is not written to XML and each subtype returns
        /// its own constant; it still uses ElementKind2 like RunElement2.
        /// </summary>
        public abstract ElementKind2 Kind { get; }
    }


    [KnownType(typeof(TextElement4))]
    [KnownType(typeof(TabElement4))]
    [KnownType(typeof(ImageElement4))]
    [KnownType(typeof(HyperlinkElement4))]
    [DataContract(Namespace = "http://www.blaise.com/common/2014/03")]
    public abstract class RunElement4 : IRunElement
    {
        protected RunElement4()
        {
        }

        /// <summary>
        /// Switches to ElementKind4; subtypes such as TabElement4 override with a constant.
        /// </summary>
        public abstract ElementKind4 Kind { get; }
    }


    /// <summary>
    /// Lists the abstract ShapeElement together with its three concrete shapes; ShapeElement
    /// repeats those three in its own KnownType list.
    /// </summary>
    [KnownType(typeof(TextElement5))]
    [KnownType(typeof(HyperlinkElement5))]
    [KnownType(typeof(ShapeElement))]
    [KnownType(typeof(RectangleElement))]
    [KnownType(typeof(LineElement))]
    [KnownType(typeof(EllipseElement))]
    [KnownType(typeof(ButtonElement))]
    [KnownType(typeof(ImageElement5))]
    [DataContract(Namespace = "http://www.blaise.com/common/2014/06")]
    public abstract class RunElement5 : IRunElement
    {
        protected RunElement5()
        {
        }
        
        /// <summary>
        /// ElementKind5 is shared by RunElement5, RunElement6 and RunElement7, so a value added
        /// there is visible to all three contracts.
        /// </summary>
        public abstract ElementKind5 Kind { get; }
    }


    [KnownType(typeof(TextElement6))]
    [KnownType(typeof(ShapeElement2))]
    [KnownType(typeof(RectangleElement2))]
    [KnownType(typeof(LineElement2))]
    [KnownType(typeof(EllipseElement2))]
    [KnownType(typeof(ButtonElement2))]       
    [KnownType(typeof(HyperlinkElement6))]
    [KnownType(typeof(ImageElement6))]
    [DataContract(Namespace = "http://www.blaise.com/common/2014/09")]
    public abstract class RunElement6 : IRunElement
    {
        protected RunElement6()
        {
        }

        public abstract ElementKind5 Kind { get; }
    }


    /// <summary>
    /// Adds ActionsElement to the accepted subtypes.
    /// </summary>
    [KnownType(typeof(TextElement7))]
    [KnownType(typeof(ShapeElement3))]
    [KnownType(typeof(RectangleElement3))]
    [KnownType(typeof(LineElement3))]
    [KnownType(typeof(EllipseElement3))]
    [KnownType(typeof(ButtonElement3))]
    [KnownType(typeof(ImageElement7))]
    [KnownType(typeof(HyperlinkElement7))]
    [KnownType(typeof(ActionsElement))]
    [DataContract(Namespace = "http://www.blaise.com/common/2014/12")]
    public abstract class RunElement7 : IRunElement
    {
        protected RunElement7()
        {
        }

        public abstract ElementKind5 Kind { get; }
    }


    [KnownType(typeof(TextElement8))]
    [KnownType(typeof(ShapeElement8))]
    [KnownType(typeof(RectangleElement8))]
    [KnownType(typeof(LineElement8))]
    [KnownType(typeof(EllipseElement8))]
    [KnownType(typeof(ButtonElement8))]
    [KnownType(typeof(ImageElement8))]
    [KnownType(typeof(HyperlinkElement8))]
    [KnownType(typeof(ActionsElement8))]
    [DataContract(Namespace = "http://www.blaise.com/common/2015/06")]
    public abstract class RunElement8 : IRunElement
    {
        protected RunElement8()
        {
        }

        public abstract ElementKind8 Kind { get; }
    }


    [KnownType(typeof(TextElement201511))]
    [KnownType(typeof(ShapeElement201511))]
    [KnownType(typeof(RectangleElement201511))]
    [KnownType(typeof(LineElement201511))]
    [KnownType(typeof(EllipseElement201511))]
    [KnownType(typeof(ButtonElement201511))]
    [KnownType(typeof(ImageElement201511))]
    [KnownType(typeof(HyperlinkElement201511))]
    [KnownType(typeof(ActionsElement201511))]
    [DataContract(Namespace = "http://www.blaise.com/common/2015/11")]
    public abstract class RunElement201511 : IRunElement
    {
        protected RunElement201511()
        {
        }

        public abstract ElementKind201511 Kind { get; }
    }


    /// <summary>
    /// Adds AudioElement201603 and VideoElement201603 alongside the earlier element kinds.
    /// </summary>
    [KnownType(typeof(TextElement201603))]
    [KnownType(typeof(ShapeElement201603))]
    [KnownType(typeof(RectangleElement201603))]
    [KnownType(typeof(LineElement201603))]
    [KnownType(typeof(EllipseElement201603))]
    [KnownType(typeof(ButtonElement201603))]
    [KnownType(typeof(ImageElement201603))]
    [KnownType(typeof(HyperlinkElement201603))]
    [KnownType(typeof(ActionsElement201603))]
    [KnownType(typeof(AudioElement201603))]
    [KnownType(typeof(VideoElement201603))]
    [DataContract(Namespace = "http://www.blaise.com/common/2016/03")]
    public abstract class RunElement201603 : IRunElement
    {
        protected RunElement201603()
        {
        }

        public abstract ElementKind201603 Kind { get; }
    }


    [KnownType(typeof(TextElement201606))]
    [KnownType(typeof(ShapeElement201606))]
    [KnownType(typeof(RectangleElement201606))]
    [KnownType(typeof(LineElement201606))]
    [KnownType(typeof(EllipseElement201606))]
    [KnownType(typeof(ButtonElement201606))]
    [KnownType(typeof(ImageElement201606))]
    [KnownType(typeof(HyperlinkElement201606))]
    [KnownType(typeof(ActionsElement201606))]
    [KnownType(typeof(AudioElement201606))]
    [KnownType(typeof(VideoElement201606))]
    [DataContract(Namespace = "http://www.blaise.com/common/2016/06")]
    public abstract class RunElement201606 : IRunElement
    {
        protected RunElement201606()
        {
        }

        /// <summary>
        /// The namespace is part of the contract name, so changing it on any of these bases stops
        /// previously written XML from binding.
        /// </summary>
        public abstract ElementKind201606 Kind { get; }
    }
}
