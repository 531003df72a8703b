/*
 * Builds the involved-field list for an error, either from one field or from a data-structure
 * involved-field collection.
 */
using System.Collections.Generic;
using PritaNor.Blaise.Data.DataStructure;
using PritaNor.Blaise.Runtime.RulesEngine;
using PritaNor.Blaise.Shared.Collections;

namespace PritaNor.Blaise.Runtime.RouteEngineFacade
{
    internal class InvolvedFieldCollection : InterfaceCollection<InvolvedField, RulesEngine.IInvolvedField>, IInvolvedFieldsCollection
    {
        /// <summary>
        /// Used when an error has no list of its own: the collection holds exactly this one field.
        /// </summary>
        internal InvolvedFieldCollection(IDataField field)
            : base(new List<InvolvedField>())
        {
            Add(new InvolvedField(field));
        }

        internal InvolvedFieldCollection(IInvolvedFieldCollection fields)
            : base(new List<InvolvedField>())
        {
            // A null source gives an empty collection; each entry wraps the source item's Field.
            if (fields != null)
            {
                foreach (PritaNor.Blaise.Data.DataStructure.IInvolvedField field in fields)
                {
                    Add(new InvolvedField(field.Field));
                }
            }
        }
    }
}
