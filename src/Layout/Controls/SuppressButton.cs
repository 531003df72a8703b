using System.Collections.Generic;
using System.Xml.Serialization;
using PritaNor.Blaise.Layout.RenderDefinition;
using PritaNor.Blaise.Layout.RenderInformation;
using PritaNor.Blaise.Layout.RenderInformation.ObjectDefinitions;
using PritaNor.Blaise.Layout.Shared;
using PritaNor.Blaise.Layout.TextMarkup;
using PritaNor.Blaise.Layout.Types;

namespace PritaNor.Blaise.Layout.Controls
{
    ///<summary>
    /// the designtime class of a suppress button.<br/>
    /// A suppress button is used for resetting a question to missing.<br/>
    /// It is visible only if the field exists AND has got an error.
    ///</summary>
    public class SuppressButton : BaseSuppressButton, IHaveObjectReference, IBindToActiveDataObject
    {
        private bool _bindsToActiveField;

        #region field properties

        /// <summary>
        /// the datafield being represented by this button
        /// </summary>
        private DataField Field
        {
            // The cast gives null when the bound object is not a DataField; the DataObject setter
            // hides the button in that case.
            get { return _dataObject as DataField; }
        }
        #endregion

        /// <summary>
        /// Ctor.
        /// </summary>
        public SuppressButton()
        {
            BindsToActiveField = false;
        }

        /// <summary>
        /// Gets the control kind.
        /// </summary>
        public override ControlKind Kind
        {
            get { return ControlKind.SuppressButton; }
        }

        ///<summary>
        /// a suppress button is related to a field, but isn't an editor<br/>
        ///</summary>
        [XmlIgnore]
        public override DataKind DataKind
        {
            get { return DataKind.Field; }
        }

        /// <summary>
        /// Sets the definition property.
        /// </summary>
        public override ObjectDefinition Definition
        {
            set
            {
                // The base setter runs first; the field reference is only made for definitions of
                // the SuppressButton kind.
                base.Definition = value;
                if (value != null && Supports(value.Kind))
                {
                    // Supports accepts only the SuppressButton kind, and this cast expects that
                    // kind to be a FieldDefinition.
                    this.Reference = new FieldReference() { FieldName = (value as FieldDefinition).Name };
                };
            }
        }

        /// <summary>
        /// A suppress Button doesn't have his own icon. <br/>
        /// If the field on which this button resides has an error, this error is icon-visualized instead.
        /// </summary>
        public override IDataObject DataObject
        {
            set
            {
                // Any object that is not a DataField is stored as null, so the check below also
                // covers objects of the wrong kind.
                _dataObject = value as DataField;
                // VISIBLE conditions:
                // Bound to a field that exists and contains an error.
                if (this.Field == null)
                {
                    Visibility.SetTypedExplicit(Layout.Types.Visibility.Hidden);
                }
                else
                {
                    // SetErrors decides whether the button is shown from the field's current
                    // errors.
                    SetErrors(this.Field.Errors);
                }
            }
        }

        /// <summary>
        /// once an error has been eliminated, hide the button again if its visibility is a simple value.
        /// </summary>
        protected override void HandleNoError()
        {
            base.HandleNoError();
            // Only a simple visibility is reset to hidden. A conditional visibility expression is
            // left as it is.
            if (Visibility.HasSimpleValue)
            {
                Visibility.SetTypedExplicit(Layout.Types.Visibility.Hidden);
            }
        }

        #region IBindToActiveDataObject Members

        /// <summary>
        /// A flag that indicates what data object is bound to this control.
        /// </summary>
        [XmlAttribute(AttributeName = "BindsToActiveField")]
        public bool BindsToActiveField
        {
            get { return _bindsToActiveField; }
            set { _bindsToActiveField = value; }
        }

        /// <summary>
        /// Determines whether the BindsToActiveField property should be serialized.
        /// </summary>
        /// <returns>
        /// True if the BindsToActiveField property should be serialized.; otherwise, false.
        /// </returns>
        public bool ShouldSerializeBindsToActiveField()
        {
            return BindsToActiveField;
        }

        #endregion

        /// <summary>
        /// optional reference to a systemtext. Has priority over text and textrole!
        /// </summary>
        [XmlElement]
        public SystemText SystemText { get; set; }

        /// <summary>
        /// Determines whether the SystemText property should be serialized.
        /// </summary>
        /// <returns>
        /// True if the SystemText property should be serialized.; otherwise, false.
        /// </returns>
        public bool ShouldSerializeSystemText()
        {
            return (SystemText != null);
        }

        /// <summary>
        /// Adds the system texts to the given list
        /// </summary>
        public override void AddSystemtexts(IList<ISystemText> texts)
        {
            base.AddSystemtexts(texts);
            if (SystemText != null)
            {
                // The button's own system text is added after the base texts, so it is collected
                // along with them.
                texts.Add(SystemText);
            }
        }

        /// <summary>
        /// sets the spezified systemtext as the true default text - might be replaced later on depending to the currenttextrole.
        /// </summary>
        protected override bool SetSystemtext()
        {
            if (SystemText != null)
            {
                // The system text takes priority over text and text role. The return value tells
                // the caller whether a system text was applied.
                Text.TypedValue.SetSystemText(SystemText);
            }

            return SystemText != null;

        }

        public static StyleableFontDefinition GetDefaultControlStyleableFontDefinition()
        {
            return new StyleableFontDefinition(false);
        }

        /// <summary>
        /// Gets a value that indicates whether the specified object definition kind is supported by this control.
        /// </summary>
        public override bool Supports(ObjectDefinitionKind kind)
        {
            return ((kind == ObjectDefinitionKind.SuppressButton));
        }

    }
}
