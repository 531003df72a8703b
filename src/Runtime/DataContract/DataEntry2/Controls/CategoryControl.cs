using System;
using System.Linq;
using System.Runtime.Serialization;

using PritaNor.Blaise.Runtime.DataContract.Common.ActionResult;
using PritaNor.Blaise.Runtime.DataContract.Common.BaseEngine;
using PritaNor.Blaise.Runtime.DataContract.Common.BasicFieldDefinition;
using PritaNor.Blaise.Runtime.DataContract.Common.ErrorElement;
using PritaNor.Blaise.Runtime.DataContract.Common.EventHandling;
using PritaNor.Blaise.Runtime.DataContract.Common.Expressions;
using PritaNor.Blaise.Runtime.DataContract.Common.Instrument;
using PritaNor.Blaise.Runtime.DataContract.Common.LayoutFormatInfo;
using Color = PritaNor.Blaise.Runtime.DataContract.Layout.Types.Color;
using PritaNor.Blaise.Runtime.DataContract.Common.State;
using PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup;
using PritaNor.Blaise.Runtime.DataContract.DataEntry;
using PritaNor.Blaise.Runtime.DataContract.DataEntry2.ComputablePropertyDefinitions;
using PritaNor.Blaise.Runtime.DataContract.Layout.Types;
using PritaNor.Blaise.Runtime.DataContract.Resource;
using PritaNor.Blaise.Runtime.DataContract.Rules;

namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls {
    /// <summary>
    /// Version 2016/06 of CategoryButton.
    /// </summary>
    [DataContract(Namespace="http://www.blaise.example/dataentry/2016/06")]
    public class CategoryButton201606 : CategoryControl201606,
        ICategoryButton, ICategoryControl, IBaseControl,
        IHasBackgroundDefined, IHasGetCategoryReference, IBaseButton,
        IHasBorderColorDefined, IHasGetHorizontalTextAlignment, IHasTextMarginDefined,
        IHasGetText, IHasFont, IHasFontName, IHasBorderWidthDefined, IHasCornerRadiusDefined,
        IHasVerticalTextAlignmentDefined {
        
        /// <summary>
        /// Gets the kind of control. This can also be retrieved using:
        ///     (control as IBaseControl).Kind
        /// </summary>
        [DataMember] public override ControlKind201606 Kind {
            // Kind is fixed by the concrete type, so this always reports CategoryButton no matter
            // what the serialized data held. Readers can branch on Kind without type-testing the
            // object.
            get { return ControlKind201606.CategoryButton; }
            // The setter is empty on purpose. The member is marked DataMember, and the serializer
            // needs a setter to read it back. Any incoming value is discarded, so a mismatched
            // Kind in stored data cannot change what this object reports.
            set { }
        }

        /// <summary>
        /// The text to be displayed on this button.
        /// </summary>
        [DataMember] public RichText201606 Text { get; set; }

        /// <summary>
        /// The font setting for this button label.
        /// </summary>
        [DataMember] public FontInfo Font { get; set; }

        /// <summary>
        /// The name of the font to be used.
        /// </summary>
        [DataMember] public string FontName { get; set; }

        /// <summary>
        /// Returns the text to display on this control. 
        /// </summary>
        public IRichText GetText() {
            // This returns the serialized Text as its interface, and gives null when no text was
            // stored. Callers must handle a null label.
            return Text;
        }

        /// <summary>
        /// The base state is maximized first, and then the button's own rich text. Text is
        /// optional, so a button with no label still goes through the base step and skips only its
        /// own text.
        /// </summary>
        public override void Maximize() {
            // Keep this call ahead of the Text step so the inherited members are handled in the
            // same order as in other overrides.
            base.Maximize();
            // Text may be null after deserialization when the layout did not include it, so it is
            // only maximized when present.
            if (Text != null)
                Text.Maximize();
        }

        /// <summary>
        /// If the border color of this control is defined, this returns true and passes back the
        /// value in the provided "borderColor" parameter. Otherwise, this returns false.
        /// </summary>
        public bool BorderColorDefined(out Color borderColor) {
            // An out parameter must be assigned on every path. Null here means "not defined" on
            // each early return.
            borderColor = null;
            // The border color comes from a named entry in the control's property set, not from a
            // dedicated member. The key must match the name used when the property was stored.
            var p = GetProperty("BorderColor");
            if (p == null) return false;
            // "as" is used instead of a cast. A property stored under this name with a different
            // value type is then reported as undefined, not thrown as an error.
            var prop = p.Value as ColorPropertyValue201606;
            if (prop == null) return false;
            borderColor = prop.Value;
            // A property that exists with the right type but holds a null color still reports
            // false. True therefore always comes with a usable value.
            return borderColor != null;
        }

        /// <summary>
        /// If the border width of this control is defined, return true and pass back the value in
        /// the provided "borderWidth" parameter. Otherwise, return false.
        /// </summary>
        public bool BorderWidthDefined(out Thickness borderWidth) {
            // This has the same shape as BorderColorDefined: a null out value means not defined.
            borderWidth = null;
            // The key "BorderWidth" must match the stored property name exactly.
            var p = GetProperty("BorderWidth");
            if (p == null) return false;
            // Only a thickness value counts. Any other value type under this key reads as
            // undefined.
            var prop = p.Value as ThicknessPropertyValue201606;
            if (prop == null) return false;
            borderWidth = prop.Value;
            // A present but null thickness returns false, so callers never get true with a null
            // width.
            return borderWidth != null;
        }

        /// <summary>
        /// If the horizontal text alignment of this control is defined, this returns that value.
        /// </summary>
        public HorizontalAlignment? GetHorizontalTextAlignment() {
            // This getter reports "not defined" by returning null instead of using a bool/out
            // pair. Callers must test HasValue.
            var p = GetProperty("HorizontalTextAlignment");
            if (p == null) return null;
            // A value of another type under "HorizontalTextAlignment" yields null, the same as a
            // missing property.
            var prop = p.Value as HorizontalAlignmentPropertyValue201606;
            if (prop == null) return null;
            // The alignment is a value type, so once the entry has the right type there is no
            // further null case.
            return prop.Value;
        }

        /// <summary>
        /// If the text margin of this control is defined, return true and pass back the value in
        /// the provided "textMargin" parameter. Otherwise, return false.
        /// </summary>
        public bool TextMarginDefined(out Thickness textMargin) {
            // A null out value means the text margin is not defined.
            textMargin = null;
            // The key "TextMargin" must match the stored property name exactly.
            var p = GetProperty("TextMargin");
            if (p == null) return false;
            // This is the same thickness value type as BorderWidth, read under a different key.
            var prop = p.Value as ThicknessPropertyValue201606;
            if (prop == null) return false;
            textMargin = prop.Value;
            // A present but null margin returns false.
            return textMargin != null;
        }

        /// <summary>
        /// If the corner radius of this control is defined, return true and pass back the value in
        /// the provided "cornerRadius" parameter. Otherwise, return false.
        /// </summary>
        public bool CornerRadiusDefined(out CornerRadius cornerRadius) {
            // A null out value means the corner radius is not defined.
            cornerRadius = null;
            var p = GetProperty("CornerRadius");
            if (p == null) return false;
            // Only a corner-radius value counts. Other value types read as undefined.
            var prop = p.Value as CornerRadiusPropertyValue201606;
            if (prop == null) return false;
            cornerRadius = prop.Value;
            // A present but null radius returns false.
            return cornerRadius != null;
        }

        /// <summary>
        /// If the vertical text alignment of this control is defined, pass it back in the provided
        /// "alignment" parameter and return true. Otherwise, return false.
        /// </summary>
        public bool VerticalTextAlignmentDefined(out VerticalAlignment alignment) {
            // VerticalAlignment is a value type, so "not defined" leaves it at its default.
            // Callers must rely on the return value, not on the out value.
            alignment = default(VerticalAlignment);
            var p = GetProperty("VerticalTextAlignment");
            if (p == null) return false;
            // A value of another type under "VerticalTextAlignment" reports false.
            var prop = p.Value as VerticalAlignmentPropertyValue201606;
            if (prop == null) return false;
            alignment = prop.Value;
            // No null check is needed on a value type. A matching entry always counts as defined.
            return true;
        }
    }

    /// <summary>
    /// The abstract data contract type for a CategoryButton control.
    /// </summary>
    [KnownType(typeof(CategoryButton))]
    [KnownType(typeof(CategoryRadioButton))]
    [KnownType(typeof(CategoryCheckBox))]
    [DataContract(Namespace="http://www.blaise.example/dataentry/2013/03")]
    public abstract class CategoryControl : BaseControl,
        ICategoryControlExplicit, ICategoryControl, IBaseControl,
        IHasBackgroundDefined, IHasGetCategoryReference,
        IBaseControlExplicit, IHasGetBackground, IHasCategoryReference {

        /// <summary>
        /// A reference to an existing category in the data model.
        /// </summary>
        [DataMember] public CategoryReference Reference { get; set; }

        /// <summary>
        /// This exposes the category reference through its interface. It is null when the
        /// serialized control carried no reference.
        /// </summary>
        public ICategoryReference GetCategoryReference() {
            return Reference;
        }
    }


    /// <summary>
    /// The abstract data contract type for a CategoryButton control.
    /// </summary>
    [KnownType(typeof(CategoryButton2))]
    [KnownType(typeof(CategoryRadioButton2))]
    [KnownType(typeof(CategoryCheckBox2))]
    [DataContract(Namespace="http://www.blaise.example/dataentry/2013/09")]
    public abstract class CategoryControl2 : BaseControl2,
        ICategoryControlExplicit, ICategoryControl, IBaseControl,
        IHasBackgroundDefined, IHasGetCategoryReference,
        IBaseControlExplicit, IHasGetBackground, IHasCategoryReference {
        
        /// <summary>
        /// A reference to an existing category in the data model.
        /// </summary>
        [DataMember] public CategoryReference Reference { get; set; }

        /// <summary>
        /// This returns the stored reference as its interface, or null when none was serialized.
        /// </summary>
        public ICategoryReference GetCategoryReference() {
            return Reference;
        }
    }

    /// <summary>
    /// The abstract data contract type for a CategoryButton control.
    /// </summary>
    [KnownType(typeof(CategoryButton3))]
    [KnownType(typeof(CategoryRadioButton3))]
    [KnownType(typeof(CategoryCheckBox3))]
    [DataContract(Namespace="http://www.blaise.example/dataentry/2013/12")]
    public abstract class CategoryControl3 : BaseControl3,
        ICategoryControlExplicit, ICategoryControl, IBaseControl,
        IHasBackgroundDefined, IHasGetCategoryReference,
        IBaseControlExplicit, IHasGetBackground, IHasCategoryReference {
        
        /// <summary>
        /// A reference to an existing category in the data model.
        /// </summary>
        [DataMember] public CategoryReference Reference { get; set; }

        /// <summary>
        /// This returns the stored reference as its interface, or null when none was serialized.
        /// </summary>
        public ICategoryReference GetCategoryReference() {
            return Reference;
        }
    }

    /// <summary>
    /// The abstract data contract type for a CategoryButton control.
    /// </summary>
    [KnownType(typeof(CategoryButton4))]
    [KnownType(typeof(CategoryRadioButton4))]
    [KnownType(typeof(CategoryCheckBox4))]
    [DataContract(Namespace="http://www.blaise.example/dataentry/2014/03")]
    public abstract class CategoryControl4 : BaseControl4,
        ICategoryControlExplicit, ICategoryControl, IBaseControl,
        IHasBackgroundDefined, IHasGetCategoryReference,
        IBaseControlExplicit, IHasGetBackground, IHasAutoEnter,
        IHasCategoryReference {
        
        /// <summary>
        /// A reference to an existing category in the data model.
        /// </summary>
        [DataMember] public CategoryReference Reference { get; set; }

        /// <summary>
        /// If item auto enter is turned on and the change to this item resulted from a click
        /// on this control, this option causes the cursor to go to the start of the next
        /// autoenter item, following the usual rules, even if this item is not navigable.
        /// If this item is not auto enter, it has not result. 
        /// </summary>
        [DataMember] public bool AutoEnter { get; set; }

        /// <summary>
        /// This returns the stored reference as its interface, or null when none was serialized.
        /// </summary>
        public ICategoryReference GetCategoryReference() {
            return Reference;
        }
    }


    /// <summary>
    /// The abstract data contract type for a CategoryButton control.
    /// </summary>
    [KnownType(typeof(CategoryButton5))]
    [KnownType(typeof(CategoryRadioButton5))]
    [KnownType(typeof(CategoryCheckBox5))]
    [DataContract(Namespace="http://www.blaise.example/dataentry/2014/06")]
    public abstract class CategoryControl5 : BaseControl5,
        ICategoryControlExplicit, ICategoryControl, IBaseControl,
        IHasBackgroundDefined, IHasGetCategoryReference,
        IBaseControlExplicit, IHasGetBackground, IHasAutoEnter,
        IHasOnValueChanged, IHasGetOnValueChanged, IHasCategoryReference {
        
        /// <summary>
        /// A reference to an existing category in the data model.
        /// </summary>
        [DataMember] public CategoryReference Reference { get; set; }

        /// <summary>
        /// If item auto enter is turned on and the change to this item resulted from a click
        /// on this control, this option causes the cursor to go to the start of the next
        /// autoenter item, following the usual rules, even if this item is not navigable.
        /// If this item is not auto enter, it has not result. 
        /// </summary>
        [DataMember] public bool AutoEnter { get; set; }

        /// <summary>
        /// The set of actions to invoke when the value of this control changes, that is, when the
        /// "Value" property is changed on a control that supports the Value property.
        /// </summary>
        [DataMember] public ActionsEventHandler4 OnValueChanged { get; set; }

        /// <summary>
        /// This exposes the change handler through the common actions interface. It is null when no
        /// handler was stored, so callers must check before invoking actions.
        /// </summary>
        public IHasGetActions GetOnValueChanged() {
            return OnValueChanged;
        }

        /// <summary>
        /// This returns the stored reference as its interface, or null when none was serialized.
        /// </summary>
        public ICategoryReference GetCategoryReference() {
            return Reference;
        }
    }


    /// <summary>
    /// The abstract data contract type for a CategoryButton control.
    /// </summary>
    [KnownType(typeof(CategoryButton6))]
    [KnownType(typeof(CategoryRadioButton6))]
    [KnownType(typeof(CategoryCheckBox6))]
    [DataContract(Namespace="http://www.blaise.example/dataentry/2014/09")]
    public abstract class CategoryControl6 : BaseControl6,
        ICategoryControlExplicit, ICategoryControl, IBaseControl,
        IHasBackgroundDefined, IHasGetCategoryReference,
        IBaseControlExplicit, IHasGetBackground, IHasAutoEnter,
        IHasOnValueChanged, IHasGetOnValueChanged, IHasCategoryReference {
        
        /// <summary>
        /// A reference to an existing category in the data model.
        /// </summary>
        [DataMember] public CategoryReference Reference { get; set; }

        /// <summary>
        /// If item auto enter is turned on and the change to this item resulted from a click
        /// on this control, this option causes the cursor to go to the start of the next
        /// autoenter item, following the usual rules, even if this item is not navigable.
        /// If this item is not auto enter, it has not result. 
        /// </summary>
        [DataMember] public bool AutoEnter { get; set; }

        /// <summary>
        /// The set of actions to invoke when the value of this control changes, that is, when the
        /// "Value" property is changed on a control that supports the Value property.
        /// </summary>
        [DataMember] public ActionsEventHandler4 OnValueChanged { get; set; }

        /// <summary>
        /// This returns the handler through the common actions interface, or null when none was
        /// stored.
        /// </summary>
        public IHasGetActions GetOnValueChanged() {
            return OnValueChanged;
        }

        /// <summary>
        /// This returns the stored reference as its interface, or null when none was serialized.
        /// </summary>
        public ICategoryReference GetCategoryReference() {
            return Reference;
        }
    }


    /// <summary>
    /// The abstract data contract type for a CategoryButton control.
    /// </summary>
    [KnownType(typeof(CategoryButton7))]
    [KnownType(typeof(CategoryRadioButton7))]
    [KnownType(typeof(CategoryCheckBox7))]
    [DataContract(Namespace="http://www.blaise.example/dataentry/2014/09")]
    public abstract class CategoryControl7 : BaseControl7,
        ICategoryControlExplicit, ICategoryControl, IBaseControl,
        IHasBackgroundDefined, IHasGetCategoryReference,
        IBaseControlExplicit, IHasGetBackground, IHasAutoEnter,
        IHasOnValueChanged2, IHasGetOnValueChanged, IHasCategoryReference {
        
        /// <summary>
        /// A reference to an existing category in the data model.
        /// </summary>
        [DataMember] public CategoryReference Reference { get; set; }

        /// <summary>
        /// If item auto enter is turned on and the change to this item resulted from a click
        /// on this control, this option causes the cursor to go to the start of the next
        /// autoenter item, following the usual rules, even if this item is not navigable.
        /// If this item is not auto enter, it has not result. 
        /// </summary>
        [DataMember] public bool AutoEnter { get; set; }

        /// <summary>
        /// The set of actions to invoke when the value of this control changes, that is, when the
        /// "Value" property is changed on a control that supports the Value property.
        /// </summary>
        [DataMember] public ActionsEventHandler5 OnValueChanged { get; set; }

        /// <summary>
        /// The handler type differs from the earlier version, but it is still returned through the
        /// same actions interface. Callers therefore do not depend on the version.
        /// </summary>
        public IHasGetActions GetOnValueChanged() {
            return OnValueChanged;
        }

        /// <summary>
        /// This returns the stored reference as its interface, or null when none was serialized.
        /// </summary>
        public ICategoryReference GetCategoryReference() {
            return Reference;
        }
    }

    /// <summary>
    /// The abstract data contract type for a CategoryButton control.
    /// </summary>
    [KnownType(typeof(CategoryCheckBox8))]
    [KnownType(typeof(CategoryButton8))]
    [KnownType(typeof(CategoryRadioButton8))]
    [DataContract(Namespace="http://www.blaise.example/dataentry/2015/06")]
    public abstract class CategoryControl8 : BaseControl8,
        ICategoryControlExplicit, ICategoryControl, IBaseControl,
        IHasBackgroundDefined, IHasGetCategoryReference,
        IBaseControlExplicit, IHasGetBackground, IHasAutoEnter,
        IHasOnValueChanged3, IHasGetOnValueChanged, IHasCategoryReference {
        /// <summary>
        /// A reference to an existing category in the data model.
        /// </summary>
        [DataMember] public CategoryReference Reference { get; set; }

        /// <summary>
        /// If item auto enter is turned on and the change to this item resulted from a click
        /// on this control, this option causes the cursor to go to the start of the next
        /// autoenter item, following the usual rules, except that navigation rules on this
        /// item are ignored and the cursor is moved anyway. If this item is not auto enter, it
        /// has no result. 
        /// </summary>
        [DataMember] public bool AutoEnter { get; set; }

        /// <summary>
        /// The set of actions to invoke when the value of this control changes, that is, when the
        /// "Value" property is changed on a control that supports the Value property.
        /// </summary>
        [DataMember] public ActionsEventHandler6 OnValueChanged { get; set; }

        /// <summary>
        /// This returns the version-specific handler through the common actions interface, or null
        /// when none was stored.
        /// </summary>
        public IHasGetActions GetOnValueChanged() {
            return OnValueChanged;
        }

        /// <summary>
        /// This returns the stored reference as its interface, or null when none was serialized.
        /// </summary>
        public ICategoryReference GetCategoryReference() {
            return Reference;
        }
    }


    /// <summary>
    /// The abstract data contract type for a CategoryButton control.
    /// </summary>
    [KnownType(typeof(CategoryButton201511))]
    [KnownType(typeof(CategoryRadioButton201511))]
    [KnownType(typeof(CategoryCheckBox201511))]
    [DataContract(Namespace="http://www.blaise.example/dataentry/2015/11")]
    public abstract class CategoryControl201511 : BaseControl201511,
        ICategoryControlExplicit, ICategoryControl, IBaseControl,
        IHasBackgroundDefined, IHasGetCategoryReference,
        IBaseControlExplicit, IHasGetBackground, IHasAutoEnter,
        IHasOnValueChanged201511, IHasGetOnValueChanged, IHasCategoryReference {
        
        /// <summary>
        /// A reference to an existing category in the data model.
        /// </summary>
        [DataMember] public CategoryReference Reference { get; set; }

        /// <summary>
        /// If item auto enter is turned on and the change to this item resulted from a click
        /// on this control, this option causes the cursor to go to the start of the next
        /// autoenter item, following the usual rules, except that navigation rules on this
        /// item are ignored and the cursor is moved anyway. If this item is not auto enter, it
        /// has no result. 
        /// </summary>
        [DataMember] public bool AutoEnter { get; set; }

        /// <summary>
        /// The set of actions to invoke when the value of this control changes, that is, when the
        /// "Value" property is changed on a control that supports the Value property.
        /// </summary>
        [DataMember] public ActionsEventHandler201511 OnValueChanged { get; set; }

        /// <summary>
        /// This returns the version-specific handler through the common actions interface, or null
        /// when none was stored.
        /// </summary>
        public IHasGetActions GetOnValueChanged() {
            return OnValueChanged;
        }

        /// <summary>
        /// This returns the stored reference as its interface, or null when none was serialized.
        /// </summary>
        public ICategoryReference GetCategoryReference() {
            return Reference;
        }
    }

    /// <summary>
    /// The abstract data contract type for a CategoryButton control.
    /// </summary>
    [KnownType(typeof(CategoryButton201603))]
    [KnownType(typeof(CategoryRadioButton201603))]
    [KnownType(typeof(CategoryCheckBox201603))]
    [DataContract(Namespace="http://www.blaise.example/dataentry/2016/03")]
    public abstract class CategoryControl201603 : BaseControl201603,
        ICategoryControlExplicit, ICategoryControl, IBaseControl,
        IHasBackgroundDefined, IHasGetCategoryReference,
        IBaseControlExplicit, IHasGetBackground, IHasAutoEnter,
        IHasOnValueChanged201603, IHasGetOnValueChanged, IHasBaseCategoryReference {
        
        /// <summary>
        /// A reference to an existing category in the data model.
        /// </summary>
        [DataMember] public BaseCategoryReference Reference { get; set; }

        /// <summary>
        /// If item auto enter is turned on and the change to this item resulted from a click
        /// on this control, this option causes the cursor to go to the start of the next
        /// autoenter item, following the usual rules, except that navigation rules on this
        /// item are ignored and the cursor is moved anyway. If this item is not auto enter, it
        /// has no result. 
        /// </summary>
        [DataMember] public bool AutoEnter { get; set; }

        /// <summary>
        /// The set of actions to invoke when the value of this control changes, that is, when the
        /// "Value" property is changed on a control that supports the Value property.
        /// </summary>
        [DataMember] public ActionsEventHandler201603 OnValueChanged { get; set; }

        /// <summary>
        /// This returns the version-specific handler through the common actions interface, or null
        /// when none was stored.
        /// </summary>
        public IHasGetActions GetOnValueChanged() {
            return OnValueChanged;
        }

        /// <summary>
        /// From this version on, the member is a BaseCategoryReference. It is still handed out as
        /// ICategoryReference, so existing callers keep working.
        /// </summary>
        public ICategoryReference GetCategoryReference() {
            return Reference;
        }
    }

    /// <summary>
    /// The abstract data contract type for a CategoryButton control.
    /// </summary>
    [KnownType(typeof(CategoryButton201606))]
    [KnownType(typeof(CategoryRadioButton201606))]
    [KnownType(typeof(CategoryCheckBox201606))]
    [DataContract(Namespace = "http://www.blaise.example/dataentry/2016/03")]
    public abstract class CategoryControl201606 : BaseControl201606,
        ICategoryControl, IBaseControl,
        IHasBackgroundDefined, IHasGetCategoryReference,
        IHasAutoEnter, IHasOnValueChanged201606, IHasGetOnValueChanged, IHasBaseCategoryReference, IHasTabIndex {

        /// <summary>
        /// A reference to an existing category in the data model.
        /// </summary>
        [DataMember] public BaseCategoryReference Reference { get; set; }

        /// <summary>
        /// If item auto enter is turned on and the change to this item resulted from a click
        /// on this control, this option causes the cursor to go to the start of the next
        /// autoenter item, following the usual rules, except that navigation rules on this
        /// item are ignored and the cursor is moved anyway. If this item is not auto enter, it
        /// has no result. 
        /// </summary>
        [DataMember] public bool AutoEnter { get; set; }

        /// <summary>
        /// The set of actions to invoke when the value of this control changes, that is, when the
        /// "Value" property is changed on a control that supports the Value property.
        /// </summary>
        [DataMember] public ActionsEventHandler201606 OnValueChanged { get; set; }


        /// <summary>
        /// When a stored layout lacks this member, the serializer leaves it at 0. A control with no
        /// tab order in its data therefore reads as index 0.
        /// </summary>
        [DataMember] public int TabIndex { get; set; }

        /// <summary>
        /// This returns the version-specific handler through the common actions interface, or null
        /// when none was stored.
        /// </summary>
        public IHasGetActions GetOnValueChanged() {
            return OnValueChanged;
        }

        /// <summary>
        /// The BaseCategoryReference is returned through ICategoryReference. It is null when none
        /// was serialized.
        /// </summary>
        public ICategoryReference GetCategoryReference() {
            return Reference;
        }
    }

    
    /// <summary>
    /// The ClassificationControl provides an overlay for a Text Input control that guides
    /// the entry when the data entry process requires making a classification. Including
    /// other kinds of controls causes builds to fail when the code is generated that
    /// supports a transitioning between layouts (off-line versus on-line)
    /// </summary>
    [DataContract(Namespace="http://www.blaise.example/dataentry/2013/03")]
    public class ClassificationControl : InputControl,
        IClassificationControlExplicit, IClassificationControl, IInputControl,
        IBaseControl, IHasBackgroundDefined, IHasFont, IHasGetDataValueReference,
        IInputControlExplicit, IBaseControlExplicit, IHasGetBackground {

        /// <summary>
        /// Gets the kind of control. This can also be retrieved using:
        ///     (control as IBaseControl).Kind
        /// </summary>
        [DataMember] public override ControlKind Kind {
            // This is fixed by the concrete type, so it always reports ClassificationControl.
            get { return ControlKind.ClassificationControl; }
            // The setter is empty so the DataMember can be read back during deserialization. Any
            // stored value is ignored.
            set { }
        }
    }


    
    /// <summary>
    /// The ClassificationControl provides an overlay for a Text Input control that guides
    /// the entry when the data entry process requires making a classification. Including
    /// other kinds of controls causes builds to fail when the code is generated that
    /// supports a transitioning between layouts (off-line versus on-line)
    /// </summary>
    [DataContract(Namespace="http://www.blaise.example/dataentry/2013/09")]
    public class ClassificationControl2 : InputControl2,
        IClassificationControlExplicit, IClassificationControl, IInputControl,
        IBaseControl, IHasBackgroundDefined, IHasFont, IHasGetDataValueReference,
        IInputControlExplicit, IBaseControlExplicit, IHasGetBackground, IHasWatermark {

        /// <summary>
        /// This has no DataMember and no setter, so Kind is not written to or read from the data.
        /// It always comes from the type itself.
        /// </summary>
        public override ControlKind2 Kind {
            get { return ControlKind2.ClassificationControl; }
        }

        /// <summary>
        /// Watermark is a number of characters to use as the watermark. The width of the control
        /// is set to the width of this many characters.
        /// </summary>
        [DataMember] public string Watermark { get; set; }

        /// <summary>
        /// The font to be used for the watermark.
        /// </summary>
        [DataMember] public FontInfo WatermarkFont { get; set; }
    }

    
    /// <summary>
    /// The ClassificationControl provides an overlay for a Text Input control that guides
    /// the entry when the data entry process requires making a classification. Including
    /// other kinds of controls causes builds to fail when the code is generated that
    /// supports a transitioning between layouts (off-line versus on-line)
    /// </summary>
    [DataContract(Namespace="http://www.blaise.example/dataentry/2013/12")]
    public class ClassificationControl3 : InputControl3,
        IClassificationControlExplicit, IClassificationControl, IInputControl,
        IBaseControl, IHasBackgroundDefined, IHasFont, IHasGetDataValueReference,
        IInputControlExplicit, IBaseControlExplicit, IHasGetBackground, IHasWatermark {

        /// <summary>
        /// This is not serialized and always reports ClassificationControl for this version.
        /// </summary>
        public override ControlKind3 Kind {
            get { return ControlKind3.ClassificationControl; }
        }

        /// <summary>
        /// Watermark is a number of characters to use as the watermark. The width of the control
        /// is set to the width of this many characters.
        /// </summary>
        [DataMember] public string Watermark { get; set; }

        /// <summary>
        /// The font to be used for the watermark.
        /// </summary>
        [DataMember] public FontInfo WatermarkFont { get; set; }
    }

    
    /// <summary>
    /// The ClassificationControl provides an overlay for a Text Input control that guides
    /// the entry when the data entry process requires making a classification. Including
    /// other kinds of controls causes builds to fail when the code is generated that
    /// supports a transitioning between layouts (off-line versus on-line)
    /// </summary>
    [DataContract(Namespace="http://www.blaise.example/dataentry/2014/03")]
    public class ClassificationControl4 : InputControl4,
        IClassificationControlExplicit, IClassificationControl, IInputControl,
        IBaseControl, IHasBackgroundDefined, IHasFont, IHasGetDataValueReference,
        IInputControlExplicit, IBaseControlExplicit, IHasGetBackground, IHasWatermark {

        /// <summary>
        /// This is not serialized and always reports ClassificationControl for this version.
        /// </summary>
        public override ControlKind4 Kind {
            get { return ControlKind4.ClassificationControl; }
        }

        /// <summary>
        /// Watermark is a number of characters to use as the watermark. The width of the control
        /// is set to the width of this many characters.
        /// </summary>
        [DataMember] public string Watermark { get; set; }

        /// <summary>
        /// The font to be used for the watermark.
        /// </summary>
        [DataMember] public FontInfo WatermarkFont { get; set; }
    }

    
    /// <summary>
    /// The ClassificationControl provides an overlay for a Text Input control that guides
    /// the entry when the data entry process requires making a classification. Including
    /// other kinds of controls causes builds to fail when the code is generated that
    /// supports a transitioning between layouts (off-line versus on-line)
    /// </summary>
    [DataContract(Namespace="http://www.blaise.example/dataentry/2014/06")]
    public class ClassificationControl5 : InputControl5,
        IClassificationControlExplicit, IClassificationControl, IInputControl,
        IBaseControl, IHasBackgroundDefined, IHasFont, IHasGetDataValueReference, 
        IInputControlExplicit, IBaseControlExplicit, IHasGetBackground, IHasWatermark {

        /// <summary>
        /// This uses the ControlKind4 enumeration, because the override must match the type
        /// declared by its base.
        /// </summary>
        public override ControlKind4 Kind {
            get { return ControlKind4.ClassificationControl; }
        }

        /// <summary>
        /// Watermark is a number of characters to use as the watermark. The width of the control
        /// is set to the width of this many characters.
        /// </summary>
        [DataMember] public string Watermark { get; set; }

        /// <summary>
        /// The font to be used for the watermark.
        /// </summary>
        [DataMember] public FontInfo WatermarkFont { get; set; }
    }

    /// <summary>
    /// The ClassificationControl provides an overlay for a Text Input control that guides
    /// the entry when the data entry process requires making a classification. Including
    /// other kinds of controls causes builds to fail when the code is generated that
    /// supports a transitioning between layouts (off-line versus on-line)
    /// </summary>
    [DataContract(Namespace="http://www.blaise.example/dataentry/2014/09")]
    public class ClassificationControl6 : InputControl6,
        IClassificationControlExplicit, IClassificationControl, IInputControl,
        IBaseControl, IHasBackgroundDefined, IHasFont, IHasGetDataValueReference,
        IInputControlExplicit, IBaseControlExplicit, IHasGetBackground, IHasWatermark {

        /// <summary>
        /// This uses the ControlKind4 enumeration to match its base declaration, and always reports
        /// ClassificationControl.
        /// </summary>
        public override ControlKind4 Kind {
            get { return ControlKind4.ClassificationControl; }
        }

        /// <summary>
        /// Watermark is a number of characters to use as the watermark. The width of the control
        /// is set to the width of this many characters.
        /// </summary>
        [DataMember] public string Watermark { get; set; }

        /// <summary>
        /// The font to be used for the watermark.
        /// </summary>
        [DataMember] public FontInfo WatermarkFont { get; set; }
    }

    
    /// <summary>
    /// The ClassificationControl provides an overlay for a Text Input control that guides
    /// the entry when the data entry process requires making a classification. Including
    /// other kinds of controls causes builds to fail when the code is generated that
    /// supports a transitioning between layouts (off-line versus on-line)
    /// </summary>
    [DataContract(Namespace="http://www.blaise.example/dataentry/2014/12")]
    public class ClassificationControl7 : InputControl7,
        IClassificationControlExplicit, IClassificationControl, IInputControl,
        IBaseControl, IHasBackgroundDefined, IHasFont, IHasGetDataValueReference,
        IInputControlExplicit, IBaseControlExplicit, IHasGetBackground, IHasWatermark {

        /// <summary>
        /// This is not serialized. The enumeration type must match the one declared by the base
        /// version.
        /// </summary>
        public override ControlKind5 Kind {
            get { return ControlKind5.ClassificationControl; }
        }

        /// <summary>
        /// Watermark is a number of characters to use as the watermark. The width of the control
        /// is set to the width of this many characters.
        /// </summary>
        [DataMember] public string Watermark { get; set; }

        /// <summary>
        /// The font to be used for the watermark.
        /// </summary>
        [DataMember] public FontInfo WatermarkFont { get; set; }
    }


    /// <summary>
    /// The ClassificationControl provides an overlay for a Text Input control that guides
    /// the entry when the data entry process requires making a classification. Including
    /// other kinds of controls causes builds to fail when the code is generated that
    /// supports a transitioning between layouts (off-line versus on-line)
    /// </summary>
    [DataContract(Namespace="http://www.blaise.example/dataentry/2015/06")]
    public class ClassificationControl8 : InputControl8,
        IClassificationControlExplicit, IClassificationControl, IInputControl,
        IBaseControl, IHasBackgroundDefined, IHasFont, IHasGetDataValueReference,
        IInputControlExplicit, IBaseControlExplicit, IHasGetBackground, IHasWatermark {

        /// <summary>
        /// This is not serialized and always reports ClassificationControl for this version.
        /// </summary>
        public override ControlKind8 Kind {
            get { return ControlKind8.ClassificationControl; }
        }

        /// <summary>
        /// Watermark is a number of characters to use as the watermark. The width of the control
        /// is set to the width of this many characters.
        /// </summary>
        [DataMember] public string Watermark { get; set; }

        /// <summary>
        /// The font to be used for the watermark.
        /// </summary>
        [DataMember] public FontInfo WatermarkFont { get; set; }
    }

    /// <summary>
    /// The ClassificationControl provides an overlay for a Text Input control that guides
    /// the entry when the data entry process requires making a classification. Including
    /// other kinds of controls causes builds to fail when the code is generated that
    /// supports a transitioning between layouts (off-line versus on-line)
    /// </summary>
    [DataContract(Namespace="http://www.blaise.example/dataentry/2015/11")]
    public class ClassificationControl201511 : InputControl201511,
        IClassificationControlExplicit, IClassificationControl, IInputControl,
        IBaseControl, IHasBackgroundDefined, IHasFont, IHasGetDataValueReference,
        IInputControlExplicit, IBaseControlExplicit, IHasGetBackground, IHasWatermark {

        /// <summary>
        /// This is not serialized and always reports ClassificationControl for this version.
        /// </summary>
        public override ControlKind201511 Kind {
            get { return ControlKind201511.ClassificationControl; }
        }

        /// <summary>
        /// Watermark is a number of characters to use as the watermark. The width of the control
        /// is set to the width of this many characters.
        /// </summary>
        [DataMember] public string Watermark { get; set; }

        /// <summary>
        /// The font to be used for the watermark.
        /// </summary>
        [DataMember] public FontInfo WatermarkFont { get; set; }
    }
}
