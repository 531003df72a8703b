/*
 * Describes a key by its inherited Name, a free-text IndexType and the fields it covers.
 * FieldDefinitions exposes the one list created with the object, so callers add fields to that
 * list rather than replacing it.
 */
namespace PritaNor.Blaise.Data.Common
{
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;

    internal class KeyDefinition : DefinitionBase
    {
        private List<FieldDefinition> _fieldDefinitions = new List<FieldDefinition>();

        private string _indexType;

        internal List<FieldDefinition> FieldDefinitions
        {
            get
            {
                return _fieldDefinitions;
            }
        }

        internal string IndexType
        {
            get
            {
                return _indexType;
            }
            set
            {
                _indexType = value;
            }
        }
    }
}
