/*
 * Defines custom-property contracts that DataContractSerializer reads and writes in one layout
 * namespace, and turns off the compiler warning about public members without XML documentation.
 * The classes form two families. Those deriving from CustomProperty2 hold a typed Value and report
 * their kind by overriding GetCustomPropertyType. Those deriving from CustomStringProperty report
 * their kind through GetCustomPropertyKind and add at most one member of their own. Each contract
 * Name is spelled out and equals the class name, so the attribute, not the CLR name, fixes the XML
 * name. Each class has a counterpart with the 201606 suffix in the next file.
 */
#pragma warning disable 1591
namespace PritaNor.Blaise.Runtime.DataContract.Layout.Types
{
    using System;
    using System.Xml.Serialization;
    using System.Runtime.Serialization;

    /// <summary>
    /// Has no data member of its own, so its XML holds only what CustomStringProperty serializes.
    /// Where a base type is declared, the serializer tags the object with this contract name. That
    /// tag is the only thing that tells it apart from CustomDocumentProperty or
    /// CustomImageProperty, which carry the same members.
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute(Name="CustomAudioProperty", Namespace="http://www.blaise.com/layout/2014/12")]
    public class CustomAudioProperty : PritaNor.Blaise.Runtime.DataContract.Layout.Types.CustomStringProperty
    {
        /// <summary>
        /// Reports its kind through the CustomStringProperty hook instead of GetCustomPropertyType.
        /// The result is computed on each call and is never serialized.
        /// </summary>
        public override PritaNor.Blaise.Runtime.DataContract.Layout.Types.CustomPropertyKind2 GetCustomPropertyKind()
        {
            return PritaNor.Blaise.Runtime.DataContract.Layout.Types.CustomPropertyKind2.Audio;
        }
    }


    [System.Runtime.Serialization.DataContractAttribute(Name="CustomBooleanProperty", Namespace="http://www.blaise.com/layout/2014/12")]
    public class CustomBooleanProperty : CustomProperty2, ICustomBooleanProperty
    {
        /// <summary>
        /// Only members marked DataMember are serialized. Reading XML that lacks this element
        /// leaves Value at false, because the serializer does not run constructors or field
        /// initializers.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute]
        public bool Value { get; set; }

        /// <summary>
        /// Returns a constant that matches the CLR type of Value. Being a method, it is not part of
        /// the contract, so the XML never stores it and it cannot be read back out of step with the
        /// class.
        /// </summary>
        public override PritaNor.Blaise.Runtime.DataContract.Layout.Types.CustomPropertyType GetCustomPropertyType()
        {
            return PritaNor.Blaise.Runtime.DataContract.Layout.Types.CustomPropertyType.Boolean;
        }
    }


    [System.Runtime.Serialization.DataContractAttribute(Name="CustomBrushProperty", Namespace="http://www.blaise.com/layout/2014/12")]
    public class CustomBrushProperty : CustomProperty2, ICustomBrushProperty
    {
        /// <summary>
        /// Declared as the abstract Brush2. When a subclass instance is written, the serializer
        /// records its contract name, and on read it resolves that name through the known types
        /// listed on Brush2. Instances of the older Brush hierarchy cannot be assigned here.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute]
        public Brush2 Value { get; set; }

        public override PritaNor.Blaise.Runtime.DataContract.Layout.Types.CustomPropertyType GetCustomPropertyType()
        {
            return PritaNor.Blaise.Runtime.DataContract.Layout.Types.CustomPropertyType.Brush;
        }
    }


    [System.Runtime.Serialization.DataContractAttribute(Name="CustomColorProperty", Namespace="http://www.blaise.com/layout/2014/12")]
    public class CustomColorProperty : CustomProperty2, ICustomColorProperty
    {
        /// <summary>
        /// A reference to a Color object that can be null. A null Value is written as a nil element
        /// and reads back as null.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute]
        public Color Value { get; set; }

        public override PritaNor.Blaise.Runtime.DataContract.Layout.Types.CustomPropertyType GetCustomPropertyType()
        {
            return PritaNor.Blaise.Runtime.DataContract.Layout.Types.CustomPropertyType.Color;
        }
    }


    [System.Runtime.Serialization.DataContractAttribute(Name="CustomControlProperty", Namespace="http://www.blaise.com/layout/2014/12")]
    public class CustomControlProperty : CustomStringProperty
    {
        /// <summary>
        /// An extra data member on top of those from CustomStringProperty. The serializer writes
        /// base-class members before this one.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute]
        public string RootID { get; set; }

        public override PritaNor.Blaise.Runtime.DataContract.Layout.Types.CustomPropertyKind2 GetCustomPropertyKind()
        {
            return PritaNor.Blaise.Runtime.DataContract.Layout.Types.CustomPropertyKind2.Control;
        }
    }


    [System.Runtime.Serialization.DataContractAttribute(Name="CustomCornerRadiusProperty", Namespace="http://www.blaise.com/layout/2014/12")]
    public class CustomCornerRadiusProperty : CustomProperty2, ICustomCornerRadiusProperty
    {
        /// <summary>
        /// Holds all four radii in one CornerRadius object, and a null reference round-trips as a
        /// nil element.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute]
        public CornerRadius Value { get; set; }

        public override PritaNor.Blaise.Runtime.DataContract.Layout.Types.CustomPropertyType GetCustomPropertyType()
        {
            return PritaNor.Blaise.Runtime.DataContract.Layout.Types.CustomPropertyType.CornerRadius;
        }
    }


    [System.Runtime.Serialization.DataContractAttribute(Name="CustomDocumentProperty", Namespace="http://www.blaise.com/layout/2014/12")]
    public class CustomDocumentProperty : PritaNor.Blaise.Runtime.DataContract.Layout.Types.CustomStringProperty
    {
        public override PritaNor.Blaise.Runtime.DataContract.Layout.Types.CustomPropertyKind2 GetCustomPropertyKind()
        {
            return PritaNor.Blaise.Runtime.DataContract.Layout.Types.CustomPropertyKind2.Document;
        }
    }


    [System.Runtime.Serialization.DataContractAttribute(Name="CustomDoubleProperty", Namespace="http://www.blaise.com/layout/2014/12")]
    public class CustomDoubleProperty : CustomProperty2, ICustomDoubleProperty
    {
        /// <summary>
        /// Serialized as an XML double, so NaN and the infinities round-trip as NaN, INF and -INF
        /// rather than failing.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute]
        public double Value { get; set; }

        public override PritaNor.Blaise.Runtime.DataContract.Layout.Types.CustomPropertyType GetCustomPropertyType()
        {
            return PritaNor.Blaise.Runtime.DataContract.Layout.Types.CustomPropertyType.Double;
        }
    }


    [System.Runtime.Serialization.DataContractAttribute(Name="CustomFontProperty", Namespace="http://www.blaise.com/layout/2014/12")]
    public class CustomFontProperty : CustomStringProperty, ICustomFontProperty
    {
        /// <summary>
        /// Carried in addition to the base string data. This contract has no FontName member,
        /// unlike CustomFontProperty201606, which adds one.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute]
        public PritaNor.Blaise.Runtime.DataContract.Common.LayoutFormatInfo.FontInfo Font { get; set; }

        public override PritaNor.Blaise.Runtime.DataContract.Layout.Types.CustomPropertyKind2 GetCustomPropertyKind()
        {
            return PritaNor.Blaise.Runtime.DataContract.Layout.Types.CustomPropertyKind2.Font;
        }
    }


    /// <summary>
    /// Pairs a GridType Value with the GridType tag. As with its siblings, only this override keeps
    /// the tag and the member type in step, so changing one means changing the other.
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute(Name="CustomGridTypeProperty", Namespace="http://www.blaise.com/layout/2014/12")]
    public class CustomGridTypeProperty : CustomProperty2, ICustomGridTypeProperty
    {
        [System.Runtime.Serialization.DataMemberAttribute]
        public GridType Value { get; set; }

        public override PritaNor.Blaise.Runtime.DataContract.Layout.Types.CustomPropertyType GetCustomPropertyType()
        {
            return PritaNor.Blaise.Runtime.DataContract.Layout.Types.CustomPropertyType.GridType;
        }
    }


    [System.Runtime.Serialization.DataContractAttribute(Name="CustomHorizontalAlignmentProperty", Namespace="http://www.blaise.com/layout/2014/12")]
    public class CustomHorizontalAlignmentProperty : CustomProperty2, ICustomHorizontalAlignmentProperty
    {
        [System.Runtime.Serialization.DataMemberAttribute]
        public HorizontalAlignment Value { get; set; }

        public override PritaNor.Blaise.Runtime.DataContract.Layout.Types.CustomPropertyType GetCustomPropertyType()
        {
            return PritaNor.Blaise.Runtime.DataContract.Layout.Types.CustomPropertyType.HorizontalAlignment;
        }
    }


    [System.Runtime.Serialization.DataContractAttribute(Name="CustomImageProperty", Namespace="http://www.blaise.com/layout/2014/12")]
    public class CustomImageProperty : CustomStringProperty
    {
        public override PritaNor.Blaise.Runtime.DataContract.Layout.Types.CustomPropertyKind2 GetCustomPropertyKind()
        {
            return PritaNor.Blaise.Runtime.DataContract.Layout.Types.CustomPropertyKind2.Image;
        }
    }


    [System.Runtime.Serialization.DataContractAttribute(Name="CustomIntProperty", Namespace="http://www.blaise.com/layout/2014/12")]
    public class CustomIntProperty : CustomProperty2, ICustomIntProperty
    {
        [System.Runtime.Serialization.DataMemberAttribute]
        public int Value { get; set; }

        public override PritaNor.Blaise.Runtime.DataContract.Layout.Types.CustomPropertyType GetCustomPropertyType()
        {
            return PritaNor.Blaise.Runtime.DataContract.Layout.Types.CustomPropertyType.Int;
        }
    }


    [System.Runtime.Serialization.DataContractAttribute(Name="CustomLineStyleProperty", Namespace="http://www.blaise.com/layout/2014/12")]
    public class CustomLineStyleProperty : CustomProperty2, ICustomLineStyleProperty
    {
        /// <summary>
        /// Last of the typed classes. A new typed property must also be added to the known types of
        /// CustomProperty2 before it can be read where that base is the declared type.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute]
        public LineStyle Value { get; set; }

        public override PritaNor.Blaise.Runtime.DataContract.Layout.Types.CustomPropertyType GetCustomPropertyType()
        {
            return PritaNor.Blaise.Runtime.DataContract.Layout.Types.CustomPropertyType.LineStyle;
        }
    }
}
