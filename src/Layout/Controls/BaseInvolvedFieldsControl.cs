using System;
using System.ComponentModel;
using System.Xml;
using System.Xml.Serialization;

using PritaNor.Blaise.Layout.RenderDefinition;
using PritaNor.Blaise.Layout.RenderInformation;
using PritaNor.Blaise.Layout.RenderInformation.ObjectDefinitions;
using PritaNor.Blaise.Layout.Types;

namespace PritaNor.Blaise.Layout.Controls
{
   /// <summary>
   /// The base class for controls that show a set of involved fields
   /// </summary>
   public abstract class BaseInvolvedFieldsControl : BaseControl, IBindToDataObject, IHaveObjectReference, IBindToObjectDefinition, IHasFont
   {
         #region Abstract Properties

         /// <summary>
         /// Gets the type of data that the derived classes accept
         /// </summary>
         public abstract DataKind DataKind { get; }
         /// <summary>
         /// Abstract property for derived classes
         /// </summary>
         public abstract IDataObject DataObject { set; }

         /// <summary>
         /// Abstract property for derived classes
         /// </summary>
         public abstract ObjectDefinition Definition { set; }

         /// <summary>
         /// Abstract method for derived classes
         /// </summary>
         /// <param name="kind">The kind of object definition to be supported</param>
         public abstract bool Supports(ObjectDefinitionKind kind);

         #endregion

         #region Constructor

         /// <summary>
         /// Initializes a new instance of the <see cref="BaseInvolvedFieldsControl"/> class.
         /// </summary>
         protected BaseInvolvedFieldsControl()
         {
         }
         #endregion

         #region Methods

         /// <summary>
         /// Initializes the properties.
         /// </summary>
         protected override void InitProperties()
         {
            base.InitProperties();

            // These keys must match the names used in the GetProperty calls below, or the getters
            // return null.
            AddProperty("HorizontalTextAlignment", new Property<HorizontalAlignment>(Types.HorizontalAlignment.Left));
            AddProperty("FontName", new FontNameProperty(String.Empty));
            // SelectedName and ErrorKindFilter are marked not styleable, so only an explicit value
            // on the control can set them.
            AddProperty("SelectedName", new Property<DisplayName>(DisplayName.Local) { IsStyleable = false });
            // IsEmptyAllowed lets an empty filter stand as a valid value; an empty filter counts
            // as the default and is not written out.
            AddProperty("ErrorKindFilter", new Property<ErrorKindFilter>(new ErrorKindFilter()) {IsStyleable = false, IsEmptyAllowed = true});
         }
         #endregion

         #region HorizontalTextAlignment

         /// <summary>
         /// Gets the horizontal text alignment property.
         /// </summary>
         /// <value>The horizontal text alignment property.</value>
         [DescriptionAttribute("The horizontal alignment used for rendering the text within the control")]
         public Property<HorizontalAlignment> HorizontalTextAlignment
         {
            // Each XML attribute setter writes through this getter, so the property has to be
            // registered in InitProperties before deserialization runs.
            get { return GetProperty("HorizontalTextAlignment", true) as Property<HorizontalAlignment>; }
         }

         /// <summary>
         /// Gets or sets the value to serialize for <see cref="HorizontalTextAlignment"/>.
         /// </summary>
         [XmlAttribute(AttributeName = "HorizontalTextAlignment")]
         public string HorizontalTextAlignmentProperty
         {
            get { return HorizontalTextAlignment.ToString(); }
            set { HorizontalTextAlignment.SetValue(value); }
         }

         /// <summary>
         /// Returns whether to serialize the <see cref="HorizontalTextAlignment"/> property.
         /// </summary>
         public virtual bool ShouldSerializeHorizontalTextAlignmentProperty()
         {
            // Only a non-default alignment is written out, which keeps saved layouts small; a
            // missing attribute reads back as Left.
            return !HorizontalTextAlignment.HasDefaultValue;
         }

         /// <summary>
         /// Gets the horizontal text alignment.
         /// </summary>
         /// <returns>The horizontal text alignment;</returns>
         public HorizontalAlignment GetHorizontalTextAlignment()
         {
            return HorizontalTextAlignment.TypedValue;
         }
         #endregion

		#region FontName

         /// <summary>
         /// Gets the font name property.
         /// </summary>
         /// <value>The font name property.</value>
         [DescriptionAttribute("A FontName refers to a user defined Font Definition. When cleared, system defaults will be used")]
         public FontNameProperty FontName
         {
             get { return GetProperty("FontName", true) as FontNameProperty; }
         }

         /// <summary>
         /// Gets or sets the value to serialize for <see cref="FontName"/>.
         /// </summary>
         [XmlAttribute(AttributeName = "FontName")]
         public string FontNameProperty
         {
             get { return FontName.ToString(); }
             set { FontName.SetValue(value); }
         }

         /// <summary>
         /// Returns whether to serialize the <see cref="FontName"/> property.
         /// </summary>
         public virtual bool ShouldSerializeFontNameProperty()
         {
             // A conditional value is written even when the plain name is empty, so that it is not
             // lost on round trip; an empty plain name is left out.
             return FontName.UseConditionalValue || !String.IsNullOrEmpty(FontNameProperty);
         }

         /// <summary>
         /// Gets the font name.
         /// </summary>
         /// <returns>The font name</returns>
         public string GetFontName()
         {
             return FontName.TypedValue;
         }
		#endregion

		#region SelectedName
         /// <summary>
         /// Gets the selected name property.
         /// </summary>
         /// <value>The selected name property.</value>
         [DescriptionAttribute("This value determines whether the local name or, to eliminate ambiguity, the fully qualified name" +
             " of the bound element should be displayed")]
         public Property<DisplayName> SelectedName
         {
            get { return GetProperty("SelectedName", true) as Property<DisplayName>; }
         }

         /// <summary>
         /// Gets or sets the value to serialize for <see cref="SelectedName"/>.
         /// </summary>
         [XmlAttribute("SelectedName")]
         public string SelectedNameProperty
         {
            get { return SelectedName.ToString(); }
            set { SelectedName.SetValue(value); }
         }

         /// <summary>
         /// Returns whether to serialize the <see cref="SelectedName"/> property.
         /// </summary>
         public bool ShouldSerializeSelectedNameProperty()
         {
            // The attribute is left out only for a plain Local value, which is the registered
            // default, so any conditional value or Qualified is kept.
            return !SelectedName.HasSimpleValue || SelectedName.TypedValue != DisplayName.Local;
         }

         /// <summary>
         /// Gets the SelectedName.
         /// </summary>
         /// <returns>Local or Qualified</returns>
         public DisplayName GetSelectedName()
         {
            return SelectedName.TypedValue;
         }
		#endregion

         #region Error

         /// <summary>
         /// The errors to be taken into account
         /// </summary>
         [Description("The ErrorKindFilter determines which type of errors should be displayed")]
         public Property<ErrorKindFilter> ErrorKindFilter { get { return GetProperty("ErrorKindFilter", true) as Property<ErrorKindFilter>; } }

         /// <summary>
         /// should we serialize the filter information? 
         /// </summary>
         /// <returns></returns>
         public bool ShouldSerializeErrorKindFilterProperty()
         {
             // This is written when the value is conditional or when the filter holds at least one
             // kind; a plain empty filter is dropped.
             return !ErrorKindFilter.HasSimpleValue || GetErrorKindFilter().Count > 0;
         }

         /// <summary>
         /// error kind filter for serialization
         /// </summary>
         [XmlAttribute("ErrorKindFilter")]
         public string ErrorKindFilterProperty
         {
             get
             {
                 return ErrorKindFilter.ToString();
             }
             set
             {
                 ErrorKindFilter.SetValue(value);
             }
         }

         /// <summary>
         /// Gets the error kind filter
         /// </summary>
         /// <returns>An Error Kind Filter</returns>
         public ErrorKindFilter GetErrorKindFilter()
         {
             return ErrorKindFilter.TypedValue;
         }
         #endregion

         #region IHaveObjectReference Members

         /// <summary>
         /// Reference to a field or clause or page
         /// </summary>
         [XmlElementAttribute(typeof(CategoryReference))]
         [XmlElementAttribute(typeof(ActiveFieldReference))]
         [XmlElementAttribute(typeof(GroupReference))]
         [XmlElementAttribute(typeof(InterviewStateReference))]
         [XmlElementAttribute(typeof(LanguageReference))]
         [XmlElementAttribute(typeof(FieldReference))]
         [XmlElementAttribute(typeof(SpecialAnswerReference))]
         [XmlElementAttribute(typeof(FieldPropertyReference))]
         [XmlElementAttribute(typeof(ParallelReference))]
         [XmlElementAttribute(typeof(SectionReference))]
         [XmlElementAttribute(typeof(FieldPropertyCategoryReference))]
         public ObjectReference Reference { get; set; }
         /// <summary>
         /// serialize reference or not? 
         /// </summary>
         /// <returns></returns>
         public bool ShouldSerializeReference()
         {
             // A null reference writes no element; each XmlElement type above maps its own element
             // name to the matching subclass when read back.
             return Reference != null;
         }
         #endregion
   }
}
