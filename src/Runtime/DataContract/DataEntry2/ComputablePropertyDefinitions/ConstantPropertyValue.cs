/*
 * Defines serializable property values for data-entry layout, with one family of classes per
 * data-contract namespace. Constant values wrap a single value (a boolean, brush or color in these
 * classes). Conditional values hold a condition expression plus a then value and an else value
 * from the same family, so a value tree can nest conditionals until it reaches constants. Each
 * family's abstract constant base registers its concrete subclasses as known types so the data
 * contract serializer can rebuild them where only a base type is declared. Callers read any family
 * through the shared interfaces, and the Kind property tells them whether a node is a constant or
 * a condition.
 */
namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2.ComputablePropertyDefinitions {
    using System.Runtime.Serialization;
    using PritaNor.Blaise.Runtime.DataContract.Common.Expressions;
    using PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup.PropertyValues;
    using PritaNor.Blaise.Runtime.DataContract.Layout.Types;

    /// <summary>
    /// The namespace is part of the serialized contract, so this class matches only XML written
    /// under this exact namespace; changing it breaks reading of existing payloads of this family.
    /// </summary>
    [DataContract(Namespace = "http://www.blaise.com/dataentry/2016/06")]
    public class BooleanPropertyValue201606 : StylableConstantPropertyValue201606, IBooleanPropertyValue {
        /// <summary>
        /// With no Name or Order given, the serializer uses the property name as the element name
        /// and orders members alphabetically, so renaming this property changes the wire format.
        /// </summary>
        [DataMember]
        public bool Value { set; get; }
    }

    /// <summary>
    /// The 2013/09 brush variant; the numbered and dated variants below repeat this shape, each
    /// bound to its own namespace and base class so that a family never mixes with another.
    /// </summary>
    [DataContract(Namespace = "http://www.blaise.com/dataentry/2013/09")]
    public class BrushPropertyValue : ConstantPropertyValue, IBrushPropertyValue {
        [DataMember]
        public Brush Value { set; get; }
        /// <summary>
        /// Returns the stored brush through the interface type, so consumers that only know
        /// IBrushPropertyValue can read the value without knowing which family they hold.
        /// </summary>
        public IBrush GetValue() { return this.Value; }
    }

    /// <summary>
    /// Same shape as the 2013/09 brush class, but it derives from the 2014/03 constant base, so it
    /// is resolved through that base's known-type list.
    /// </summary>
    [DataContract(Namespace = "http://www.blaise.com/dataentry/2014/03")]
    public class BrushPropertyValue2 : ConstantPropertyValue2, IBrushPropertyValue {
        [DataMember]
        public Brush Value { set; get; }
        public IBrush GetValue() { return this.Value; }
    }

    /// <summary>
    /// From this family onward the value is a Brush2, while GetValue still returns IBrush; callers
    /// keep one code path across families that store Brush and families that store Brush2.
    /// </summary>
    [DataContract(Namespace = "http://www.blaise.com/dataentry/2014/09")]
    public class BrushPropertyValue3 : ConstantPropertyValue3, IBrushPropertyValue {
        [DataMember]
        public Brush2 Value { set; get; }
        public IBrush GetValue() { return this.Value; }
    }

    [DataContract(Namespace = "http://www.blaise.com/dataentry/2014/012")]
    public class BrushPropertyValue4 : ConstantPropertyValue4, IBrushPropertyValue {
        [DataMember]
        public Brush2 Value { set; get; }
        public IBrush GetValue() { return this.Value; }
    }

    /// <summary>
    /// The namespace here is 2015/06, the same date as ConstantPropertyValue8, which is the base
    /// this class extends.
    /// </summary>
    [DataContract(Namespace = "http://www.blaise.com/dataentry/2015/06")]
    public class BrushPropertyValue8 : ConstantPropertyValue8, IBrushPropertyValue {
        [DataMember]
        public Brush2 Value { set; get; }
        public IBrush GetValue() { return this.Value; }
    }

    /// <summary>
    /// Follows the same pattern as the earlier brush classes; only the namespace and the base class
    /// change.
    /// </summary>
    [DataContract(Namespace = "http://www.blaise.com/dataentry/2015/11")]
    public class BrushPropertyValue201511 : ConstantPropertyValue201511, IBrushPropertyValue {
        [DataMember]
        public Brush2 Value { set; get; }
        public IBrush GetValue() { return this.Value; }
    }

    /// <summary>
    /// The 2016/03 brush variant; its base, ConstantPropertyValue201603, lists it as a known type,
    /// and that entry must stay in step with this class's name.
    /// </summary>
    [DataContract(Namespace = "http://www.blaise.com/dataentry/2016/03")]
    public class BrushPropertyValue201603 : ConstantPropertyValue201603, IBrushPropertyValue {
        [DataMember]
        public Brush2 Value { set; get; }
        public IBrush GetValue() { return this.Value; }
    }

    /// <summary>
    /// Derives from the stylable 201606 base rather than a plain constant base, so in this family
    /// any Kind or style data comes from that base and not from this class.
    /// </summary>
    [DataContract(Namespace = "http://www.blaise.com/dataentry/2016/06")]
    public class BrushPropertyValue201606 : StylableConstantPropertyValue201606, IBrushPropertyValue {
        [DataMember]
        public Brush2 Value { set; get; }
        public IBrush GetValue() { return this.Value; }
    }

    /// <summary>
    /// Unlike the brush classes, the color classes declare no accessor method, so the Color is read
    /// directly through the Value property.
    /// </summary>
    [DataContract(Namespace = "http://www.blaise.com/dataentry/2013/09")]
    public class ColorPropertyValue : ConstantPropertyValue, IColorPropertyValue {
        /// <summary>
        /// Color is a reference type here only if its declaration makes it one; if it is a struct,
        /// an absent element deserializes to its default value rather than null.
        /// </summary>
        [DataMember]
        public Color Value { set; get; }
    }

    [DataContract(Namespace = "http://www.blaise.com/dataentry/2014/03")]
    public class ColorPropertyValue2 : ConstantPropertyValue2, IColorPropertyValue {
        [DataMember]
        public Color Value { set; get; }
    }

    [DataContract(Namespace = "http://www.blaise.com/dataentry/2014/09")]
    public class ColorPropertyValue3 : ConstantPropertyValue3, IColorPropertyValue {
        [DataMember]
        public Color Value { set; get; }
    }

    [DataContract(Namespace = "http://www.blaise.com/dataentry/2014/12")]
    public class ColorPropertyValue4 : ConstantPropertyValue4, IColorPropertyValue {
        [DataMember]
        public Color Value { set; get; }
    }

    [DataContract(Namespace = "http://www.blaise.com/dataentry/2015/06")]
    public class ColorPropertyValue8 : ConstantPropertyValue8, IColorPropertyValue {
        [DataMember]
        public Color Value { set; get; }
    }

    [DataContract(Namespace = "http://www.blaise.com/dataentry/2015/11")]
    public class ColorPropertyValue201511 : ConstantPropertyValue201511, IColorPropertyValue {
        [DataMember]
        public Color Value { set; get; }
    }

    [DataContract(Namespace = "http://www.blaise.com/dataentry/2016/03")]
    public class ColorPropertyValue201603 : ConstantPropertyValue201603, IColorPropertyValue {
        [DataMember]
        public Color Value { set; get; }
    }

    /// <summary>
    /// The 201606 color variant shares the stylable base with the boolean and brush 201606 classes.
    /// </summary>
    [DataContract(Namespace = "http://www.blaise.com/dataentry/2016/06")]
    public class ColorPropertyValue201606 : StylableConstantPropertyValue201606, IColorPropertyValue {
        [DataMember]
        public Color Value { set; get; }
    }

    /// <summary>
    /// A branching node whose Kind is Condition. It holds a condition and two alternative values,
    /// and either alternative can itself be a conditional, so chains of conditions nest through
    /// ThenValue and ElseValue.
    /// </summary>
    [DataContract(Namespace = "http://www.blaise.com/dataentry/2013/09")]
    public class ConditionalPropertyValue : PropertyValue, IConditionalPropertyValue {
        /// <summary>
        /// The members are not marked IsRequired, so if the condition element is missing from a
        /// payload, this property stays null after deserialization; consumers of GetCondition
        /// should expect that.
        /// </summary>
        [DataMember]
        public Expression Condition { set; get; }
        /// <summary>
        /// Returns the expression through IExpression so callers can handle conditions from every
        /// family in the same way.
        /// </summary>
        public IExpression GetCondition() { return this.Condition; }

        /// <summary>
        /// Typed as this family's abstract PropertyValue base, so the serializer resolves the
        /// concrete branch type through that base's known types, for example a BrushPropertyValue
        /// nested under a condition.
        /// </summary>
        [DataMember]
        public PropertyValue ThenValue { set; get; }
        public IPropertyValue GetThenValue() { return this.ThenValue; }

        /// <summary>
        /// Like ThenValue, this can hold a constant or another conditional; if the element is
        /// absent, it is left null.
        /// </summary>
        [DataMember]
        public PropertyValue ElseValue { set; get; }
        public IPropertyValue GetElseValue() { return this.ElseValue; }

        /// <summary>
        /// Returns a fixed Condition tag so callers can switch on Kind instead of testing types;
        /// the constant bases return Constant in the same way.
        /// </summary>
        public override PropertyValueKind Kind { get { return PropertyValueKind.Condition; } }
    }

    /// <summary>
    /// The 2014/03 conditional moves to Expression2 for its condition and restricts both branches
    /// to PropertyValue2, so a tree cannot mix families.
    /// </summary>
    [DataContract(Namespace = "http://www.blaise.com/dataentry/2014/03")]
    public class ConditionalPropertyValue2 : PropertyValue2, IConditionalPropertyValue {
        [DataMember]
        public Expression2 Condition { set; get; }
        /// <summary>
        /// Expression2 is returned as IExpression, so code that reads 2013/09 trees also reads this
        /// family.
        /// </summary>
        public IExpression GetCondition() { return this.Condition; }

        [DataMember]
        public PropertyValue2 ThenValue { set; get; }
        public IPropertyValue GetThenValue() { return this.ThenValue; }

        [DataMember]
        public PropertyValue2 ElseValue { set; get; }
        public IPropertyValue GetElseValue() { return this.ElseValue; }

        public override PropertyValueKind Kind { get { return PropertyValueKind.Condition; } }
    }

    /// <summary>
    /// From 2014/09 through 2016/03, the conditional keeps Expression2 and changes only the branch
    /// base type and the namespace.
    /// </summary>
    [DataContract(Namespace = "http://www.blaise.com/dataentry/2014/09")]
    public class ConditionalPropertyValue3 : PropertyValue3, IConditionalPropertyValue {
        [DataMember]
        public Expression2 Condition { set; get; }
        public IExpression GetCondition() { return this.Condition; }

        [DataMember]
        public PropertyValue3 ThenValue { set; get; }
        public IPropertyValue GetThenValue() { return this.ThenValue; }

        [DataMember]
        public PropertyValue3 ElseValue { set; get; }
        public IPropertyValue GetElseValue() { return this.ElseValue; }

        public override PropertyValueKind Kind { get { return PropertyValueKind.Condition; } }
    }

    [DataContract(Namespace = "http://www.blaise.com/dataentry/2014/12")]
    public class ConditionalPropertyValue4 : PropertyValue4, IConditionalPropertyValue {
        [DataMember]
        public Expression2 Condition { set; get; }
        public IExpression GetCondition() { return this.Condition; }

        [DataMember]
        public PropertyValue4 ThenValue { set; get; }
        public IPropertyValue GetThenValue() { return this.ThenValue; }

        [DataMember]
        public PropertyValue4 ElseValue { set; get; }
        public IPropertyValue GetElseValue() { return this.ElseValue; }

        public override PropertyValueKind Kind { get { return PropertyValueKind.Condition; } }
    }

    /// <summary>
    /// The 2015/06 conditional pairs with PropertyValue8, matching the numbering of the constant
    /// base in the same namespace.
    /// </summary>
    [DataContract(Namespace = "http://www.blaise.com/dataentry/2015/06")]
    public class ConditionalPropertyValue8 : PropertyValue8, IConditionalPropertyValue {
        [DataMember]
        public Expression2 Condition { set; get; }
        public IExpression GetCondition() { return this.Condition; }

        [DataMember]
        public PropertyValue8 ThenValue { set; get; }
        public IPropertyValue GetThenValue() { return this.ThenValue; }

        [DataMember]
        public PropertyValue8 ElseValue { set; get; }
        public IPropertyValue GetElseValue() { return this.ElseValue; }

        public override PropertyValueKind Kind { get { return PropertyValueKind.Condition; } }
    }

    [DataContract(Namespace = "http://www.blaise.com/dataentry/2015/11")]
    public class ConditionalPropertyValue201511 : PropertyValue201511, IConditionalPropertyValue {
        [DataMember]
        public Expression2 Condition { set; get; }
        public IExpression GetCondition() { return this.Condition; }

        [DataMember]
        public PropertyValue201511 ThenValue { set; get; }
        public IPropertyValue GetThenValue() { return this.ThenValue; }

        [DataMember]
        public PropertyValue201511 ElseValue { set; get; }
        public IPropertyValue GetElseValue() { return this.ElseValue; }

        public override PropertyValueKind Kind { get { return PropertyValueKind.Condition; } }
    }

    [DataContract(Namespace = "http://www.blaise.com/dataentry/2016/03")]
    public class ConditionalPropertyValue201603 : PropertyValue201603, IConditionalPropertyValue {
        [DataMember]
        public Expression2 Condition { set; get; }
        public IExpression GetCondition() { return this.Condition; }

        [DataMember]
        public PropertyValue201603 ThenValue { set; get; }
        public IPropertyValue GetThenValue() { return this.ThenValue; }

        [DataMember]
        public PropertyValue201603 ElseValue { set; get; }
        public IPropertyValue GetElseValue() { return this.ElseValue; }

        public override PropertyValueKind Kind { get { return PropertyValueKind.Condition; } }
    }

    /// <summary>
    /// The 201606 conditional is the first to use Expression201606 for its condition; its branches
    /// can be any PropertyValue201606, including the stylable constants above.
    /// </summary>
    [DataContract(Namespace = "http://www.blaise.com/dataentry/2016/06")]
    public class ConditionalPropertyValue201606 : PropertyValue201606, IConditionalPropertyValue {
        /// <summary>
        /// A 201606 payload must carry a condition that deserializes as Expression201606; an
        /// Expression2 element from an older namespace will not bind here.
        /// </summary>
        [DataMember]
        public Expression201606 Condition { set; get; }
        public IExpression GetCondition() { return this.Condition; }

        /// <summary>
        /// Branch values come from the 201606 family only; a value built from an older family's
        /// classes cannot be assigned, because the property type forbids it.
        /// </summary>
        [DataMember]
        public PropertyValue201606 ThenValue { set; get; }
        public IPropertyValue GetThenValue() { return this.ThenValue; }

        [DataMember]
        public PropertyValue201606 ElseValue { set; get; }
        public IPropertyValue GetElseValue() { return this.ElseValue; }

        public override PropertyValueKind Kind { get { return PropertyValueKind.Condition; } }
    }

    /// <summary>
    /// Lists all ten concrete constant types of the 2013/09 family as known types; a new constant
    /// class in this family needs an entry here, or the serializer cannot read it wherever this
    /// base or PropertyValue is the declared type.
    /// </summary>
    [DataContract(Namespace = "http://www.blaise.com/dataentry/2013/09")]
    [KnownType(typeof(BrushPropertyValue))]
    [KnownType(typeof(ColorPropertyValue))]
    [KnownType(typeof(HorizontalAlignmentPropertyValue))]
    [KnownType(typeof(LineStylePropertyValue))]
    [KnownType(typeof(RichTextPropertyValue))]
    [KnownType(typeof(ScrollBarsPropertyValue))]
    [KnownType(typeof(ThicknessPropertyValue))]
    [KnownType(typeof(UnitPropertyValue))]
    [KnownType(typeof(VerticalAlignmentPropertyValue))]
    [KnownType(typeof(VisibilityPropertyValue))]
    public abstract class ConstantPropertyValue : PropertyValue, IConstantPropertyValue {
        /// <summary>
        /// Every subclass inherits this Constant tag, so subclasses do not override Kind; they
        /// differ only in the value they store.
        /// </summary>
        public override PropertyValueKind Kind { get { return PropertyValueKind.Constant; } }
    }

    /// <summary>
    /// The known-type list for the 2014/03 family has the same ten kinds as the 2013/09 list, each
    /// with the suffix 2.
    /// </summary>
    [DataContract(Namespace = "http://www.blaise.com/dataentry/2014/03")]
    [KnownType(typeof(BrushPropertyValue2))]
    [KnownType(typeof(ColorPropertyValue2))]
    [KnownType(typeof(HorizontalAlignmentPropertyValue2))]
    [KnownType(typeof(LineStylePropertyValue2))]
    [KnownType(typeof(RichTextPropertyValue2))]
    [KnownType(typeof(ScrollBarsPropertyValue2))]
    [KnownType(typeof(ThicknessPropertyValue2))]
    [KnownType(typeof(UnitPropertyValue2))]
    [KnownType(typeof(VerticalAlignmentPropertyValue2))]
    [KnownType(typeof(VisibilityPropertyValue2))]
    public abstract class ConstantPropertyValue2 : PropertyValue2, IConstantPropertyValue {
        /// <summary>
        /// Marks every 2014/03 constant as Constant for consumers that branch on Kind.
        /// </summary>
        public override PropertyValueKind Kind { get { return PropertyValueKind.Constant; } }
    }

    /// <summary>
    /// Known types for the 2014/09 family, where the brush variant stores a Brush2.
    /// </summary>
    [DataContract(Namespace = "http://www.blaise.com/dataentry/2014/09")]
    [KnownType(typeof(BrushPropertyValue3))]
    [KnownType(typeof(ColorPropertyValue3))]
    [KnownType(typeof(HorizontalAlignmentPropertyValue3))]
    [KnownType(typeof(LineStylePropertyValue3))]
    [KnownType(typeof(RichTextPropertyValue3))]
    [KnownType(typeof(ScrollBarsPropertyValue3))]
    [KnownType(typeof(ThicknessPropertyValue3))]
    [KnownType(typeof(UnitPropertyValue3))]
    [KnownType(typeof(VerticalAlignmentPropertyValue3))]
    [KnownType(typeof(VisibilityPropertyValue3))]
    public abstract class ConstantPropertyValue3 : PropertyValue3, IConstantPropertyValue {
        public override PropertyValueKind Kind { get { return PropertyValueKind.Constant; } }
    }

    /// <summary>
    /// Registers the ten 2014/12 constant kinds, including BrushPropertyValue4 and
    /// ColorPropertyValue4.
    /// </summary>
    [DataContract(Namespace = "http://www.blaise.com/dataentry/2014/12")]
    [KnownType(typeof(BrushPropertyValue4))]
    [KnownType(typeof(ColorPropertyValue4))]
    [KnownType(typeof(HorizontalAlignmentPropertyValue4))]
    [KnownType(typeof(LineStylePropertyValue4))]
    [KnownType(typeof(RichTextPropertyValue4))]
    [KnownType(typeof(ScrollBarsPropertyValue4))]
    [KnownType(typeof(ThicknessPropertyValue4))]
    [KnownType(typeof(UnitPropertyValue4))]
    [KnownType(typeof(VerticalAlignmentPropertyValue4))]
    [KnownType(typeof(VisibilityPropertyValue4))]
    public abstract class ConstantPropertyValue4 : PropertyValue4, IConstantPropertyValue {
        public override PropertyValueKind Kind { get { return PropertyValueKind.Constant; } }
    }

    /// <summary>
    /// Registers the 2015/06 constant kinds, which carry the suffix 8.
    /// </summary>
    [DataContract(Namespace = "http://www.blaise.com/dataentry/2015/06")]
    [KnownType(typeof(BrushPropertyValue8))]
    [KnownType(typeof(ColorPropertyValue8))]
    [KnownType(typeof(HorizontalAlignmentPropertyValue8))]
    [KnownType(typeof(LineStylePropertyValue8))]
    [KnownType(typeof(RichTextPropertyValue8))]
    [KnownType(typeof(ScrollBarsPropertyValue8))]
    [KnownType(typeof(ThicknessPropertyValue8))]
    [KnownType(typeof(UnitPropertyValue8))]
    [KnownType(typeof(VerticalAlignmentPropertyValue8))]
    [KnownType(typeof(VisibilityPropertyValue8))]
    public abstract class ConstantPropertyValue8 : PropertyValue8, IConstantPropertyValue {
        public override PropertyValueKind Kind { get { return PropertyValueKind.Constant; } }
    }

    /// <summary>
    /// Registers the 2015/11 constant kinds, which are suffixed with the year and month rather than
    /// a small number.
    /// </summary>
    [DataContract(Namespace = "http://www.blaise.com/dataentry/2015/11")]
    [KnownType(typeof(BrushPropertyValue201511))]
    [KnownType(typeof(ColorPropertyValue201511))]
    [KnownType(typeof(HorizontalAlignmentPropertyValue201511))]
    [KnownType(typeof(LineStylePropertyValue201511))]
    [KnownType(typeof(RichTextPropertyValue201511))]
    [KnownType(typeof(ScrollBarsPropertyValue201511))]
    [KnownType(typeof(ThicknessPropertyValue201511))]
    [KnownType(typeof(UnitPropertyValue201511))]
    [KnownType(typeof(VerticalAlignmentPropertyValue201511))]
    [KnownType(typeof(VisibilityPropertyValue201511))]
    public abstract class ConstantPropertyValue201511 : PropertyValue201511, IConstantPropertyValue {
        public override PropertyValueKind Kind { get { return PropertyValueKind.Constant; } }
    }

    /// <summary>
    /// Registers the 2016/03 constant kinds. The 201606 constants shown above derive from a
    /// stylable base instead of a class like this one, so this list does not cover them.
    /// </summary>
    [DataContract(Namespace = "http://www.blaise.com/dataentry/2016/03")]
    [KnownType(typeof(BrushPropertyValue201603))]
    [KnownType(typeof(ColorPropertyValue201603))]
    [KnownType(typeof(HorizontalAlignmentPropertyValue201603))]
    [KnownType(typeof(LineStylePropertyValue201603))]
    [KnownType(typeof(RichTextPropertyValue201603))]
    [KnownType(typeof(ScrollBarsPropertyValue201603))]
    [KnownType(typeof(ThicknessPropertyValue201603))]
    [KnownType(typeof(UnitPropertyValue201603))]
    [KnownType(typeof(VerticalAlignmentPropertyValue201603))]
    [KnownType(typeof(VisibilityPropertyValue201603))]
    public abstract class ConstantPropertyValue201603 : PropertyValue201603, IConstantPropertyValue {
        /// <summary>
        /// As in each constant base, Kind is fixed to Constant; a 2016/03 conditional's ThenValue
        /// holding one of these subclasses reports Constant, which ends that branch of the tree.
        /// </summary>
        public override PropertyValueKind Kind { get { return PropertyValueKind.Constant; } }
    }
}
