using System.Linq;
using PritaNor.Blaise.Layout.Shared;

namespace PritaNor.Blaise.Layout.RenderInformation
{
    /// <summary>
    /// A collection of all the fields of the <see cref="Datamodel" />.
    /// </summary>
    public class FieldCollection : RouteItemCollection<DataField>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="FieldCollection"/> class.
        /// </summary>
        public FieldCollection(CheckCollection updateChecks)
        {
            _updateChecks = updateChecks;
            // Each FieldCollection gets its own definitions, separate from the static
            // SystemFieldPropertyDefinitions. All fields in this collection share that instance.
            _propertyDefinitions = new BaseFieldPropertyDefinitionCollection(init : true); // for the moment put the IsVisited system field property here

        }

        /// <summary>
        /// Gets the field property definitions for all fields of the instrument.
        /// </summary>
        [DisallowInExpression]
        public BaseFieldPropertyDefinitionCollection PropertyDefinitions
        {
            get
            {
                return _propertyDefinitions;
            }
        }

        /// <summary>
        /// Inialize the field with a number of properties
        /// </summary>
        /// <param name="item"></param>
        protected override void InitItem(DataField item)
        {
            // Checks and definitions must be assigned before a field's FieldProperties is first
            // read, because that property caches whatever definitions it finds.
            base.InitItem(item);
            item.UpdateChecks = _updateChecks;
            item.PropertyDefinitions = this.PropertyDefinitions;
        }

        /// <summary>
        /// Returns the named field from its qualified name.
        /// </summary>
        /// <param name="fieldName">The qualified name of the field.</param>
        /// <returns>The <see cref="Field"/>value; null otherwise.</returns>

        [AllowInExpression]
        public DataField GetField(string fieldName)
        {
            // An unknown name returns null, which UpdateErrors relies on to skip names it cannot
            // resolve.
            return this.GetItem(fieldName);
        }

        /// <summary>
        /// Updates the error sets for all field involved with the updated check.
        /// </summary>
        /// <param name="changedCheck">The update check that has changed.</param>
        internal void UpdateErrors(UpdateCheck changedCheck)
        {
            // Only fields listed as involved are updated. The error's own field is updated only if
            // it appears in that list.
            foreach (InvolvedField involvedField in changedCheck.Error.InvolvedFields)
            {
                DataField field = this.GetField(involvedField.Name);
                if (field != null)
                {
                    field.Errors.UpdateSuppressed(changedCheck);
                }

            }
        }

        private CheckCollection _updateChecks;
        private BaseFieldPropertyDefinitionCollection _propertyDefinitions;
    }
}
