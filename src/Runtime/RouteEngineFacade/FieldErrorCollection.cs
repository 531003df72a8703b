/*
 * Builds the rules-engine list of errors for one validated field. Each routing error is wrapped in
 * a FieldError that keeps the field, and a null error list gives an empty collection.
 */
using System.Collections.Generic;
using PritaNor.Blaise.Shared.Collections;
using PritaNor.Blaise.Runtime.RulesEngine;

namespace PritaNor.Blaise.Runtime.RouteEngineFacade
{
    internal class FieldErrorCollection : InterfaceCollection<FieldError, IFieldError>, IFieldErrorCollection
    {
        internal FieldErrorCollection(ValidatedField field)
            : base(new List<FieldError>())
        {
            if (field.Field.Errors != null)
            {
                foreach (Routing.IFieldError error in field.Field.Errors)
                {
                    Add(new FieldError(error, field));
                }
            }
        }
    }
}
