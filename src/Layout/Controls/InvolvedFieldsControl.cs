using System.ComponentModel;
using System.Xml.Serialization;

using PritaNor.Blaise.Layout.RenderDefinition;
using PritaNor.Blaise.Layout.RenderInformation;
using PritaNor.Blaise.Layout.RenderInformation.ObjectDefinitions;
using PritaNor.Blaise.Layout.Types;

namespace PritaNor.Blaise.Layout.Controls
{
   /// <summary>
   /// A control showing the involved fields for the surrounding object
   /// </summary>
    public class InvolvedFieldsControl : BaseInvolvedFieldsControl
    {
        #region Fields

        private DataField _field;
        #endregion

        #region Constructor

         /// <summary>
         /// Initializes a new instance of the <see cref="InvolvedFieldsControl"/> class.
         /// </summary>
         public InvolvedFieldsControl()
         {
         }
         #endregion

         #region Methods

         ///<summary>
         /// Gets the type of data that this control accepts
         ///</summary>
         public override DataKind DataKind
         {
            get { return DataKind.Field; }
         }
 

         /// <summary>
         /// Sets the definition.
         /// </summary>
         /// <value>The definition.</value>
         public override ObjectDefinition Definition
         {
            set 
            {
                // Unsupported or null definitions leave the existing Reference as it is instead of
                // clearing it.
                if (value != null && Supports(value.Kind))
                {
                    // Supports accepts only Field kinds, so this cast is expected to yield a
                    // FieldDefinition.
                    FieldDefinition field = value as FieldDefinition;

                    Reference = new FieldReference() { FieldName = field.Name };
                }
            }
         }
    
         ///<summary>
         /// Gets the kind of this element.
         ///</summary>
         public override ControlKind Kind
         {
            get{return ControlKind.InvolvedFieldsControl;}
         }
         
         /// <summary>
         /// Sets the data object.
         /// </summary>
         /// <value>The data object.</value>
         public override IDataObject DataObject
         {
            set
            {
               // A data object of the wrong kind is handled the same as null, which clears the
               // field and so collapses the control.
               if ((value != null) && (value.Kind == DataKind))
               {
                   Field = value as DataField;
               }
               else
               {
                   Field = null;
               }
            }
         }

         /// <summary>
         /// Gets the field.
         /// </summary>
         [XmlIgnore]
         public virtual DataField Field
         {
             get { return _field; }
             internal set
             {
                 _field = value;
                 if (value == null)
                 {
                     // A collapse is never undone here; assigning a non-null field later does not
                     // make the control visible again.
                     Visibility.SetTypedExplicit(Types.Visibility.Collapsed);
                 }
             }
         }

        /// <summary>
        /// Supportses the specified kind.
        /// </summary>
        /// <param name="kind">The kind.</param>
        /// <returns></returns>
         public override bool Supports(ObjectDefinitionKind kind)
         {
            return kind == ObjectDefinitionKind.Field;
         }

        /// <summary>
        /// Returns the default GetControlStyleableFontDefinition.
        /// </summary>
        /// <returns></returns>
        public static StyleableFontDefinition GetDefaultControlStyleableFontDefinition()
        {
            return new StyleableFontDefinition(false);
        }

        #endregion
    }
}
