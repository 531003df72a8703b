/*
 * Repeats the custom-property contracts of CustomProperties.cs in a second layout namespace.
 * Value-carrying classes derive from CustomProperty201606 and string-based ones from
 * CustomStringProperty201606. The DataContract attributes set only a Namespace, so each contract
 * name defaults to the class name with its 201606 suffix; renaming a class here changes the XML it
 * reads and writes. Where a counterpart implements an interface, the class here implements the
 * same one, so code working through those interfaces accepts objects from either namespace. The
 * font contract is the only class with a member its counterpart lacks.
 */
#pragma warning disable 1591
namespace PritaNor.Blaise.Runtime.DataContract.Layout.Types
{
    using System;
    using System.Xml.Serialization;
    using System.Runtime.Serialization;

    using PritaNor.Blaise.Runtime.DataContract.Common.LayoutFormatInfo;

    /// <summary>
    /// With no Name given, the contract name here is CustomAudioProperty201606, not the
    /// CustomAudioProperty used in the other namespace.
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://www.blaise.com/layout/2016/06")]
    public class CustomAudioProperty201606 : PritaNor.Blaise.Runtime.DataContract.Layout.Types.CustomStringProperty201606
    {
        /// <summary>
        /// Returns the same Audio kind as CustomAudioProperty, so the kind alone does not reveal
        /// which namespace an object came from.
        /// </summary>
        public override PritaNor.Blaise.Runtime.DataContract.Layout.Types.CustomPropertyKind2 GetCustomPropertyKind()
        {
            return PritaNor.Blaise.Runtime.DataContract.Layout.Types.CustomPropertyKind2.Audio;
        }
    }


    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://www.blaise.com/layout/2016/06")]
    public class CustomBooleanProperty201606 : CustomProperty201606, ICustomBooleanProperty
    {
        /// <summary>
        /// Serialized after the Name and Tag members inherited from CustomProperty201606, because
        /// the serializer writes base-class members first.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute]
        public bool Value { get; set; }

        /// <summary>
        /// CustomPropertyType is shared by both namespaces, so this tag is the same Boolean value
        /// that CustomBooleanProperty returns.
        /// </summary>
        public override PritaNor.Blaise.Runtime.DataContract.Layout.Types.CustomPropertyType GetCustomPropertyType()
        {
            return PritaNor.Blaise.Runtime.DataContract.Layout.Types.CustomPropertyType.Boolean;
        }
    }


    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://www.blaise.com/layout/2016/06")]
    public class CustomBrushProperty201606 : CustomProperty201606, ICustomBrushProperty
    {
        /// <summary>
        /// Still typed as Brush2 rather than a separate brush hierarchy. Brushes stored here
        /// therefore use the Brush2 contracts and their namespace, even inside a 201606 property.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute]
        public Brush2 Value { get; set; }

        public override PritaNor.Blaise.Runtime.DataContract.Layout.Types.CustomPropertyType GetCustomPropertyType()
        {
            return PritaNor.Blaise.Runtime.DataContract.Layout.Types.CustomPropertyType.Brush;
        }
    }


    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://www.blaise.com/layout/2016/06")]
    public class CustomColorProperty201606 : CustomProperty201606, ICustomColorProperty
    {
        /// <summary>
        /// Uses the same Color contract as the other file, so the A, B, G and R elements inside
        /// keep the Color contract's namespace.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute]
        public Color Value { get; set; }

        public override PritaNor.Blaise.Runtime.DataContract.Layout.Types.CustomPropertyType GetCustomPropertyType()
        {
            return PritaNor.Blaise.Runtime.DataContract.Layout.Types.CustomPropertyType.Color;
        }
    }


    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://www.blaise.com/layout/2016/06")]
    public class CustomControlProperty201606 : CustomStringProperty201606
    {
        /// <summary>
        /// Carries the same RootID member as CustomControlProperty. No interface binds the two
        /// classes, so a change to one is not checked against the other.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute]
        public string RootID { get; set; }

        public override PritaNor.Blaise.Runtime.DataContract.Layout.Types.CustomPropertyKind2 GetCustomPropertyKind()
        {
            return PritaNor.Blaise.Runtime.DataContract.Layout.Types.CustomPropertyKind2.Control;
        }
    }


    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://www.blaise.com/layout/2016/06")]
    public class CustomCornerRadiusProperty201606 : CustomProperty201606, ICustomCornerRadiusProperty
    {
        [System.Runtime.Serialization.DataMemberAttribute]
        public CornerRadius Value { get; set; }

        public override PritaNor.Blaise.Runtime.DataContract.Layout.Types.CustomPropertyType GetCustomPropertyType()
        {
            return PritaNor.Blaise.Runtime.DataContract.Layout.Types.CustomPropertyType.CornerRadius;
        }
    }


    /// <summary>
    /// Has no data member of its own; its XML is whatever CustomStringProperty201606 serializes,
    /// under this class's contract name.
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://www.blaise.com/layout/2016/06")]
    public class CustomDocumentProperty201606 : CustomStringProperty201606
    {
        public override PritaNor.Blaise.Runtime.DataContract.Layout.Types.CustomPropertyKind2 GetCustomPropertyKind()
        {
            return PritaNor.Blaise.Runtime.DataContract.Layout.Types.CustomPropertyKind2.Document;
        }
    }


    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://www.blaise.com/layout/2016/06")]
    public class CustomDoubleProperty201606 : CustomProperty201606, ICustomDoubleProperty
    {
        [System.Runtime.Serialization.DataMemberAttribute]
        public double Value { get; set; }

        public override PritaNor.Blaise.Runtime.DataContract.Layout.Types.CustomPropertyType GetCustomPropertyType()
        {
            return PritaNor.Blaise.Runtime.DataContract.Layout.Types.CustomPropertyType.Double;
        }
    }


    /// <summary>
    /// Implements IHasFontName in addition to ICustomFontProperty, which makes it the one font
    /// contract carrying a name string beside the FontInfo.
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://www.blaise.com/layout/2016/06")]
    public class CustomFontProperty201606 : CustomStringProperty201606, ICustomFontProperty, IHasFontName
    {
        [System.Runtime.Serialization.DataMemberAttribute]
        public PritaNor.Blaise.Runtime.DataContract.Common.LayoutFormatInfo.FontInfo Font { get; set; }

        /// <summary>
        /// A plain string data member. Nothing here ties it to Font, so the two can read back
        /// describing different fonts, or FontName can be null while Font is set.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute]
        public string FontName { get; set; }

        public override PritaNor.Blaise.Runtime.DataContract.Layout.Types.CustomPropertyKind2 GetCustomPropertyKind()
        {
            return PritaNor.Blaise.Runtime.DataContract.Layout.Types.CustomPropertyKind2.Font;
        }
    }


    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://www.blaise.com/layout/2016/06")]
    public class CustomGridTypeProperty201606 : CustomProperty201606, ICustomGridTypeProperty
    {
        [System.Runtime.Serialization.DataMemberAttribute]
        public GridType Value { get; set; }

        public override PritaNor.Blaise.Runtime.DataContract.Layout.Types.CustomPropertyType GetCustomPropertyType()
        {
            return PritaNor.Blaise.Runtime.DataContract.Layout.Types.CustomPropertyType.GridType;
        }
    }


    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://www.blaise.com/layout/2016/06")]
    public class CustomHorizontalAlignmentProperty201606 : CustomProperty201606, ICustomHorizontalAlignmentProperty
    {
        [System.Runtime.Serialization.DataMemberAttribute]
        public HorizontalAlignment Value { get; set; }

        public override PritaNor.Blaise.Runtime.DataContract.Layout.Types.CustomPropertyType GetCustomPropertyType()
        {
            return PritaNor.Blaise.Runtime.DataContract.Layout.Types.CustomPropertyType.HorizontalAlignment;
        }
    }


    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://www.blaise.com/layout/2016/06")]
    public class CustomImageProperty201606 : CustomStringProperty201606
    {
        public override PritaNor.Blaise.Runtime.DataContract.Layout.Types.CustomPropertyKind2 GetCustomPropertyKind()
        {
            return PritaNor.Blaise.Runtime.DataContract.Layout.Types.CustomPropertyKind2.Image;
        }
    }


    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://www.blaise.com/layout/2016/06")]
    public class CustomIntProperty201606 : CustomProperty201606, ICustomIntProperty
    {
        /// <summary>
        /// Serialized as an XML int. A number outside the Int32 range in the XML fails to
        /// deserialize rather than wrapping.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute]
        public int Value { get; set; }

        public override PritaNor.Blaise.Runtime.DataContract.Layout.Types.CustomPropertyType GetCustomPropertyType()
        {
            return PritaNor.Blaise.Runtime.DataContract.Layout.Types.CustomPropertyType.Int;
        }
    }


    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://www.blaise.com/layout/2016/06")]
    public partial class CustomLineStyleProperty201606 : CustomProperty201606, ICustomLineStyleProperty
    {
        /// <summary>
        /// As in every typed class here, the tag returned below must name the type of this member,
        /// and nothing enforces that.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute]
        public LineStyle Value { get; set; }

        public override PritaNor.Blaise.Runtime.DataContract.Layout.Types.CustomPropertyType GetCustomPropertyType()
        {
            return PritaNor.Blaise.Runtime.DataContract.Layout.Types.CustomPropertyType.LineStyle;
        }
    }
}
