/*
 * Holds the layout value types that the custom-property contracts reference, together with the
 * Currentable wrappers and both custom-property base classes. Brushes come in two parallel
 * abstract hierarchies, Brush and Brush2. Each registers its three concrete subclasses as known
 * types, so DataContractSerializer can read a derived brush where the base is declared. The
 * Currentable classes pair a value with UseCurrent and UseExplicit flags, and
 * CurrentableFontDefinition turns these into nullable results through its getters. Members without
 * an Order are serialized alphabetically after base-class members, which fixes the element order
 * the serializer expects.
 */
#pragma warning disable 1591

namespace PritaNor.Blaise.Runtime.DataContract.Layout.Types
{
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;
    using System.Xml.Serialization;
    
    using PritaNor.Blaise.Runtime.DataContract.Common.LayoutFormatInfo;
    
    
    /// <summary>
    /// Lists the three subclasses as known types. Where Brush is the declared type, a serialized
    /// brush whose contract name is not reachable from this list makes reading fail.
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute(Name="Brush", Namespace="http://www.blaise.com/layout/2013/03")]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(LinearGradientBrush))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(ImageBrush))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(SolidColorBrush))]
    public abstract class Brush : IBrush
    {
        
        /// <summary>
        /// Abstract and computed, not a data member. Each subclass answers with a constant, so
        /// after deserialization the brush kind comes from the runtime type, not from the XML.
        /// </summary>
        public abstract BrushType BrushType { get; }
    }


    /// <summary>
    /// A second brush root in its own namespace. ImageBrush2 is the only subclass whose members
    /// differ from its Brush counterpart.
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute(Name="Brush2", Namespace="http://www.blaise.com/layout/2014/09")]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(ImageBrush2))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(LinearGradientBrush2))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(SolidColorBrush2))]
    public abstract class Brush2 : IBrush
    {
        
        public abstract BrushType BrushType { get; }
    }


    /// <summary>
    /// Four bytes, each 0 to 255. With no Order set, the serializer writes them alphabetically as
    /// A, B, G, R, which here matches the declaration order.
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute(Name="Color", Namespace="http://www.blaise.com/layout/2013/03")]
    public class Color : PritaNor.Blaise.Runtime.DataContract.Common.LayoutFormatInfo.IColor
    {
        
        [System.Runtime.Serialization.DataMemberAttribute]
        public byte A { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute]
        public byte B { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute]
        public byte G { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute]
        public byte R { get; set; }
    }


    /// <summary>
    /// Declared clockwise from the top left, but with no Order on the members the serializer writes
    /// and expects them alphabetically: BottomLeft, BottomRight, TopLeft, TopRight. No range check
    /// is applied, so negative values are kept.
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute(Name="CornerRadius", Namespace="http://www.blaise.com/layout/2013/09")]
    public class CornerRadius
    {
        
        [System.Runtime.Serialization.DataMemberAttribute]
        public int TopLeft { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute]
        public int TopRight { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute]
        public int BottomRight { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute]
        public int BottomLeft { get; set; }
    }


/// <summary>
/// Each Currentable subclass adds a single Value of its own type to the two flags inherited from
/// CurrentableProperty.
/// </summary>
[System.Runtime.Serialization.DataContractAttribute(Name="CurrentableBool", Namespace="http://www.blaise.com/layout/2013/03")]
    public class CurrentableBool : CurrentableProperty
    {
        
        [System.Runtime.Serialization.DataMemberAttribute]
        public bool Value { get; set; }
    }


[System.Runtime.Serialization.DataContractAttribute(Name="CurrentableColor", Namespace="http://www.blaise.com/layout/2013/03")]
    public class CurrentableColor : CurrentableProperty
    {
        
        /// <summary>
        /// Can be null whatever the flags say, so a CurrentableColor with UseExplicit true may
        /// still yield a null colour from GetColor.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute]
        public Color Value { get; set; }
    }


[System.Runtime.Serialization.DataContractAttribute(Name="CurrentableInt", Namespace="http://www.blaise.com/layout/2013/03")]
    public class CurrentableInt : CurrentableProperty
    {
        
        [System.Runtime.Serialization.DataMemberAttribute]
        public int Value { get; set; }
    }


/// <summary>
/// Base for the Currentable wrappers. Its known types let a derived wrapper be read where
/// CurrentableProperty is declared, although CurrentableFontDefinition declares each of its members
/// with a concrete wrapper type.
/// </summary>
[System.Runtime.Serialization.DataContractAttribute(Name="CurrentableProperty", Namespace="http://www.blaise.com/layout/2013/03")]
[System.Runtime.Serialization.KnownTypeAttribute(typeof(CurrentableBool))]
[System.Runtime.Serialization.KnownTypeAttribute(typeof(CurrentableString))]
[System.Runtime.Serialization.KnownTypeAttribute(typeof(CurrentableInt))]
[System.Runtime.Serialization.KnownTypeAttribute(typeof(CurrentableColor))]
    public abstract class CurrentableProperty
    {
        
        /// <summary>
        /// The two flags are independent, and nothing stops both being true or both false. The
        /// getters in CurrentableFontDefinition read only UseExplicit and ignore this flag.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute]
        public bool UseCurrent { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute]
        public bool UseExplicit { get; set; }
    }


[System.Runtime.Serialization.DataContractAttribute(Name="CurrentableString", Namespace="http://www.blaise.com/layout/2013/03")]
    public class CurrentableString : CurrentableProperty
    {
        
        [System.Runtime.Serialization.DataMemberAttribute]
        public string Value { get; set; }
    }


    // Registers 17 subclass contracts, so a member or list typed CustomProperty2 can hold any of
    // them in XML. In that position, a concrete class not reachable from these known types fails
    // to deserialize.
    [System.Runtime.Serialization.DataContractAttribute(Name="CustomProperty2", Namespace="http://www.blaise.com/layout/2014/12")]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(CustomBrushProperty))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(CustomBooleanProperty))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(CustomOrientationProperty))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(CustomGridTypeProperty))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(CustomHorizontalAlignmentProperty))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(CustomLineStyleProperty))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(CustomIntProperty))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(CustomColorProperty))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(CustomDoubleProperty))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(CustomScrollBarVisibilityProperty))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(CustomStringProperty))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(CustomThicknessProperty))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(CustomTickPlacementProperty))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(CustomUnitProperty))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(CustomVerticalAlignmentProperty))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(CustomCornerRadiusProperty))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(CustomVisibilityProperty))]
    public abstract class CustomProperty2 : ICustomProperty
    {
        
        // Name and Tag come from this base, so the serializer writes them before any member a
        // subclass adds.
        [System.Runtime.Serialization.DataMemberAttribute]
        public string Name { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute]
        public string Tag { get; set; }
        
        // The abstract method makes every concrete subclass choose one fixed CustomPropertyType.
        public abstract CustomPropertyType GetCustomPropertyType();
    }


    // Mirrors CustomProperty2 in the other namespace with the same 17 registrations, each pointing
    // at the 201606 subclass.
    [System.Runtime.Serialization.DataContractAttribute(Name="CustomProperty201606", Namespace="http://www.blaise.com/layout/2016/06")]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(CustomBrushProperty201606))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(CustomBooleanProperty201606))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(CustomOrientationProperty201606))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(CustomGridTypeProperty201606))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(CustomHorizontalAlignmentProperty201606))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(CustomLineStyleProperty201606))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(CustomIntProperty201606))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(CustomColorProperty201606))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(CustomDoubleProperty201606))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(CustomScrollBarVisibilityProperty201606))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(CustomStringProperty201606))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(CustomThicknessProperty201606))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(CustomTickPlacementProperty201606))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(CustomUnitProperty201606))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(CustomVerticalAlignmentProperty201606))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(CustomCornerRadiusProperty201606))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(CustomVisibilityProperty201606))]
    public abstract class CustomProperty201606 : ICustomProperty
    {
        
        [System.Runtime.Serialization.DataMemberAttribute]
        public string Name { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute]
        public string Tag { get; set; }
        
        // Same contract as in CustomProperty2. Because CustomPropertyType is shared, the returned
        // tag does not tell the two namespaces apart.
        public abstract CustomPropertyType GetCustomPropertyType();
    }


    /// <summary>
    /// A string-based property with an extra SystemText member. Its 201606 twin below differs only
    /// in base class and namespace.
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute(Name="CustomTextProperty", Namespace="http://www.blaise.com/layout/2014/12")]
    public class CustomTextProperty : CustomStringProperty, ICustomTextProperty
    {
        
        [System.Runtime.Serialization.DataMemberAttribute]
        public string SystemText { get; set; }
        
        public override CustomPropertyKind2 GetCustomPropertyKind()
        {
            return CustomPropertyKind2.Text;
        }
    }


    [System.Runtime.Serialization.DataContractAttribute(Name="CustomTextProperty201606", Namespace="http://www.blaise.com/layout/2016/06")]
    public class CustomTextProperty201606 : CustomStringProperty201606, ICustomTextProperty
    {
        
        [System.Runtime.Serialization.DataMemberAttribute]
        public string SystemText { get; set; }
        
        public override CustomPropertyKind2 GetCustomPropertyKind()
        {
            return CustomPropertyKind2.Text;
        }
    }


    /// <summary>
    /// No Name is set, so the contract name is the class name. Each member is a Currentable wrapper
    /// that may be absent from the XML and then reads back as null.
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://www.blaise.com/layout/2013/03")]
    public class CurrentableFontDefinition : PritaNor.Blaise.Runtime.DataContract.Common.LayoutFormatInfo.IFontInfo
    {
        
        [System.Runtime.Serialization.DataMemberAttribute]
        public CurrentableString Family { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute]
        public CurrentableInt Size { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute]
        public CurrentableColor Color { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute]
        public CurrentableBool Bold { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute]
        public CurrentableBool Italic { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute]
        public CurrentableBool Underline { get; set; }
        
        /// <summary>
        /// Returns the family only when the wrapper exists and UseExplicit is true, and null
        /// otherwise, meaning no explicit value. For example, a Family with UseExplicit false and a
        /// Value set still gives null; UseCurrent plays no part.
        /// </summary>
        public string GetFamily()
        {
            if ((Family == null)
             || !Family.UseExplicit)
            {
                return null;
            }

            return Family.Value;
        }

        /// <summary>
        /// Same rule as GetFamily, widened to int? so null can mean unset. Size with UseExplicit
        /// true and Value 12 gives 12; a missing Size, or UseExplicit false, gives null, never 0.
        /// </summary>
        public int? GetSize()
        {
            if ((Size == null)
             || !Size.UseExplicit)
            {
                return null;
            }

            return Size.Value;
        }

        /// <summary>
        /// Returns the stored Color reference itself, so a caller that modifies the result modifies
        /// this definition.
        /// </summary>
        public PritaNor.Blaise.Runtime.DataContract.Common.LayoutFormatInfo.IColor GetColor()
        {
            if ((Color == null)
             || !Color.UseExplicit)
            {
                return null;
            }

            return Color.Value;
        }

        /// <summary>
        /// GetItalic, GetBold and GetUnderline follow the same rule: null means not explicitly set,
        /// and false comes back only when UseExplicit is true and Value is false.
        /// </summary>
        public bool? GetItalic()
        {
            if ((Italic == null)
             || !Italic.UseExplicit)
            {
                return null;
            }

            return Italic.Value;
        }

        public bool? GetBold()
        {
            if ((Bold == null)
             || !Bold.UseExplicit)
            {
                return null;
            }

            return Bold.Value;
        }

        /// <summary>
        /// Last of the getters. All six read only their own wrapper, so one unset member does not
        /// affect the others.
        /// </summary>
        public bool? GetUnderline()
        {
            if ((Underline == null)
             || !Underline.UseExplicit)
            {
                return null;
            }

            return Underline.Value;
        }
    }


    /// <summary>
    /// A colour at a position along a gradient. No range is enforced on Offset here, and Color may
    /// be null.
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute(Name="GradientStop", Namespace="http://www.blaise.com/layout/2013/03")]
    public class GradientStop
    {
        
        [System.Runtime.Serialization.DataMemberAttribute]
        public double Offset { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute]
        public Color Color { get; set; }
    }


    /// <summary>
    /// A number paired with the unit type that qualifies it. Value is an int, so fractional amounts
    /// cannot be expressed.
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute(Name="GridUnit", Namespace="http://www.blaise.com/layout/2013/03")]
    public class GridUnit
    {
        
        [System.Runtime.Serialization.DataMemberAttribute]
        public int Value { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute]
        public GridUnitType UnitType { get; set; }
    }


    [System.Runtime.Serialization.DataContractAttribute(Name="ImageBrush", Namespace="http://www.blaise.com/layout/2013/03")]
    public class ImageBrush : Brush, IImageBrush
    {
        
        public override BrushType BrushType
		{
			get
			{
				return BrushType.Image;
			}
        }

        /// <summary>
        /// Id is a plain string with no format check here.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute]
        public string Id { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute]
        public double Opacity { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute]
        public Stretch Stretch { get; set; }
    }


    /// <summary>
    /// Adds PixelHeight and PixelWidth, exposed through IHasPixelDimensions. Apart from its
    /// namespace, these are the only members that set it apart from ImageBrush.
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute(Name="ImageBrush2", Namespace="http://www.blaise.com/layout/2014/09")]
    public class ImageBrush2 : Brush2, IImageBrush, IHasPixelDimensions
    {
        
        public override BrushType BrushType
		{
			get
			{
				return BrushType.Image;
			}
        }

        [System.Runtime.Serialization.DataMemberAttribute]
        public string Id { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute]
        public double Opacity { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute]
        public Stretch Stretch { get; set; }
        
        /// <summary>
        /// Integers with no check here. When reading XML that lacks them, they stay 0.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute]
        public int PixelHeight { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute]
        public int PixelWidth { get; set; }
    }


    /// <summary>
    /// GradientStops may be null or empty after reading, and the serializer keeps the stops in
    /// document order without sorting them by Offset.
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute(Name="LinearGradientBrush", Namespace="http://www.blaise.com/layout/2013/03")]
    public class LinearGradientBrush : Brush, ILinearGradientBrush
    {
        
        public override BrushType BrushType
		{
			get
			{
				return BrushType.LinearGradient;
			}
        }

        [System.Runtime.Serialization.DataMemberAttribute]
        public Point StartPoint { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute]
        public Point EndPoint { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute]
        public List<GradientStop> GradientStops { get; set; }
    }


    /// <summary>
    /// Same members as LinearGradientBrush, but GradientStop and Point keep their own contract
    /// namespace, so their inner elements are identical in both brush versions.
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute(Name="LinearGradientBrush2", Namespace="http://www.blaise.com/layout/2014/09")]
    public class LinearGradientBrush2 : Brush2, ILinearGradientBrush
    {
        
        public override BrushType BrushType
		{
			get
			{
				return BrushType.LinearGradient;
			}
        }

        [System.Runtime.Serialization.DataMemberAttribute]
        public Point StartPoint { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute]
        public Point EndPoint { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute]
        public List<GradientStop> GradientStops { get; set; }
    }


    /// <summary>
    /// Coordinates are doubles with no range restriction here; linear gradient brushes use them for
    /// their start and end points.
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute(Name="Point", Namespace="http://www.blaise.com/layout/2013/03")]
    public class Point
    {
        
        [System.Runtime.Serialization.DataMemberAttribute]
        public double X { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute]
        public double Y { get; set; }
    }


    [System.Runtime.Serialization.DataContractAttribute(Name="SolidColorBrush", Namespace="http://www.blaise.com/layout/2013/03")]
    public class SolidColorBrush : Brush, ISolidColorBrush
    {
        
        public override BrushType BrushType
		{
			get
			{
				return BrushType.SolidColor;
			}
        }

        /// <summary>
        /// SolidColor may be null, and the brush does not supply a default colour.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute]
        public Color SolidColor { get; set; }
    }


    /// <summary>
    /// Differs from SolidColorBrush only in contract name and namespace; both report SolidColor
    /// from BrushType.
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute(Name="SolidColorBrush2", Namespace="http://www.blaise.com/layout/2014/09")]
    public class SolidColorBrush2 : Brush2, ISolidColorBrush
    {
        
        public override BrushType BrushType
		{
			get
			{
				return BrushType.SolidColor;
			}
        }

        [System.Runtime.Serialization.DataMemberAttribute]
        public Color SolidColor { get; set; }
    }


    /// <summary>
    /// The edges are declared Bottom, Left, Right, Top, which is already alphabetical, so
    /// declaration order matches serialized element order.
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute(Name="Thickness", Namespace="http://www.blaise.com/layout/2013/03")]
    public class Thickness
    {
        
        [System.Runtime.Serialization.DataMemberAttribute]
        public int Bottom { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute]
        public int Left { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute]
        public int Right { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute]
        public int Top { get; set; }
    }


    /// <summary>
    /// Same shape as GridUnit but typed with UnitType rather than GridUnitType, so the two are not
    /// interchangeable in XML.
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute(Name="Unit", Namespace="http://www.blaise.com/layout/2013/03")]
    public class Unit
    {
        
        [System.Runtime.Serialization.DataMemberAttribute]
        public int Value { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute]
        public UnitType UnitType { get; set; }
    }
}
