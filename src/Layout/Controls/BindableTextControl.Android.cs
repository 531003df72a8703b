using System;
using System.Collections.Generic;
using PritaNor.Blaise.Layout.RenderInformation;
using System.Xml.Serialization;
using PritaNor.Blaise.Layout.RenderDefinition;
using PritaNor.Blaise.Layout.Actions;
using PritaNor.Blaise.Layout.Expressions;

namespace PritaNor.Blaise.Layout.Controls
{
    /// <summary>
    /// Represents a text control bound to a data object.
    /// </summary>
    [XmlRoot("Text")]
    public abstract class BindableTextControl : TextControl, IBindToDataObject, IHaveObjectReference, RenderInformation.ObjectDefinitions.IBindToObjectDefinition
    {
        protected internal IDataObject _dataObject;

        #region Operations

        /// <summary>
        /// Initializes all properties.
        /// </summary>
        protected override void InitProperties()
        {
            base.InitProperties();
            // The text normally comes from the bound data object, so it is hidden from the
            // property grid.
            this.Text.ShowInPropertyGrid = false;
        }

        #endregion
        #region Properties

        /// <summary>
        /// Gets the kind of data this control requires.
        /// </summary>
        public abstract DataKind DataKind { get; }

        /// <summary>
        /// Indicates whether this control supports the specified kind of object definition.
        /// </summary>
        public abstract bool Supports(RenderInformation.ObjectDefinitions.ObjectDefinitionKind kind);

        /// <summary>
        /// Sets the object definition this control is bound to.
        /// </summary>
        public abstract RenderInformation.ObjectDefinitions.ObjectDefinition Definition { set; }

        /// <summary>
        /// Indicates whether to serialize the included dataKind
        /// </summary>
        public virtual bool ShouldSerializeDataKind() 
        {
            return true;
        }

        /// <summary>
        /// Indicates whether to serialize the value of the Text property (inherited property) for this control. 
        /// </summary>
        /// <remarks>
        /// It always serialize the text when the text is a expression (e.g @/specs/fields/etc)
        /// It's not serialize by design when the text is not a expression (E.g binded items)
        /// </remarks>
        public override bool ShouldSerializeTextProperty()
        {
            // Text that is not an expression comes from binding at runtime and is not written to
            // XML.
            return Text.UseExpression;
        }

        /// <summary>
        /// Sets the data object this control is bound to.
        /// </summary>
        public virtual IDataObject DataObject
        {
            set
            {
                // The object must match this control's DataKind. A null or mismatched object hides
                // the control and keeps the previously bound object.
                if ((value != null) && (value.Kind == DataKind))
                {
                    _dataObject = value;
                    SetText(value);
                }
                else
                {
                    Visibility.SetTypedExplicit(Types.Visibility.None);
                }
            }
        }

        internal void SetText(IDataObject textOwner)
        {
            if (textOwner is IText)
            {
                // Existing text wins, so the bound object fills in only an empty text. An owner
                // that is not IText is ignored.
                if (Text.TypedValue.HasNoText)
                {
                    Text.TypedValue.Text = (textOwner as IText).Text;
                }
            }
        }

        /// <summary>
        /// Gets or sets the reference to express the relation between field and control.
        /// </summary>
        [XmlElement(typeof(FieldPropertyCategoryReference))]
        [XmlElement(typeof(FieldPropertyReference))]
        [XmlElement(typeof(SectionReference))]
        [XmlElement(typeof(InterviewStateReference))]
        [XmlElement(typeof(LanguageReference))]
        [XmlElement(typeof(GroupReference))]
        [XmlElement(typeof(ParallelReference))]
        [XmlElement(typeof(SpecialAnswerReference))]
        [XmlElement(typeof(CategoryReference))]
        [XmlElement(typeof(FieldReference))]
        [XmlElement(typeof(ActiveFieldReference))]
        public ObjectReference Reference { get; set; }

        /// <summary>
        /// Indicates whether to serialize the value of the Reference property
        /// </summary>
        public bool ShouldSerializeReference()
        {
            return Reference != null;
        }

        #endregion

        /// <summary>
        /// Copy the object in a deep way
        /// </summary>
        /// <param name="target">the target object</param>
        /// <param name="insideTemplate">true if this control is inside a template</param>
        public override void CopyTo(BaseControl target, bool insideTemplate = false)
        {
            base.CopyTo(target, insideTemplate);
        }

        internal void SetDefinedText(RenderInformation.TextDefinitions.BaseTextDefinition textDefinition)
        {
            // The text is cleared first. It stays empty unless the definition is a single constant
            // element. For definitions with several or computed parts, no text is kept.
            this.Text.TypedValue.Text = string.Empty;
            if (textDefinition != null && textDefinition.Elements.Count == 1)
            {
                RenderInformation.TextDefinitions.ConstantTextDefinition constantDefinition = textDefinition.Elements[0] as RenderInformation.TextDefinitions.ConstantTextDefinition;
                if (constantDefinition != null)
                {
                    // Only fixed value text needs to be read
                    this.Text.TypedValue.Text = constantDefinition.Text;
                }
            }
        }

        /// <summary>
        /// This applies the same single-constant rule as SetDefinedText without changing the
        /// control. The text is null when false is returned.
        /// </summary>
        internal static bool HasConstantDefinedText(RenderInformation.TextDefinitions.BaseTextDefinition textDefinition, out string text)
        {
            if (textDefinition != null && textDefinition.Elements.Count == 1)
            {
                RenderInformation.TextDefinitions.ConstantTextDefinition constantDefinition = textDefinition.Elements[0] as RenderInformation.TextDefinitions.ConstantTextDefinition;
                if (constantDefinition != null)
                {
                    // Only fixed value text needs to be read
                    text = constantDefinition.Text;
                    return true;
                }
            }
            text = null;
            return false;
        }

        #region IHasContext Members
        internal override void AddVariables(NestedTypeContext typecontext)
        {
            // The variable is named after the DataKind enum member. The type context always
            // declares it, even before any object is bound.
            typecontext.AddVariable(Enum.GetName(typeof(DataKind), this.DataKind), NamedDataObject.GetDataObjectType(this.DataKind));
            base.AddVariables(typecontext);
        }

        protected virtual IDataObject GetContextVariable()
        {
            return _dataObject;
        }

        internal override void AddVariables(NestedContext context)
        {
            // At runtime the variable is added only when a data object is available, so
            // expressions see it only after binding.
            IDataObject dataObject = GetContextVariable();
            if (dataObject != null)
            {
                context.AddVariable(Enum.GetName(typeof(DataKind), this.DataKind), dataObject);
            }
            base.AddVariables(context);
        }

        #endregion
    }
}
